/*
 * Describes one menu entry for the navigation service, tying a group, caption and image to the
 * view and view model types given as generic arguments.
 */
using System;
using ALROLIO.UI.Common;

namespace ALROLIO.Navigation
{
    public class NavMenuItemData<TView, TViewModel>: INavMenuItem
        where TView : FunctionalityView, new()
        where TViewModel: ViewModel, new()
    {

        public NavMenuItemData()
        {
            // Items need an initialized client by default; set this to false for items that work
            // without one.
            IsClientRequired = true;
        }

        public string GroupName { get; set; }
        public string ImageUri { get; set; }
        public string Caption { get; set; }
        public bool IsClientRequired { get; set; }

        /// <summary>
        /// The new() constraints let the navigation service resolve both types from a container.
        /// </summary>
        public Type ViewType
        {
            get { return typeof(TView); }
        }

        public Type ViewModelType
        {
            get { return typeof(TViewModel); }
        }
    }
}
