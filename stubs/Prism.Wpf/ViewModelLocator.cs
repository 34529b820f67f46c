// Stand-in for the Prism.Wpf library (assembly Prism.Wpf): finding and creating the view model of a view.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Services.Dialogs")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism")]
[assembly: XmlnsPrefix("http://prismlibrary.com/", "prism")]

namespace Prism.Mvvm
{
    /// <summary>Maps views to view models by convention (Views → ViewModels, suffix ViewModel) or by registration.</summary>
    public static class ViewModelLocationProvider
    {
        private static readonly ConcurrentDictionary<string, Type> _typeRegistrations = new();
        private static Func<object, Type, object> _defaultViewModelFactory = (view, type) => Activator.CreateInstance(type)!;

        public static void SetDefaultViewModelFactory(Func<object, Type, object> viewModelFactory) => _defaultViewModelFactory = viewModelFactory;

        public static void Register(string viewTypeName, Type viewModelType) => _typeRegistrations[viewTypeName] = viewModelType;

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewType = view.GetType();
            // Only type registrations are consulted; Prism first checks factories registered for
            // the view.
            if (!_typeRegistrations.TryGetValue(viewType.ToString(), out var viewModelType))
            {
                viewModelType = DefaultResolver(viewType);
            }
            if (viewModelType == null)
            {
                return;
            }
            setDataContextCallback(view, _defaultViewModelFactory(view, viewModelType));
        }

        private static Type? DefaultResolver(Type viewType)
        {
            var viewName = viewType.FullName!.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View", StringComparison.Ordinal) ? "Model" : "ViewModel";
            var assemblyName = viewType.GetTypeInfo().Assembly.FullName;
            return Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}{1}, {2}", viewName, suffix, assemblyName));
        }
    }

    /// <summary>The attached property that makes a view create its view model.</summary>
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool?), typeof(ViewModelLocator), new PropertyMetadata(null, AutoWireViewModelChanged));

        public static bool? GetAutoWireViewModel(DependencyObject obj) => (bool?)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool? value) => obj.SetValue(AutoWireViewModelProperty, value);

        private static void AutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool value && value)
            {
                ViewModelLocationProvider.AutoWireViewModelChanged(d, (view, viewModel) =>
                {
                    if (view is FrameworkElement element)
                    {
                        element.DataContext = viewModel;
                    }
                });
            }
        }
    }
}
