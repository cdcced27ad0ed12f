/*
 * Once, in the static constructor, the console is redirected so that lines queued by Call feed the
 * program's ReadLine and everything it writes goes to Output. Fresh writes the files beside the
 * program's assembly before Start opens a window, and Start records every window so CloseAll can
 * shut them. Dialogs polls open forms on a WinForms timer while Until pumps messages on the test
 * thread; this lets modal dialogs opened during an action be recorded and answered without hanging
 * the test.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using PocketCallBouncer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as its user does: files beside the .exe, calls typed on standard input,
/// controls and menus clicked, dialogs answered; what the stand-ins print is read back.
/// </summary>
static class Ui
{
    /// <summary>
    /// These are the files the program reads, placed beside the assembly that holds frmMain.
    /// </summary>
    static readonly string Folder = Path.GetDirectoryName(typeof(frmMain).Assembly.Location);
    static readonly BlockingCollection<string> typed = new BlockingCollection<string>();
    static readonly List<frmMain> started = new List<frmMain>();
    public static readonly StringWriter Output = new StringWriter();

    class TypedLines : TextReader
    {
        /// <summary>
        /// Take waits until Call adds a line. ReadLine never returns null, so a reader never sees
        /// end of input.
        /// </summary>
        public override string ReadLine() { return typed.Take(); }
    }

    static Ui()
    {
        Console.SetIn(new TypedLines());
        Console.SetOut(Output);
    }

    public static void Fresh(Configuration config, params string[] numbers)
    {
        string configFile = Path.Combine(Folder, "Configuration.xml");
        // Delete does nothing when the file is absent. Deleting first makes a null config mean no
        // file at all.
        File.Delete(configFile);
        if (config != null)
            using (var writer = new StreamWriter(configFile))
                new XmlSerializer(typeof(Configuration)).Serialize(writer, config);
        File.WriteAllLines(Path.Combine(Folder, "BounceList.txt"), numbers);
        // Clearing here lets each test read only its own output.
        Output.GetStringBuilder().Clear();
    }

    /// <summary>Starts the program's window; returns what it told the user while loading.</summary>
    public static frmMain Start(out List<string> messages)
    {
        var main = new frmMain();
        started.Add(main);
        // With expected 0, Until returns at once. Dialogs opened while Show runs are still
        // collected, because a modal dialog runs its own message loop, where the timer keeps
        // ticking.
        messages = Dialogs(main.Show, 0);
        return main;
    }

    public static void CloseAll()
    {
        // Windows already disposed are skipped.
        foreach (var main in started.Where(f => !f.IsDisposed))
            Click(main, "menuItem2");
        started.Clear();
    }

    public static T Get<T>(object form, string name)
    {
        // This reads a private instance field by name. An unknown name makes GetField return null,
        // and the chained GetValue call then throws.
        return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    public static void Click(Form form, string name)
    {
        object control = Get<object>(form, name);
        // Anything other than a MenuItem is cast to Button, so other control types throw
        // InvalidCastException.
        if (control is MenuItem) ((MenuItem)control).PerformClick();
        else ((Button)control).PerformClick();
    }

    public static List<string> Numbers(frmMain main)
    {
        var view = (DataView)Get<DataGrid>(main, "dgBounceList").DataSource;
        // Rows are read in the view's order, so any sort the view applies shows in the result.
        return view.Cast<DataRowView>().Select(r => (string)r["PhoneNumber"]).ToList();
    }

    public static void Call(params string[] callerIDs)
    {
        foreach (string callerID in callerIDs) typed.Add(callerID);
    }

    /// <summary>
    /// Runs action, then waits for at least expected dialogs. Each dialog that opens (message
    /// boxes too) is handed to the next handler, or closed when none is left; returns their texts.
    /// </summary>
    public static List<string> Dialogs(Action action, int expected, params Action<Form>[] handlers)
    {
        // Forms already open before the action are marked seen, so they are never treated as
        // dialogs.
        var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
        var texts = new List<string>();
        Exception failure = null;
        using (var timer = new Timer { Interval = 50 })
        {
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Hidden forms are skipped, and seen.Add returns false for a dialog that was
                    // handled on an earlier tick.
                    if (!dialog.Visible || !seen.Add(dialog)) continue;
                    // Message-box forms keep their text in this private field; other forms report
                    // their caption instead.
                    FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    texts.Add(message != null ? (string)message.GetValue(dialog) : dialog.Text);
                    // With two handlers, the third dialog gives a Count of 3, which is greater
                    // than 2, so it is simply closed.
                    Action<Form> handler = texts.Count <= handlers.Length ? handlers[texts.Count - 1] : f => f.Close();
                    // BeginInvoke lets the tick finish first, so the timer can keep ticking while
                    // a handler's own modal loop runs.
                    dialog.BeginInvoke((MethodInvoker)delegate
                    {
                        try { handler(dialog); }
                        catch (Exception e) { failure = e; dialog.Close(); }
                    });
                }
            };
            timer.Start();
            action();
            // After 10 seconds Until gives up even if fewer dialogs appeared; callers check the
            // returned count themselves.
            Until(() => texts.Count >= expected);
        }
        if (failure != null) throw failure;
        return texts;
    }

    public static void Until(Func<bool> done, double seconds = 10)
    {
        // With 0.5 seconds and a condition that stays false, this pumps events about 25 times,
        // sleeping 20 ms between them.
        for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; )
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }
}
