/*
 * Contract for registering menu items that each open a view and view model pair, and for selecting
 * one by group and caption.
 */
using ALROLIO.UI.Common;

namespace ALROLIO.Navigation
{
    public interface INavigationService
    {
        void AddMenuItem<TView, TViewModel>(NavMenuItemData<TView, TViewModel> itemData)
            where TView : FunctionalityView, new()
            where TViewModel : ViewModel, new();

        void SetCurrentMenuItem(string groupName, string itemName);
    }
}
