using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;

[assembly: InternalsVisibleTo("GalsaDex.CoreLib")]
[assembly: InternalsVisibleTo("GalsaDex.ConfiguratorIntegrationTest")]
[assembly: XmlnsDefinition("http://aldalix.jp/GalsaDex/ServiceMediation/ViewModel", "ORiN3.Configurator.ViewModel.AdvancedSetting")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "ORiN3.Configurator.ViewModel.AdvancedSetting.Views")]
