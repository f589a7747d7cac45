/*
 * Reports whether the foreground window covers a whole screen by comparing its user32 window
 * rectangle with the screen bounds, using the primary screen when none is given.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EVRINO.Belsatix.App.Main.Helpers;

internal class Helper_FullscreanCheck
{
    [DllImport("user32.dll")]
    private static extern bool GetWindowRect(HandleRef hWnd, [In, Out] ref RECT rect);

    [DllImport("user32.dll")]
    private static extern IntPtr GetForegroundWindow();

    public static bool IsForegroundFullScreen()
    {
        return IsForegroundFullScreen(null);
    }

    public static bool IsForegroundFullScreen(Screen screen)
    {
        if (screen == null) screen = Screen.PrimaryScreen;

        RECT rect = new RECT();
        GetWindowRect(new HandleRef(null, GetForegroundWindow()), ref rect);

        // RECT stores edges, so width is right minus left. For example, a window from (0,0) to
        // (1920,1080) contains a 1920x1080 screen and returns true.
        return new Rectangle(rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top).Contains(screen.Bounds);
    }

    private struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
