using System;

namespace SQLite
{
    /// <summary>
    /// Local SQLite row for an expense line. The sub-line is held as a plain Id string here, while
    /// the server object holds a nested ModelSousLigneDepense, so the converters translate between
    /// the two forms.
    /// </summary>
    public class SQLiteModelLigneDepense : SQLiteModelBase
    {
        /// <summary>
        /// Expense number
        /// </summary>
        public string Numero { get; set; }
        /// <summary>
        /// Key to preferred hourly rate
        /// </summary>
        public string TauxHoraireId { get; set; }
        /// <summary>
        /// Date of purchase or sale (if physical delivery)
        /// </summary>
        public DateTime DateAchatVente { get; set; }
        /// <summary>
        /// Quantity of articles purchased or sold
        /// </summary>
        public decimal QuantiteAchatVente { get; set; }
        /// <summary>
        /// Quantity returned to stock after purchase or sale
        /// </summary>
        public decimal QuantiteReintegree { get; set; }
        /// <summary>
        /// Amount in the company's general currency
        /// </summary>
        public decimal Montant { get; set; }
        /// <summary>
        /// Unit price in the company's general currency
        /// </summary>
        public decimal PrixUnitaire { get; set; }
        /// <summary>
        /// Discount
        /// </summary>
        public decimal Remise { get; set; }
        /// <summary>
        /// Indicates that the action has been carried out
        /// </summary>
        public bool Realise { get; set; }
        /// <summary>
        /// Cost regulated
        /// </summary>
        public bool Regularisee { get; set; }
        /// <summary>
        /// Fixed date indicator
        /// </summary>
        public bool FigeeDate { get; set; }
        /// <summary>
        /// Fixed person indication
        /// </summary>
        public bool FigeePersonne { get; set; }
        /// <summary>
        /// Key to the person who made the purchase and sale
        /// </summary>
        public string ImputationPersonneId { get; set; }
        /// <summary>
        /// Balance sheet source
        /// </summary>
        public string RessourceId { get; set; }
        /// <summary>
        /// Key to the Intervention costed
        /// </summary>
        public string ImputationInterventionId { get; set; }
        /// <summary>
        /// Key to company activity being charged
        /// </summary>
        public string ImputationActiviteId { get; set; }
        /// <summary>
        /// Key to the site costed
        /// </summary>
        public string ImputationParcId { get; set; }
        /// <summary>
        /// Element to be settled
        /// </summary>
        public string ElementPayeId { get; set; }
        /// <summary>
        /// Key to sub-task detailing any real technical actions to be carried out
        /// </summary>
        public string SousLigneDepenseId { get; set; }
        /// <summary>
        /// Key to the site where work is being carried out
        /// </summary>
        public string ImputationAdresseItvId { get; set; }
        /// <summary>
        /// Key to the company to be charged
        /// </summary>
        public string ImputationSocieteId { get; set; }
        /// <summary>
        /// Key to establishment costed
        /// </summary>
        public string ImputationEtablissementId { get; set; }
        /// <summary>
        /// Key to customer to be charged
        /// </summary>
        public string ImputationClientId { get; set; }
        /// <summary>
        /// Key to the type of movement (commercial or stock)
        /// </summary>
        public string TypeMouvementId { get; set; }
        /// <summary>
        /// Key of the direction of stock movements
        /// </summary>
        public string SensStockId { get; set; }
        /// <summary>
        /// Key of purchase or sale type
        /// </summary>
        public string TypeAchatVenteId { get; set; }
        /// <summary>
        /// Key to the state of the article after the expense
        /// </summary>
        public string EtatId { get; set; }
        /// <summary>
        /// Key to the budgetary line being charged
        /// </summary>
        public string ImputationSectionBudgetaireId { get; set; }
        /// <summary>
        /// Key to the article concerned
        /// </summary>
        public string ArticleId { get; set; }
        /// <summary>
        /// Key to warehouse indicating the movements (Comuat repartitions)
        /// </summary>
        public string MagasinId { get; set; }
        /// <summary>
        /// Key to the purshase or sale unit of measure
        /// </summary>
        public string UniteAchatVenteId { get; set; }
        /// <summary>
        /// Key to DMS for stocked items
        /// </summary>
        public string DSMId { get; set; }
        /// <summary>
        /// Key to lot for stocked item
        /// </summary>
        public string LotId { get; set; }
        /// <summary>
        /// External Ref
        /// </summary>
        public string RefExterne { get; set; }
        /// <summary>
        /// Telemaintenance transfer date
        /// </summary>
        public DateTime DateTransfert { get; set; }
        /// <summary>
        /// Put in the external calendar
        /// </summary>
        public bool VersCalendrierExterne { get; set; }

        /// <summary>
        /// Fills this row from a server expense line. A wrong type throws at the cast, the same as
        /// the other models.
        /// </summary>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelLigneDepense sqlServerLigneDepense = (data.ModelLigneDepense)sqlServerChildObject;

            // The base fields are copied before the line-specific fields.
            base.SQLiteConverter(sqlServerChildObject);

            this.Numero = sqlServerLigneDepense.Numero;
            this.TauxHoraireId = sqlServerLigneDepense.TauxHoraireId;
            this.DateAchatVente = sqlServerLigneDepense.DateAchatVente;
            this.QuantiteAchatVente = sqlServerLigneDepense.QuantiteAchatVente;
            this.QuantiteReintegree = sqlServerLigneDepense.QuantiteReintegree;
            this.Montant = sqlServerLigneDepense.Montant;
            this.PrixUnitaire = sqlServerLigneDepense.PrixUnitaire;
            this.Remise = sqlServerLigneDepense.Remise;
            this.Realise = sqlServerLigneDepense.Realise;
            this.Regularisee = sqlServerLigneDepense.Regularisee;
            this.FigeeDate = sqlServerLigneDepense.FigeeDate;
            this.FigeePersonne = sqlServerLigneDepense.FigeePersonne;
            this.ImputationPersonneId = sqlServerLigneDepense.ImputationPersonneId;
            this.RessourceId = sqlServerLigneDepense.RessourceId;
            this.ImputationInterventionId = sqlServerLigneDepense.ImputationInterventionId;
            this.ImputationActiviteId = sqlServerLigneDepense.ImputationActiviteId;
            this.ImputationParcId = sqlServerLigneDepense.ImputationParcId;
            this.ElementPayeId = sqlServerLigneDepense.ElementPayeId;
            // Only the key of the nested sub-line is kept. A null SousLigneDepenseDB gives a null
            // Id, so nothing is dereferenced.
            this.SousLigneDepenseId = sqlServerLigneDepense.SousLigneDepenseDB?.Id;
            this.ImputationAdresseItvId = sqlServerLigneDepense.ImputationAdresseItvId;
            this.ImputationSocieteId = sqlServerLigneDepense.ImputationSocieteId;
            this.ImputationEtablissementId = sqlServerLigneDepense.ImputationEtablissementId;
            this.ImputationClientId = sqlServerLigneDepense.ImputationClientId;
            this.TypeMouvementId = sqlServerLigneDepense.TypeMouvementId;
            this.SensStockId = sqlServerLigneDepense.SensStockId;
            this.TypeAchatVenteId = sqlServerLigneDepense.TypeAchatVenteId;
            this.EtatId = sqlServerLigneDepense.EtatId;
            this.ImputationSectionBudgetaireId = sqlServerLigneDepense.ImputationSectionBudgetaireId;
            this.ArticleId = sqlServerLigneDepense.ArticleId;
            this.MagasinId = sqlServerLigneDepense.MagasinId;
            this.UniteAchatVenteId = sqlServerLigneDepense.UniteAchatVenteId;
            this.DSMId = sqlServerLigneDepense.DSMId;
            this.LotId = sqlServerLigneDepense.LotId;
            this.RefExterne = sqlServerLigneDepense.RefExterne;
            this.DateTransfert = sqlServerLigneDepense.DateTransfert;
            this.VersCalendrierExterne = sqlServerLigneDepense.VersCalendrierExterne;
        }

        /// <summary>
        /// Writes this row into an existing server expense line. The nested sub-line object is
        /// rebuilt rather than copied.
        /// </summary>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelLigneDepense sqlServerLigneDepense = (data.ModelLigneDepense)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            sqlServerLigneDepense.Numero = this.Numero;
            sqlServerLigneDepense.TauxHoraireId = this.TauxHoraireId;
            sqlServerLigneDepense.DateAchatVente = this.DateAchatVente;
            sqlServerLigneDepense.QuantiteAchatVente = this.QuantiteAchatVente;
            sqlServerLigneDepense.QuantiteReintegree = this.QuantiteReintegree;
            sqlServerLigneDepense.Montant = this.Montant;
            sqlServerLigneDepense.PrixUnitaire = this.PrixUnitaire;
            sqlServerLigneDepense.Remise = this.Remise;
            sqlServerLigneDepense.Realise = this.Realise;
            sqlServerLigneDepense.Regularisee = this.Regularisee;
            sqlServerLigneDepense.FigeeDate = this.FigeeDate;
            sqlServerLigneDepense.FigeePersonne = this.FigeePersonne;
            sqlServerLigneDepense.ImputationPersonneId = this.ImputationPersonneId;
            sqlServerLigneDepense.RessourceId = this.RessourceId;
            sqlServerLigneDepense.ImputationInterventionId = this.ImputationInterventionId;
            sqlServerLigneDepense.ImputationActiviteId = this.ImputationActiviteId;
            sqlServerLigneDepense.ImputationParcId = this.ImputationParcId;
            sqlServerLigneDepense.ElementPayeId = this.ElementPayeId;
            // A null or empty Id clears the reference. Otherwise a new object carrying only its Id
            // is attached, so any other sub-line data on the server object is dropped and only the
            // key survives the round trip. For example, "" gives null, and "abc" gives { Id =
            // "abc" }.
            sqlServerLigneDepense.SousLigneDepenseDB = string.IsNullOrEmpty(this.SousLigneDepenseId) ? null : new data.ModelSousLigneDepense() { Id = this.SousLigneDepenseId };
            sqlServerLigneDepense.ImputationAdresseItvId = this.ImputationAdresseItvId;
            sqlServerLigneDepense.ImputationSocieteId = this.ImputationSocieteId;
            sqlServerLigneDepense.ImputationEtablissementId = this.ImputationEtablissementId;
            sqlServerLigneDepense.ImputationClientId = this.ImputationClientId;
            sqlServerLigneDepense.TypeMouvementId = this.TypeMouvementId;
            sqlServerLigneDepense.SensStockId = this.SensStockId;
            sqlServerLigneDepense.TypeAchatVenteId = this.TypeAchatVenteId;
            sqlServerLigneDepense.EtatId = this.EtatId;
            sqlServerLigneDepense.ImputationSectionBudgetaireId = this.ImputationSectionBudgetaireId;
            sqlServerLigneDepense.ArticleId = this.ArticleId;
            sqlServerLigneDepense.MagasinId = this.MagasinId;
            sqlServerLigneDepense.UniteAchatVenteId = this.UniteAchatVenteId;
            sqlServerLigneDepense.DSMId = this.DSMId;
            sqlServerLigneDepense.LotId = this.LotId;
            sqlServerLigneDepense.RefExterne = this.RefExterne;
            sqlServerLigneDepense.DateTransfert = this.DateTransfert;
            sqlServerLigneDepense.VersCalendrierExterne = this.VersCalendrierExterne;
        }
    }
}
