/*
 * Sets up the sort choices offered for intervention lists: the property names that can be sorted
 * on and their translated labels. It then passes on to the shared sorting selection setup.
 */
using data;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit;
using core;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    public class InterventionSortingSelectionViewModel : SortingSelectionViewModel
    {
        public InterventionSortingSelectionViewModel() : base()
        {
        }

        /// <summary>
        /// Fills Properties and Traductions before calling base.Init with the given order and
        /// callback. Every entry in Properties has a matching key in Traductions.
        /// </summary>
        public override Task Init(SortingOrder sortingOrder = null, ActionCallBack<object> callBack = null)
        {
            Properties = new List<string>() { "Id", "Libelle", "DebutPrevu", "DateButee", "Priorite", "FormattedParc" };
            Traductions = new Dictionary<string, string>() {
                { "Id", Trad.numero_intervention },
                { "Libelle", Trad.libelle },
                { "DebutPrevu", Trad.date_debut_prevu },
                { "DateButee", Trad.date_butee },
                { "Priorite", Trad.priorite },
                { "FormattedParc", Trad.parc }};
            return base.Init(sortingOrder, callBack);
        }
    }
}
