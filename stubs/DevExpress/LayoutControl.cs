// Stand-in for DevExpress.Xpf.LayoutControl: the captioned group box the dialogs use.
namespace DevExpress.Xpf.LayoutControl
{
    public class GroupBox : System.Windows.Controls.GroupBox
    {
    }
}
