/*
 * Four corners with fixed values 0 to 3.
 */
namespace ORiN3.Configurator.ViewResource
{
    public enum Position
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3,
    }
}
