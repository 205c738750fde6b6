using MIRIVO.Bg.CommonLib.BackgroundSysPipe;
using MIRIVO.Cross.SmartCamera;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using Xunit;

public class SysPipeServerTests : IDisposable
{
    private readonly BlockingCollection<CommandEventArgs> received = new BlockingCollection<CommandEventArgs>();
    private readonly string pipeName = "RensaBexTest" + Guid.NewGuid().ToString("N");

    public SysPipeServerTests()
    {
        SysPipeServer.OnCommandReceived += Collect;
        SysPipeServer.Start(pipeName);
    }

    public void Dispose()
    {
        SysPipeServer.OnCommandReceived -= Collect;
    }

    private void Collect(object sender, CommandEventArgs e)
    {
        received.Add(e);
    }

    private StreamWriter Connect(out StreamReader reader)
    {
        var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
        pipe.Connect(5000);
        reader = new StreamReader(pipe);
        return new StreamWriter(pipe) { AutoFlush = true };
    }

    private CommandEventArgs Next()
    {
        Assert.True(received.TryTake(out CommandEventArgs e, 5000), "no command arrived");
        return e;
    }

    [Fact]
    public void CommandsArriveTypedAndTheAnswerReachesTheClient()
    {
        using StreamWriter writer = Connect(out StreamReader reader);
        writer.WriteLine("ShowTgl_ShoulderSurfingReminder MIRIVO.Cross.SmartCamera.ShoulderSurfingReminderEffect Acrylic");
        writer.WriteLine("SetCultureForShoulderSurfingNotification System.String zh-CN");

        CommandEventArgs show = Next();
        Assert.Equal(Command.ShowTgl_ShoulderSurfingReminder, show.Command);
        Assert.Equal(typeof(ShoulderSurfingReminderEffect), show.ContentType);
        Assert.Equal<object>(ShoulderSurfingReminderEffect.Acrylic, show.Content);
        CommandEventArgs culture = Next();
        Assert.Equal(Command.SetCultureForShoulderSurfingNotification, culture.Command);
        Assert.Equal(typeof(string), culture.ContentType);
        Assert.Equal<object>("zh-CN", culture.Content);

        SysPipeServer.SendToClient(Command.ExitShoulderSurfing_NeedNativeCodeToHandle, true);
        Assert.Equal("ExitShoulderSurfing_NeedNativeCodeToHandle System.Boolean True", reader.ReadLine());
    }

    [Fact]
    public void UnreadableLinesAreSkippedAndTheNextClientIsServed()
    {
        using (StreamWriter writer = Connect(out _))
        {
            writer.WriteLine("NoSuchCommand System.String zh-CN");
            writer.WriteLine("ShowAdl_ShoulderSurfingReminder No.Such.Type Blur");
            writer.WriteLine("ShowAdl_ShoulderSurfingReminder MIRIVO.Cross.SmartCamera.ShoulderSurfingReminderEffect Sepia");
            writer.WriteLine("ShowAdl_ShoulderSurfingReminder MIRIVO.Cross.SmartCamera.ShoulderSurfingReminderEffect Black");
            Assert.Equal<object>(ShoulderSurfingReminderEffect.Black, Next().Content);
        }

        using (StreamWriter writer = Connect(out _))
        {
            writer.WriteLine("ExitShoulderSurfing_NeedNativeCodeToHandle System.Boolean False");
            Assert.Equal<object>(false, Next().Content);
        }
    }
}
