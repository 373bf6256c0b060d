using System;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Navigation
{
    public interface INavigationHost
    {
           /// <summary>
           /// A handler that sets e.Cancel to true stops the host from closing.
           /// </summary>
           event System.ComponentModel.CancelEventHandler Closing;

        NavigationControl NavigationControl { get; }
    }

    /// <summary>
    /// No access modifier is given, so the interface is internal to its assembly.
    /// </summary>
    interface IViewData
    {
        bool IsHome { get; }
        String Caption { get; }
        Type ViewType { get; }
        Type ViewModelType { get; }

        /// <summary>
        /// Метод, вызываемый от контрола NavigationControl. Если метод вернет непустую строку, то этот контрол открыт не будет.
        /// Если  строка == null, то контрол будет открыт обычным образом.
        /// </summary>
        Func<string> ValidateCanOpen { get; }
    }
}
