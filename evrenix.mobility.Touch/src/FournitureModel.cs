/*
 * Editable model over any DomainObject, also exposed as an Article. It holds display text for
 * code, category, intervention imputation, status, shape type label and picto, quantity,
 * designation, location and Casier, plus Ghost and a reception-line flag.
 */
using dao;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class FournitureModel : EditModel<DomainObject>
    {
        /// <summary>
        /// Persistent is only typed as DomainObject, so this cast throws InvalidCastException when
        /// the entity is not an Article. A null entity gives null.
        /// </summary>
        [JsonIgnore]
        public Article Article
        {
            get
            {
                return (Article)Persistent;
            }
        }

        public string Code { get; set; } 
        public string Libelle { get; set; } 
        public string Categorie { get; set; } 
        public string LibelleCategorie { get; set; } 
        public string ImputationInterventionId { get; set; } 
        public string ImputationInterventionLibelle { get; set; } 
        public string StatutLibelle { get; set; } 
        public string ShapetypeLabel { get; set; }
        public string ShapetypePicto { get; set; } 
        public string QuantiteLabel { get; set; } 
        public string Quantite { get; set; } 
        public string Designation { get; set; } 
        

        public string Emplacement { get; set; }

        public string Casier { get; set; }

        public double Ghost { get; set; }
        public bool IsLgnCmdeReception { get; set; }
    }
}
