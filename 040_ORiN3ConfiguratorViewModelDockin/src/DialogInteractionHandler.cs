using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.ViewModel.Docking;
using Design.ORiN3.Configurator.ViewModel.Docking.Messages;
using System;

namespace ORiN3.Configurator.ViewModel.Docking;

/// <summary>
/// Defines the <see cref="DialogInteractionHandler" />.
/// </summary>
internal class DialogInteractionHandler : IDialogInteractionHandler
{
    /// <summary>
    /// Defines the _messenger.
    /// </summary>
    private readonly IMessenger _messenger;

    /// <summary>
    /// Initializes a new instance of the <see cref="DialogInteractionHandler"/> class.
    /// </summary>
    /// <param name="messenger">The messenger<see cref="IMessenger"/>.</param>
    public DialogInteractionHandler(IMessenger messenger)
    {
        // The same messenger must reach DockControlPanelViewModel, or the dialog open and close
        // messages go unheard.
        _messenger = messenger;
    }

    #region  IDialogInteractionHandler の実装

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <param name="action">The action<see cref="Action"/>.</param>
    public void ShowDialogWithNotificationMessage(Action action)
    {
        // Open and close messages always come in pairs around the action so the log panel position
        // and service load state are restored.
        _messenger.Send(new ShowDialogMessage());
        // CloseDialogMessage is sent in finally, so the docking service is loaded again even when
        // the action throws; every overload below shares this behaviour.
        try
        {
            action();
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }

    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <param name="action">The action<see cref="Action{T1}"/>.</param>
    /// <param name="arg">The arg<see cref="T1"/>.</param>
    public void ShowDialogWithNotificationMessage<T1>(Action<T1> action, T1 arg)
    {
        // Same pairing as the parameterless overload, passing one argument through.
        _messenger.Send(new ShowDialogMessage());
        try
        {
            action(arg);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="T2">.</typeparam>
    /// <param name="action">The action<see cref="Action{T1, T2}"/>.</param>
    /// <param name="arg1">The arg1<see cref="T1"/>.</param>
    /// <param name="arg2">The arg2<see cref="T2"/>.</param>
    public void ShowDialogWithNotificationMessage<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
    {
        // Same pairing, passing two arguments through.
        _messenger.Send(new ShowDialogMessage());
        try
        {
            action(arg1, arg2);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="T2">.</typeparam>
    /// <typeparam name="T3">.</typeparam>
    /// <param name="action">The action<see cref="Action{T1, T2, T3}"/>.</param>
    /// <param name="arg1">The arg1<see cref="T1"/>.</param>
    /// <param name="arg2">The arg2<see cref="T2"/>.</param>
    /// <param name="arg3">The arg3<see cref="T3"/>.</param>
    public void ShowDialogWithNotificationMessage<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        // Same pairing, passing three arguments through.
        _messenger.Send(new ShowDialogMessage());
        try
        {
            action(arg1, arg2, arg3);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="T2">.</typeparam>
    /// <typeparam name="T3">.</typeparam>
    /// <typeparam name="T4">.</typeparam>
    /// <param name="action">The action<see cref="Action{T1, T2, T3, T4}"/>.</param>
    /// <param name="arg1">The arg1<see cref="T1"/>.</param>
    /// <param name="arg2">The arg2<see cref="T2"/>.</param>
    /// <param name="arg3">The arg3<see cref="T3"/>.</param>
    /// <param name="arg4">The arg4<see cref="T4"/>.</param>
    public void ShowDialogWithNotificationMessage<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
    {
        // Same pairing, passing four arguments through.
        _messenger.Send(new ShowDialogMessage());
        try
        {
            action(arg1, arg2, arg3, arg4);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="T2">.</typeparam>
    /// <typeparam name="T3">.</typeparam>
    /// <typeparam name="T4">.</typeparam>
    /// <typeparam name="T5">.</typeparam>
    /// <param name="action">The action<see cref="Action{T1, T2, T3, T4, T5}"/>.</param>
    /// <param name="arg1">The arg1<see cref="T1"/>.</param>
    /// <param name="arg2">The arg2<see cref="T2"/>.</param>
    /// <param name="arg3">The arg3<see cref="T3"/>.</param>
    /// <param name="arg4">The arg4<see cref="T4"/>.</param>
    /// <param name="arg5">The arg5<see cref="T5"/>.</param>
    public void ShowDialogWithNotificationMessage<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action,
        T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
    {
        // Same pairing, passing five arguments through.
        _messenger.Send(new ShowDialogMessage());
        try
        {
            action(arg1, arg2, arg3, arg4, arg5);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="TResult">.</typeparam>
    /// <param name="func">.</param>
    public TResult ShowDialogWithNotificationMessage<TResult>(
        Func<TResult> func)
    {
        _messenger.Send(new ShowDialogMessage());
        // The close message is sent in finally, before the value reaches the caller and also when
        // func throws.
        try
        {
            return func();
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="TResult">.</typeparam>
    /// <param name="func">.</param>
    /// <param name="arg">.</param>
    public TResult ShowDialogWithNotificationMessage<T1, TResult>(
        Func<T1, TResult> func,
        T1 arg)
    {
        _messenger.Send(new ShowDialogMessage());
        // Same as the parameterless function overload, with one argument.
        try
        {
            return func(arg);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="T2">.</typeparam>
    /// <typeparam name="TResult">.</typeparam>
    /// <param name="func">.</param>
    /// <param name="arg1">.</param>
    /// <param name="arg2">.</param>
    public TResult ShowDialogWithNotificationMessage<T1, T2, TResult>(
        Func<T1, T2, TResult> func,
        T1 arg1,
        T2 arg2)
    {
        _messenger.Send(new ShowDialogMessage());
        // Same as the parameterless function overload, with two arguments.
        try
        {
            return func(arg1, arg2);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="T2">.</typeparam>
    /// <typeparam name="T3">.</typeparam>
    /// <typeparam name="TResult">.</typeparam>
    /// <param name="func">.</param>
    /// <param name="arg1">.</param>
    /// <param name="arg2">.</param>
    /// <param name="arg3">.</param>
    public TResult ShowDialogWithNotificationMessage<T1, T2, T3, TResult>(
        Func<T1, T2, T3, TResult> func,
        T1 arg1,
        T2 arg2,
        T3 arg3)
    {
        _messenger.Send(new ShowDialogMessage());
        // Same as the parameterless function overload, with three arguments.
        try
        {
            return func(arg1, arg2, arg3);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="T2">.</typeparam>
    /// <typeparam name="T3">.</typeparam>
    /// <typeparam name="T4">.</typeparam>
    /// <typeparam name="TResult">.</typeparam>
    /// <param name="func">.</param>
    /// <param name="arg1">.</param>
    /// <param name="arg2">.</param>
    /// <param name="arg3">.</param>
    /// <param name="arg4">.</param>
    public TResult ShowDialogWithNotificationMessage<T1, T2, T3, T4, TResult>(
        Func<T1, T2, T3, T4, TResult> func,
        T1 arg1,
        T2 arg2,
        T3 arg3,
        T4 arg4)
    {
        _messenger.Send(new ShowDialogMessage());
        // Same as the parameterless function overload, with four arguments.
        try
        {
            return func(arg1, arg2, arg3, arg4);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }

    /// <summary>
    /// The ShowDialogWithNotificationMessage.
    /// </summary>
    /// <typeparam name="T1">.</typeparam>
    /// <typeparam name="T2">.</typeparam>
    /// <typeparam name="T3">.</typeparam>
    /// <typeparam name="T4">.</typeparam>
    /// <typeparam name="T5">.</typeparam>
    /// <typeparam name="TResult">.</typeparam>
    /// <param name="func">.</param>
    /// <param name="arg1">.</param>
    /// <param name="arg2">.</param>
    /// <param name="arg3">.</param>
    /// <param name="arg4">.</param>
    /// <param name="arg5">.</param>
    public TResult ShowDialogWithNotificationMessage<T1, T2, T3, T4, T5, TResult>(
        Func<T1, T2, T3, T4, T5, TResult> func,
        T1 arg1,
        T2 arg2,
        T3 arg3,
        T4 arg4,
        T5 arg5)
    {
        _messenger.Send(new ShowDialogMessage());
        // Same as the parameterless function overload, with five arguments.
        try
        {
            return func(arg1, arg2, arg3, arg4, arg5);
        }
        finally
        {
            _messenger.Send(new CloseDialogMessage());
        }
    }
    #endregion
}
