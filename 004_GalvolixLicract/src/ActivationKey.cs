/*
 * Outer envelope of an activation key: the encrypted license Content plus its key type and license
 * type, serialized to JSON.
 */
using System.Text.Json;

namespace Galvolix.Licract;

internal class ActivationKey : IActivationKey
{
    internal const string DefaultKey = "YOUR-DEFAULT-ENCRYPTION-KEY";
    public string LicenseType { get; set; } = string.Empty;
    public string KeyType { get; set; } = string.Empty;
    public string Content { get; set; } = string.Empty;
}
