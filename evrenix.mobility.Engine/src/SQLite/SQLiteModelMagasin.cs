/*
 * Copies three string properties, Code, ImputationEtablissementId and LieuDeLivraisonId, between
 * this object and a data.ModelMagasin in either direction, after the base converter runs on the
 * same object.
 */
namespace SQLite
{
    public class SQLiteModelMagasin : SQLiteModelBase
    {
        /// <summary>
        /// Short Code
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// These have no doc comment and are copied as they are in both converters; a null stays
        /// null.
        /// </summary>
        public string ImputationEtablissementId { get; set; }
        public string LieuDeLivraisonId { get; set; }

        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelMagasin magasin = (data.ModelMagasin)sqlServerChildObject;

            base.SQLiteConverter(sqlServerChildObject);

            this.Code = magasin.Code;
            this.ImputationEtablissementId = magasin.ImputationEtablissementId;
            this.LieuDeLivraisonId = magasin.LieuDeLivraisonId;
        }

        /// <summary>
        /// Overwrites the three values on the caller's data.ModelMagasin in place. A wrong runtime
        /// type throws at the cast before anything changes.
        /// </summary>
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            data.ModelMagasin magasin = (data.ModelMagasin)sqlServerChildObject;

            base.SQLServerConverter(sqlServerChildObject);

            magasin.Code = this.Code;
            magasin.ImputationEtablissementId = this.ImputationEtablissementId;
            magasin.LieuDeLivraisonId = this.LieuDeLivraisonId;
        }
    }
}
