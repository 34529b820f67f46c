/*
 * Code-behind for the license agreement panel, which fills its message, direction, agreement text
 * and check box label from localized resources.
 */
using System.Windows.Controls;

namespace GalsaDex.RemoteEngine.Bootstrapper.Panels
{
    /// <summary>
    /// EulaPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class EulaPanel : UserControl
    {
        public EulaPanel()
        {
            // InitializeComponent must run first, because it creates the named controls that the
            // next lines assign.
            InitializeComponent();
            Message.Text = Properties.Resources.EulaMessage;
            Direction.Text = Properties.Resources.EulaDirection;
            Eula.Text = Properties.Resources.Eula;
            AcceptAgreementCheck.Content = Properties.Resources.AcceptTheAgreement;
        }
    }
}
