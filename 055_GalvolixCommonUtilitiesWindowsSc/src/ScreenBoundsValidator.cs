/*
 * Checks whether a window rectangle lies inside the union of screen working areas by testing its
 * four corner pixels. Each corner must fall in at least one working area after that area is
 * divided by the DPI scale of the monitor nearest the corner. The public overloads collect working
 * areas from every current screen or from a given screen array, and pass them to the
 * rectangle-array overload.
 */
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Galvolix.CommonUtilities.Windows.Screen;

public static class ScreenBoundsValidator
{
    private const uint MONITOR_DEFAULTTONEAREST = 2;
    private const int MDT_EFFECTIVE_DPI = 0;

    [DllImport("User32.dll")]
    private static extern nint MonitorFromPoint(Point pt, uint dwFlags);

    [DllImport("Shcore.dll")]
    private static extern int GetDpiForMonitor(nint hmonitor, int dpiType, out uint dpiX, out uint dpiY);

    public static bool IsWindowWithinScreenBounds(Rectangle windowRect) =>
        IsWindowWithinScreenBounds(windowRect, System.Windows.Forms.Screen.AllScreens.Select(screen => screen.WorkingArea).ToArray());

    public static bool IsWindowWithinScreenBounds(Rectangle windowRect, System.Windows.Forms.Screen[] screens) =>
        IsWindowWithinScreenBounds(windowRect, screens.Select(screen => screen.WorkingArea).ToArray());

    public static bool IsWindowWithinScreenBounds(Rectangle windowRect, Rectangle[] workingAreas)
    {
        // Right and Bottom are exclusive edges, so the last pixel is at Right - 1 and Bottom - 1.
        // The corners may land in different working areas, so a window spanning two adjacent
        // monitors can still pass.
        var topLeft = new Point(windowRect.Left, windowRect.Top);
        var topRight = new Point(windowRect.Right - 1, windowRect.Top);
        var bottomLeft = new Point(windowRect.Left, windowRect.Bottom - 1);
        var bottomRight = new Point(windowRect.Right - 1, windowRect.Bottom - 1);

        var containsTopLeft = IsPointWithinAnyScreen(topLeft, workingAreas);
        var containsTopRight = IsPointWithinAnyScreen(topRight, workingAreas);
        var containsBottomLeft = IsPointWithinAnyScreen(bottomLeft, workingAreas);
        var containsBottomRight = IsPointWithinAnyScreen(bottomRight, workingAreas);

        return containsTopLeft && containsTopRight && containsBottomLeft && containsBottomRight;
    }

    private static bool IsPointWithinAnyScreen(Point point, Rectangle[] workingAreas)
    {
        foreach (var workingArea in workingAreas)
        {
            // The nearest monitor is chosen, so a point outside every monitor still gets a DPI.
            var monitorDpi = MonitorFromPoint(point, MONITOR_DEFAULTTONEAREST);
            var monitor = GetDpiForMonitor(monitorDpi, MDT_EFFECTIVE_DPI, out var dpiX, out var dpiY);

            // 96 DPI is the 100% baseline. For example, 144 DPI gives a factor of 1.5.
            var scaleFactorX = dpiX / 96.0f;
            var scaleFactorY = dpiY / 96.0f;

            // With a factor of 1.5, an area of (0, 0, 2880, 1560) becomes (0, 0, 1920, 1040)
            // before the containment test.
            var scaledWorkingArea = new Rectangle((int)(workingArea.Left / scaleFactorX),
                (int)(workingArea.Top / scaleFactorY), (int)(workingArea.Width / scaleFactorX),
                (int)(workingArea.Height / scaleFactorY));

            if (scaledWorkingArea.Contains(point))
                return true;
        }

        // An empty array always yields false.
        return false;
    }
}
