// Stand-in for the Prism.Wpf library (assembly Prism.Wpf): the dialog service and its types.
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;

namespace Prism.Services.Dialogs;

/// <summary>The button that closed a dialog.</summary>
public enum ButtonResult
{
    Abort = 3,
    Cancel = 2,
    Ignore = 5,
    No = 7,
    None = 0,
    OK = 1,
    Retry = 4,
    Yes = 6,
}

/// <summary>Parameters passed to and from a dialog.</summary>
public interface IDialogParameters
{
    void Add(string key, object? value);
    bool ContainsKey(string key);
    int Count { get; }
    IEnumerable<string> Keys { get; }
    T GetValue<T>(string key);
    IEnumerable<T> GetValues<T>(string key);
    bool TryGetValue<T>(string key, out T value);
}

/// <summary>Dialog parameters in the order they were added.</summary>
public class DialogParameters : ParametersBase, IDialogParameters
{
    public DialogParameters() { }

    public DialogParameters(string query) : base(query) { }
}

/// <summary>The result a dialog closes with.</summary>
public interface IDialogResult
{
    IDialogParameters Parameters { get; }
    ButtonResult Result { get; }
}

/// <summary>A dialog result.</summary>
public class DialogResult : IDialogResult
{
    public DialogResult() { }

    public DialogResult(ButtonResult result)
    {
        Result = result;
    }

    public DialogResult(ButtonResult result, IDialogParameters parameters)
    {
        Result = result;
        Parameters = parameters;
    }

    public IDialogParameters Parameters { get; private set; } = new DialogParameters();

    public ButtonResult Result { get; private set; } = ButtonResult.None;
}

/// <summary>A view model that can be shown as a dialog.</summary>
public interface IDialogAware
{
    bool CanCloseDialog();
    void OnDialogClosed();
    void OnDialogOpened(IDialogParameters parameters);
    string Title { get; }
    event Action<IDialogResult> RequestClose;
}

/// <summary>The window that hosts a dialog.</summary>
public interface IDialogWindow
{
    object? Content { get; set; }
    void Close();
    Window? Owner { get; set; }
    void Show();
    bool? ShowDialog();
    object? DataContext { get; set; }
    event RoutedEventHandler Loaded;
    event EventHandler? Closed;
    event CancelEventHandler? Closing;
    IDialogResult Result { get; set; }
    Style Style { get; set; }
}

/// <summary>Shows dialogs registered by name.</summary>
public interface IDialogService
{
    void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName);
    void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName);
}

/// <summary>Attached properties a dialog view sets for its window.</summary>
public static class Dialog
{
    public static readonly DependencyProperty WindowStyleProperty =
        DependencyProperty.RegisterAttached("WindowStyle", typeof(Style), typeof(Dialog), new PropertyMetadata(null));

    public static readonly DependencyProperty WindowStartupLocationProperty =
        DependencyProperty.RegisterAttached("WindowStartupLocation", typeof(WindowStartupLocation), typeof(Dialog), new UIPropertyMetadata(OnWindowStartupLocationChanged));

    public static Style? GetWindowStyle(DependencyObject obj) => (Style?)obj.GetValue(WindowStyleProperty);

    public static void SetWindowStyle(DependencyObject obj, Style value) => obj.SetValue(WindowStyleProperty, value);

    public static WindowStartupLocation GetWindowStartupLocation(DependencyObject obj) => (WindowStartupLocation)obj.GetValue(WindowStartupLocationProperty);

    public static void SetWindowStartupLocation(DependencyObject obj, WindowStartupLocation value) => obj.SetValue(WindowStartupLocationProperty, value);

    private static void OnWindowStartupLocationChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is Window window)
        {
            window.WindowStartupLocation = (WindowStartupLocation)e.NewValue;
        }
    }
}

/// <summary>The default dialog window: sizes to its content and shows the dialog's Title.</summary>
public class DialogWindow : Window, IDialogWindow
{
    public DialogWindow()
    {
        SizeToContent = SizeToContent.WidthAndHeight;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        SetBinding(TitleProperty, new Binding(nameof(IDialogAware.Title)));
    }

    public IDialogResult Result { get; set; } = new DialogResult();
}

/// <summary>Opens the view registered under a name in a dialog window, with its view model, and passes parameters in and the result out.</summary>
public class DialogService : IDialogService
{
    private readonly IContainerExtension _containerExtension;

    public DialogService(IContainerExtension containerExtension)
    {
        _containerExtension = containerExtension;
    }

    public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        => ShowDialogInternal(name, parameters, callback, false, null);

    public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName)
        => ShowDialogInternal(name, parameters, callback, false, windowName);

    public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        => ShowDialogInternal(name, parameters, callback, true, null);

    public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback, string windowName)
        => ShowDialogInternal(name, parameters, callback, true, windowName);

    private void ShowDialogInternal(string name, IDialogParameters? parameters, Action<IDialogResult>? callback, bool isModal, string? windowName)
    {
        parameters ??= new DialogParameters();
        var dialogWindow = CreateDialogWindow(windowName);
        ConfigureDialogWindowEvents(dialogWindow, callback);
        ConfigureDialogWindowContent(name, dialogWindow, parameters);
        if (isModal)
        {
            dialogWindow.ShowDialog();
        }
        else
        {
            dialogWindow.Show();
        }
    }

    protected virtual IDialogWindow CreateDialogWindow(string? name)
    {
        return string.IsNullOrWhiteSpace(name)
            ? _containerExtension.Resolve<IDialogWindow>()
            : _containerExtension.Resolve<IDialogWindow>(name);
    }

    protected virtual void ConfigureDialogWindowContent(string dialogName, IDialogWindow window, IDialogParameters parameters)
    {
        var content = _containerExtension.Resolve<object>(dialogName);
        if (content is not FrameworkElement dialogContent)
        {
            throw new NullReferenceException("A dialog's content must be a FrameworkElement");
        }
        if (ViewModelLocator.GetAutoWireViewModel(dialogContent) == null && dialogContent.DataContext == null)
        {
            ViewModelLocator.SetAutoWireViewModel(dialogContent, true);
        }
        if (dialogContent.DataContext is not IDialogAware viewModel)
        {
            throw new NullReferenceException("A dialog's ViewModel must implement the IDialogAware interface");
        }
        var windowStyle = Dialog.GetWindowStyle(dialogContent);
        if (windowStyle != null)
        {
            window.Style = windowStyle;
        }
        window.Content = dialogContent;
        window.DataContext = viewModel;
        if (window.Owner == null)
        {
            window.Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);
            if (ReferenceEquals(window.Owner, window))
            {
                window.Owner = null;
            }
        }
        viewModel.OnDialogOpened(parameters);
    }

    protected virtual void ConfigureDialogWindowEvents(IDialogWindow dialogWindow, Action<IDialogResult>? callback)
    {
        Action<IDialogResult>? requestCloseHandler = null;
        requestCloseHandler = result =>
        {
            dialogWindow.Result = result;
            dialogWindow.Close();
        };

        RoutedEventHandler? loadedHandler = null;
        loadedHandler = (o, e) =>
        {
            dialogWindow.Loaded -= loadedHandler;
            GetDialogViewModel(dialogWindow).RequestClose += requestCloseHandler;
        };
        dialogWindow.Loaded += loadedHandler;

        CancelEventHandler? closingHandler = null;
        closingHandler = (o, e) =>
        {
            if (!GetDialogViewModel(dialogWindow).CanCloseDialog())
            {
                e.Cancel = true;
            }
        };
        dialogWindow.Closing += closingHandler;

        EventHandler? closedHandler = null;
        closedHandler = (o, e) =>
        {
            dialogWindow.Closed -= closedHandler;
            dialogWindow.Closing -= closingHandler;
            var viewModel = GetDialogViewModel(dialogWindow);
            viewModel.RequestClose -= requestCloseHandler;
            viewModel.OnDialogClosed();
            dialogWindow.Result ??= new DialogResult();
            callback?.Invoke(dialogWindow.Result);
            dialogWindow.DataContext = null;
            dialogWindow.Content = null;
        };
        dialogWindow.Closed += closedHandler;
    }

    private static IDialogAware GetDialogViewModel(IDialogWindow dialogWindow) => (IDialogAware)dialogWindow.DataContext!;
}
