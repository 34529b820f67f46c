/*
 * Code-behind for the opening wizard panel, which fills its Message and Direction texts from
 * localized resources after the XAML layout loads.
 */
using System.Windows.Controls;

namespace GalsaDex.RemoteEngine.Bootstrapper.Panels
{
    /// <summary>
    /// StartPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class StartPanel : UserControl
    {
        public StartPanel()
        {
            InitializeComponent();
            Message.Text = Properties.Resources.StartMessage;
            Direction.Text = Properties.Resources.StartDirection;
        }
    }
}
