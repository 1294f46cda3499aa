/*
 * Keeps a RapportReleve record in step between the local SQLite row and data.ModelRapportReleve.
 * SQLiteConverter fills this row from the model and SQLServerConverter writes it back. Each casts
 * its argument first, then calls the base converter before copying the seven specific properties.
 */
namespace SQLite
{
    //SQLite Model
    public class SQLiteModelRapportReleve : SQLiteModelBase
    {
        #region SpecificProperties
        /// <summary>
        /// PrenomSignataire and NomSignataire are separate strings copied independently; nothing
        /// here requires them to be set when Signe is true.
        /// </summary>
        public string PrenomSignataire { get; set; }
        public string NomSignataire { get; set; }
        public string ComplementAdresse { get; set; }
        public string Commentaire { get; set; }
        public bool Signe { get; set; }
        /// <summary>
        /// InterventionId and TypeRapportReleveId are carried as plain strings, with no lookup of
        /// the records they name.
        /// </summary>
        public string InterventionId { get; set; }
        public string TypeRapportReleveId { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelRapportReleve element = (data.ModelRapportReleve)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.PrenomSignataire = element.PrenomSignataire;
            this.NomSignataire = element.NomSignataire;
            this.ComplementAdresse = element.ComplementAdresse;
            this.Commentaire = element.Commentaire;
            this.Signe = element.Signe;
            this.InterventionId = element.InterventionId;
            this.TypeRapportReleveId = element.TypeRapportReleveId;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // A model of another type throws at this cast before the target changes.
            data.ModelRapportReleve element = (data.ModelRapportReleve)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.PrenomSignataire = this.PrenomSignataire;
            element.NomSignataire = this.NomSignataire;
            element.ComplementAdresse = this.ComplementAdresse;
            element.Commentaire = this.Commentaire;
            element.Signe = this.Signe;
            element.InterventionId = this.InterventionId;
            element.TypeRapportReleveId = this.TypeRapportReleveId;
        }
        #endregion
    }
}
