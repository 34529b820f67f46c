using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

[assembly: InternalsVisibleTo("GalsaDex.CoreLib")]
[assembly: InternalsVisibleTo("GalsaDex.ConfiguratorIntegrationTest")]
[assembly: XmlnsDefinition("http://aldalix.jp/GalsaDex/ServiceMediation/ViewModel", "GalsaDex.Configurator.ViewModel.AdvancedSetting")]
// The views stand in the namespace that the GalsaDex names are joined to; no type stands in a Views.Controls namespace.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "ORiN3.Configurator.ViewModel.AdvancedSetting.Views")]
