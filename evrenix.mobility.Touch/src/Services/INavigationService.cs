/*
 * Contract for moving to a view model chosen by type and for closing a view model.
 */
using core;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.Services
{
    public interface INavigationService
    {
        /// <summary>
        /// The parameters go to the TViewModel target. By default the current page and the
        /// navigation stack are both kept.
        /// </summary>
        Task Navigate<TViewModel>(object[] parameters , 
            bool removeCurrentPage = false,  bool clearNavigationStack = false) where TViewModel : ViewModelBase;
        Task Close(ViewModelBase viewModel);
    }
}
