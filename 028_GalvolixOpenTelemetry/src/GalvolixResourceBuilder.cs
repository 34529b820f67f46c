/*
 * Builds OpenTelemetry resource descriptions for a process: the caller's attributes, then
 * service.* facts about the host and runtime, then the service identity through AddService.
 * ConfigResourceBuilder fills an existing ResourceBuilder. GetResourceBuilder starts from a
 * default builder and delegates to it. The shorter overloads supply an empty attribute map, the
 * fixed service name and this assembly's version. The process start time is read once, when the
 * type is initialized.
 */
using Galvolix.CommonUtilities;
using OpenTelemetry.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Galvolix.OpenTelemetry
{
    public static class GalvolixResourceBuilder
    {
        private static readonly string _applicationStartupTime;
        static GalvolixResourceBuilder()
        {
            try
            {
                using var process = Process.GetCurrentProcess();
                // The O format gives an ISO 8601 round-trip string in UTC; if the process can't be
                // read, the value becomes unknown.
                _applicationStartupTime = process.StartTime.ToUniversalTime().ToString("O");
            }
            catch
            {
                _applicationStartupTime = "unknown";
            }
        }

        public static void ConfigResourceBuilder(ResourceBuilder resourceBuilder, string processName, int processId, Dictionary<string, object> attributes)
        {
            var version = typeof(GalvolixResourceBuilder).Assembly.GetName().Version;

            ConfigResourceBuilder(resourceBuilder, processName, processId, "Galvolix OpenTelemetry Service", attributes, null, $"{version.Major}.{version.Minor}.{version.Build}");
        }

        public static void ConfigResourceBuilder(ResourceBuilder resourceBuilder,
            string processName,            
            int processId,
            string serviceName,
            Dictionary<string, object> attributes,
            string ?serviceNamespace = null,
            string ?version = null)
        {            
            // A null map throws. The caller's dictionary is then copied, so the service.* keys
            // added below never change it.
            attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));

            var attributesTemp = new Dictionary<string, object>();
            foreach (var item in attributes)
            {
                attributesTemp.Add(item.Key, item.Value);
            }

            // Keys the caller already set take precedence, because SafeAddToDic skips existing
            // keys: passing service.name in attributes overrides processName.
            SafeAddToDic(attributesTemp, "service.name", processName);
            SafeAddToDic(attributesTemp, "service.process.id", processId);
            SafeAddToDic(attributesTemp, "service.hostname", EnvironmentEx.SafeGetHostName());
            // A null version leaves this key out entirely rather than storing a null value.
            SafeAddToDic(attributesTemp, "service.version", version);
            SafeAddToDic(attributesTemp, "service.os", RuntimeInformationEx.SafeGetOSDescription());
            SafeAddToDic(attributesTemp, "service.startup.time", _applicationStartupTime);
            SafeAddToDic(attributesTemp, "service.dotnet.version", EnvironmentEx.SafeGetDotNetVersion());
            SafeAddToDic(attributesTemp, "service.locale", CultureInfoEx.SafeGetCurrentCultureName());

            // Custom attributes go in first; AddService then adds serviceName, the namespace and
            // the version as the standard service attributes.
            resourceBuilder
                .AddAttributes(attributesTemp)
                .AddService(serviceName, serviceNamespace, version);
        }

        private static void SafeAddToDic(Dictionary<string, object> dic, string key, object? value)
        {
            // Dictionary.Add would throw on a duplicate key, so an existing key keeps its first
            // value, and null values are never stored.
            if (dic.ContainsKey(key) || value == null)
            {
                return;
            }

            dic.Add(key, value);
        }

        public static void ConfigResourceBuilder(ResourceBuilder resourceBuilder, string processName, int processId)
        {
            ConfigResourceBuilder(resourceBuilder, processName, processId, new Dictionary<string, object>());
        }

        public static ResourceBuilder GetResourceBuilder(string processName, int processId, Dictionary<string, object> attributes)
        {
            var version = typeof(GalvolixResourceBuilder).Assembly.GetName().Version;

            return GalvolixResourceBuilder.GetResourceBuilder(processName, processId, "Galvolix OpenTelemetry Service", attributes, null, $"{version.Major}.{version.Minor}.{version.Build}");
        }

        public static ResourceBuilder GetResourceBuilder(string processName,            
            int processId,
            string serviceName,
            Dictionary<string, object> attributes,
            string? serviceNamespace = null,
            string? version = null)
        {
            // CreateDefault starts from the SDK's default resource, and the configured attributes
            // are layered on top of it.
            var rb = ResourceBuilder.CreateDefault();

            ConfigResourceBuilder(rb, processName, processId, serviceName, attributes, serviceNamespace, version);

            return rb;
        }

        public static ResourceBuilder GetResourceBuilder(string processName, int processId)
        {
            return GetResourceBuilder(processName, processId, new Dictionary<string, object>());
        }
    }
}
