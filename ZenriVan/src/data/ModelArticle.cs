using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Configuration
    /// <summary>
    /// Modèle décrivant les article
    /// </summary>
    public class ModelArticle : ModelBase
    {
        [DataMember]
        /// <summary>
        /// Code de l'article : référence interne de la société
        /// </summary>
        public virtual string Code { get; set; }

        [DataMember]
        /// <summary>
        /// Descriptif court de l'article
        /// </summary>
        public string Designation { get; set; }

        [DataMember, ModelDesc(ShapeType = "UniteGestion")]
        /// <summary>
        /// Unité de stockage et d'intervention
        /// </summary>
        public string UniteGestionProposeeId { get; set; }

        [DataMember, ModelDesc(ShapeType = "ElementPerspective")]
        /// <summary>
        /// Type d'article
        /// </summary>
        public string FamilleArticleId { get; set; }

        [DataMember]
        /// <summary>
        /// Note ou description détaillée de l'article
        /// </summary>
        public string Note { get; set; }

        [DataMember]
        /// <summary>
        /// Image ou photo illustrant l'article.
        /// </summary>
        public byte[] Image { get; set; }
        /// <summary>
        /// Server path kept alongside the byte array Image; nothing shown fills one from the other.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Chemin de fichier serveur
        /// </summary>
        public string ImagePath { get; set; }
        [DataMember]
        /// <summary>
        /// Réference chez le fournisseur par défaut
        /// </summary>
        public string RefFabricant { get; set; }

        [DataMember]
        /// <summary>
        /// Indique si l'artcile peut être vendu
        /// </summary>
        public bool Vendu { get; set; }

        [DataMember]
        /// <summary>
        /// Indique si l'artcile peut être acheté
        /// </summary>
        public bool Achete { get; set; }
      
        [DataMember]
        /// <summary>
        /// Indique si l'artcile nécessite un numéro de lot ou de série pour la gestion.
        /// </summary>
        public bool SuiviParLot { get; set; }

        /// <summary>
        /// A single string, not a list: a null or empty value means every site may use the article.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Liste des codes Sites Utilisateurs qui utilisent cet article.
        /// L'article est utilisable par tous les sites si cette liste est null ou vide
        /// </summary>
        public string SitesUtilisateurs { get; set; }
        
        [DataMember, ModelDesc(ShapeType = "Etablissement")]
        /// <summary> Fabricant ou fournisseurs préféré de l'article </summary>
        public string FabricantId { get; set; }

        [DataMember, ModelDesc(ShapeType = "CodeLibelle")]
        /// <summary>
        /// Type principal de l'article.
        /// </summary>
        public string TypeArticleId { get; set; }

        /// <summary>
        /// Serialized with no ModelDesc, so it is a plain flag rather than a reference.
        /// </summary>
        [DataMember]
        public bool Stocke { get; set; }
    }
}
