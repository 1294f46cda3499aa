using System.Collections.Generic;
using System.Reflection;
using comparer;
using data;
using evrenix.mobility.Touch.ViewModels.Intervention;

namespace evrenix.mobility.Touch.Models
{
    /// <summary>
    /// Orders the rows of an intervention list on the sort orders in turn: each names a property of
    /// the intervention (its dates keep their value), or else of the row's model (FormattedParc).
    /// </summary>
    public class ListInterventionModelComparer : IComparer<ListInterventionModel>
    {
        private readonly List<SortingOrder> _orders;

        public ListInterventionModelComparer(List<SortingOrder> orders, EModeListIntervention mode)
        {
            _orders = orders ?? new List<SortingOrder>();
        }

        public int Compare(ListInterventionModel x, ListInterventionModel y)
        {
            foreach (SortingOrder order in _orders)
            {
                if (string.IsNullOrWhiteSpace(order?.PropertyName))
                    continue;

                string[] name = { order.PropertyName.Trim() };
                bool ascending = order.Order != SortOrder.Descending;
                int cmp = typeof(dao.Intervention).GetRuntimeProperty(name[0]) != null
                    ? new DefaultObjectComparer<dao.Intervention>(ascending, name).Compare(x?.Model?.Intervention, y?.Model?.Intervention)
                    : new DefaultObjectComparer<InterventionModel>(ascending, name).Compare(x?.Model, y?.Model);
                if (cmp != 0)
                    return cmp;
            }
            return 0;
        }
    }
}
