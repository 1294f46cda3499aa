/*
 * Builds the delivery status choices shown to the user from the local SQLite store, through one
 * shared factory instance. GetStatuts reads two statuses and GetSousStatuts their sub-statuses.
 * LoadStatuts joins both into ModelItem entries, dropping any that the user's personalisation
 * rights disable.
 */
using System.Collections.Generic;
using System.Linq;
using core;
using data;
using tools;

namespace dao
{
    public class LivraisonAchatFactory : BaseAvecDocumentsFactory<LivraisonAchat>
    {
        private LivraisonAchatFactory() : base() { }

        private readonly static LivraisonAchatFactory instance = new LivraisonAchatFactory();

        #region Singleton

        public static LivraisonAchatFactory Factory
        {
            get { return instance; }
        }

        #endregion Singleton

        #region constantes pour affichages

        public const string SOUS_STATUT_TOUCH_TERMINE = "LIVATOUCHT" ;

        #endregion constantes pour affichages

        #region Loaders

        public static List<Statut> GetStatuts()
        {
            // Only the two statuses with these codes are read, sorted by Classe; an empty result
            // yields an empty list.
            string s = "SELECT * FROM SQLiteModelStatut WHERE Code = 'LIVACREEE' OR Code = 'LIVAVALIDEE'";
            var objs = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("Statut", s).ToList();

            return (objs != null && objs.Count > 0) ? objs.Cast<Statut>().OrderBy(x => x.Classe).ToList() : new List<Statut>();
        }

        public static List<SousStatut> GetSousStatuts(Statut statut = null)
        {
            // No status means no sub-statuses. Otherwise the query returns the sub-statuses of
            // both statuses whatever status is passed, sorted by StatutPrincipalId; LoadStatuts
            // then keeps only those of the current status.
            if (statut == null)
            {
                return new List<SousStatut>();
            }
            string s = "SELECT * FROM SQLiteModelSousStatut WHERE StatutPrincipalId = 'LIVACREEE' OR StatutPrincipalId = 'LIVAVALIDEE'";
            var objs = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("SousStatut", s).ToList();

            return (objs != null && objs.Count > 0) ? objs.Cast<SousStatut>().OrderBy(x => x.StatutPrincipalId).ToList() : new List<SousStatut>();
        }

        public static List<ModelItem> LoadStatuts()
        {
            List<ModelItem> items = new List<ModelItem>();

            foreach (var statut in GetStatuts())
            {
                // A right missing from personalisation defaults to true, so a status is hidden
                // only when "droit.statut." followed by its Id is set to false.
                if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.statut." + statut.Id, true))
                {
                    continue;
                }
                var plannings = new List<ModelItem>();

                foreach (var sousStatut in GetSousStatuts(statut))
                {
                    if (!ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.sousStatut." + sousStatut.Id, true))
                    {
                        continue;
                    }

                    if (sousStatut.StatutPrincipal.Id == statut.Id)
                    {
                        // Tag joins both ids as "statusId#subStatusId", while Id holds only the
                        // status.
                        plannings.Add(new ModelItem
                        {
                            Id = statut.Id,
                            Tag = statut.Id + "#" + sousStatut.Id,
                            Statut = statut.Id,
                            SousStatut = sousStatut.Id,
                            Title = statut.Libelle + " > " + sousStatut.Libelle
                        });
                    }
                }

                // A status whose sub-status is mandatory cannot be picked alone, so only its
                // sub-status entries appear. Otherwise the bare status comes first, followed by
                // its sub-statuses.
                if (!StatutHelper.IsSousStatutObligatoire(statut))
                {
                    items.Add(new ModelItem
                    {
                        Tag = statut.Id,
                        Statut = statut.Id,
                        Title = statut.Libelle,
                        Id = statut.Id
                    });
                }

                items.AddRange(plannings);
            }

            return items;
        }

        #endregion Loaders

    }
}
