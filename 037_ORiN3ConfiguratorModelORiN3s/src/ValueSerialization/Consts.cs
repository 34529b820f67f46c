/*
 * Fixed tokens for value serialization: element separator, empty-array text and null text.
 */
namespace ORiN3.Configurator.Model.ORiN3s.ValueSerialization
{
    internal static class Consts
    {
        public const char ArraySepalator = ',';
        public const string EmptyString = "[]";
        public const string NullString = "null";
    }
}
