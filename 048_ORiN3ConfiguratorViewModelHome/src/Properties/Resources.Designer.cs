using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace ORiN3.Configurator.ViewModel.Home.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ORiN3.Configurator.ViewModel.Home.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string DisplayName_RecentProjects
        {
            get { return ResourceManager.GetString("DisplayName_RecentProjects", resourceCulture); }
        }

        public static string DisplayName_StartProject
        {
            get { return ResourceManager.GetString("DisplayName_StartProject", resourceCulture); }
        }

        public static string LinkText_NewProject
        {
            get { return ResourceManager.GetString("LinkText_NewProject", resourceCulture); }
        }

        public static string LinkText_OpenProject
        {
            get { return ResourceManager.GetString("LinkText_OpenProject", resourceCulture); }
        }

        public static string Title_Home
        {
            get { return ResourceManager.GetString("Title_Home", resourceCulture); }
        }
    }
}
