/*
 * Keeps a RelPropriete record in step between local SQLite storage and data.ModelRelPropriete.
 * Most properties are copied as is, but EvrenixVisibilityCondition is an object on the model side
 * and a JSON string in the row. SQLiteConverter serializes it with SQLiteModelBase.JsonSettings,
 * and SQLServerConverter parses it back. Each converter casts its argument first and calls the
 * base converter before copying the specific fields.
 */
using Newtonsoft.Json;

namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRelPropriete : SQLiteModelBase
	{
        #region SpecificProperties
        /// <summary>
        /// NumeroOrdre is copied unchanged; neither converter renumbers rows or checks for
        /// duplicates.
        /// </summary>
        public int NumeroOrdre { get; set; }
        /// <summary>
        /// The six flags are independent bools; combinations such as Obligatoire together with
        /// LectureSeule are not rejected here.
        /// </summary>
        public bool Obligatoire { get; set; }
        public bool ObligatoireSiTerminal { get; set; }
        public bool LectureSeule { get; set; }
        public bool Visible { get; set; }
        public bool HeritageAmont { get; set; }
        public bool ToujoursHeriter { get; set; }
        /// <summary>
        /// These Id strings are copied without lookup; ParamEtablissement1Id and
        /// ParamEtablissement2Id are independent and may both be null.
        /// </summary>
        public string ProprieteId { get; set; }
        public string ParamEtablissement1Id { get; set; }
        public string ParamEtablissement2Id { get; set; }
        public string EntiteId { get; set; }
        public string RoleEtablissementId { get; set; }
        public string OrigineHeritageId { get; set; }
        public string ElementPerspectiveId { get; set; }
        public string TypeElementParcId { get; set; }
        /// <summary>
        /// Holds the JSON text of the model's EvrenixVisibilityCondition, so the row can store the
        /// object in a single text column.
        /// </summary>
        public string EvrenixVisibilityCondition { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRelPropriete element = (data.ModelRelPropriete)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.NumeroOrdre = element.NumeroOrdre;
            this.Obligatoire = element.Obligatoire;
            this.ObligatoireSiTerminal = element.ObligatoireSiTerminal;
            this.LectureSeule = element.LectureSeule;
            this.Visible = element.Visible;
            this.HeritageAmont = element.HeritageAmont;
            this.ToujoursHeriter = element.ToujoursHeriter;
            this.ProprieteId = element.ProprieteId;
            this.ParamEtablissement1Id = element.ParamEtablissement1Id;
            this.ParamEtablissement2Id = element.ParamEtablissement2Id;
            this.EntiteId = element.EntiteId;
            this.RoleEtablissementId = element.RoleEtablissementId;
            this.OrigineHeritageId = element.OrigineHeritageId;
            this.ElementPerspectiveId = element.ElementPerspectiveId;
            this.TypeElementParcId = element.TypeElementParcId;
            // Json.NET writes a null condition as the text "null", not as a null column; reading
            // "null" back deserializes to null, so the round trip still yields null.
            this.EvrenixVisibilityCondition = JsonConvert.SerializeObject(element.EvrenixVisibilityCondition, SQLiteModelBase.JsonSettings);
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast precedes the base call, so a wrong model type throws before anything in the
            // target changes.
            data.ModelRelPropriete element = (data.ModelRelPropriete)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.NumeroOrdre = this.NumeroOrdre;
            element.Obligatoire = this.Obligatoire;
            element.ObligatoireSiTerminal = this.ObligatoireSiTerminal;
            element.LectureSeule = this.LectureSeule;
            element.Visible = this.Visible;
            element.HeritageAmont = this.HeritageAmont;
            element.ToujoursHeriter = this.ToujoursHeriter;
            element.ProprieteId = this.ProprieteId;
            element.ParamEtablissement1Id = this.ParamEtablissement1Id;
            element.ParamEtablissement2Id = this.ParamEtablissement2Id;
            element.EntiteId = this.EntiteId;
            element.RoleEtablissementId = this.RoleEtablissementId;
            element.OrigineHeritageId = this.OrigineHeritageId;
            element.ElementPerspectiveId = this.ElementPerspectiveId;
            element.TypeElementParcId = this.TypeElementParcId;
            // The stored JSON is parsed back into a EvrenixVisibility with the same settings used
            // to write it, and malformed text makes Json.NET throw.
            element.EvrenixVisibilityCondition = this.EvrenixVisibilityCondition == null ? null : JsonConvert.DeserializeObject<data.EvrenixVisibility>(this.EvrenixVisibilityCondition, SQLiteModelBase.JsonSettings);
        }
        #endregion
    }
}
