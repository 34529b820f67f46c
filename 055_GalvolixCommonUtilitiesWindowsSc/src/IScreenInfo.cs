/*
 * Read-only description of a screen: primary flag and working-area bounds.
 */
namespace Galvolix.CommonUtilities.Windows.Screen;

public interface IScreenInfo
{
    bool Primary { get; }
    double Left { get; }
    double Top { get; }
    double Width { get; }
    double Height { get; }
}
