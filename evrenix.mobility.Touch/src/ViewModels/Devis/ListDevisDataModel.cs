/*
 * A list of DevisModel entries that also carries a heading, a category id and a grouping flag; its
 * DevisModel property returns the list itself.
 */
using System.Collections.Generic;

namespace evrenix.mobility.Touch.ViewModels.Devis
{
    public class ListDevisDataModel : List<DevisModel>
    {
        public bool IsGroupingEnabled { get; set; }
        public string Heading { get; set; }
        public string CategorieId { get; set; }
        public List<DevisModel> DevisModel { get => this; }
    }
}
