/*
 * Holds one authority entry as a plain settable data object for IGetAuthoritiesResult, with every
 * property except ActionType preset so that a new instance has no null strings, dictionary or
 * arrays.
 */
using System;
using System.Collections.Generic;
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace Message.Client.ORiN3.RemoteEngine.Internal.V1.Internal
{
    internal class GetAuthorityResult : IGetAuthoritiesResult
    {
        public ActionType ActionType { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// MinValue stands in for a creation time that was never assigned.
        /// </summary>
        public DateTimeOffset CreatedDatetime { get; set; } = DateTimeOffset.MinValue;
        public string Version { get; set; } = string.Empty;
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
        public string Comment { get; set; } = string.Empty;
        /// <summary>
        /// Array.Empty yields a zero-length array, so an unfilled result reports no conditions or
        /// targets instead of null.
        /// </summary>
        public IAuthorityCondition[] Conditions { get; set; } = Array.Empty<IAuthorityCondition>();
        public IAuthorityTarget[] Targets { get; set; } = Array.Empty<IAuthorityTarget>();
    }
}
