using System.Windows.Controls;
using DevZest.Windows.Docking;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.Behaviors;

internal partial class CollectionViewSourceInitializedAction : TriggerAction<ListView>
{
}
