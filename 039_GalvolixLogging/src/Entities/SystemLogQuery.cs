using System;
using System.Collections.Generic;
using System.Globalization;

namespace Galvolix.Logging.Entities
{
    /// <summary>
    /// What to export from the system log: the UTC range (DateTime.MinValue leaves that end open), the Windows event
    /// log names and the cultures the event messages are rendered in.
    /// </summary>
    public record SystemLogQuery(
        DateTime StartDateTimeUtc,
        DateTime EndDateTimeUtc,
        IReadOnlyList<string> LogNames,
        IReadOnlyList<CultureInfo> Cultures);
}
