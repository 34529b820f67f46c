/*
 * Base for a column view model whose width the subclass may correct: each change of the generated
 * ColumnWidth property is passed to ControlColumnWidth, which can reassign the width. Disposal
 * follows the standard pattern and runs its body once.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels;

namespace ORiN3.Configurator.ViewModel.ConfiguratorLog.ViewModels.ColumnViewModels;
public abstract partial class ColumnViewModelBase : ObservableRecipientBase, IColumnViewModelBase
{
    protected ColumnViewModelBase(IMessenger messenger) : base(messenger)
    {
    }

    [ObservableProperty]
    protected int _columnWidth;


    private bool _disposedValue;

    protected abstract void ControlColumnWidth(int newColumnWidth);

    partial void OnColumnWidthChanged(int value)
    {
        ControlColumnWidth(value);
    }

    ~ColumnViewModelBase()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposedValue)
        {
            return;
        }

        if (disposing)
        {
            // IsActive is cleared only on an explicit Dispose; the finalizer path skips it because
            // other managed objects may already be finalized.
            IsActive = false;
        }

        _disposedValue = true;
    }
}
