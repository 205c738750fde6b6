// Stand-in for the native Smart Camera service, a separate native program that can't be had here:
// it connects to the plug-in's command pipe, sends each line typed on its standard input and prints each line it receives.
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

var pipe = new NamedPipeClientStream(".", "MIRIVO.SmartCamera", PipeDirection.InOut, PipeOptions.Asynchronous);
pipe.Connect(10000);
Console.WriteLine("connected");
var reader = new StreamReader(pipe);
var writer = new StreamWriter(pipe) { AutoFlush = true };
new Thread(() =>
{
    for (string line; (line = reader.ReadLine()) != null;)
    {
        Console.WriteLine(line);
    }
}) { IsBackground = true }.Start();
for (string line; (line = Console.ReadLine()) != null;)
{
    writer.WriteLine(line);
}
