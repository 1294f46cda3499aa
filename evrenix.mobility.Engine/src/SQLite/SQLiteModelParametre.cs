/*
 * Holds a settings record and copies it to and from ModelParametre. The record has two version
 * strings, two type-list strings, four boolean switches and nine identifier strings.
 * SQLiteConverter reads all of them from the argument into this object, and SQLServerConverter
 * writes them back into the argument, after the base class has handled its own members. The two
 * methods list the same seventeen properties in the same order, which makes a missing one easy to
 * spot when a property is added.
 */
using data;

namespace SQLite
{

    public class SQLiteModelParametre : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes
        public string VersionProduit { get; set; }
        /// <summary>
        /// VersionProduit and VersionFichier are free strings. This class never parses or compares
        /// them, so any format passes through.
        /// </summary>
        public string VersionFichier { get; set; }
        /// <summary>
        /// TypesArret and TypesPanne are single strings copied whole; any inner structure is left
        /// for whoever reads them to interpret.
        /// </summary>
        public string TypesArret { get; set; }
        public string TypesPanne { get; set; }
        /// <summary>
        /// These four switches are value-type bools. After either conversion the two objects hold
        /// independent copies, so a later change to one does not affect the other.
        /// </summary>
        public bool ImputDirecteSectionAutorisee { get; set; }
        public bool ImputationDirecteParcAutorisee { get; set; }
        public bool ADIArticleStockeAutorise { get; set; }
        public bool QteReceptionInfQteCmde { get; set; }

        // FK
        public string RoleTechPrincipalId { get; set; }
        public string RoleTechSuppleantId { get; set; }
        public string DeviseDeBaseId { get; set; }
        public string SousStatutDIITVPlanifieeId { get; set; }
        public string SousStatutDIITVCreeeId { get; set; }
        public string StatutCreationITVId { get; set; }
        public string NatureRelevePoseId { get; set; }
        public string NatureReleveDeposeId { get; set; }
        public string NatureReleveDefautId { get; set; }
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelParametre element = (ModelParametre)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes
            this.VersionProduit = element.VersionProduit;
            this.VersionFichier = element.VersionFichier;
            this.TypesArret = element.TypesArret;
            this.TypesPanne = element.TypesPanne;
            this.ImputDirecteSectionAutorisee = element.ImputDirecteSectionAutorisee;
            this.ImputationDirecteParcAutorisee = element.ImputationDirecteParcAutorisee;
            this.ADIArticleStockeAutorise = element.ADIArticleStockeAutorise;
            this.QteReceptionInfQteCmde = element.QteReceptionInfQteCmde;

            // FK
            this.RoleTechPrincipalId = element.RoleTechPrincipalId;
            this.RoleTechSuppleantId = element.RoleTechSuppleantId;
            this.DeviseDeBaseId = element.DeviseDeBaseId;
            this.SousStatutDIITVPlanifieeId = element.SousStatutDIITVPlanifieeId;
            this.SousStatutDIITVCreeeId = element.SousStatutDIITVCreeeId;
            this.StatutCreationITVId = element.StatutCreationITVId;
            this.NatureRelevePoseId = element.NatureRelevePoseId;
            this.NatureReleveDeposeId = element.NatureReleveDeposeId;
            this.NatureReleveDefautId = element.NatureReleveDefautId;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // A wrong model type is rejected by this cast before the target is touched.
            ModelParametre element = (ModelParametre)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes
            element.VersionProduit = this.VersionProduit;
            element.VersionFichier = this.VersionFichier;
            element.TypesArret = this.TypesArret;
            element.TypesPanne = this.TypesPanne;
            element.ImputDirecteSectionAutorisee = this.ImputDirecteSectionAutorisee;
            element.ImputationDirecteParcAutorisee = this.ImputationDirecteParcAutorisee;
            element.ADIArticleStockeAutorise = this.ADIArticleStockeAutorise;
            element.QteReceptionInfQteCmde = this.QteReceptionInfQteCmde;

            // FK
            element.RoleTechPrincipalId = this.RoleTechPrincipalId;
            element.RoleTechSuppleantId = this.RoleTechSuppleantId;
            element.DeviseDeBaseId = this.DeviseDeBaseId;
            element.SousStatutDIITVPlanifieeId = this.SousStatutDIITVPlanifieeId;
            element.SousStatutDIITVCreeeId = this.SousStatutDIITVCreeeId;
            element.StatutCreationITVId = this.StatutCreationITVId;
            element.NatureRelevePoseId = this.NatureRelevePoseId;
            element.NatureReleveDeposeId = this.NatureReleveDeposeId;
            element.NatureReleveDefautId = this.NatureReleveDefautId;
        }
        #endregion
    }
} //end of root namespace declaration
