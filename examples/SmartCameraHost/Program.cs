using MIRIVO.Bg.CommonLib.BackgroundSysPipe;
using MIRIVO.Cross.Logging;
using System;
using System.Windows;

namespace MIRIVO.Sys.SmartCameraHost
{
    /// <summary>
    /// The background process's part for the Smart Camera plug-in: the WPF application, the plug-in's Entry and the command pipe.
    /// </summary>
    public static class Program
    {
        private const string PipeName = "MIRIVO.SmartCamera";

        [STAThread]
        public static void Main()
        {
            var app = new Application();
            SysLoggingHelper.Log("SmartCameraHost starts");
            new SmartCamera.Entry();
            SysPipeServer.Start(PipeName);
            app.Run();
        }
    }
}
