/*
 * Empty class used as the element type of ActionAuthority.Scopes.
 */
namespace Galvolix.Auth.Json
{
    internal class MScope
    {
    }
}
