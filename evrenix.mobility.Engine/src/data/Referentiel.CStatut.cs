/*
 * Gives access to one status holder per business document type and checks whether a status change
 * is allowed. Each holder lives in a static field and is created the first time its property is
 * read. After that it is shared by every CStatut instance. CheckSatutChange first handles a null
 * or unchanged status itself. It then sends the check to the intervention or intervention-task
 * holder, based on the new status's Classe. A status of any other class is refused.
 */
using dao;

namespace data
{
    public partial class Referentiel
    {
        /// <summary>
        /// Entry point to the status holders. Each property returns one CStatutsXxx object that
        /// lists the codes and Statut objects for one kind of document.
        /// </summary>
        public class CStatut
        {
            /// <summary>
            /// The field is static, so every CStatut instance returns the same CStatutsDP object.
            /// The getter creates it only while the field is still null.
            /// </summary>
            static Referentiel.CStatutsDP _demandePrix;
            public Referentiel.CStatutsDP DemandePrix
            {
                get
                {
                    if (_demandePrix == null) _demandePrix = new Referentiel.CStatutsDP();
                    return _demandePrix;
                }
            }

            static Referentiel.CStatutsDA _demandeAchat;
            public Referentiel.CStatutsDA DemandeAchat
            {
                get
                {
                    if (_demandeAchat == null) _demandeAchat = new Referentiel.CStatutsDA();
                    return _demandeAchat;
                }
            }

            static Referentiel.CStatutsDSM _dSM;
            public Referentiel.CStatutsDSM DSM
            {
                get
                {
                    if (_dSM == null) _dSM = new Referentiel.CStatutsDSM();
                    return _dSM;
                }
            }

            static Referentiel.CStatutsCommandeAchat _commandeAchat;
            public Referentiel.CStatutsCommandeAchat CommandeAchat
            {
                get
                {
                    if (_commandeAchat == null) _commandeAchat = new Referentiel.CStatutsCommandeAchat();
                    return _commandeAchat;
                }
            }

            static Referentiel.CStatutsLigneCommandeAchat _ligneCommandeAchat;
            public CStatutsLigneCommandeAchat LigneCommandeAchat
            {
                get
                {
                    if (_ligneCommandeAchat == null) _ligneCommandeAchat = new Referentiel.CStatutsLigneCommandeAchat();
                    return _ligneCommandeAchat;
                }
            }

            static Referentiel.CStatutsLivraisonAchat _livraisonAchat;
            public Referentiel.CStatutsLivraisonAchat LivraisonAchat
            {
                get
                {
                    if (_livraisonAchat == null) _livraisonAchat = new Referentiel.CStatutsLivraisonAchat();
                    return _livraisonAchat;
                }
            }

            static Referentiel.CStatutsLigneLivraisonAchat _ligneLivraisonAchat;
            public Referentiel.CStatutsLigneLivraisonAchat LigneLivraisonAchat
            {
                get
                {
                    if (_ligneLivraisonAchat == null) _ligneLivraisonAchat = new Referentiel.CStatutsLigneLivraisonAchat();
                    return _ligneLivraisonAchat;
                }
            }

            /// <summary>
            /// The shared intervention holder. CheckSatutChange also calls it for statuses of class
            /// "ITV".
            /// </summary>
            static Referentiel.CStatutsIntervention _intervention;
            public Referentiel.CStatutsIntervention Intervention
            {
                get
                {
                    if (_intervention == null) _intervention = new Referentiel.CStatutsIntervention();
                    return _intervention;
                }
            }

            /// <summary>
            /// The shared task holder. CheckSatutChange also calls it for statuses of class
            /// "ITVTA".
            /// </summary>
            static Referentiel.CStatutsTacheIntervention _tacheIntervention;
            public Referentiel.CStatutsTacheIntervention TacheIntervention
            {
                get
                {
                    if (_tacheIntervention == null) _tacheIntervention = new Referentiel.CStatutsTacheIntervention();
                    return _tacheIntervention;
                }
            }

            static Referentiel.CStatutsFactureAchat _factureAchat;
            public Referentiel.CStatutsFactureAchat FactureAchat
            {
                get
                {
                    if (_factureAchat == null) _factureAchat = new Referentiel.CStatutsFactureAchat();
                    return _factureAchat;
                }
            }

            static Referentiel.CStatutsDI _demandeIntervention;
            public Referentiel.CStatutsDI DemandeIntervention
            {
                get
                {
                    if (_demandeIntervention == null) _demandeIntervention = new Referentiel.CStatutsDI();
                    return _demandeIntervention;
                }
            }

            static Referentiel.CStatutsInventaire _inventaire;
            public Referentiel.CStatutsInventaire Inventaire
            {
                get
                {
                    if (_inventaire == null) _inventaire = new Referentiel.CStatutsInventaire();
                    return _inventaire;
                }
            }

            static Referentiel.CStatutsPropositionPieceDeRechange _propositionPieceDeRechange;
            public Referentiel.CStatutsPropositionPieceDeRechange PropositionPieceDeRechange
            {
                get
                {
                    if (_propositionPieceDeRechange == null) _propositionPieceDeRechange = new Referentiel.CStatutsPropositionPieceDeRechange();
                    return _propositionPieceDeRechange;
                }
            }

            static Referentiel.CStatutsDevis _devis;
            public Referentiel.CStatutsDevis Devis
            {
                get
                {
                    if (_devis == null) _devis = new Referentiel.CStatutsDevis();
                    return _devis;
                }
            }

            static Referentiel.CStatutsLigneDevis _ligneDevis;
            public Referentiel.CStatutsLigneDevis LigneDevis
            {
                get
                {
                    if (_ligneDevis == null) _ligneDevis = new Referentiel.CStatutsLigneDevis();
                    return _ligneDevis;
                }
            }

            static Referentiel.CStatutsCommandeVente _commandeVente;
            public Referentiel.CStatutsCommandeVente CommandeVente
            {
                get
                {
                    if (_commandeVente == null) _commandeVente = new Referentiel.CStatutsCommandeVente();
                    return _commandeVente;
                }
            }

            static Referentiel.CStatutsLigneCommandeVente _ligneCommandeVente;
            public Referentiel.CStatutsLigneCommandeVente LigneCommandeVente
            {
                get
                {
                    if (_ligneCommandeVente == null) _ligneCommandeVente = new Referentiel.CStatutsLigneCommandeVente();
                    return _ligneCommandeVente;
                }
            }

            static Referentiel.CStatutsLivraisonVente _livraisonVente;
            public Referentiel.CStatutsLivraisonVente LivraisonVente
            {
                get
                {
                    // The getters from here on use a braced if, but they behave exactly like the
                    // one-line getters above.
                    if (_livraisonVente == null)
                    {
                        _livraisonVente = new Referentiel.CStatutsLivraisonVente();
                    }
                    return _livraisonVente;
                }
            }

            static Referentiel.CStatutsLigneLivraisonVente _ligneLivraisonVente;
            public Referentiel.CStatutsLigneLivraisonVente LigneLivraisonVente
            {
                get
                {
                    if (_ligneLivraisonVente == null)
                    {
                        _ligneLivraisonVente = new Referentiel.CStatutsLigneLivraisonVente();
                    }
                    return _ligneLivraisonVente;
                }
            }

            static Referentiel.CStatutsFactureVente _factureVente;
            public Referentiel.CStatutsFactureVente FactureVente
            {
                get
                {
                    if (_factureVente == null)
                    {
                        _factureVente = new Referentiel.CStatutsFactureVente();
                    }
                    return _factureVente;
                }
            }

            static Referentiel.CStatutsPointage _pointage;
            public Referentiel.CStatutsPointage Pointage
            {
                get
                {
                    if (_pointage == null)
                    {
                        _pointage = new Referentiel.CStatutsPointage();
                    }
                    return _pointage;
                }
            }

            /// <summary>
            /// Internal, so only code in this assembly can create the entry point. The holders it
            /// returns are still shared through the static fields.
            /// </summary>
            internal CStatut()
            {
            }

            /// <summary>
            /// Decides whether a record may move from ancienStatut to nouveauStatut. A null
            /// ancienStatut is passed on to the per-class rule, which allows it. Example: old
            /// ITVAFAIRE and new ITVENCOURS with Classe "ITV" have different Ids, so the call goes
            /// to Intervention.CheckSatutChange. That method sees the old code is ITVAFAIRE and
            /// returns true.
            /// </summary>
            public bool CheckSatutChange(Statut ancienStatut, Statut nouveauStatut)
            {
                // Having no target status is always refused. This also means the per-class rules
                // below never receive a null nouveauStatut.
                if (nouveauStatut == null)
                {
                    return false;
                }
                // Keeping the same Id is accepted for any class, including classes that have no
                // rule in the switch. Saving a record without changing its status therefore always
                // passes.
                if (ancienStatut != null && nouveauStatut != null && ancienStatut.Id == nouveauStatut.Id)
                {
                    return true;
                }

                // The dispatch matches Classe against the literal strings "ITV" and "ITVTA". A
                // rule only runs when the status's Classe holds exactly one of these values.
                switch (nouveauStatut.Classe)
                {
                    case "ITV":
                        return Intervention.CheckSatutChange(ancienStatut, nouveauStatut);
                    case "ITVTA":
                        return TacheIntervention.CheckSatutChange(ancienStatut, nouveauStatut);
                }
                // A new status of any other class is refused here, unless its Id matched the old
                // one above.
                return false;
            }
        }
    }
}
