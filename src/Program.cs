/*
 * Starts the WPF application with the main window only when no other process holds the named
 * global mutex; a second launch returns at once.
 */
using System;
using System.Threading;
using System.Windows;

namespace NorleVia
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            bool createNew = false;

            using (var m = new Mutex(true, "Global\\norlevia_client_mutex", out createNew))
            {
                if (!createNew)
                {
                    return;
                }

                var app = new Application();

                app.Run(new MainWindow());
            }
        }
    }
}
