/*
 * Carries five identifier strings (DemandeInterventionId, InterventionId, SymptomeId, CauseId and
 * RemedeId) and copies them to and from ModelRelAnalyseCausale. The class has no other fields of
 * its own, so a conversion is the base copy plus these five assignments.
 */
using data;

namespace SQLite
{

    public class SQLiteModelRelAnalyseCausale : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes

        // FK
        public string DemandeInterventionId { get; set; }
        /// <summary>
        /// Any of the five may be null. The copy passes nulls through and does not check that at
        /// least one link is set.
        /// </summary>
        public string InterventionId { get; set; }
        public string SymptomeId { get; set; }
        public string CauseId { get; set; }
        public string RemedeId { get; set; }
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelRelAnalyseCausale element = (ModelRelAnalyseCausale)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes

            // FK
            this.DemandeInterventionId = element.DemandeInterventionId;
            this.InterventionId = element.InterventionId;
            this.SymptomeId = element.SymptomeId;
            this.CauseId = element.CauseId;
            this.RemedeId = element.RemedeId;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelRelAnalyseCausale element = (ModelRelAnalyseCausale)sqlServerChildObject;
            // Must list the same five properties as SQLiteConverter, since nothing else in this
            // class carries them across.
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes

            // FK
            element.DemandeInterventionId = this.DemandeInterventionId;
            element.InterventionId = this.InterventionId;
            element.SymptomeId = this.SymptomeId;
            element.CauseId = this.CauseId;
            element.RemedeId = this.RemedeId;
        }
        #endregion
    }
} //end of root namespace declaration
