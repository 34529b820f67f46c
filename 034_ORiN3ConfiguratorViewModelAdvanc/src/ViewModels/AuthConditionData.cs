/*
 * One access-policy condition as a name, type and value; records compare by all three.
 */
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using Prism.Mvvm;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels
{
	internal record AuthConditionData(string Name, string Type, string Value)
	{
	}
}
