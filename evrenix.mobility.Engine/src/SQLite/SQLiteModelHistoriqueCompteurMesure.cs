/*
 * Stores one measurement reading record in the local SQLite table and copies it to and from the
 * server-side ModelHistoriqueCompteurMesure. SQLiteConverter reads a server model into this
 * object, and SQLServerConverter writes this object's values into a server model that the caller
 * passes in. Each direction hands the common base fields to SQLiteModelBase first, then assigns
 * the same twenty-seven properties one to one. The two assignment lists must be kept in step
 * whenever a property is added. Four reference columns carry [Indexed] so that local lookups on
 * those ids can use an index.
 */
using System;
using data;

namespace SQLite
{
    public class SQLiteModelHistoriqueCompteurMesure : SQLiteModelBase
    {
        public Boolean ReleveFait { get; set; }
        public Boolean Obligatoire { get; set; }
        /// <summary>
        /// This is the only nullable flag in the class, and it is copied as nullable in both
        /// directions, so "not set" stays distinct from false. The plain Boolean properties cannot
        /// hold null and default to false when never assigned.
        /// </summary>
        public Boolean? ValeurVide { get; set; }
        public Decimal ValeurLue { get; set; }
        public Boolean EtatLu { get; set; }
        public Decimal ValeurReelle { get; set; }
        public Int32 NumeroOrdre { get; set; }
        public String Conformite { get; set; }
        public Int32 Conforme { get; set; }
        public DateTime DateHeure { get; set; }
        public String ConsigneProchainReleve { get; set; }
        public String MatriculeAppareil { get; set; }
        public String Lieu { get; set; }
        /// <summary>
        /// [Indexed] asks the SQLite mapping to build an index on this column, and it does the same
        /// for the other three marked ids. The attribute shapes only the local table. It does not
        /// change what the converters copy.
        /// </summary>
        [Indexed]
        public String InterventionId { get; set; }
        public String RapportId { get; set; }
        [Indexed]
        public String CompteurMesureId { get; set; }
        [Indexed]
        public String ProprieteDescId { get; set; }
        public String NatureReleveId { get; set; }
        public String AnomalieReleveId { get; set; }
        [Indexed]
        public String ElementParcId { get; set; }
        /// <summary>
        /// The typed value slots (string, text, int, enum, decimal, bool, date) are all copied
        /// every time. Nothing in this class picks which slot a given record actually uses or
        /// clears the unused ones.
        /// </summary>
        public String ValeurString { get; set; }
        public String ValeurTexte { get; set; }
        public Int32 ValeurInt { get; set; }
        public Int32 ValeurEnum { get; set; }
        public Decimal ValeurDecimal { get; set; }
        public Boolean ValeurBool { get; set; }
        public DateTime ValeurDate { get; set; }

        #region Surcharges
        public override void SQLiteConverter(ModelBase sqlServerChildObject)
        {
            // The cast happens before the base call, so passing a different ModelBase subtype
            // throws before any base field is written into this object.
            ModelHistoriqueCompteurMesure modelBdd = (ModelHistoriqueCompteurMesure)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            ReleveFait = modelBdd.ReleveFait;
            Obligatoire = modelBdd.Obligatoire;
            // Assigning a nullable to a nullable preserves null. If either side's type changed to
            // plain bool, this line and its counterpart in SQLServerConverter would stop
            // compiling.
            ValeurVide = modelBdd.ValeurVide;
            ValeurLue = modelBdd.ValeurLue;
            EtatLu = modelBdd.EtatLu;
            ValeurReelle = modelBdd.ValeurReelle;
            NumeroOrdre = modelBdd.NumeroOrdre;
            Conformite = modelBdd.Conformite;
            Conforme = modelBdd.Conforme;
            DateHeure = modelBdd.DateHeure;
            ConsigneProchainReleve = modelBdd.ConsigneProchainReleve;
            MatriculeAppareil = modelBdd.MatriculeAppareil;
            Lieu = modelBdd.Lieu;
            InterventionId = modelBdd.InterventionId;
            RapportId = modelBdd.RapportId;
            CompteurMesureId = modelBdd.CompteurMesureId;
            ProprieteDescId = modelBdd.ProprieteDescId;
            NatureReleveId = modelBdd.NatureReleveId;
            AnomalieReleveId = modelBdd.AnomalieReleveId;
            ElementParcId = modelBdd.ElementParcId;
            ValeurString = modelBdd.ValeurString;
            ValeurTexte = modelBdd.ValeurTexte;
            ValeurInt = modelBdd.ValeurInt;
            ValeurEnum = modelBdd.ValeurEnum;
            ValeurDecimal = modelBdd.ValeurDecimal;
            ValeurBool = modelBdd.ValeurBool;
            ValeurDate = modelBdd.ValeurDate;
        }

        public override void SQLServerConverter(ModelBase sqlServerChildObject)
        {
            // The argument is the destination here. Its existing properties are overwritten with
            // this object's values, and fields outside the base class and this list keep whatever
            // they held before.
            ModelHistoriqueCompteurMesure modelBdd = (ModelHistoriqueCompteurMesure)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            modelBdd.ReleveFait = ReleveFait;
            modelBdd.Obligatoire = Obligatoire;
            modelBdd.ValeurVide = ValeurVide;
            modelBdd.ValeurLue = ValeurLue;
            modelBdd.EtatLu = EtatLu;
            modelBdd.ValeurReelle = ValeurReelle;
            modelBdd.NumeroOrdre = NumeroOrdre;
            modelBdd.Conformite = Conformite;
            modelBdd.Conforme = Conforme;
            modelBdd.DateHeure = DateHeure;
            modelBdd.ConsigneProchainReleve = ConsigneProchainReleve;
            modelBdd.MatriculeAppareil = MatriculeAppareil;
            modelBdd.Lieu = Lieu;
            modelBdd.InterventionId = InterventionId;
            modelBdd.RapportId = RapportId;
            modelBdd.CompteurMesureId = CompteurMesureId;
            modelBdd.ProprieteDescId = ProprieteDescId;
            modelBdd.NatureReleveId = NatureReleveId;
            modelBdd.AnomalieReleveId = AnomalieReleveId;
            modelBdd.ElementParcId = ElementParcId;
            modelBdd.ValeurString = ValeurString;
            modelBdd.ValeurTexte = ValeurTexte;
            modelBdd.ValeurInt = ValeurInt;
            modelBdd.ValeurEnum = ValeurEnum;
            modelBdd.ValeurDecimal = ValeurDecimal;
            modelBdd.ValeurBool = ValeurBool;
            modelBdd.ValeurDate = ValeurDate;
        }
        #endregion
    }
}
