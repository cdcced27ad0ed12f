/*
 * Exercises the editing, settings, about and donate forms end to end. The tests set named
 * controls, click menu items and buttons, and assert on the bounce list, the collected dialog
 * messages and the console output of call handling and vibration. Tests that call Ui.Start again
 * after Ui.CloseAll check that numbers and settings persist across a restart. xUnit creates a new
 * instance for each test and calls Dispose after it, so Ui.CloseAll runs between tests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PocketCallBouncer;
using Xunit;

public class DialogTests : IDisposable
{
    public void Dispose() { Ui.CloseAll(); }

    /// <summary>
    /// Fills the edit form's text box and presses Add, which appends the text to the grid's table
    /// without any check.
    /// </summary>
    static void Add(Form edit, string number)
    {
        Ui.Get<TextBox>(edit, "txtNumber").Text = number;
        Ui.Click(edit, "btnAdd");
    }

    [Fact]
    public void EditedNumbersAreSavedShownAndBounced()
    {
        Ui.Fresh(null, "5550000000");
        List<string> messages;
        frmMain main = Ui.Start(out messages);

        // Inside the edit dialog, the test adds two numbers, deletes at row index 2, edits row 1
        // in place, then saves; the assertions below give the expected result.
        Ui.Dialogs(() => Ui.Click(main, "menuItem5"), 1, edit =>
        {
            Add(edit, "5552220000");
            Add(edit, "4443330000");
            var grid = Ui.Get<DataGrid>(edit, "dgNumbers");
            grid.CurrentRowIndex = 2;
            Ui.Click(edit, "mnuDelete");
            grid.CurrentCell = new DataGridCell(1, 0);
            var column = (DataGridTextBoxColumn)grid.TableStyles[0].GridColumnStyles[0];
            // BeginEdit opens row 1's text box without committing; the EndEdit call inside
            // mnuSave_Click is what takes in the typed 5550001111.
            grid.BeginEdit(column, 1);
            column.TextBox.Text = "5550001111";
            Ui.Click(edit, "mnuSave");
        });

        // The list is expected in the main form, then in the message for a bounced call, then
        // again after a restart.
        Assert.Equal(new[] { "4443330000", "5550001111" }, Ui.Numbers(main));
        Assert.Equal(new[] { "Bounced a call from 4443330000." }, Ui.Dialogs(() => Ui.Call("4443330000"), 1));
        Ui.CloseAll();
        Assert.Equal(new[] { "4443330000", "5550001111" }, Ui.Numbers(Ui.Start(out messages)));
    }

    [Fact]
    public void EmptyEntryIsFlaggedAndRefused()
    {
        Ui.Fresh(null, "5550000000");
        List<string> messages;
        frmMain main = Ui.Start(out messages);
        var flags = new List<bool>();

        messages = Ui.Dialogs(() => Ui.Click(main, "menuItem5"), 2, edit =>
        {
            // Add accepts the empty entry, then the column's check is invoked for rows 0 and 1
            // outside any painting, to read each flag.
            Add(edit, "");
            var column = (PocketCallBouncer.ColumnStyle)Ui.Get<DataGrid>(edit, "dgNumbers").TableStyles[0].GridColumnStyles[0];
            var check = Ui.Get<CheckCellEventHandler>(column, "m_checkHandler");
            foreach (int row in new[] { 0, 1 })
            {
                var cell = new DataGridEnableEventArgs(row, 0, true);
                check(column, cell);
                flags.Add(cell.MeetsCriteria);
            }
            Ui.Click(edit, "mnuSave");
            Ui.Click(edit, "mnuCancel");
        });

        // Row 0 is expected flagged for the empty entry, and row 1 unflagged.
        Assert.Equal(new[] { true, false }, flags);
        // The dialog's title comes first, then Save's refusal; Cancel closes without writing, and
        // the main form's list is expected unchanged.
        Assert.Equal(new[] { "Edit Phone Numbers", "Phone numbers must be entered as digits only." }, messages);
        Assert.Equal(new[] { "5550000000" }, Ui.Numbers(main));
    }

    [Fact]
    public void SettingsAreSavedAndChangeHowCallsAreBounced()
    {
        // With blocking off at the start, btnEnd being enabled after the dialog saves ties that
        // state to the new StartBlocking value.
        Ui.Fresh(new Configuration { StartBlocking = false }, "5551234567");
        List<string> messages;
        frmMain main = Ui.Start(out messages);

        Ui.Dialogs(() => Ui.Click(main, "menuItem4"), 1, config =>
        {
            Ui.Get<CheckBox>(config, "chkVibrate").Checked = true;
            Ui.Get<TextBox>(config, "txtVibrateTime").Text = "250";
            Ui.Get<CheckBox>(config, "chkSoundOn").Checked = false;
            Ui.Get<CheckBox>(config, "chkStartBlocking").Checked = true;
            Ui.Get<ComboBox>(config, "cboSendMessage").SelectedItem = SendCall.AnswerAndDrop;
            Ui.Click(config, "mnuSave");
        });

        Assert.True(Ui.Get<Button>(main, "btnEnd").Enabled);
        // Clearing the captured output leaves only what the one call prints.
        Ui.Output.GetStringBuilder().Clear();
        Ui.Dialogs(() => Ui.Call("5551234567"), 1);
        // With AnswerAndDrop, the call is expected to be answered and then hung up, followed by
        // vibration for the 250 ms just saved.
        Assert.Equal("Call: 5551234567|Answer: 5551234567|Hangup: 5551234567|Vibrate: 250 ms|",
            Ui.Output.ToString().Replace(Environment.NewLine, "|"));

        Ui.CloseAll();
        main = Ui.Start(out messages);
        Ui.Dialogs(() => Ui.Click(main, "menuItem4"), 1, config =>
        {
            Assert.True(Ui.Get<CheckBox>(config, "chkVibrate").Checked);
            Assert.Equal("250", Ui.Get<TextBox>(config, "txtVibrateTime").Text);
            Assert.False(Ui.Get<CheckBox>(config, "chkSoundOn").Checked);
            // The test never sets chkAccelerometer, so its expected true comes from the
            // Configuration given at the start.
            Assert.True(Ui.Get<CheckBox>(config, "chkAccelerometer").Checked);
            Assert.Equal(SendCall.AnswerAndDrop, Ui.Get<ComboBox>(config, "cboSendMessage").SelectedItem);
            Ui.Click(config, "mnuCancel");
        });
    }

    [Fact]
    public void EmptyVibrateTimeIsRefused()
    {
        Ui.Fresh(null);
        List<string> messages;
        frmMain main = Ui.Start(out messages);

        messages = Ui.Dialogs(() => Ui.Click(main, "menuItem4"), 2, config =>
        {
            Ui.Get<CheckBox>(config, "chkVibrate").Checked = true;
            // An empty vibrate time is expected to fail Save's numeric check before MyConfig
            // changes.
            Ui.Get<TextBox>(config, "txtVibrateTime").Text = "";
            Ui.Click(config, "mnuSave");
            Ui.Click(config, "mnuCancel");
        });

        Assert.Equal(new[] { "Configure", "Vibrate time must be a number of milliseconds." }, messages);
        // A new frmConfig loads the file afresh; chkVibrate still being false shows that the
        // refused Save wrote nothing.
        Assert.False(Ui.Get<CheckBox>(new frmConfig(), "chkVibrate").Checked);
    }

    [Fact]
    public void AboutAndDonateOpenAndClose()
    {
        Ui.Fresh(null);
        List<string> messages;
        frmMain main = Ui.Start(out messages);
        string version = null;

        messages = Ui.Dialogs(() => Ui.Click(main, "menuItem3"), 1, about =>
        {
            version = Ui.Get<Label>(about, "lblAbout").Text;
            Ui.Click(about, "mnuOK");
        });
        messages.AddRange(Ui.Dialogs(() => Ui.Click(main, "menuItem6"), 1, donate => Ui.Click(donate, "mnuOK")));

        Assert.Equal(new[] { "About", "Donate" }, messages);
        // The version text is read from the assembly, so this expectation follows the test build's
        // assembly version.
        Assert.Equal("Pocket Call Bouncer\r\nVersion 1.0.0.0", version);
        Assert.Contains("Vibrate: 100 ms", Ui.Output.ToString());
    }
}
