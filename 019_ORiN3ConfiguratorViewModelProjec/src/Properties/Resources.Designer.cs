using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace ORiN3.Configurator.ViewModel.Project.Properties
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
                    resourceMan = new ResourceManager("ORiN3.Configurator.ViewModel.Project.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string Filter_ProjectFile
        {
            get { return ResourceManager.GetString("Filter_ProjectFile", resourceCulture); }
        }

        internal static string Message_ErrorOccurredWhileApplying
        {
            get { return ResourceManager.GetString("Message_ErrorOccurredWhileApplying", resourceCulture); }
        }

        internal static string Message_ErrorOccurredWhileLoading
        {
            get { return ResourceManager.GetString("Message_ErrorOccurredWhileLoading", resourceCulture); }
        }

        internal static string Message_ErrorOccurredWhileSaving
        {
            get { return ResourceManager.GetString("Message_ErrorOccurredWhileSaving", resourceCulture); }
        }

        internal static string Message_ProjectContentsModified
        {
            get { return ResourceManager.GetString("Message_ProjectContentsModified", resourceCulture); }
        }

        internal static string Message_WarningOccurredWhileLoading
        {
            get { return ResourceManager.GetString("Message_WarningOccurredWhileLoading", resourceCulture); }
        }

        internal static string Message_WarningOccurredWhileSaving
        {
            get { return ResourceManager.GetString("Message_WarningOccurredWhileSaving", resourceCulture); }
        }

        internal static string Message_SaveChangesConfirmation
        {
            get { return ResourceManager.GetString("Message_SaveChangesConfirmation", resourceCulture); }
        }

        internal static string ValidateMessage_ProjectNameContainsInvalidChars
        {
            get { return ResourceManager.GetString("ValidateMessage_ProjectNameContainsInvalidChars", resourceCulture); }
        }

        internal static string ValidateMessage_ProjectNameRequired
        {
            get { return ResourceManager.GetString("ValidateMessage_ProjectNameRequired", resourceCulture); }
        }

        internal static string ValidateMessage_LocationRequired
        {
            get { return ResourceManager.GetString("ValidateMessage_LocationRequired", resourceCulture); }
        }

        internal static string ValidateMessage_LocationInvalid
        {
            get { return ResourceManager.GetString("ValidateMessage_LocationInvalid", resourceCulture); }
        }

        internal static string Title_ProjectCreation
        {
            get { return ResourceManager.GetString("Title_ProjectCreation", resourceCulture); }
        }
    }
}
