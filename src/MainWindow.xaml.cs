/*
 * Runs a maximized kiosk window that shows a local index.html in an embedded Chromium browser and
 * connects it to a cashier device through native calls. The constructor reads the port and
 * shutdown time from setting.txt, passes the port to the device, exposes a Context to page script
 * as ctx, and registers a callback for inserted amounts. Each amount is charged through the model
 * and reported back to the page by script. A one-second timer shuts the machine down at the set
 * time.
 */
using NorleVia.Model;
using NorleVia.UI;
using NorleVia.Util;
using CefSharp;
using CefSharp.Wpf;
using System;
using System.Diagnostics;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Threading;

namespace NorleVia
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Kept in a field so the delegate passed to native code stays reachable and is not
        /// collected while the driver can still call it.
        /// </summary>
        private Native.CashierCallback _callback;
        private DispatcherTimer _terminateTimer;

        private Context _context;
        private Setting _setting;

        private struct Setting
        {
            public string Port;

            public int Hour;

            public int Minute;
        }

        public new MainModel DataContext => base.DataContext as MainModel;

        public MainWindow()
        {
            base.DataContext = new MainModel();

            InitializeComponent();

            this.WindowState = WindowState.Maximized;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            this.Width = System.Windows.SystemParameters.MaximizedPrimaryScreenWidth;
            this.Height = System.Windows.SystemParameters.MaximizedPrimaryScreenHeight;

            // Centers a 1024x768 page: a 1920x1040 area gives margins of 448 left and 136 top, and
            // Math.Abs keeps them positive on smaller screens.
            this.browser.Margin = new Thickness(Math.Abs((this.Width - 1024) / 2), Math.Abs((this.Height - 768) / 2), 0, 0);
            this.browser.Address = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "index.html")).AbsoluteUri;
            
            _setting = LoadSetting();

            _terminateTimer = new DispatcherTimer();
            _terminateTimer.Tick += AutoTerminateTick;
            _terminateTimer.Interval = new TimeSpan(0, 0, 1);
            
            Native.SetCashierPort(_setting.Port);
            Cef.Initialize(new CefSharp.CefSettings());
            Closing += (s, e) =>
            {
                Util.Util.ShowTaskbar();

                Native.CloseCashier();
            };

            DataContext.Browser = browser;

            _context = new Context(browser, DataContext);

            browser.RegisterJsObject("ctx", _context);

            _callback = new Native.CashierCallback(OnCashierCallback);
            Native.RegisterCallback(_callback);

            _terminateTimer.Start();

            Util.Util.HideTaskbar();
        }

        private void AutoTerminateTick(object sender, EventArgs e)
        {
            var now = DateTime.Now;

            // Matches on every tick from the set minute to the end of that hour, so with 22 and 30
            // it fires at any tick from 22:30 through 22:59.
            if(_setting.Hour == now.Hour && _setting.Minute <= now.Minute)
            {
                Process.Start("shutdown.exe", "-s -t 1");

                this.Close();
            }
        }
        
        private Setting LoadSetting()
        {
            while(!File.Exists("setting.txt"))
            {
                var setting = new SettingFrm();
                setting.ShowDialog();
            }

            var stt = new Setting();

            using (var reader = new StreamReader("setting.txt"))
            {
                // Only the first line is read, as port, hour and minute separated by commas; a
                // missing field or a non-numeric hour or minute throws here.
                string[] args = reader.ReadLine().Split(',');

                stt.Port = args[0];
                stt.Hour = int.Parse(args[1]);
                stt.Minute = int.Parse(args[2]);
            }

            return stt;
        }
        
        private void OnCashierCallback(uint current, uint total)
        {
            // Invoke runs the handler on the UI thread, where the model and browser are used, and
            // blocks the calling thread until it finishes.
            Dispatcher.Invoke(new Action(() =>
            {
                DataContext.Charge(_context.Username, _context.UserToken, current, (success, balance) =>
                {
                    if (success)
                    {
                        Native.StackMoney();

                        string script = string.Format("update({0}, {1})", total, balance);
                        browser.ExecuteScriptAsync(script);
                    }
                    else
                    {
                        browser.ExecuteScriptAsync("popupMsg(\"서버 통신 상태가 원활하지 않습니다. 나중에 다시 시도해주세요.\")");
                        browser.ExecuteScriptAsync("cancel()");
                    }
                });
            }));
        }
    }
}
