/*
 * Drives the demo window through FormDriver. Start chooses local or domain storage, the count,
 * preallocation and object testing, then clicks Start/Stop. Run and WaitForTheEnd pump until the
 * button reads Start again, for up to 240 s. Results are read from the list box lines. SaveText
 * answers the modal save dialog and any following message box from a timer, because the click
 * blocks the test thread until they close.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DomainMemoryDemo;
using Xunit;

public class Form1Tests
{
    /// <summary>
    /// Starts a run of one million entries and pumps until the button reads Start again.
    /// </summary>
    static void Run (Form1 form, bool inDomain, bool preallocate, bool testTheObject)
    {
        Start (form, inDomain, preallocate, testTheObject);
        WaitForTheEnd (form);
    }

    static void WaitForTheEnd (Form1 form)
    {
        Button startStop = FormDriver.Find<Button> (form, "StartStopButton");
        // If the run doesn't finish in time, the failure message holds every list line.
        Assert.True (FormDriver.PumpUntil (() => startStop.Text == "Start", 240), string.Join ("\n", FormDriver.Lines (form)));
    }

    static void Start (Form1 form, bool inDomain, bool preallocate, bool testTheObject)
    {
        FormDriver.Find<RadioButton> (form, inDomain ? "RunInDomainButton" : "RunInLocalButton").Checked = true;
        // The count of 1 gives the million-entry run that the capacity check of 1,000,000 relies
        // on.
        FormDriver.Find<NumericUpDown> (form, "ElementCountUpDown").Value = 1;
        FormDriver.Find<CheckBox> (form, "PreallocateCheckBox").Checked = preallocate;
        FormDriver.Find<CheckBox> (form, "TestTheObject").Checked = testTheObject;
        FormDriver.Find<Button> (form, "StartStopButton").PerformClick ();
    }

    static void AssertHas (Form1 form, string text)
    {
        Assert.Contains (FormDriver.Lines (form), line => line.Contains (text));
    }

    [Fact]
    public void OpenWindowShowsBitnessAndChecksLocalMemory ()
    {
        FormDriver.Show<Form1> (form => {
            Assert.Contains (" bit OS, ", FormDriver.Find<Label> (form, "EnvironmentLabel").Text);
            AssertHas (form, "Environment: ");
            Assert.True (FormDriver.Find<RadioButton> (form, "RunInLocalButton").Checked);
            });
    }

    [Fact]
    public void RunInLocalMemoryTestsTheObjectAndReports ()
    {
        FormDriver.Show<Form1> (form => {
            Run (form, false, false, true);
            AssertHas (form, "Task completed, elapsed time: ");
            AssertHas (form, "Local domain");
            AssertHas (form, "storedText element count: 999,995");
            Assert.DoesNotContain (FormDriver.Lines (form), line => line.Contains ("Sort error"));
            // The two spaces and GC.MaxGeneration require a line for the oldest generation.
            AssertHas (form, "Gen  " + GC.MaxGeneration + " collections: ");
            });
    }

    [Fact]
    public void RunInDomainMemoryReportsTheStorageDomain ()
    {
        FormDriver.Show<Form1> (form => {
            Run (form, true, true, false);
            AssertHas (form, "Domain: SecondaryDomain");
            // Preallocation is on for this run, so the capacity is reported.
            AssertHas (form, "Collection capacity is 1,000,000");
            AssertHas (form, "Running in default domain is False");
            AssertHas (form, "Storage domain");
            AssertHas (form, "Task completed, elapsed time: ");
            });
    }

    [Fact]
    public void StopEndsTheRunAndLeavesNoDomainBehind ()
    {
        FormDriver.Show<Form1> (form => {
            Start (form, true, false, false);
            // The second click comes at once, so the run is cancelled rather than completed.
            FormDriver.Find<Button> (form, "StartStopButton").PerformClick ();
            WaitForTheEnd (form);
            AssertHas (form, "Task cancelled");
            // A cancelled run must not report a negative elapsed time.
            Assert.DoesNotContain (FormDriver.Lines (form), line => line.Contains ("time: -"));

            // Only lines after this point belong to the following local run.
            int second = FormDriver.Lines (form).Count;
            Run (form, false, false, false);
            // A local run after the cancelled domain run must not report a storage domain.
            Assert.DoesNotContain (FormDriver.Lines (form).Skip (second), line => line.Contains ("Storage domain"));
            });
    }

    /// <summary>
    /// Clicks Save text and answers the dialog from a timer, as a user would: types the file name
    /// and clicks the button. A message box shown after it is closed with its button; the result
    /// is that box's caption, or null if none was shown.
    /// </summary>
    static string SaveText (Form1 form, string fileName, string button)
    {
        // Both are written by the timer handler and read between ticks, all on this thread.
        string messageBoxCaption = null;
        Form fileDialog = null;
        using (Timer timer = new Timer ())
            {
            timer.Interval = 200;
            timer.Tick += (sender, e) => {
                // ToList snapshots the open forms. The newest one that is neither the main window
                // nor the already handled dialog is the one awaiting an answer.
                Form shown = Application.OpenForms.Cast<Form> ().ToList ().LastOrDefault (open => open != form && open != fileDialog);
                // Nothing is shown yet, so the handler waits for the next tick.
                if (shown == null)
                    return;
                // The first form seen is taken as the file dialog. Its editable combo box gets the
                // name, and the button is found by its text.
                if (fileDialog == null)
                    {
                    fileDialog = shown;
                    shown.Controls.OfType<ComboBox> ().First (box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                    shown.Controls.OfType<Button> ().First (found => found.Text == button).PerformClick ();
                    }
                else
                    {
                    // Any later form is taken as a message box: its caption is kept and its first
                    // button closes it.
                    messageBoxCaption = shown.Text;
                    shown.Controls.OfType<Button> ().First ().PerformClick ();
                    }
                };
            timer.Start ();
            // This call returns only after the dialog and any message box close; their modal loops
            // let the timer keep ticking. The using then stops the timer.
            FormDriver.Find<Button> (form, "SaveTextButton").PerformClick ();
            }
        return messageBoxCaption;
    }

    [Fact]
    public void SaveTextWritesTheListInUtf16CancelWritesNothingAndAFailureIsShown ()
    {
        FormDriver.Show<Form1> (form => {
            string path = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".txt");
            // Cancel writes no file and shows no message box.
            Assert.Null (SaveText (form, path, "Cancel"));
            Assert.False (File.Exists (path));

            Assert.Null (SaveText (form, path, "Save"));
            try
                {
                // FF FE is the UTF-16 little-endian byte order mark that Encoding.Unicode writes.
                Assert.Equal (new byte[] { 0xFF, 0xFE }, File.ReadAllBytes (path).Take (2));
                Assert.Equal (FormDriver.Lines (form), File.ReadAllLines (path, Encoding.Unicode));
                }
            finally
                {
                // The file is deleted even if a check fails.
                File.Delete (path);
                }

            // A fresh Guid folder doesn't exist, so saving into it fails.
            string missing = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString (), "x.txt");
            // The failure is shown in a message box captioned with the program's name.
            Assert.Equal ("DomainMemoryDemo", SaveText (form, missing, "Save"));
            });
    }
}
