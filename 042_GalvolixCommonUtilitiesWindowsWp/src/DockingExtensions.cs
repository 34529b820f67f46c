/*
 * Registers the docking creators and the panel control service in a
 * Microsoft.Extensions.DependencyInjection collection as singletons. As a result, every resolve
 * from one provider returns the same instance of each.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels;
using Galvolix.CommonUtilities.Windows.Docking.ViewModels.Messages;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Wpf.Docking.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking
{
    public static class DockingExtensions
    {
        /// <summary>
        /// Returns the same collection so that more registrations can be chained. If this is called
        /// twice, each service is registered twice, and a single resolve returns the last
        /// registration.
        /// </summary>
        public static IServiceCollection AddDockingServices(this IServiceCollection services)
            => services.AddSingleton<IProjectDisplayStateCreator, ProjectDisplayStateCreator>()
            .AddSingleton<IDockingDataCreator, DockingDataCreator>()
            .AddSingleton<IDockControlStateCreator, DockControlStateCreator>()
            .AddSingleton<IDockingPanelControlService, DockingPanelControlService>();

    }
}
