/*
 * Wraps a LigneLivraisonAchat for reception screens, exposing the received, ordered and remaining
 * quantities and the unit label. The constructor fills these from the line, then from its
 * LigneCommande if set, otherwise from its DemandeAchat. Editing QuantiteReceptionnee writes the
 * new value back into the wrapped line.
 */
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels.ReceptionAchat
{
    public class LigneLivraisonAchatViewModel : ViewModelBase
    {
        public LigneLivraisonAchat LigneLivraison { get; set; }

        #region fields

        decimal _quantiteReceptionnee = 0;

        string _unite = string.Empty;

        #endregion

        #region Properties

        public string Unite
        {
            get => _unite;
            set => SetProperty(ref _unite, value);
        }

        public decimal QuantiteCommandee { get; private set; }

        public decimal QuantiteResteAReceptionner { get; private set; }

        public decimal InitialQuantiteReceptionnee { get; private set; }

        public decimal QuantiteReceptionnee
        {
            get => _quantiteReceptionnee;
            set
            {
                // Only a changed value is copied to LigneLivraison.QuantiteAchatVente, so the
                // wrapped line tracks what the user enters.
                if (SetProperty(ref _quantiteReceptionnee, value))
                {
                    LigneLivraison.QuantiteAchatVente = value;
                }

            }
        }

        #endregion


        #region Constructors

        public LigneLivraisonAchatViewModel(LigneLivraisonAchat ligneLivraison = null)
        {
            LigneLivraison = ligneLivraison;
            // With no line, every quantity stays 0, Unite stays empty and LigneLivraison is null.
            if (ligneLivraison == null)
                return;
            InitialQuantiteReceptionnee = ligneLivraison.QuantiteAchatVente;
            QuantiteReceptionnee = ligneLivraison.QuantiteAchatVente;
            // Fallback when neither LigneCommande nor DemandeAchat is set: the ordered quantity
            // equals the line's own quantity and QuantiteResteAReceptionner stays 0.
            QuantiteCommandee = ligneLivraison.QuantiteAchatVente;

           
            // LigneCommande wins over DemandeAchat. Remaining is ordered minus already received,
            // e.g. 10 ordered and 4 received gives 6. Unite becomes null if Article or its unit is
            // missing.
            if (ligneLivraison.LigneCommande != null)
            {

                Unite = ligneLivraison.LigneCommande.Article?.UniteGestionProposee?.Libelle;
                QuantiteCommandee = ligneLivraison.LigneCommande.QuantiteAchatVente;
                QuantiteResteAReceptionner = ligneLivraison.LigneCommande.QuantiteAchatVente - ligneLivraison.LigneCommande.QuantiteReceptionnee;
            }
            else if (ligneLivraison.DemandeAchat != null)
            {
                Unite = ligneLivraison.DemandeAchat.Article?.UniteGestionProposee?.Libelle;
                QuantiteCommandee = ligneLivraison.DemandeAchat.QuantiteAchatVente;
                QuantiteResteAReceptionner = ligneLivraison.DemandeAchat.QuantiteAchatVente - ligneLivraison.DemandeAchat.QuantiteReceptionnee;
            }
        }
        #endregion

    }
}
