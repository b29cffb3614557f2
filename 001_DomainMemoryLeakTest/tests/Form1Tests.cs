/*
 * Exercises the leak-test window end to end through FormDriver. Each test shows a fresh Form1,
 * picks a test with a radio button and the create-domain-once check box, and clicks Start/Stop. It
 * then reads the outcome back from the lines in the list box. The checks cover the opening header,
 * a bounded cross-domain run, a run stopped by the button, a run that ends itself with
 * OutOfMemoryException, and closing the window during a run.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DomainMemoryLeakTest;
using Xunit;

public class Form1Tests
{
    static void Start (Form1 form, string testButton, bool createDomainOnce)
    {
        FormDriver.Find<RadioButton> (form, testButton).Checked = true;
        FormDriver.Find<CheckBox> (form, "CreateDomainOnceCheckBox").Checked = createDomainOnce;
        FormDriver.Find<Button> (form, "StartStopButton").PerformClick ();
    }

    static long EndedIterations (Form1 form, int seconds)
    {
        string ended = FormDriver.WaitFor (form, "Ended Dispose testing; ", seconds);
        // Splitting on spaces makes the count the fourth word, so "Ended Dispose testing; 10,500
        // …" yields 10500, with the current culture's thousands separators allowed.
        return long.Parse (ended.Split (' ')[3], NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
    }

    [Fact]
    public void OpenWindowShowsProcessIdBitnessAndStartingMemory ()
    {
        FormDriver.Show<Form1> (form => {
            Assert.EndsWith ("(" + Process.GetCurrentProcess ().Id + ")", form.Text);
            // The header line must name both the OS and the process bitness.
            Assert.Contains (FormDriver.Lines (form), line => line.Contains (" bit OS, ") && line.EndsWith (" bit process"));
            Assert.Contains (FormDriver.Lines (form), line => line.StartsWith ("Starting memory: "));
            });
    }

    [Fact]
    public void CrossAppDomainDisposeInOneDomainStaysSmallAndReportsOnStop ()
    {
        FormDriver.Show<Form1> (form => {
            Start (form, "CrossDomainRadioButton", true);
            FormDriver.WaitFor (form, "10,000 iterations", 120);
            // One timer interval on, the total line shows the memory after those iterations.
            FormDriver.Pump (6500);
            // A time-out of 0 means the line must already be present; PumpUntil gives up almost at
            // once.
            string total = FormDriver.WaitFor (form, "   Total memory: ", 0);
            // Takes the text between the first parentheses, so "1.00 MB  (1,048,576)" gives
            // 1048576 bytes.
            long bytes = long.Parse (total.Split ('(', ')')[1], NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
            Assert.True (bytes < 100L * 1024 * 1024, total);

            Button startStop = FormDriver.Find<Button> (form, "StartStopButton");
            startStop.PerformClick ();
            // Stopping comes after 10,000 iterations were reported, so the final count can't be
            // lower.
            Assert.True (EndedIterations (form, 30) >= 10000);
            FormDriver.WaitFor (form, "Peak virtual storage: ", 0);
            Assert.Equal ("Start", startStop.Text);
            // After a stop, the test choices must be usable again.
            Assert.True (FormDriver.Find<GroupBox> (form, "SelectTestGroupBox").Enabled);
            });
    }

    [Fact]
    public void NormalDisposeWithANewDomainEachIterationRunsUntilStopped ()
    {
        FormDriver.Show<Form1> (form => {
            Start (form, "NormalDisposeRadioButton", false);
            // With a new domain for each iteration, the run doesn't end by itself, so it is
            // stopped after three seconds.
            FormDriver.Pump (3000);
            FormDriver.Find<Button> (form, "StartStopButton").PerformClick ();
            Assert.True (EndedIterations (form, 30) > 0);
            });
    }

    [Fact]
    public void NormalDisposeInOneDomainRunsOutOfMemory ()
    {
        FormDriver.Show<Form1> (form => {
            Start (form, "NormalDisposeRadioButton", true);
            // No click here: the run must end on its own within 300 s.
            EndedIterations (form, 300);
            var lines = FormDriver.Lines (form);
            int current = lines.FindIndex (line => line.StartsWith ("         Current memory usage: "));
            // Requiring an index above 0 keeps lines[current - 1] in range; on failure, the whole
            // list is shown.
            Assert.True (current > 0, string.Join ("\n", lines));
            Assert.Equal (new OutOfMemoryException ().Message, lines[current - 1]);
            Assert.StartsWith ("Memory after Unloading domain: ", lines[current + 1]);
            });
    }

    [Fact]
    public void ClosingDuringARunCancelsAndWaitsForIt ()
    {
        FormDriver.Show<Form1> (form => {
            Start (form, "CrossDomainRadioButton", true);
            FormDriver.Pump (1000);
            ListBox list = FormDriver.Find<ListBox> (form, "listBox1");
            // The list is taken before Close so it can still be read afterwards. No pumping
            // follows, so closing must wait until the run has written its end line.
            form.Close ();
            Assert.Contains (list.Items.Cast<string> (), line => line.StartsWith ("Ended Dispose testing; "));
            });
    }
}
