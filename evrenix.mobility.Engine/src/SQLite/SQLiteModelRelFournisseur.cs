/*
 * Carries a RelFournisseur row between the local SQLite row and data.ModelRelFournisseur in both
 * directions. Each converter casts its argument to the concrete type, so another model type throws
 * before anything is copied. It then calls the base converter and copies the six specific
 * properties unchanged.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelFournisseur : SQLiteModelBase
    {
        #region SpecificProperties
        public string CodeClient { get; set; }
        /// <summary>
        /// FournisseurComptoir is a plain bool, so a row always holds true or false.
        /// </summary>
        public bool FournisseurComptoir { get; set; }
        /// <summary>
        /// The four Id strings are copied without lookup or existence check, null included.
        /// </summary>
        public string AcheteurId { get; set; }
        public string FournisseurId { get; set; }
        public string SiteImputeId { get; set; }
        public string CommercialId { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelFournisseur element = (data.ModelRelFournisseur)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.CodeClient = element.CodeClient;
            this.FournisseurComptoir = element.FournisseurComptoir;
            this.AcheteurId = element.AcheteurId;
            this.FournisseurId = element.FournisseurId;
            this.SiteImputeId = element.SiteImputeId;
            this.CommercialId = element.CommercialId;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelFournisseur element = (data.ModelRelFournisseur)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.CodeClient = this.CodeClient;
            element.FournisseurComptoir = this.FournisseurComptoir;
            element.AcheteurId = this.AcheteurId;
            element.FournisseurId = this.FournisseurId;
            element.SiteImputeId = this.SiteImputeId;
            element.CommercialId = this.CommercialId;
        }
        #endregion
    }
}
