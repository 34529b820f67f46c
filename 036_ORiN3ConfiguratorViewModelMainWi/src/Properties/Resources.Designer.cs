using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace ORiN3.Configurator.ViewModel.MainWindow.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ORiN3.Configurator.ViewModel.MainWindow.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Message_FailedGetManualUri
        {
            get { return ResourceManager.GetString("Message_FailedGetManualUri", resourceCulture); }
        }

        internal static string Message_FailedRefreshWordDB
        {
            get { return ResourceManager.GetString("Message_FailedRefreshWordDB", resourceCulture); }
        }

        internal static string Message_FailedToShowManual
        {
            get { return ResourceManager.GetString("Message_FailedToShowManual", resourceCulture); }
        }

        internal static string Message_LayoutResetConfirmation
        {
            get { return ResourceManager.GetString("Message_LayoutResetConfirmation", resourceCulture); }
        }

        internal static string Message_NoAvailableManualUri
        {
            get { return ResourceManager.GetString("Message_NoAvailableManualUri", resourceCulture); }
        }

        internal static string Message_NoConfiguratorManual
        {
            get { return ResourceManager.GetString("Message_NoConfiguratorManual", resourceCulture); }
        }

        internal static string Message_NoConnectionDestination
        {
            get { return ResourceManager.GetString("Message_NoConnectionDestination", resourceCulture); }
        }
    }
}
