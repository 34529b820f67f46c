/*
 * Extension helpers that run a callback through an activity wrapper and mark the wrapped Activity
 * with an Ok or Error status. Do and DoAsync call RecordNormal when the callback returns and
 * RecordError when it throws, then rethrow unless throwIfException is false. Each recorder accepts
 * a null wrapper or a null Activity, and errors and parameters are written to GalvolixLogger
 * before that null check.
 */
using Galvolix.Logging;
using OpenTelemetry.Trace;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvolix.OpenTelemetry
{
    public static class ActivityWrapperExtensions
    {
        public static void Do(this IActivityWrapper activityWrapper, Action action, bool throwIfException = true)
        {
            try
            {
                action.Invoke();

                if (activityWrapper != null) Galvolix.OpenTelemetry.ActivityWrapperExtensions.RecordNormal(activityWrapper);
            }
            catch (Exception ex)
            {
                if (activityWrapper != null) Galvolix.OpenTelemetry.ActivityWrapperExtensions.RecordError(activityWrapper, ex);

                // A bare throw keeps the original stack trace; with throwIfException false the
                // exception is still logged and recorded, then swallowed.
                if (throwIfException) throw;
            }
        }

        public static async Task DoAsync(this IActivityWrapper activityWrapper, Func<Task> func, bool throwIfException = true)
        {
            try
            {
                // The await sits inside the try, so a faulted task is caught as well as a
                // synchronous throw from func.
                await func.Invoke();

                if (activityWrapper != null) Galvolix.OpenTelemetry.ActivityWrapperExtensions.RecordNormal(activityWrapper);
            }
            catch (Exception ex)
            {
                if (activityWrapper != null) Galvolix.OpenTelemetry.ActivityWrapperExtensions.RecordError(activityWrapper, ex);

                if (throwIfException) throw;
            }
        }

        public static void RecordParameter(this IActivityWrapper activityWrapper, params KeyValuePair<string, object?>[] keyAndValues)
        {
            // This log line runs before the null check, so parameters reach the debug log even
            // with no wrapper, e.g. a=1,b=2.
            GalvolixLogger.LogDebug(string.Join(',', keyAndValues.Select(s => $"{s.Key}={s.Value}")));

            if (activityWrapper == null) return;

            foreach (var item in keyAndValues)
            {
                // GetActivity is fetched again for each pair, and a null Activity skips that tag
                // silently.
                activityWrapper.GetActivity()?.AddTag(item.Key, item.Value);
            }
        }

        public static void RecordNormal(this IActivityWrapper activityWrapper)
        {
            if (activityWrapper != null) activityWrapper.GetActivity()?.SetStatus(global::OpenTelemetry.Trace.Status.Ok);
        }

        public static void RecordError(this IActivityWrapper activityWrapper, Exception exception)
        {
            GalvolixLogger.LogError(exception, "Exception occurred.");

            if (activityWrapper != null) activityWrapper.GetActivity()?.RecordException(exception);
            if (activityWrapper != null) activityWrapper.GetActivity()?.SetStatus(global::OpenTelemetry.Trace.Status.Error.WithDescription(exception.Message));
        }
    }
}
