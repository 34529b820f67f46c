using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace ORiN3.Configurator.ViewModel.Option.Properties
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
                    resourceMan = new ResourceManager("ORiN3.Configurator.ViewModel.Option.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string Environment
        {
            get { return ResourceManager.GetString("Environment", resourceCulture); }
        }

        internal static string LocalTime
        {
            get { return ResourceManager.GetString("LocalTime", resourceCulture); }
        }

        internal static string OptionTitle
        {
            get { return ResourceManager.GetString("OptionTitle", resourceCulture); }
        }

        internal static string Proxy
        {
            get { return ResourceManager.GetString("Proxy", resourceCulture); }
        }

        internal static string RestartRequierdMessage
        {
            get { return ResourceManager.GetString("RestartRequierdMessage", resourceCulture); }
        }

        internal static string TextDefaultLanguage
        {
            get { return ResourceManager.GetString("TextDefaultLanguage", resourceCulture); }
        }

        internal static string Utc
        {
            get { return ResourceManager.GetString("Utc", resourceCulture); }
        }
    }
}
