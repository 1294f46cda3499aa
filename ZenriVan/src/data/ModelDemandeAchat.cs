using System;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace data
{
    [Serializable, DataContract]
    /// @category Tag:Stock;Tag:Transaction
    /// <summary>
    /// Modèle décrivant les demandes d'achat ou de vente.
    /// </summary>
    public class ModelDemandeAchat : ModelBase
    {
        [DataMember]
        /// <summary>
        /// Description de la demande.
        /// </summary>
        public string Designation { get; set; }

        [DataMember]
        /// <summary>
        /// Référence article du fournisseur.
        /// </summary>
        public string ReferenceFournisseur { get; set; }

        /// <summary>
        /// The attributes stay in effect even with the summary placed between them.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Cycle de vie de la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Statut")]
        public string StatutId { get; set; }

        [DataMember]
        /// <summary>
        /// Sens de la demande : Achat ou vente locale.
        /// </summary>
        [ModelDesc(ShapeType = "CodeLibelle")]
        public string TypeAchatVenteId { get; set; }

        [DataMember]
        /// <summary>
        /// Quantité de l'article demandé.
        /// </summary>
        public decimal QuantiteAchatVente { get; set; }

        [DataMember]
        /// <summary>
        /// Unité dans laquelle est exprimée la quantité demandée.
        /// </summary>
        [ModelDesc(ShapeType = "UniteGestion")]
        public string UniteAchatVenteId { get; set; }

        [DataMember]
        /// <summary>
        /// Prix unitaire en devise étrangère de l'article.
        /// </summary>
        public decimal PrixUnitaireDevise { get; set; }

        [DataMember]
        /// <summary>
        /// Prix unitaire en euro de l'article.
        /// </summary>
        public decimal PrixUnitaire { get; set; }

        /// <summary>
        /// A percentage: 10 means a 10% discount.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Remise en pourcentage accordée sur le prix unitaire.
        /// </summary>
        public decimal Remise { get; set; }

        /// <summary>
        /// Computed on the server, not here. Example: 12.50 × 4 × (1 − 10/100) = 45.00.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Montant de la demande en devise étrangère. Calculé par EVRENIX par PrixUnitaireDevise * QuantiteAchatVente * ( 1 - remise / 100 )
        /// </summary>
        public decimal MontantDevise { get; set; }

        /// <summary>
        /// Same formula in euros; changing price, quantity or discount locally leaves this value
        /// unchanged.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Montant de la demande en euro. Calculé par EVRENIX par PrixUnitaire * QuantiteAchatVente * ( 1 - remise / 100 )
        /// </summary>
        public decimal Montant { get; set; }

        [DataMember]
        /// <summary>
        /// Intervention à laquelle est imputée cette demande.
        /// </summary>
        [ModelDesc(ShapeType = "Intervention")]
        public string ImputationInterventionId { get; set; }

        [DataMember]
        /// <summary>
        /// Article concernée par la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Article")]
        public string ArticleId { get; set; }

        [DataMember]
        /// <summary>
        /// Magasin origine de la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Magasin")]
        public string MagasinId { get; set; }

        [DataMember]
        /// <summary>
        /// Fournisseur de la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Etablissement")]
        public string FournisseurId { get; set; }

        [DataMember]
        /// <summary>
        /// Personne ayant en charge le suivi de la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Personne")]
        public string AcheteurId { get; set; }

        [DataMember]
        /// <summary>
        /// Personne imputée à la demande.
        /// </summary>
        [ModelDesc(ShapeType = "Personne")]
        public string ImputationPersonneId { get; set; }

        [DataMember]
        /// <summary>
        /// Informations ou commentaires concernant la demande.
        /// </summary>
        public string Note { get; set; }
        
        [DataMember]
        /// <summary>
        /// Etablissement imputé à la dmeande.
        /// </summary>
        [ModelDesc(ShapeType = "Etablissement")]
        public string ImputationEtablissementId { get; set; }
 
        [DataMember]
        /// <summary>
        /// Date de commande (Achat) - Date de livraison souhaitée (Vente).
        /// </summary>
        public DateTime DateAchatVente { get; set; }

        [DataMember]
        /// <summary>
        /// Site d'affectation de la vente locale.
        /// </summary>
        [ModelDesc(ShapeType = "Etablissement")]
        public string AdresseLivraisonId { get; set; }

        [DataMember]
        /// <summary>
        /// Clé de correspondance dans une application externe.
        /// </summary>
        public string RefExterne { get; set; }

        /// <summary>
        /// Recorded when the mobile app sends its latest change to the server.
        /// </summary>
        [DataMember]
        /// <summary>
        /// Date de la dernière modification faite par l'application mobile envoyée au serveur
        /// </summary>
        public DateTime DateTransfert { get; set; }
    }
}
