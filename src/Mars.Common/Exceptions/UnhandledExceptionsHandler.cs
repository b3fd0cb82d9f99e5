namespace Mars.Common.Exceptions
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows.Forms;

    using Logging;

    /// <summary>
    /// Logs an exception that nothing handled and shows it.
    /// </summary>
    public static class UnhandledExceptionsHandler
    {
        public static void Start(IEnumerable<string> configFiles)
        {
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += OnThreadException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        public static void Stop()
        {
            Application.ThreadException -= OnThreadException;
            AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Handle(e.Exception);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Handle((Exception)e.ExceptionObject);
        }

        private static void Handle(Exception exception)
        {
            Log.ErrorFormat("Unhandled exception: {0}", exception);
            MessageBox.Show(exception.Message, AppInfo.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
