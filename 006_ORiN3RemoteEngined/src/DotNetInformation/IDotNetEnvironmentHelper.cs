/*
 * Gives .NET SDK and runtime information and ASP.NET Core versions as NuGet versions, and checks
 * which of a list of candidate NuGet versions are compatible.
 */
using NuGet.Versioning;

namespace ORiN3.RemoteEngined.DotNetInformation;
public interface IDotNetEnvironmentHelper
{
	public DotNetInformationData[] SdkInformations { get; }
	public DotNetInformationData[] RuntimeInformations { get; }

	public NuGetVersion GetCompatibleLatestVersion(NuGetVersion[] versions);

	public bool HasCompatibleVersion(NuGetVersion[] versions);
	public NuGetVersion[] AspNetCoreVersions { get; }
}
