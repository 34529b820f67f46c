/*
 * Brackets a method call with trace entries: construction writes a start line with class and
 * method names and then the parameters, and Dispose writes the matching end line, so it belongs in
 * a using block.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Galvolix.Logging
{
    internal readonly struct CalledMethodRecorder : IDisposable
    {
        private readonly ILogger _logger;
        private readonly string _className;
        private readonly string _methodName;

        public CalledMethodRecorder(ILogger logger, string className, string methodName, IEnumerable<KeyValuePair<string, object>> keyValuePairs)
        {
            _logger =logger;
            _className = className;
            _methodName = methodName;
            _logger.Log(LogLevel.Trace, "Start {0}.{1}", _className, _methodName);
            // Adds a single key=value line, or nothing when no pairs are given.
            _logger.LogParameters(keyValuePairs);
        }

        public void Dispose()
        {
            _logger.Log(LogLevel.Trace, "End {0}.{1}", _className, _methodName);

        }
    }

}
