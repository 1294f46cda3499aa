/*
 * Singleton factory for quotes (Devis). It edits a quote's '#'-separated parc code list, loads the
 * quote's lines from the store and orders them parent-then-child, creates new quotes, maps article
 * types to sale types, builds send operations and lists the statuses a quote may move to. The
 * lines filter is built lazily from the current PersistentId and cleared by ResetPersistent, so
 * after a reset the next read targets the new entity. LoadStatusDevis calls LoadLignes first,
 * because whether lines exist changes which statuses are authorized. The static helpers use the
 * factory's current Entity when no quote is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using core;
using evrenix.mobility.Engine;
using evrenix.mobility.UIKit;
using data;
using engine;
using tools;

using Dialogs = evrenix.mobility.UIKit.Dialogs;
using Cultures = evrenix.mobility.Engine.Cultures;

namespace dao {
public class DevisFactory : BaseAvecDocumentsFactory<Devis> {
    /// <summary>
    /// Single shared instance; the private constructor below keeps all access going through
    /// Factory, so the cached lines filter and loaded lines belong to one object.
    /// </summary>
    private static readonly DevisFactory instance = new DevisFactory();
    /// <summary>
    /// Operation names handed to OperationState; the first is also the name passed to RunOperation
    /// when a quote is sent.
    /// </summary>
    public const string OP_ENVOI_MOBILITE = "operation.devis.envoyerMobilite";
    public const string OP_ENVOI_STATUT_MOBILITE = "operation.devis.envoyerStatutMobilite";

    private DevisFactory() { }

    public static DevisFactory Factory {
        get { return instance; }
    }

    private Filtre filtreLignes = null;
    /// <summary>
    /// Lignes de devis associées au devis.
    /// </summary>
    public Filtre FiltreLignes {
        get {
            // Built on first access from the PersistentId current at that moment; ResetPersistent
            // nulls it so the filter is rebuilt for the next entity.
            if (filtreLignes == null) {
                filtreLignes = new Filtre("LigneDevis");
                filtreLignes.AddFiltreAttribute(nameof(LigneDevis.Entete), null, PersistentId + "!");
            }
            return filtreLignes;
        }
    }

    public List<DomainObject> LignesData {
        get;
        set;
    }

    /// <summary>
    /// Liste triée des lignes de devis.
    /// </summary>
    public List<LigneDevis> LignesDataSorted {
        get;
        set;
    }

    /// <summary>
	/// Ajoute le code Parc séléctionné dans la liste des imputationsCodeParc du BTA.
	/// </summary>
	/// <param Name="codeParc">Code de l'élement de parc à ajouter à la liste</param>
    public static void AddImputationCodeParc(string codeParc, Devis devis = null) {
        // When no quote is given, the factory's current Entity is used; if neither exists or the
        // code is empty, nothing changes and nothing is saved.
        devis = devis ?? DevisFactory.Factory.Entity;
        if (devis == null || string.IsNullOrEmpty(codeParc)) return;

        // An empty list, or the literal text "null" in any case, restarts the list with the code
        // followed by '#'. The check below then finds the code already present, so it is not
        // appended a second time.
        if (string.IsNullOrEmpty(devis.ImputationsCodeParc) || devis.ImputationsCodeParc.ToLower() == "NULL".ToLower())
            devis.ImputationsCodeParc = codeParc + "#";
        // Appending keeps the trailing separator: adding "B" to "A#" gives "A#B#", and adding "A"
        // again leaves it unchanged.
        if (!devis.ImputationsCodeParc.Split("#".ToCharArray()[0]).Contains(codeParc))
            devis.ImputationsCodeParc = devis.ImputationsCodeParc + codeParc + "#";
        devis.Save();
    }

    /// <summary>
    /// Supprime le code Parc séléctionné des Imputations Code Parc du BTA.
    /// </summary>
    /// <param Name="codeParc">Code parc à supprimer</param>
    public static void RemoveImputationCodeParc(string codeParc, Devis devis = null) {
        devis = devis ?? DevisFactory.Factory.Entity;
        if (devis == null || string.IsNullOrEmpty(codeParc) || string.IsNullOrEmpty(devis.ImputationsCodeParc)) return;

        // The split keeps empty entries, so "A#B#" gives ["A", "B", ""]. Removing "A" blanks its
        // slot and the join gives "#B#". Only the first match is cleared.
        string[] imputationsCode = devis.ImputationsCodeParc.Split("#".ToCharArray()[0]);
        int index = Array.FindIndex(imputationsCode, x => x.Equals(codeParc));
        if (index >= 0)
            imputationsCode[index] = string.Empty;
        devis.ImputationsCodeParc = string.Join("#", imputationsCode);
    }

    /// <summary>
    /// Regarde si le code parc a déjà été utilisé dans des imputations 
    /// </summary>
    /// <param Name="codeParc">Code parc de l'élément à regarder dans la liste</param>
    /// <returns>Retourne true si le code Parc existe dans la liste des imputations codes parc sinon false</returns>
    public static bool ImputationCodeParcExists(string codeParc, Devis devis = null) {
        devis = devis ?? DevisFactory.Factory.Entity;
        if (devis == null || string.IsNullOrEmpty(codeParc) || string.IsNullOrEmpty(devis.ImputationsCodeParc))
            return false;

        // A code matches only as a whole entry: "AB" is not found in "ABC#".
        string[] imputationsCode = devis.ImputationsCodeParc.Split("#".ToCharArray()[0]);
        return imputationsCode != null && imputationsCode.Any(x => x.Equals(codeParc));
    }

    public bool LoadLignes() {
        try {
            // When online, the lines are first fetched from the server into the offline store and
            // their delete-history trace is synced, so the read below always comes from the
            // offline store.
            if (OnLine) {
                DataManager.Offline.Append(FiltreLignes.ShapeType, DataManager.Online.GetObjects(FiltreLignes));
                engine.Sync.Engine.SyncDeleteHistoryTrace(false, true, null, new string[] { "LigneDevis" });
            }
            LignesData = DataManager.Offline.GetObjects<DomainObject>(FiltreLignes);
            if (LignesData != null) {
                LignesData.Cast<LigneDevis>().OrderBy(x => x.NumeroOrdre);
            }

            List<ModelItem> itemsSorted = new List<ModelItem>();
            foreach (LigneDevis ligneDevis in LignesData) {
                // The sort key puts children right after their parent: a parent numbered 2 gets
                // 2000, and its child numbered 3 gets 2003. This holds while child order numbers
                // stay below 1000.
                itemsSorted.Add(new ModelItem() {
                    Persistent = ligneDevis,
                    SortKey = ligneDevis.Mere != null ? string.Format("{0}", (ligneDevis.Mere.NumeroOrdre * 1000) + ligneDevis.NumeroOrdre) : string.Format("{0}", (ligneDevis.NumeroOrdre * 1000))
                });
            }

            LignesDataSorted = new List<LigneDevis>();
            // Sorting by key length and then ordinally gives numeric order for non-negative keys
            // without building numbers: "2003" comes before "10000", because a shorter key sorts
            // first.
            itemsSorted.OrderBy(x => x.SortKey.Length).ThenBy(x => x.SortKey, StringComparer.Ordinal).ToList().ForEach(x => LignesDataSorted.Add(x.Persistent as LigneDevis));

        } catch (Exception ex) {
            // A failure is logged and swallowed. LignesDataSorted may then be missing or partly
            // built, and LignesData keeps whatever it held when the failure happened.
            Diagnostic.Log(Diagnostic.ELevelLog.Error, "LoadLigneDevis", string.Empty, ex, true);
        }

        // True only when at least one line was read.
        return LignesData != null && LignesData.Count > 0;
    }

    /// <summary>
	/// Méthode de création d'un nouveau devis.
	/// </summary>
    public Devis New(ElementParc parc) {
        // Created through DomainObjectFactory, so the new quote gets a temporary id and is kept in
        // the pending-creation cache until it is released.
        Devis nouveau = DomainObjectFactory.NewObject<Devis>();

        // Infos client
        nouveau.Client = parc.Client;

        // Type de devis
        nouveau.TypeDevis = Referentiel.CodeLibelles.TypeDevis.ObjClassique;

        // date de validité
        int delai = 1;
        try {
            // The validity delay comes from a personalization value. If the value is missing or
            // not an integer, the parse throws and the default of 1 day is kept; a value of "30"
            // makes the quote valid until now plus 30 days.
            delai = int.Parse(ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.delaiValiditeDevis"));
        } catch {
        }
        nouveau.DateValidite = DateTime.Now.AddDays(delai);

        return nouveau;
    }

    /// <summary>
    /// Calcule le code (code clé) du type achvat vente en fonction du type d'article et d'un code d'achat vente par défaut.
    /// </summary>
    /// <param Name="article">Article.</param>
    /// <param Name="defaultTypeAchatVente">Code defaut achat vente.</param>
    /// <returns>Code clé</returns>
    public CodeLibelle GetTypeAchatVenteFromTypeArticle(Article article, CodeLibelle defaultTypeAchatVente = null) {
        // The default only matters when there is no article or no article type id. Article types
        // other than service, work or fees always fall through to the piece sale type, whatever
        // default was passed.
        if (defaultTypeAchatVente == null)
            defaultTypeAchatVente = Referentiel.CodeLibelles.TypeAchatVente.ObjVentePiece;

        if (article == null || string.IsNullOrEmpty(article.TypeArticleId))
            return defaultTypeAchatVente;
        else if (article.TypeArticle.Code == Referentiel.CodeLibelles.TypeArticle.CodePrestation || article.TypeArticle.Code == Referentiel.CodeLibelles.TypeArticle.CodeOuvrage) {
            return Referentiel.CodeLibelles.TypeAchatVente.ObjVenteService;
        } else if (article.TypeArticle.Code == Referentiel.CodeLibelles.TypeArticle.CodeFrais) {
            return Referentiel.CodeLibelles.TypeAchatVente.ObjVenteFR;
        }
        return Referentiel.CodeLibelles.TypeAchatVente.ObjVentePiece;
    }

    public OperationState EnvoyerDevis(Devis devis, Statut statut, SousStatut sousStatut) {
        OperationState opState = new OperationState(OP_ENVOI_STATUT_MOBILITE, devis.Model);
        opState.AddPersistentParametre("devis", devis);
        opState.AddPersistentParametre("statut", statut);
        opState.AddPersistentParametre("sousStatut", sousStatut);
        opState.AddParametre("evenenementSousStatut", sousStatut);
        // File relations are included when the sync setting is on, or always when the target
        // status is Accepted.
        bool envoyerFichiers = ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.envoiAvecFichiers", false) || statut == Referentiel.Statuts.Devis.ObjAccepte;

        List<string> otherKeys = new List<string>();
        // Collects the keys of pending save states that are not operations themselves.
        // Document-file relations are included only when files are to be sent.
        foreach (KeyValuePair<string, SaveState> keyState in DataManager.AppData.GetSaveStates().Where(x => !(x.Value is OperationState))) {
            if (envoyerFichiers || !(keyState.Value.Persistent is ModelRelDocumentFichier)) {
                otherKeys.Add(keyState.Key);
            }
       };

        return opState;
    }

    public bool EnvoyerDevis(Devis devis, Personne destinataire, string interlocuteur, string mails) {
        OperationState opState = new OperationState(OP_ENVOI_MOBILITE, devis.Model);
        opState.AddPersistentParametre("devis", devis);
        opState.AddPersistentParametre("destinataire", destinataire);
        opState.AddParametre("interlocuteur", interlocuteur);
        if (!string.IsNullOrEmpty(mails)) {
            opState.AddParametre("mails", mails);
        }
        bool envoyerFichiers = ConfigurationManagerAccess.Manager.GetBoolValue("synchro.signature.envoiAvecFichiers", false);

        List<string> otherKeys = new List<string>();
        foreach (KeyValuePair<string, SaveState> keyState in DataManager.AppData.GetSaveStates().Where(x => !(x.Value is OperationState))) {
            if (envoyerFichiers || !(keyState.Value.Persistent is ModelRelDocumentFichier)) {
                otherKeys.Add(keyState.Key);
            }
        };

        // The operation runs against the offline store together with the collected pending keys,
        // so those pending saves are processed alongside it. The method returns the service's
        // boolean result.
        EvrenixServiceResult result = DataManager.Offline.RunOperation(OP_ENVOI_MOBILITE, devis, opState, otherKeys);
        return result.Resultat;
    }

    protected override void ResetPersistent() {
        // The lines filter embeds the old PersistentId, so it must be dropped here or line loads
        // would keep targeting the previous quote.
        base.ResetPersistent();
        this.filtreLignes = null;
    }

    public List<ModelItem> LoadStatusDevis() {

        List<Statut> statuts = DataManager.Offline.GetObjects<Statut>(Filtres.GetStatutsFiltre(false));
        // Loaded here because the authorization check below needs to know whether the current
        // quote has any lines.
        LoadLignes();

        List<CodeLibelle> typesRefusDevis = engine.Sync.GetCodesLibelle(SCodeClasse.CL_REFUS_DEVIS);

        List<ModelItem> retour = new List<ModelItem>();
        foreach (Statut statut in statuts.Where(x => x.Classe == "DEV")) {
            // The Refused status is offered only when at least one refusal reason code exists.
            if (!typesRefusDevis.Any() && statut.Id == Referentiel.Statuts.Devis.CodeRefuse)
                continue;

            // Pas de gestion des sous statuts ordre de reparation (provient de sage 1000)
            if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + statut.Id, true)) {
                continue;
            }

            // A status is kept only when a current quote exists and the move from its current
            // status is authorized. Each kept status adds its own entry first, then its active,
            // rights-filtered sub-statuses sorted by label.
            if (this.Persistent != null && Referentiel.Statuts.Devis.IsStatutAuthorized(((Devis)this.Persistent).Statut, statut, LignesData != null && LignesData.Count > 0)) {

                Filtre filtreSousStatut = new Filtre("SousStatut");
                filtreSousStatut.AddFiltreAttribute(nameof(SousStatut.StatutPrincipal), statut.Id);
                filtreSousStatut.AddFiltreAttribute(nameof(SousStatut.Actif), true);

                List<ModelItem> subMenus = new List<ModelItem>();

                foreach (SousStatut s in DataManager.Offline.GetObjects<SousStatut>(filtreSousStatut).OrderBy(x => x.Libelle)) {
                    // Pas de gestion des sous statuts ordre de reparation (provient de sage 1000)
                    if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.sousStatut." + s.Id, true)) {
                        continue;
                    }

                    subMenus.Add(new ModelItem() {
                        Title = statut.Libelle + " > " + s.Libelle,
                        Statut = statut.Id,
                        SousStatut = s.Id,
                        Id = s.Id
                    });
                }

                // When a sub-status is mandatory for this status, only the sub-status entries are
                // offered, so the user cannot pick the bare status.
                if (!StatutHelper.IsSousStatutObligatoire(statut)) {
                    retour.Add(new ModelItem() {
                        Title = statut.Libelle,
                        Statut = statut.Id,
                        Id = statut.Id
                    });
                }

                retour.AddRange(subMenus);
            }
        }

        return retour;
    }

    /// <summary>
    /// Retourne la liste des LigneCommandeVente associés au devis.
    /// </summary>
    /// <param Name="devis">Le devis dont on souhaite les LigneCommandeVente associées. (Si devis non renseigné, utilise le devis courant).</param>
    /// <returns>Liste des LigneCommandeVente.</returns>
    public async Task<List<LigneCommandeVente>> GetLignesCommandeVenteAssocieesAsync(Devis devis = null) {
        // Falls back to the current Entity, as the static helpers do. The query itself runs on a
        // background task.
        devis = devis ?? DevisFactory.Factory.Entity;
        List<LigneCommandeVente> listToReturn = new List<LigneCommandeVente>();
        return await Task.Factory.StartNew(() => {
            Filtre fLigDevis = new Filtre("LigneDevis");
            fLigDevis.AddFiltreAttribute(nameof(LigneDevis.Entete), devis.GetUniqueId() + "!");
            string[] ids = DataManager.Offline.GetObjectsIds(fLigDevis);
            Filtre fLigCV = new Filtre("LigneCommandeVente");
            // The quote's line ids are joined with '|' to form a single filter value for the
            // sales-order lines.
            fLigCV.AddFiltreAttribute(nameof(LigneCommandeVente.LigneDevis), string.Join("|", ids));
            if (service.EvrenixServices.CanConnect)
                engine.Sync.Engine.SyncFiltre(fLigCV);
            else Dialogs.Toast.Show(Dialogs.Toast.EBadge.Information, Cultures.Trad.error_internet_required.UpperFirstChar());
            // The null-conditional makes this false when the filter has no Results, for example
            // when no sync could run offline, so an empty list is returned instead.
            if (fLigCV.Results?.Count > 0)
                return DataManager.Offline.GetObjects<LigneCommandeVente>(fLigCV);
            else
                return new List<LigneCommandeVente>();

        });
    }
}
}
