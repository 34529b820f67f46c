/*
 * Code-behind for the confirmation panel; the constructor only loads its XAML layout and sets no
 * text.
 */
using System.Windows.Controls;

namespace GalsaDex.RemoteEngine.Bootstrapper.Panels
{
    /// <summary>
    /// ConfirmPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfirmPanel : UserControl
    {
        public ConfirmPanel()
        {
            InitializeComponent();
        }
    }
}
