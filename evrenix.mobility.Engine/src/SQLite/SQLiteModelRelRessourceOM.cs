/*
 * Holds a resource line and copies its ten simple values and thirteen identifier strings to and
 * from ModelRelRessourceOM. SQLiteConverter fills this object from the argument, and
 * SQLServerConverter writes this object's values into the argument it is given. Each method casts
 * the argument, lets the base class handle its shared members, and then assigns the twenty-three
 * properties one by one. The two methods must therefore stay in step whenever a property is added
 * or removed.
 */
using data;

namespace SQLite
{

    public class SQLiteModelRelRessourceOM : SQLiteModelBase
    {

        // Accessors
        #region Accessors

        // Simple attributes
        public bool AConsommer { get; set; }
        /// <summary>
        /// FigeeDate and FigeePersonne are separate flags, so either can be set without the other,
        /// and both are carried across unchanged.
        /// </summary>
        public bool FigeeDate { get; set; }
        public bool FigeePersonne { get; set; }
        /// <summary>
        /// Heure, NumeroOrdre and Translation are ints copied unchanged. No range check applies, so
        /// zero or negative values pass through in both directions.
        /// </summary>
        public int Heure { get; set; }
        public int NumeroOrdre { get; set; }
        /// <summary>
        /// QuantiteUniteGestion and QuantiteUniteNormalisee are independent decimals. Neither is
        /// derived from the other here, and both are copied exactly, so the pair stays as the
        /// source held it.
        /// </summary>
        public decimal QuantiteUniteGestion { get; set; }
        public decimal QuantiteUniteNormalisee { get; set; }
        public string RefExterne { get; set; }
        /// <summary>
        /// RefExterneArticle and ArticleId are copied independently; no consistency between them is
        /// checked or enforced here.
        /// </summary>
        public string RefExterneArticle { get; set; }
        public int Translation { get; set; }

        // FK
        public string ArticleId { get; set; }
        /// <summary>
        /// A null identifier is copied as null and is never replaced by a default.
        /// </summary>
        public string ArticleMagasinId { get; set; }
        public string CouleurId { get; set; }
        public string EtatId { get; set; }
        public string IntervenantId { get; set; }
        public string MagasinId { get; set; }
        public string OperationId { get; set; }
        public string RessourceId { get; set; }
        public string RessourceOMModeleId { get; set; }
        public string ServiceEquipeId { get; set; }
        public string TypeRessourceOMId { get; set; }
        public string UniteGestionId { get; set; }
        public string UniteNormaliseeId { get; set; }
        #endregion


        // Methods
        #region Methods

        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // A different ModelBase subtype throws InvalidCastException here, so a failed call
            // changes no property of this object.
            ModelRelRessourceOM element = (ModelRelRessourceOM)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            // Simple attributes
            this.AConsommer = element.AConsommer;
            this.FigeeDate = element.FigeeDate;
            this.FigeePersonne = element.FigeePersonne;
            this.Heure = element.Heure;
            this.NumeroOrdre = element.NumeroOrdre;
            this.QuantiteUniteGestion = element.QuantiteUniteGestion;
            this.QuantiteUniteNormalisee = element.QuantiteUniteNormalisee;
            this.RefExterne = element.RefExterne;
            this.RefExterneArticle = element.RefExterneArticle;
            this.Translation = element.Translation;

            // FK
            this.ArticleId = element.ArticleId;
            this.ArticleMagasinId = element.ArticleMagasinId;
            this.CouleurId = element.CouleurId;
            this.EtatId = element.EtatId;
            this.IntervenantId = element.IntervenantId;
            this.MagasinId = element.MagasinId;
            this.OperationId = element.OperationId;
            this.RessourceId = element.RessourceId;
            this.RessourceOMModeleId = element.RessourceOMModeleId;
            this.ServiceEquipeId = element.ServiceEquipeId;
            this.TypeRessourceOMId = element.TypeRessourceOMId;
            this.UniteGestionId = element.UniteGestionId;
            this.UniteNormaliseeId = element.UniteNormaliseeId;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // The same cast guard applies in the reverse direction: a failed cast leaves the
            // target untouched.
            ModelRelRessourceOM element = (ModelRelRessourceOM)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            // Simple attributes
            element.AConsommer = this.AConsommer;
            element.FigeeDate = this.FigeeDate;
            element.FigeePersonne = this.FigeePersonne;
            element.Heure = this.Heure;
            element.NumeroOrdre = this.NumeroOrdre;
            element.QuantiteUniteGestion = this.QuantiteUniteGestion;
            element.QuantiteUniteNormalisee = this.QuantiteUniteNormalisee;
            element.RefExterne = this.RefExterne;
            element.RefExterneArticle = this.RefExterneArticle;
            element.Translation = this.Translation;

            // FK
            element.ArticleId = this.ArticleId;
            element.ArticleMagasinId = this.ArticleMagasinId;
            element.CouleurId = this.CouleurId;
            element.EtatId = this.EtatId;
            element.IntervenantId = this.IntervenantId;
            element.MagasinId = this.MagasinId;
            element.OperationId = this.OperationId;
            element.RessourceId = this.RessourceId;
            element.RessourceOMModeleId = this.RessourceOMModeleId;
            element.ServiceEquipeId = this.ServiceEquipeId;
            element.TypeRessourceOMId = this.TypeRessourceOMId;
            element.UniteGestionId = this.UniteGestionId;
            element.UniteNormaliseeId = this.UniteNormaliseeId;
        }
        #endregion
    }
} //end of root namespace declaration
