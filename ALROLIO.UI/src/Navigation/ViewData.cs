/*
 * Describes one openable view: the view and view model types to resolve, its caption, whether it
 * is the home view, and an optional check run before opening.
 */
using System;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Navigation
{
    internal class ViewData<TView, TViewModel> : IViewData
        where TView : FunctionalityView
        where TViewModel : FunctionalityViewModel
    {
        public bool IsHome { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Taken from the generic arguments, so each instance resolves fixed types.
        /// </summary>
        public Type ViewType
        {
            get
            {
                return typeof(TView);
            }
        }

        public Type ViewModelType
        {
            get
            {
                return typeof(TViewModel);
            }
        }

        public Func<string> ValidateCanOpen { get; set; }
    }
}
