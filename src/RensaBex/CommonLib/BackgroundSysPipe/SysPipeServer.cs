using MIRIVO.Cross.Logging;
using System;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace MIRIVO.Bg.CommonLib.BackgroundSysPipe
{
    /// <summary>
    /// The named pipe between the native Smart Camera service and the plug-ins, one client at a time.
    /// One message a line: the command's name, the full name of the content's type and the content as text, separated by spaces.
    /// </summary>
    public static class SysPipeServer
    {
        private static StreamWriter client = null;

        public static event EventHandler<CommandEventArgs> OnCommandReceived;

        public static void Start(string pipeName)
        {
            new Thread(() => Serve(pipeName)) { IsBackground = true }.Start();
        }

        public static void SendToClient(Command command, object content)
        {
            StreamWriter writer = client;
            if (writer == null)
            {
                SysLoggingHelper.Log($"SysPipeServer: no client to send '{command}' to");
                return;
            }
            string line = $"{command} {content.GetType().FullName} {content}";
            SysLoggingHelper.Log($"SysPipeServer: sends '{line}'");
            writer.WriteLine(line);
        }

        private static void Serve(string pipeName)
        {
            try
            {
                // Asynchronous: on Windows a synchronous handle lets no write through while a read waits.
                using (var pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                {
                    while (true)
                    {
                        pipe.WaitForConnection();
                        SysLoggingHelper.Log($"SysPipeServer: a client connected to '{pipeName}'");
                        try
                        {
                            var reader = new StreamReader(pipe);
                            client = new StreamWriter(pipe) { AutoFlush = true };
                            for (string line; (line = reader.ReadLine()) != null;)
                            {
                                Receive(line);
                            }
                        }
                        catch (IOException ex)
                        {
                            SysLoggingHelper.Log($"SysPipeServer: {ex}");
                        }
                        client = null;
                        pipe.Disconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                SysLoggingHelper.Log($"SysPipeServer stopped: {ex}");
            }
        }

        private static void Receive(string line)
        {
            try
            {
                string[] parts = line.Split(new[] { ' ' }, 3);
                Type type = Type.GetType(parts[1], true);
                OnCommandReceived?.Invoke(null, new CommandEventArgs
                {
                    Command = (Command)Enum.Parse(typeof(Command), parts[0]),
                    ContentType = type,
                    Content = type.IsEnum ? Enum.Parse(type, parts[2]) : Convert.ChangeType(parts[2], type, CultureInfo.InvariantCulture),
                });
            }
            catch (Exception ex)
            {
                SysLoggingHelper.Log($"SysPipeServer: skipped '{line}': {ex.Message}");
            }
        }
    }
}
