/*
 * Immutable record holding only a Created timestamp, compared by value.
 */
namespace ORiN3.RemoteEngined.Data
{
    internal record class RemoteEngineRunningData(DateTime Created);
}
