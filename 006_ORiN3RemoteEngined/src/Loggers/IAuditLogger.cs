/*
 * Extends ILogger, so it fits any code that takes an ILogger, and adds only OutputDir.
 */
using Microsoft.Extensions.Logging;

namespace ORiN3.RemoteEngined.Loggers;

internal interface IAuditLogger : ILogger
{
	string OutputDir { get; } // 出力先のファイルもしくはディレクトリの位置情報を返す。
}
