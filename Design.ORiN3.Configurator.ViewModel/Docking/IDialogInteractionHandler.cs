/*
 * Overloads for zero to five arguments take the delegate followed by its arguments, in the order
 * of its parameter types. The Action forms return nothing, and the Func forms hand back the
 * function's result.
 */
using System;

namespace Design.ORiN3.Configurator.ViewModel.Docking
{
    /// <summary>
    /// Runs a dialog-showing action or function between a <see cref="Messages.ShowDialogMessage"/> and a
    /// <see cref="Messages.CloseDialogMessage"/>, so the docking area can prepare for the modal dialog.
    /// </summary>
    public interface IDialogInteractionHandler
    {
        void ShowDialogWithNotificationMessage(Action action);

        void ShowDialogWithNotificationMessage<T1>(Action<T1> action, T1 arg);

        void ShowDialogWithNotificationMessage<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2);

        void ShowDialogWithNotificationMessage<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3);

        void ShowDialogWithNotificationMessage<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4);

        void ShowDialogWithNotificationMessage<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);

        /// <summary>
        /// The Func forms return what the function returns, so a dialog's result reaches the caller
        /// through the handler. TResult is the last type parameter, as it is in Func.
        /// </summary>
        TResult ShowDialogWithNotificationMessage<TResult>(Func<TResult> func);

        TResult ShowDialogWithNotificationMessage<T1, TResult>(Func<T1, TResult> func, T1 arg);

        TResult ShowDialogWithNotificationMessage<T1, T2, TResult>(Func<T1, T2, TResult> func, T1 arg1, T2 arg2);

        TResult ShowDialogWithNotificationMessage<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> func, T1 arg1, T2 arg2, T3 arg3);

        TResult ShowDialogWithNotificationMessage<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4);

        /// <summary>
        /// Five arguments is the most any overload takes. A dialog needing more calls for a new
        /// Action and Func pair here, and every class implementing this interface must then add
        /// them.
        /// </summary>
        TResult ShowDialogWithNotificationMessage<T1, T2, T3, T4, T5, TResult>(Func<T1, T2, T3, T4, T5, TResult> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
    }
}
