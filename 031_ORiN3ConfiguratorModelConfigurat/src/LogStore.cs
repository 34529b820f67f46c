using Galvolix.Logging;
using System.Collections.Generic;
using System.Linq;

namespace ORiN3.Configurator.Model.ConfiguratorLog
{
    /// <summary>
    /// Keeps the newest received log lines, at most the given count; the oldest line is dropped first.
    /// Safe to use from several threads.
    /// </summary>
    public class LogStore
    {
        private readonly int _maxLogCount;
        private readonly Queue<ILogData> _logs = new();

        public LogStore(int maxLogCount)
        {
            _maxLogCount = maxLogCount;
        }

        public void AddLog(ILogData log)
        {
            lock (_logs)
            {
                _logs.Enqueue(log);
                while (_logs.Count > _maxLogCount)
                {
                    _logs.Dequeue();
                }
            }
        }

        /// <summary>
        /// Every kept line, oldest first.
        /// </summary>
        public IEnumerable<ILogData> GetLogs()
        {
            lock (_logs)
            {
                return _logs.ToArray();
            }
        }

        /// <summary>
        /// The newest <paramref name="count"/> kept lines, oldest first.
        /// </summary>
        public IEnumerable<ILogData> GetLogs(int count)
        {
            lock (_logs)
            {
                return _logs.Skip(System.Math.Max(0, _logs.Count - count)).ToArray();
            }
        }
    }
}
