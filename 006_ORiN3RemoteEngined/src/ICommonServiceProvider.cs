using Microsoft.Extensions.DependencyInjection;

namespace ORiN3.RemoteEngined;

/// <summary>
/// Registers the services shared by the application.
/// </summary>
internal interface ICommonServiceProvider
{
	/// <summary>
	/// Adds the shared registrations to the given collection.
	/// </summary>
	void AddCommonServices(IServiceCollection serviceCollection);
}
