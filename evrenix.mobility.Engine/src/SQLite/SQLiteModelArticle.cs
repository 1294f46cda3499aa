/*
 * Maps an article row between its SQLite form and a data.ModelArticle object in both directions.
 * SQLiteConverter fills this object from a model, and SQLServerConverter writes this object's
 * values into a model the caller supplies. Each method casts the argument, lets SQLiteModelBase
 * handle its own columns, then copies the fifteen article properties one to one by name, with no
 * conversion or validation. Nothing but these two methods keeps the property lists in step, so a
 * property added here and left out of either method is lost on the round trip.
 */
using SQLite;

namespace SQLite
{
    public class SQLiteModelArticle : SQLiteModelBase
    {
        public string Code { get; set; } = null;
        public string Designation { get; set; } = null;
        public string UniteGestionProposeeId { get; set; } = null;
        public string FamilleArticleId { get; set; } = null;
        public string Note { get; set; } = null;
        /// <summary>
        /// Image and ImagePath are separate columns copied independently, so nothing here requires
        /// one to be set when the other is.
        /// </summary>
        public byte[] Image { get; set; } = null;
        public string ImagePath { get; set; } = null;
        public string RefFabricant { get; set; } = null;
        public bool Vendu { get; set; } = false;
        public bool Achete { get; set; } = false;
        public bool SuiviParLot { get; set; } = false;
        public string SitesUtilisateurs { get; set; } = null;
        public bool Stocke { get; set; } = false;
        public string FabricantId { get; set; } = null;
        public string TypeArticleId { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast throws InvalidCastException for any other model type before anything on
            // this object is written. A null argument passes the cast, and the field reads below
            // then throw NullReferenceException unless the base call fails first.
            data.ModelArticle child = (data.ModelArticle)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            Code = child.Code;
            Designation = child.Designation;
            UniteGestionProposeeId = child.UniteGestionProposeeId;
            FamilleArticleId = child.FamilleArticleId;
            Note = child.Note;
            // This assigns the array reference; no clone is made in this method.
            Image = child.Image;
            ImagePath = child.ImagePath;
            RefFabricant = child.RefFabricant;
            Vendu = child.Vendu;
            Achete = child.Achete;
            SuiviParLot = child.SuiviParLot;
            SitesUtilisateurs = child.SitesUtilisateurs;
            Stocke = child.Stocke;
            FabricantId = child.FabricantId;
            TypeArticleId = child.TypeArticleId;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Because the cast comes first, a wrong model type fails before the base call touches
            // the target.
            data.ModelArticle child = (data.ModelArticle)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.Code = Code;
            child.Designation = Designation;
            child.UniteGestionProposeeId = UniteGestionProposeeId;
            child.FamilleArticleId = FamilleArticleId;
            child.Note = Note;
            child.Image = Image;
            child.ImagePath = ImagePath;
            child.RefFabricant = RefFabricant;
            child.Vendu = Vendu;
            child.Achete = Achete;
            child.SuiviParLot = SuiviParLot;
            child.SitesUtilisateurs = SitesUtilisateurs;
            child.Stocke = Stocke;
            child.FabricantId = FabricantId;
            child.TypeArticleId = TypeArticleId;
        }
    }
}
