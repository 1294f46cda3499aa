using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Configuration;Tag:Reference
    /// <summary>
    /// Modèle décrivant une valeur dans une liste de valeurs (peut contenir d'autres valeurs).
    /// </summary>
    public class ModelCodeLibelle : ModelBase
    {
        [DataMember]
        /// <summary>
        /// Code de la valeur : camera pour le type article. Geste pour boutique.
        /// </summary>
        public string Code { get; set; }

        [DataMember]
        /// <summary>
        /// Position dans une liste de valeurs.
        /// </summary>
        public int NumeroOrdre { get; set; }

        [DataMember]
        /// <summary>
        /// Couleur sous forme de code HTML pour la couleur de fond : #AABBCC.
        /// </summary>
        public string CouleurFond { get; set; }

        [DataMember]
        /// <summary>
        /// Couleur sous forme de code HTML pour la couleur du texte : #AABBCC.
        /// </summary>
        public string CouleurTexte { get; set; }

        [DataMember]
        /// <summary>
        /// Clé de correspondance dans une application externe. 
        /// </summary>
        public string RefExterne { get; set; }
        
        [DataMember]
        /// <summary>
        /// Note interne à la société : Notes sur la valeur, ou description élargie.
        /// </summary>
        public string Note { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// La valeur courante est composée de sous valeurs (exemple : Type article : ordre = camera + taille = reflex).
        /// </summary>
        public string ParentId { get; set; }

        [DataMember]
        /// <summary>
        /// Classe technique (habituellement utilisée pour des regroupements ou des condidiotions de format d'affichage
        /// </summary>
        public string ClasseId { get; set; }
       
        /// <summary>
        /// Read-only alias of ClasseId with no DataMember, so it is not serialized.
        /// </summary>
        public string Classe { get { return ClasseId; } }

        /// <summary>
        /// EmitDefaultValue false leaves this field out of the output when it holds its default
        /// value.
        /// </summary>
        [DataMember(EmitDefaultValue=false)]
        public EvrenixVisibility EvrenixVisibilityCondition { get; set;}
    }
}
