/*
 * Empty class used as the element type of ActionAuthority.Condition.
 */
namespace Galvolix.Auth.Json
{
    internal class MCondition
    {
    }
}
