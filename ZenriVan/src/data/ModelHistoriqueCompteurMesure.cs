/*
 * Holds one record as a data contract derived from ModelBase. Every property is a DataMember, so
 * DataContractSerializer writes all of them: base members first, then these in alphabetical order
 * rather than the order declared here. Links to other records are plain id strings whose ModelDesc
 * attribute names the shape type they point to, and nothing in the class loads or checks them.
 * When an element is missing on deserialization, the CLR default stays: a string is null, a number
 * zero, a flag false and a date DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace data
{
    [DataContract]
    [Serializable]
    public class ModelHistoriqueCompteurMesure : ModelBase
    {
        [DataMember]
        public bool ReleveFait { get; set; }

        [DataMember]
        public bool Obligatoire { get; set; }

        /// <summary>
        /// Nullable, so null, true and false are three distinct states that survive serialization,
        /// unlike the plain bool members around it.
        /// </summary>
        [DataMember]
        public bool? ValeurVide { get; set; }

        [DataMember]
        public decimal ValeurLue { get; set; }

        [DataMember]
        public bool EtatLu { get; set; }

        [DataMember]
        public decimal ValeurReelle { get; set; }

        [DataMember]
        public int NumeroOrdre { get; set; }

        [DataMember]
        public string Conformite { get; set; }

        [DataMember]
        public int Conforme { get; set; }

        [DataMember]
        public DateTime DateHeure { get; set; }

        [DataMember]
        public string ConsigneProchainReleve { get; set; }

        [DataMember]
        public string MatriculeAppareil { get; set; }

        [DataMember]
        public string Lieu { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "Intervention")]
        public string InterventionId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "RapportReleve")]
        public string RapportId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "CompteurMesure")]
        public string CompteurMesureId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ProprieteDesc")]
        public string ProprieteDescId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "NatureReleve")]
        public string NatureReleveId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "AnomalieReleve")]
        public string AnomalieReleveId { get; set; }

        [DataMember]
        [ModelDesc(ShapeType = "ElementParc")]
        public string ElementParcId { get; set; }

        /// <summary>
        /// ValeurString through ValeurDate, together with ValeurLue and ValeurReelle above, are
        /// separate slots for a value. The class neither picks one nor converts between them, so a
        /// reader must know which slot the writer filled.
        /// </summary>
        [DataMember]
        public string ValeurString { get; set; }

        [DataMember]
        public string ValeurTexte { get; set; }

        [DataMember]
        public int ValeurInt { get; set; }

        [DataMember]
        public int ValeurEnum { get; set; }

        [DataMember]
        public decimal ValeurDecimal { get; set; }

        [DataMember]
        public bool ValeurBool { get; set; }

        [DataMember]
        public DateTime ValeurDate { get; set; }
    }
}
