/*
 * Contract for a navigation menu entry that opens a view with its view model.
 */
using System;

namespace ALROLIO.Navigation
{
    interface INavMenuItem
    {
        string Caption { get; set; }
        Type ViewType { get; }
        Type ViewModelType { get; }
        bool IsClientRequired { get; set; }
    }
}
