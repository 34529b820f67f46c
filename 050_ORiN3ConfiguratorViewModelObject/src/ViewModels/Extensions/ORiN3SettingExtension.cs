/*
 * Extension methods that run an action through the dispatcher wrapper for a setting view, but only
 * once the view reports it is initialized; the second overload also requires the given id to equal
 * the view's object id.
 */
using System;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions
{
    internal static class ORiN3SettingExtension
    {
        public static void OnReceived<T>(this IORiN3SettingView<T> me, IDispatcherWrapper dispatcherWrapper, Action action) where T : IORiN3ObjectData, IDisplayData
        {
            if (me.Initialized)
            {
                dispatcherWrapper.Invoke(action);
            }
        }
        public static void OnReceived<T>(this IORiN3SettingView<T> me, IId<T> id, IDispatcherWrapper dispatcherWrapper, Action action) where T : IORiN3ObjectData, IDisplayData
        {
            // Notifications for other objects are dropped before the initialization check is
            // reached.
            if (!me.ORiN3ObjectId.Equals(id))
            {
                return;
            }
            me.OnReceived(dispatcherWrapper, action);
        }
    }
}
