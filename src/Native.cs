/*
 * Declares P/Invoke entry points for a stdcall cashier library and for user32 window functions.
 * The cashier library sets the port, opens and closes the device, starts and ends transactions,
 * stacks inserted money, and registers a callback that reports amounts. Window handles are passed
 * as int.
 */
using System.Runtime.InteropServices;

namespace NorleVia
{
    public class Native
    {
        /// <summary>
        /// Called by the driver with the current and total amounts; RegisterCallback marshals it as
        /// a function pointer, so the managed delegate must stay alive while registered.
        /// </summary>
        public delegate void CashierCallback(uint currentPrice, uint totalPrice);

        /// <summary>
        /// Command values for the command argument of ShowWindow.
        /// </summary>
        public const int SW_HIDE = 0;
        public const int SW_SHOW = 1;

        #region Cashier.dll
        /// <summary>
        /// LPWStr passes the port as a pointer to a null-terminated UTF-16 string.
        /// </summary>
        [DllImport("Cashier.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetCashierPort([MarshalAs(UnmanagedType.LPWStr)] string port);

        [DllImport("Cashier.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenCashier();

        [DllImport("Cashier.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseCashier();

        [DllImport("Cashier.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool StartTransaction();

        [DllImport("Cashier.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void EndTransaction();

        [DllImport("Cashier.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void RegisterCallback([MarshalAs(UnmanagedType.FunctionPtr)] CashierCallback callback);

        [DllImport("Cashier.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool StackMoney();
        #endregion

        #region user32.dll
        [DllImport("user32.dll")]
        public static extern int FindWindow(string className, string windowText);

        [DllImport("user32.dll")]
        public static extern int FindWindowEx(int parentHandle, int childAfter, string className, int windowTitle);

        [DllImport("user32.dll")]
        public static extern int ShowWindow(int hwnd, int command);

        [DllImport("user32.dll")]
        public static extern int GetDesktopWindow();

        #endregion
    }
}
