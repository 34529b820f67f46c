// Stand-in for the Prism.Core library (assembly Prism.Core): commands.
using System.Windows.Input;

namespace Prism.Commands;

/// <summary>A command that runs a delegate and asks another delegate whether it can run.</summary>
public abstract class DelegateCommandBase : ICommand
{
    // CanExecute is asked again only when WPF asks: nothing here raises CanExecuteChanged.
    public virtual event EventHandler? CanExecuteChanged;

    void ICommand.Execute(object? parameter) => Execute(parameter);

    bool ICommand.CanExecute(object? parameter) => CanExecute(parameter);

    protected abstract void Execute(object? parameter);

    protected abstract bool CanExecute(object? parameter);
}

/// <summary>A command without parameter.</summary>
public class DelegateCommand : DelegateCommandBase
{
    private readonly Action _executeMethod;
    private readonly Func<bool> _canExecuteMethod;

    public DelegateCommand(Action executeMethod) : this(executeMethod, () => true) { }

    public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
    {
        _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
    }

    public void Execute() => _executeMethod();

    public bool CanExecute() => _canExecuteMethod();

    protected override void Execute(object? parameter) => Execute();

    protected override bool CanExecute(object? parameter) => CanExecute();
}

/// <summary>A command whose parameter is of type <typeparamref name="T"/>.</summary>
public class DelegateCommand<T> : DelegateCommandBase
{
    private readonly Action<T> _executeMethod;
    private readonly Func<T, bool> _canExecuteMethod;

    public DelegateCommand(Action<T> executeMethod) : this(executeMethod, _ => true) { }

    public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
    {
        _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
    }

    public void Execute(T parameter) => _executeMethod(parameter);

    public bool CanExecute(T parameter) => _canExecuteMethod(parameter);

    protected override void Execute(object? parameter) => Execute((T)parameter!);

    protected override bool CanExecute(object? parameter) => CanExecute((T)parameter!);
}
