using DevExpress.Xpf.Grid;

namespace ALROLIO.UI.Common
{
    /// <summary>
    /// The grid of the relation screens (RelationsView.xaml), whose relation cells are edited in
    /// popup editors that the view builds per column. Written for this build: the XAML names it
    /// and the first commit did not hold it; it adds nothing to the grid.
    /// </summary>
    public class PopupEditGridControl : GridControl
    {
    }
}
