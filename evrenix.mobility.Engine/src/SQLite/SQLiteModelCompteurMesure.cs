using SQLite;

namespace SQLite
{
    /// <summary>
    /// Local row for a meter measure, keeping the raw reading, the real computed value, its bounds
    /// and the last reading date.
    /// </summary>
    public class SQLiteModelCompteurMesure : SQLiteModelBase
    {
        public string CodeParc { get; set; } = null;
        public string CodeBarreExterne { get; set; } = null;

        /// <summary>
        /// Le sens de la valeur relevée:
        /// Un vrai compteur tourne dans un sens conventionnel (aiguilles de  d'une horloge), ce paramIntervetre est mis à vrai. La valeur du compteur augmente donc la valeur relevée.
        /// Un "faux" compteur d'horloge va dans un sens anti-conventionnel (sens inverse des aiguilles d'une horloge), ce paramIntervetre est mis à faux, la mesure du compteur diminue donc le complément à la valeur limite permet d'augmenter la valeur consommée:
        /// Valeur mesurée = Limite - Valeur relevée
        /// Valeur à intégrer dans le compteur = (Limite - Valeur mesurée) + Valeur précédente
        /// </summary>
        public bool SensValeurRelevee { get; set; } = false;

        /// <summary>
        /// Dernier relevé effectué sur cette mesure : on stocke la date et la valeur
        /// </summary>
        public bool SuiviHistorique { get; set; } = false;

        /// <summary>
        /// C'est la valeur reelle de calcul du compteur, en retirant le changement sens valeur relevee et la conversion d'unite
        /// </summary>
        public decimal ValeurReelle { get; set; } = 0;

        /// <summary>
        /// Valeur Min du compteur
        /// </summary>
        public decimal BorneMin { get; set; } = 0;

        /// <summary>
        /// Valeur max du compteur
        /// </summary>
        public decimal BorneMax { get; set; } = 0;
        /// <summary>
        /// Raw value as read on the device, before the direction and unit handling that yields
        /// ValeurReelle.
        /// </summary>
        public decimal ValeurLue { get; set; } = 0;
        /// <summary>
        /// Limit used by the reverse-direction formula. Example with limit 1000, read 200 and
        /// previous 50: measured = 1000 - 200 = 800, stored = (1000 - 800) + 50 = 250.
        /// </summary>
        public decimal LimiteCompteur { get; set; } = 0;

        /// <summary>
        /// Dernière date et heure du relevé
        /// </summary>
        public System.DateTime DateHeureReleve { get; set; }
        public string ConsigneProchainRelevage { get; set; } = null;
        public string Note { get; set; } = null;

        /// <summary>
        /// Quel lieu (emplacement)
        /// </summary>
        public string Lieu { get; set; } = null;
        public string UniteComptageMesureId { get; set; } = null;
        public string GrandeurPhysiqueId { get; set; } = null;
        public string TypeCompteurId { get; set; } = null;
        public string SousTypeCompteurId { get; set; } = null;
        public string DerniereNatureReleveeId { get; set; } = null;
        public string ElementParcId { get; set; } = null;

        /// <summary>
        /// Convert from SQLServer child object model to SQLite Object.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object converted into robust base model</param>
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelCompteurMesure.
            data.ModelCompteurMesure child = (data.ModelCompteurMesure)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            //Conversion Child object
            CodeParc = child.CodeParc;
            CodeBarreExterne = child.CodeBarreExterne;
            // Only the flag is copied; neither converter applies the reverse-direction formula, so
            // the stored values already hold whatever the server computed.
            SensValeurRelevee = child.SensValeurRelevee;
            SuiviHistorique = child.SuiviHistorique;
            // Decimals are copied as they are; no check keeps ValeurReelle between BorneMin and
            // BorneMax.
            ValeurReelle = child.ValeurReelle;
            BorneMin = child.BorneMin;
            BorneMax = child.BorneMax;
            ValeurLue = child.ValeurLue;
            LimiteCompteur = child.LimiteCompteur;
            DateHeureReleve = child.DateHeureReleve;
            ConsigneProchainRelevage = child.ConsigneProchainRelevage;
            Note = child.Note;
            Lieu = child.Lieu;
            UniteComptageMesureId = child.UniteComptageMesureId;
            GrandeurPhysiqueId = child.GrandeurPhysiqueId;
            TypeCompteurId = child.TypeCompteurId;
            SousTypeCompteurId = child.SousTypeCompteurId;
            DerniereNatureReleveeId = child.DerniereNatureReleveeId;
            ElementParcId = child.ElementParcId;
        }

        /// <summary>
        /// Convert from SQLite Object to SQLServer child object model.
        /// </summary>
        /// <param name="sqlServerChildObject">SQLServer child object to fill by SQLite base model Object</param>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Throws InvalidCastException when the argument is not a ModelCompteurMesure.
            data.ModelCompteurMesure child = (data.ModelCompteurMesure)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            //Conversion Child object
            child.CodeParc = CodeParc;
            child.CodeBarreExterne = CodeBarreExterne;
            child.SensValeurRelevee = SensValeurRelevee;
            child.SuiviHistorique = SuiviHistorique;
            child.ValeurReelle = ValeurReelle;
            child.BorneMin = BorneMin;
            child.BorneMax = BorneMax;
            child.ValeurLue = ValeurLue;
            child.LimiteCompteur = LimiteCompteur;
            child.DateHeureReleve = DateHeureReleve;
            child.ConsigneProchainRelevage = ConsigneProchainRelevage;
            child.Note = Note;
            child.Lieu = Lieu;
            child.UniteComptageMesureId = UniteComptageMesureId;
            child.GrandeurPhysiqueId = GrandeurPhysiqueId;
            child.TypeCompteurId = TypeCompteurId;
            child.SousTypeCompteurId = SousTypeCompteurId;
            child.DerniereNatureReleveeId = DerniereNatureReleveeId;
            child.ElementParcId = ElementParcId;
        }
    }
}
