using DevExpress.Xpf.Grid;

namespace ALROLIO.UI.Common
{
    /// <summary>
    /// The grid of the relation screens (RelationsView.xaml), whose relation cells are edited in
    /// popup editors that the view builds per column. It adds nothing to the grid.
    /// </summary>
    public class PopupEditGridControl : GridControl
    {
    }
}
