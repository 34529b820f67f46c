/*
 * Snapshot of every current screen's primary flag and working-area bounds, rebuilt on each read.
 */
using System.Collections.Generic;
using System.Linq;

namespace Galvolix.CommonUtilities.Windows.Screen;

public static class ScreenParameters
{
    public static IList<IScreenInfo> AllScreens => System.Windows.Forms.Screen.AllScreens.Select(it => new ScreenInfo(it.Primary,
        it.WorkingArea.Left,
        it.WorkingArea.Top,
        it.WorkingArea.Width,
        it.WorkingArea.Height)).ToArray();

    /// <summary>
    /// Callers see only IScreenInfo.
    /// </summary>
    private record ScreenInfo(bool Primary, double Left, double Top, double Width, double Height) : IScreenInfo;
}
