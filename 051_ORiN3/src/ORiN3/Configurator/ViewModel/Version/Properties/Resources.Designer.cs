using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace ORiN3.Configurator.ViewModel.Version.Properties;

internal class Resources
{
	private static ResourceManager? resourceMan;

	private static CultureInfo? resourceCulture;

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
				resourceMan = new ResourceManager("ORiN3.Configurator.ViewModel.Version.Properties.Resources", typeof(Resources).Assembly);
			}
			return resourceMan;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	internal static CultureInfo? Culture
	{
		get => resourceCulture;
		set => resourceCulture = value;
	}

	internal static string CopyrightExplanation => ResourceManager.GetString("CopyrightExplanation", resourceCulture)!;

	internal static string LicenseTitle => ResourceManager.GetString("LicenseTitle", resourceCulture)!;

	internal static string NotFoundLicenseDir => ResourceManager.GetString("NotFoundLicenseDir", resourceCulture)!;

	internal static string NotFoundLicenseFile => ResourceManager.GetString("NotFoundLicenseFile", resourceCulture)!;

	internal static string UseLibraryTitle => ResourceManager.GetString("UseLibraryTitle", resourceCulture)!;

	internal static string VersionInfoTitle => ResourceManager.GetString("VersionInfoTitle", resourceCulture)!;
}
