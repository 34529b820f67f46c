/*
 * Code-behind for the progress panel; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace GalsaDex.RemoteEngine.Bootstrapper.Panels
{
    /// <summary>
    /// ProgressPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class ProgressPanel : UserControl
    {
        public ProgressPanel()
        {
            InitializeComponent();
        }
    }
}
