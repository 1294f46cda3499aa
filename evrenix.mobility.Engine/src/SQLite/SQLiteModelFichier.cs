/*
 * Mirrors one Fichier record for SQLite and copies Nom, Chemin, Note and EnBase to and from a
 * ModelFichier, with each converter calling the base converter first.
 */
using data;

namespace SQLite
{
    public class SQLiteModelFichier : SQLiteModelBase
    {
        #region propriétés du model miroir

        public string Nom { get; set; }
        public string Chemin { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// EnBase is copied independently of Chemin; neither converter checks that the two agree.
        /// </summary>
        public bool EnBase { get; set; }

        #endregion

        #region convertisseurs


        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            ModelFichier cObject = (ModelFichier)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            Nom = cObject.Nom;
            Chemin = cObject.Chemin;
            Note = cObject.Note;
            EnBase = cObject.EnBase;
        }

        /// <summary>
        /// Writes into the given model in place and returns nothing.
        /// </summary>
        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            ModelFichier cObject = (ModelFichier)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            cObject.Nom = Nom;
            cObject.Chemin = Chemin;
            cObject.Note = Note;
            cObject.EnBase = EnBase;
        }
        #endregion
    }
}
