/*
 * Hides or shows the Windows taskbar through native window calls. Both methods look up the same
 * two windows afresh on each call, so no handle is kept between them.
 */
namespace NorleVia.Util
{
	public class Util
	{
		public static void HideTaskbar()
		{
			int hwnd = Native.FindWindowEx(Native.GetDesktopWindow(), 0, "button", 0);
			// Hides the tray window and desktop button; ShowTaskbar shows them again.
			Native.ShowWindow(Native.FindWindow("Shell_TrayWnd", ""), Native.SW_HIDE);
			Native.ShowWindow(hwnd, Native.SW_HIDE);
		}

		public static void ShowTaskbar()
		{
			int hwnd = Native.FindWindowEx(Native.GetDesktopWindow(), 0, "button", 0);
			Native.ShowWindow(Native.FindWindow("Shell_TrayWnd", ""), Native.SW_SHOW);
			Native.ShowWindow(hwnd, Native.SW_SHOW);
		}
	}
}
