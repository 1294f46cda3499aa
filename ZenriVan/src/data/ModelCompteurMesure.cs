using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Compteur
    /// <summary>
    ///  Compteur ou Capteur permettant de suivre une valeur spécifique en un emplacement donné
    /// </summary>
    public class ModelCompteurMesure : ModelBase
    {
        [DataMember]
        /// <summary>
        /// Code parc récupéré de l'implantation
        /// </summary>
        public string CodeParc { get; set; }

        [DataMember]
        /// <summary>
        /// Référence externe à conserver de façon confidentielle
        /// </summary>
        public string CodeBarreExterne { get; set; }

        /// <summary>
        /// The direction the reading moves when there is a fault: true means the value rises.
        /// </summary>
        [DataMember]
        /// <summary>
        /// true si augmentation de la valeur relevée en cas de panne
        /// </summary>
        public bool SensValeurRelevee { get; set; }

        [DataMember]
        /// <summary>
        /// Compteur ayant une évolution positive et dont on conserve l'historique des relevés
        /// </summary>
        public bool SuiviHistorique { get; set; }

        /// <summary>
        /// ValeurReelle, BorneMin and BorneMax are decimals, so an unset counter reads as 0 and
        /// cannot be told apart from a real zero.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Compteur initialisé dans EVRENIX : Valeur actuelle du compteur.
        /// </summary>
        public decimal ValeurReelle { get; set; }

        [DataMember]
        /// <summary>
        /// Valeur minimale du compteur : Compteur initialisé dans EVRENIX
        /// </summary>
        public decimal BorneMin { get; set; }

        [DataMember]
        /// <summary>
        /// Valeur maximale du compteur : Compteur initialisé dans EVRENIX
        /// </summary>
        public decimal BorneMax { get; set; }

        [DataMember]
        /// <summary>
        /// Dernière valeur relevée pour ce compteur
        /// </summary>
        public decimal ValeurLue { get; set; }

        [DataMember]
        /// <summary>
        /// Valeur limite du compteur
        /// </summary>
        public decimal LimiteCompteur { get; set; }

        /// <summary>
        /// Default DateTime.MinValue when no reading has been recorded.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Indique la date et l'heure du dernier relevé
        /// </summary>
        public DateTime DateHeureReleve { get; set; }

        [DataMember]
        /// <summary>
        /// Conditions ou valeurs attendus du prochain relevé
        /// </summary>
        public string ConsigneProchainRelevage { get; set; }

        [DataMember]
        /// <summary>
        /// Note : descriptif du compteur.
        /// </summary>
        public string Note { get; set; }
        
        [DataMember]
        /// <summary>
        /// Précision de l'endroit où l'on prendra réellement la valeur
        /// </summary>
        public string Lieu { get; set; }
        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Unité principale de comptage ou de relevé
        /// </summary>
        public string UniteComptageMesureId { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Type de mesure : kilométrage, Surface, fluide...
        /// </summary> 
        public string GrandeurPhysiqueId { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Type principal du  compteur
        /// </summary>
        public string TypeCompteurId { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Sous-Type du compteur
        /// </summary>
        public string SousTypeCompteurId { get; set; }

        [DataMember, ModelDesc(ShapeType = "NatureReleve")]
        /// <summary> Nature du dernier relevé effectué pour ce compteur</summary>
        public string DerniereNatureReleveeId { get; set; }

        [DataMember, ModelDesc(ShapeType = "ElementParc")]
        /// <summary>
        /// Equipement sur lesquel le compteur est posé
        /// </summary>
        public string ElementParcId { get; set; }
    }
}
