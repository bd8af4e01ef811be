namespace NorleVia.Util
{
	public class Util
	{
		public static void HideTaskbar()
		{
			int hwnd = Native.FindWindowEx(Native.GetDesktopWindow(), 0, "button", 0);
			// 0 hides the tray window and desktop button; ShowTaskbar passes 1 to show them again.
			Native.ShowWindow(Native.FindWindow("Shell_TrayWnd", ""), 0);
			Native.ShowWindow(hwnd, 0);
		}

		public static void ShowTaskbar()
		{
			int hwnd = Native.FindWindowEx(Native.GetDesktopWindow(), 0, "button", 0);
			Native.ShowWindow(Native.FindWindow("Shell_TrayWnd", ""), 1);
			Native.ShowWindow(hwnd, 1);
		}
	}
}
