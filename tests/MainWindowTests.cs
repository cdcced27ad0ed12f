/*
 * Tests that drive the main window through Ui: each test writes the configuration and bounce list
 * with Ui.Fresh, opens the window with Ui.Start, then clicks controls or types caller IDs and
 * checks button states, dialog texts and printed output. Dispose closes every window a test
 * opened, so the next test starts with none. Tests run one at a time because they share the
 * console streams and the files beside the program.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PocketCallBouncer;
using Xunit;

public class MainWindowTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so windows are closed
    /// after every test.
    /// </summary>
    public void Dispose() { Ui.CloseAll(); }

    static Configuration Settings(bool startBlocking, SendCall sendMessage = SendCall.VoiceMail, bool vibrate = false)
    {
        // VibrateTime 300 is the value ListedCallerIsHungUpAndShown expects to see printed as
        // "Vibrate: 300 ms".
        return new Configuration { StartBlocking = startBlocking, SendMessage = sendMessage, Vibrate = vibrate, VibrateTime = 300 };
    }

    [Fact]
    public void StartShowsSavedNumbersSortedAndStartsBlocking()
    {
        // A null configuration leaves no Configuration.xml, so this checks what the window does
        // without one: list sorted, no messages, blocking already on.
        Ui.Fresh(null, "5553330000", "5551110000", "5552220000");
        List<string> messages;
        frmMain main = Ui.Start(out messages);

        Assert.Empty(messages);
        Assert.Equal(new[] { "5551110000", "5552220000", "5553330000" }, Ui.Numbers(main));
        Assert.False(Ui.Get<Button>(main, "btnStart").Enabled);
        Assert.True(Ui.Get<Button>(main, "btnEnd").Enabled);
    }

    [Fact]
    public void StartBlockingNeedsNumbers()
    {
        Ui.Fresh(Settings(false));
        List<string> messages;
        frmMain main = Ui.Start(out messages);
        Assert.Empty(messages);
        Assert.Equal(new[] { "No numbers to block." }, Ui.Dialogs(() => Ui.Click(main, "btnStart"), 1));
        Assert.True(Ui.Get<Button>(main, "btnStart").Enabled);
        // The first window is closed before Fresh rewrites the files that the second Start reads.
        Ui.CloseAll();

        Ui.Fresh(Settings(false), "5551110000");
        main = Ui.Start(out messages);
        Assert.True(Ui.Get<Button>(main, "btnStart").Enabled);
        Ui.Click(main, "btnStart");
        Assert.False(Ui.Get<Button>(main, "btnStart").Enabled);
        Assert.True(Ui.Get<Button>(main, "btnEnd").Enabled);
    }

    [Fact]
    public void ListedCallerIsHungUpAndShown()
    {
        Ui.Fresh(Settings(true, SendCall.VoiceMail, true), "5551234567");
        List<string> messages;
        Ui.Start(out messages);

        // The unlisted number is typed first, then the listed number in punctuated form, so
        // exactly one dialog is expected.
        messages = Ui.Dialogs(() => Ui.Call("5559990000", "(555) 123-4567"), 1);

        Assert.Equal(new[] { "Bounced a call from 5551234567." }, messages);
        string output = Ui.Output.ToString();
        Assert.Contains("Hangup: (555) 123-4567", output);
        Assert.Contains("Vibrate: 300 ms", output);
        // With SendMessage set to VoiceMail, the test expects a hang-up with no answer.
        Assert.DoesNotContain("Answer:", output);
        Assert.DoesNotContain("Hangup: 5559990000", output);
    }

    [Fact]
    public void EndBlockingAndCloseShutTheLine()
    {
        Ui.Fresh(Settings(true), "5551234567");
        List<string> messages;
        frmMain main = Ui.Start(out messages);

        Ui.Click(main, "btnEnd");
        Assert.True(Ui.Get<Button>(main, "btnStart").Enabled);
        Assert.False(Ui.Get<Button>(main, "btnEnd").Enabled);
        AssertNotBounced("5551234567");

        Ui.Click(main, "btnStart");
        // menuItem2 is the same item Ui.CloseAll uses to shut a window, so the form must be
        // disposed afterwards.
        Ui.Click(main, "menuItem2");
        Assert.True(main.IsDisposed);
        AssertNotBounced("5551234567");
    }

    static void AssertNotBounced(string callerID)
    {
        // Output is cleared so the Hangup check below sees only what this call printed.
        Ui.Output.GetStringBuilder().Clear();
        Assert.Empty(Ui.Dialogs(() => Ui.Call(callerID), 0));
        // Seeing "Call: " proves the program read the typed caller ID before the absence of a
        // hang-up is judged.
        Ui.Until(() => Ui.Output.ToString().Contains("Call: " + callerID));
        // The condition is never true, so this only pumps events for half a second, giving any
        // late Hangup time to be printed.
        Ui.Until(() => false, 0.5);
        Assert.DoesNotContain("Hangup", Ui.Output.ToString());
    }

    [Fact]
    public void SquareScreenMovesButtonsUp()
    {
        // The test needs the machine to report a 240x240 screen and fails here otherwise.
        Assert.Equal(ScreenResolution.R240x240, Utilities.GetCurrentScreenSize());
        Ui.Fresh(Settings(false));
        List<string> messages;
        frmMain main = Ui.Start(out messages);

        TextBox txtNumber5 = Ui.Get<TextBox>(main, "txtNumber5");
        // On the square screen the buttons sit at the top of the fifth number box, which is
        // hidden.
        Assert.Equal(txtNumber5.Top, Ui.Get<Button>(main, "btnStart").Top);
        Assert.Equal(txtNumber5.Top, Ui.Get<Button>(main, "btnEnd").Top);
        Assert.False(txtNumber5.Visible);
    }
}
