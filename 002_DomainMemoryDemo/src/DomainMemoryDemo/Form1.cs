/*
 * Drives a WinForms demo that fills a string list with millions of pseudo-random entries, sorts it
 * and optionally checks it, then reports time and memory, with the list built either in this
 * domain or inside a newly created AppDomain. The Start/Stop button reads the options and builds
 * storedText, plus storageDomain for a domain run, on the UI thread. It then runs RunDemoTask on a
 * long-running task whose continuation re-enables the controls on the UI thread. All output goes
 * through SendMsg, which marshals worker-thread calls onto the UI thread and splits text into list
 * box lines. The shared cts is replaced on each start and checked by the task between phases, and
 * the task's finally block reports stats, then disposes the list and unloads the domain.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows.Forms;
using LanviLor;

namespace DomainMemoryDemo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Signature matching SendMsg itself, so a call from a worker thread can re-enter SendMsg
        /// on the UI thread through Invoke.
        /// </summary>
        private delegate void DelegateSendMsg (string textLines);
        DelegateSendMsg m_DelegateSendMsg;

        /// <summary>
        /// Stays null for a local run; RunDemoTask, DisplayStats and the CpuTiming instances are
        /// given this field, and the null checks on it are what separate local output from domain
        /// output. The task's finally block unloads the domain and sets this back to null.
        /// </summary>
        private AppDomain storageDomain = null;
        /// <summary>
        /// The list under test, created either locally or inside storageDomain; it is disposed and
        /// set to null when each task ends.
        /// </summary>
        private DomainListCD<string> storedText = null;
        /// <summary>
        /// Replaced on every start, so Stop cancels the source that the current run's task is
        /// checking.
        /// </summary>
        private CancellationTokenSource cts;
        private CancellationToken cancelToken;
        /// <summary>
        /// Baseline survived size read right after the domain and list are created; DisplayStats
        /// subtracts it to report growth.
        /// </summary>
        private long startingDomainSurvivedMemorySize = 0;
        private long endingDomainSurvivedMemorySize = 0;
        /// <summary>
        /// Holds the continuation returned by ContinueWith, not the demo task itself.
        /// </summary>
        private Task demoTask = null;
        /// <summary>
        /// One stopwatch reused across runs; RunDemoTask resets it at each start and reads it in
        /// its finally block for the completion message.
        /// </summary>
        private Stopwatch elapsedTime = new Stopwatch ();

        public Form1 ()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// The button caption doubles as the run state, because StartStopButton_Click switches on
        /// these exact strings; changing a caption here changes what the switch matches.
        /// </summary>
        private const string StartText = "Start";
        private const string StopText = "Stop";
        /// <summary>
        /// Padded labels so the values printed by DisplayStats line up in the list box's
        /// fixed-width font.
        /// </summary>
        private const string CurrentSize = "    Current size: ";
        private const string DeltaSize = "           Delta: ";
        private const string ProcessingTime = " Total Processing time: ";

        private void Form1_Load (object sender, EventArgs e)
        {
            Thread.CurrentThread.Name = "DomainMemoryDemo";
            m_DelegateSendMsg = new DelegateSendMsg (SendMsg);
            // The same text is echoed as the first log line, for example " 64 bit OS, 64 bit
            // process".
            EnvironmentLabel.Text = (Environment.Is64BitOperatingSystem ? " 64 bit OS" : " 32 bit OS")
                + (Environment.Is64BitProcess ? ", 64 bit process" : ", 32 bit process");
            SendMsg ("Environment: " + EnvironmentLabel.Text);

            cts = new CancellationTokenSource ();
            cancelToken = cts.Token;
            // Setting MonitoringIsEnabled to true turns on per-domain accounting, which
            // MonitoringSurvivedMemorySize needs. Once on, it cannot be turned off for the
            // process. Enable returns true, which also selects the local option.
            RunInLocalButton.Checked = AppDomainMonitoring.Enable ();
            StartStopButton.Text = StartText;
            StartStopButton.Focus ();
        }

        private void MsgDisplay (string textLine)
        {
            listBox1.Items.Add (textLine);
            // Moves the first visible row so the newest line is in view.
            listBox1.TopIndex = listBox1.Items.Count - 1;
        }

        private void SendMsg (string textLines)
        {
            if (InvokeRequired) // this is so we can invoke display from other threads
                {
                // Invoke blocks the worker until the UI thread has shown the lines; an exception
                // from Invoke, for instance once the form is disposed, is swallowed so the worker
                // keeps running.
                try
                {
                    Invoke (m_DelegateSendMsg, new object[] { textLines });
                }
                catch (Exception) {}
                return;
                }

            // Splits on Environment.NewLine and shows each piece indented by two spaces: "a" +
            // NewLine + "b" gives "  a" and "  b". A trailing newline adds no blank line, a
            // leading one adds a blank indented line, and an empty string shows nothing.
            while (textLines != "")
                {
                int crlf = textLines.IndexOf (Environment.NewLine);

                if (crlf > -1)
                    {
                    string tempLine = textLines.Substring (0, crlf);
                    MsgDisplay ("  " + tempLine);
                    if (crlf < textLines.Length)
                        textLines = textLines.Substring (crlf + Environment.NewLine.Length);
                    else
                        textLines = "";
                    }
                else
                    {
                    MsgDisplay ("  " + textLines);
                    textLines = "";
                    }
                }
        }

        /// <summary>
        /// Writes every list box line to a text file the user picks; File.Create overwrites an
        /// existing file, and any write error is shown in a message box instead of propagating.
        /// </summary>
        private void SaveTextButton_Click (object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
                {
                // Configure the dialog and display it
                dlg.AddExtension = true;
                dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
                dlg.Title = Application.ProductName + " save as text file";
                DialogResult result = dlg.ShowDialog ();
                // Return if they cancelled
                if (result != DialogResult.OK)
                    return;

                // Save the text file
                String filename = dlg.FileName;
                try
                    {
                    // Encoding.Unicode is UTF-16 little-endian, and the writer puts its byte order
                    // mark first.
                    var encoding = Encoding.Unicode;
                    using (StreamWriter streamWriter = new StreamWriter(File.Create(filename), encoding))
                        {
                        // The items are the strings MsgDisplay added, so the string cast in
                        // foreach holds.
                        foreach (string item in listBox1.Items)
                            streamWriter.WriteLine (item);
                        }
                    }
                catch (Exception ex)
                    {
                    MessageBox.Show (this, ex.Message, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
        }

        private void StartStopButton_Click (object sender, EventArgs e)
        {
            // GetTotalMemory(true) also waits for a collection before reading, so the figure
            // counts live objects rather than garbage left from a previous run.
            GC.Collect ();
            SendMsg (String.Format ("Memory currently in use: {0}", NumericScaling.DisplayScaledNames (GC.GetTotalMemory (true))));
            switch (StartStopButton.Text)
                {
                case StartText:
                    // The up-down value is in millions: the default 5 gives 5,000,000 entries. The
                    // minimum is 1 and the maximum is left at the NumericUpDown default of 100, so
                    // the product fits in an int.
                    int counterLimit = (int)(ElementCountUpDown.Value * 1000000);
                    if (RunInLocalButton.Checked)
                        RunDemoInLocalMemory (counterLimit);
                    else
                        RunDemoInDomainMemory (counterLimit);
                    break;

                case StopText:
                    // Only requests cancellation; the task notices it at its next check, and the
                    // continuation then restores the Start caption.
                    cts.Cancel ();
                    break;

                default:
                    break;
                }
        }

        private void RunDemoInLocalMemory (int counterLimit)
        {
            StartStopButton.Text = StopText;
            // Locks the options while a run is active; RunDemoTaskCompleted unlocks them.
            ConditionsGroupBox.Enabled = false;
            if (listBox1.Items.Count > 0)
                SendMsg ("===========================================");

            // Captured here on the UI thread so the continuation runs on the UI thread and may
            // touch controls.
            TaskScheduler interfaceScheduler = TaskScheduler.FromCurrentSynchronizationContext ();

            // A local run builds the list in this domain and leaves storageDomain null, so the
            // domain CPU and memory lines are skipped.
            storedText = new DomainListCD<string> ();
            int capacity = 0;
            // With pre-allocation on, capacity equals the entry count, for example 5,000,000;
            // otherwise 0 is passed to Capacity.
            if (PreallocateCheckBox.Checked)
                capacity = counterLimit;

            SendMsg ("Demo running in local domain");

            cts = new CancellationTokenSource ();
            cancelToken = cts.Token;
            // The continuation ignores the antecedent's state, so it runs whether the task
            // finishes, returns early on cancel or throws.
            demoTask = Task.Factory.StartNew (
                // first, run the task
                () => RunDemoTask (TestTheObject.Checked, capacity, counterLimit),
                TaskCreationOptions.PreferFairness | TaskCreationOptions.LongRunning | TaskCreationOptions.AttachedToParent
                )
                .ContinueWith(
                // next, after the task has completed, fix-up the visible condition of the controls and other wrap-up
                    (antecedent) => RunDemoTaskCompleted(),
                    interfaceScheduler
                );
        }

        private void RunDemoInDomainMemory (int counterLimit)
        {
            StartStopButton.Text = StopText;
            ConditionsGroupBox.Enabled = false;
            if (listBox1.Items.Count > 0)
                SendMsg ("===========================================");

            SendMsg ("Demo running in storage domain");
            TaskScheduler interfaceScheduler = TaskScheduler.FromCurrentSynchronizationContext ();

            // Times only the creation of the domain and of the list inside it, not the demo.
            Stopwatch stopwatch = new Stopwatch ();
            stopwatch.Start ();
            // The domain must exist before the list can be created in it and before
            // SurvivedMemorySize can read a baseline.
            storageDomain = AppDomain.CreateDomain ("SecondaryDomain");
            // Creates the list inside the new domain from its assembly and type names and unwraps
            // it for use here; the cast throws if the result is not a DomainListCD<string>.
            storedText = (DomainListCD<string>)storageDomain.CreateInstanceAndUnwrap (
                typeof(DomainListCD<string>).Assembly.FullName,
                typeof(DomainListCD<string>).FullName);

            SendMsg ("Domain: " + storageDomain.ToString ());

            // Read before any entries are added, so the later delta counts the data the task
            // stores in the domain.
            startingDomainSurvivedMemorySize = storageDomain.SurvivedMemorySize ();
            stopwatch.Stop ();
            SendMsg ("Elapsed time for Domain/object creation: " + stopwatch.Elapsed.ToString ());

            SendMsg ("Storage domain starting memory: " + NumericScaling.DisplayScaledNames (startingDomainSurvivedMemorySize));
            cts = new CancellationTokenSource ();
            cancelToken = cts.Token;

            int capacity = 0;
            if (PreallocateCheckBox.Checked)
                capacity = counterLimit;

            demoTask = Task.Factory.StartNew (
                // first, run the task
                () => RunDemoTask (TestTheObject.Checked, capacity, counterLimit),
                TaskCreationOptions.PreferFairness | TaskCreationOptions.LongRunning | TaskCreationOptions.AttachedToParent
                )
                .ContinueWith(
                // next, after the task has completed, fix-up the visible condition of the controls and other wrap-up
                    (antecedent) => RunDemoTaskCompleted(),
                    interfaceScheduler
                );
        }

        /// <summary>
        /// Walks the InnerException chain recursively, printing each message and source, outermost
        /// first, until a null link ends it.
        /// </summary>
        private void DisplayExceptions (Exception ex)
        {
            if (null != ex)
                {
                SendMsg ("Exception: " + ex.Message);
                if (null != ex.Source)
                    SendMsg ("   Source: " + ex.Source);
                DisplayExceptions (ex.InnerException);
                }
        }

        private void RunDemoTask (bool performBasicTests, int capacity, int counterLimit)
        {
            // InDefaultDomain lets the log confirm where the list actually lives.
            SendMsg ("Running in default domain is " + storedText.InDefaultDomain);

            const int displayStartIndex = 1;
            const int displayCount = 20;
            const string BeforeTitle = " Before sort        ";
            const string AfterTitle = " After sort         ";
            const string TimeTitle = "Data creation elapsed time: ";
            const string LocalCpuTimeTitle = "            Local CPU time: ";
            const string DomainCpuTimeTitle = "           Domain CPU time: ";
            const string SortTimeTitle = "         Sort elapsed time: ";
            const string SortLocalCpuTimeTitle = "       Local sort CPU time: ";
            const string SortDomainCpuTitle = "      Domain sort CPU time: ";

            List<string> snapshot = null;
            // 20, the width of the before-sort column; each generated entry and each display cell
            // is padded to it.
            int HalfWidth = BeforeTitle.Length;
            Stopwatch stopwatch = new Stopwatch ();
            // totalCPU spans the whole run, while timing covers only the fill phase.
            CpuTiming totalCPU = new CpuTiming (storageDomain);
            CpuTiming timing = new CpuTiming (storageDomain);
            MemoryMeasurement memoryMeasurement = new MemoryMeasurement ();

            SendMsg (String.Format ("Create a collection of {0} entries", counterLimit.ToString ("n0", CultureInfo.CurrentCulture)));
            storedText.Capacity = capacity; // preallocate collection storage, if specified
            SendMsg ("Collection capacity is " + storedText.Capacity.ToString ("n0", CultureInfo.CurrentCulture));

            // Start forces a collection, so the baseline is taken before the fill and outside the
            // timed section.
            memoryMeasurement.Start ();
            elapsedTime.Reset ();
            elapsedTime.Start ();
            totalCPU.Start ();
            try
                {
                stopwatch.Start ();
                timing.Start ();

                // reset any pre-allocate capacity here
                if (0 != capacity)
                    storedText.Capacity = capacity;
                // A fixed seed gives the same sequence every run, so local and domain runs store
                // identical data and their timings compare like for like.
                Random random = new Random (37919);
                int counter = 0;
                bool noErrors = true;
                try
                    {
                    for (; counter < counterLimit; counter++)
                        {
                        // Add returns -1 on failure and leaves the cause in LastException; the
                        // loop stops at the first failure, but noErrors stays true, so sorting
                        // still runs on the entries added so far.
                        if (-1 == storedText.Add (NumericScaling.RightJustify (random.Next ().ToString (), HalfWidth)))
                            {
                            Exception ex = storedText.LastException;
                            SendMsg ("Error occured at entry #" + counter.ToString ("n0", CultureInfo.CurrentCulture));
                            DisplayExceptions (ex);
                            break;
                            }
                        }
                    }
                catch (Exception ex)
                    {
                    // An exception thrown out of the loop skips the sort and tests but still
                    // reaches the finally block.
                    noErrors = false;
                    SendMsg (Environment.NewLine + ex.Message + Environment.NewLine
                        + "Error occured in demo task at entry #"
                        + counter.ToString ("n0", CultureInfo.CurrentCulture));
                    }
                stopwatch.Stop ();
                timing.Stop ();
                SendMsg (String.Format ("{0}{1}" + Environment.NewLine + "{2}{3}", TimeTitle, stopwatch.Elapsed.ToString (),
                    LocalCpuTimeTitle, timing.LocalCpuTime.ToString ()));
                if (null != storageDomain)
                    SendMsg (String.Format ("{0}{1}", DomainCpuTimeTitle, timing.DomainCpuTime.ToString ()));

                // Cancellation is checked only between phases, not inside the fill loop; returning
                // here still runs the finally block.
                if (cts.IsCancellationRequested)
                    return;

                if (noErrors)
                    {
                    // Copies 20 entries starting at index 1 before sorting, to pair with the
                    // sorted values later.
                    snapshot = storedText.Retrieve (displayStartIndex, displayCount);
                    if (performBasicTests)
                        Show20 ("Before sort ");

                    SendMsg ("Sort the ListArray of " + storedText.Count.ToString ("n0", CultureInfo.CurrentCulture) + " entries");
                    CpuTiming sortTimming = new CpuTiming (storageDomain);
                    stopwatch.Reset ();
                    stopwatch.Start ();
                    sortTimming.Start ();
                    // Sort reports failure by returning false and setting LastException; the run
                    // still continues to the timing output.
                    if (!storedText.Sort ())
                        SendMsg (storedText.LastException.Message);
                    sortTimming.Stop ();
                    stopwatch.Stop ();
                    if (cts.IsCancellationRequested)
                        return;

                    SendMsg (String.Format ("{0}{1}" + Environment.NewLine + "{2}{3}", SortTimeTitle, stopwatch.Elapsed.ToString (),
                        SortLocalCpuTimeTitle, sortTimming.LocalCpuTime.ToString ()));
                    if (null != storageDomain)
                        SendMsg (SortDomainCpuTitle + sortTimming.DomainCpuTime.ToString ());

                    if (performBasicTests)
                        {
                        Show20 ("After sort ");

                        SendMsg ("Validating sorted data");
                        stopwatch.Reset ();
                        stopwatch.Start ();
                        if (storedText.Count <= 0)
                            {
                            SendMsg ("Validation of sort data will skipped; no data to validate");
                            }
                        else
                            {
                            string previousValue = storedText [0];

                            // Adjacent pairs are compared with the culture-aware String.Compare;
                            // the loop stops at the first pair out of order and reports both
                            // values.
                            for (int index = 1; index < storedText.Count; index++)
                                {
                                if (cts.IsCancellationRequested)
                                    return;
                                string currentValue = storedText [index];
                                if (String.Compare (previousValue, currentValue) > 0)
                                    {
                                    SendMsg ("Sort error at index "
                                        + index.ToString ("n0", CultureInfo.CurrentCulture)
                                        + Environment.NewLine
                                        + "    Prior: " + previousValue + Environment.NewLine
                                        + "  Current: " + currentValue);
                                    break;
                                    }
                                previousValue = currentValue;
                                }
                            stopwatch.Stop ();
                            SendMsg ("Validating sorted data elapsed time: " + stopwatch.Elapsed.ToString ());

                            // display the first twenty
                            SendMsg ("Ranged data display" + Environment.NewLine + BeforeTitle + AfterTitle);
                            // Row k pairs the k-th pre-sort snapshot value with the sorted value
                            // at the same index, starting at 1, so both columns cover indices 1 to
                            // 20.
                            int counter2 = displayStartIndex;
                            foreach (string item in snapshot)
                                {
                                SendMsg (
                                    NumericScaling.RightJustify (item, HalfWidth)
                                    + NumericScaling.RightJustify (storedText.Retrieve (counter2++), AfterTitle.Length));
                                }

                            // do some tests
                            Show20 ("Before removes");

                            // do a single delete
                            storedText.Remove (displayStartIndex + 2);
                            // The single removal used index displayStartIndex + 2, which is 3.
                            Show20 ("Deleted value at index "
                                + (displayStartIndex + 2).ToString ("n0", CultureInfo.CurrentCulture));

                            // delete a range
                            if (cts.IsCancellationRequested)
                                return;
                            // Gives Remove the arguments 5 and 8, which the message reports as the
                            // index range 5 - 8.
                            int startIndex = displayStartIndex + 4;
                            int lastIndex = startIndex + 3;
                            storedText.Remove (startIndex, lastIndex);
                            Show20 ("Deleted range index "
                                + startIndex.ToString ("n0", CultureInfo.CurrentCulture) + " - "
                                + lastIndex.ToString ("n0", CultureInfo.CurrentCulture));
                            }
                        }
                    }
                }
            finally
                {
                // Runs even when the task throws or returns early, so the final readings and
                // stats are always shown.
                memoryMeasurement.Stop ();
                // memoryMeasurement.Stop above sets EndingMemory, which DisplayStats reads.
                totalCPU.Stop ();
                elapsedTime.Stop ();
                // DisplayStats must run before the dispose and unload below, because it reads
                // storedText.Count and the domain's survived memory size.
                if (cts.IsCancellationRequested)
                    DisplayStats ("Task cancelled", totalCPU, memoryMeasurement);
                else
                    DisplayStats ("Task completed, elapsed time: " + elapsedTime.Elapsed.ToString (), totalCPU, memoryMeasurement);

                // A cancelled run releases the list and the domain too.
                if (null != storedText)
                    {
                    storedText.Dispose ();
                    storedText = null;
                    }

                if (null != storageDomain)
                    {
                    // Unloading releases everything allocated in the domain at once; the field is
                    // then set to null so the next local run sees no domain.
                    AppDomain.Unload (storageDomain);
                    storageDomain = null;
                    }

                // Reads without forcing a collection, then prints how many collections each
                // generation has had over the process lifetime.
                SendMsg ("GC collections: " + NumericScaling.DisplayScaledNames (GC.GetTotalMemory (false)));
                for (int index = 0; index <= GC.MaxGeneration; index++)
                    SendMsg ("  Gen  " + index.ToString ("n0", CultureInfo.CurrentCulture) + " collections: "
                        + GC.CollectionCount (index).ToString ("n0", CultureInfo.CurrentCulture));
                }
        }

        /// <summary>
        /// Lists indices 0 to 19, with each index right-justified to 6 columns and each value to
        /// 20.
        /// </summary>
        private void Show20 (string title)
        {
            SendMsg (title);
            for (int index = 0; index < 20; index++)
                {
                string item = storedText.Retrieve (index);
                SendMsg ("#" + NumericScaling.RightJustify (index.ToString ("n0"), 6)
                    + NumericScaling.RightJustify (item, 20));
                }
        }

        /// <summary>
        /// Runs through the continuation on the UI thread's scheduler, so it can set control
        /// properties directly.
        /// </summary>
        private void RunDemoTaskCompleted ()
        {
            ConditionsGroupBox.Enabled = true;
            StartStopButton.Text = StartText;
        }

        /// <summary>
        /// Prints local heap figures from memoryMeasurement and, for a domain run, the domain's
        /// current survived size and its growth since the baseline; a baseline of 2 MB and a
        /// current size of 80 MB show a delta of 78 MB.
        /// </summary>
        private void DisplayStats (string callingPoint, CpuTiming totalCPU, MemoryMeasurement memoryMeasurement)
        {
            SendMsg (callingPoint);
            SendMsg ("  Local domain");
            long temp = memoryMeasurement.EndingMemory;
            SendMsg (CurrentSize + NumericScaling.RightJustify (NumericScaling.DisplayScaledNames (temp), 15));
            // The delta is negative when the end reading is smaller, and DisplayScaledNames keeps
            // the sign.
            long delta = temp - memoryMeasurement.StartingMemory;
            SendMsg (DeltaSize + NumericScaling.RightJustify (NumericScaling.DisplayScaledNames (delta), 15));
            SendMsg (ProcessingTime + totalCPU.LocalCpuTime.ToString ());

            if (null != storageDomain)
                {
                SendMsg ("  Storage domain");
                // Stored in the field and then read again just below for the delta, so the two
                // reported figures come from separate calls.
                endingDomainSurvivedMemorySize = storageDomain.SurvivedMemorySize ();
                SendMsg (CurrentSize + NumericScaling.RightJustify (NumericScaling.DisplayScaledNames (endingDomainSurvivedMemorySize), 15));
                temp = storageDomain.SurvivedMemorySize ();
                delta = temp - startingDomainSurvivedMemorySize;
                SendMsg (DeltaSize + NumericScaling.RightJustify (NumericScaling.DisplayScaledNames (delta), 15));
                SendMsg (ProcessingTime + totalCPU.DomainCpuTime.ToString ());
                }

            // storedText is still live here, because the caller disposes it only after this
            // returns.
            SendMsg (String.Format (" storedText element count: {0}", storedText.Count.ToString ("n0", CultureInfo.CurrentCulture)));
        }

    }
}
