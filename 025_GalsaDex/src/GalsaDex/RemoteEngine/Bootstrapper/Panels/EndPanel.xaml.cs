/*
 * Code-behind for the final wizard panel, which fills its Direction text from the localized
 * EndDirection resource.
 */
using System.Windows.Controls;

namespace GalsaDex.RemoteEngine.Bootstrapper.Panels
{
    /// <summary>
    /// EndPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class EndPanel : UserControl
    {
        public EndPanel()
        {
            InitializeComponent();
            Direction.Text = Properties.Resources.EndDirection;
        }
    }
}
