/*
 * Contract for detecting which schema version a file has, returned as a
 * SchemaVersionDetectionResult.
 */
using System.IO.Abstractions;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.ConfigFiles;
internal interface ISchemaVersionDetector
{
	Task<SchemaVersionDetectionResult> DetectVersionAsync(IFileInfo file, CancellationToken cancellationToken);
}
