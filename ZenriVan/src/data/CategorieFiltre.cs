using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace data
{
    /// <summary>
    /// The summary filters of one category (Filtre.Categorie), under the category's name.
    /// </summary>
    [Serializable, DataContract]
    public class CategorieFiltre
    {
        [DataMember]
        public string Libelle { get; set; }

        [DataMember]
        public List<Filtre> filtres;

        public CategorieFiltre(string libelle, List<Filtre> filtres)
        {
            Libelle = libelle;
            this.filtres = filtres;
        }
    }
}
