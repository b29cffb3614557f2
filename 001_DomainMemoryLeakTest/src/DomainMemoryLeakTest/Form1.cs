/*
 * Runs an AppDomain disposal stress test from a WinForms window and logs memory use in a list box.
 * The Start button launches a long-running task that, until cancelled, creates objects inside a
 * secondary AppDomain through CreateInstanceAndUnwrap, sets Capacity, calls Dispose, and
 * optionally creates and unloads a fresh domain on each pass. Log lines come from the worker and
 * from a timer, and both are marshalled onto the UI thread through Invoke. Some lines are updated
 * in place: the code remembers the previous text and UpdateMsg finds that text in the list and
 * replaces it. A continuation on the UI scheduler reports iterations and peak process memory, then
 * re-enables the controls.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DomainMemoryLeakTest.Properties;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace DomainMemoryLeakTest {
    public partial class Form1 : Form {
        /// <summary>
        /// StartStopButton_Click switches on the button caption, so these strings must match the
        /// captions it sets.
        /// </summary>
        const string StartText = "Start";
        const string StopText = "Stop";

        const string CurrentSize = "    Current size: ";
        const string DeltaSize =   "           Delta: ";
        const string ProcessingTime = " Total Processing time: ";

        string totalMemory = "   Total memory: ";
        string startingMemory = "Starting memory: ";
        /// <summary>
        /// Previous timer and counter lines, used as the search text when updating in place; an
        /// empty value makes UpdateMsg append a new line.
        /// </summary>
        string priorTimerMsg = "";
        string priorCountMsg = "";


        public Form1() {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e) {
            // Appends the process id to the title, prepares the Invoke delegates, starts a fresh
            // cancellation source, logs the starting memory and enables the timer.
            System.Threading.Thread.CurrentThread.Name = Application.ProductName;
            this.Text += " (" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString() + ")";
            m_DelegateUpdateMsg = new DelegateUpdateMsg(UpdateMsg);
            m_DelegateSendMsg = new DelegateSendMsg(SendMsg);
            this.SendMsg((System.Environment.Is64BitOperatingSystem? " 64 bit OS": " 32 bit OS") 
                    + (System.Environment.Is64BitProcess? ", 64 bit process": ", 32 bit process"));

            cts = new CancellationTokenSource();
            cancelToken = cts.Token;

            StringBuilder startingSize = new StringBuilder( startingMemory );
            startingSize.Append( CurrentlyUsedMemory() );
            SendMsg( startingSize.ToString() );

            timer1.Enabled = true;
            StringBuilder total = new StringBuilder( totalMemory );
            total.Append(CurrentlyUsedMemory());
            // Seeded without being added to the list, so the first tick finds no match and appends
            // its line; later ticks replace it.
            priorTimerMsg = total.ToString();
        }

        private void Form1_Closing(object sender, FormClosingEventArgs e) {
            // if the task is running, stop the task
            // if workTask is null, we havent started yet.
            if( workTask != null ) {
                // Cancels, then waits up to three times 500 ms, pumping messages in between.
                // workTask is the UI-scheduled continuation, and the worker's Invoke calls need
                // the UI thread, so a plain blocking wait could stall both.
                cts.Cancel();
                    // wait for the task to complete at most 1.5 seconds
                for (int count = 3; count > 0; count--) {
                    Application.DoEvents();
                    workTask.Wait(500);
                }
            }
        }

        private void timer1_tick(object sender, EventArgs e) {
            // Replaces the last total-memory line rather than adding a new one each interval.
            StringBuilder total = new StringBuilder( totalMemory );
            total.Append(CurrentlyUsedMemory());
            this.UpdateMsg(priorTimerMsg, total.ToString());
            priorTimerMsg = total.ToString();
        }

        private string CurrentlyUsedMemory() {
            // GetTotalMemory(true) forces a collection before measuring, so each reading reflects
            // live objects rather than uncollected garbage; the result is scaled and
            // right-justified to 36 characters.
            return (LanviLor.NumericScaling.RightJustify(LanviLor.NumericScaling.DisplayScaledNamesBytes(System.GC.GetTotalMemory(true)), 36));
        }

        private delegate void DelegateSendMsg(string textLine);
        private DelegateSendMsg m_DelegateSendMsg;
        private void SendMsg(string msg) {
            // The worker thread calls this, so the call is re-sent to the UI thread; any exception
            // from Invoke, such as during form teardown, is discarded.
            if (this.InvokeRequired) {
                try {
                    this.Invoke(m_DelegateSendMsg, new object[] { msg });
                }
                catch { ; }
            }
            else {
                this.listBox1.Items.Add(msg);
                // Scrolls so the newest line is visible.
                this.listBox1.TopIndex = (this.listBox1.Items.Count - 1);
            }
        }

        private delegate void DelegateUpdateMsg(string oldMsg, string newMsg);
        private DelegateUpdateMsg m_DelegateUpdateMsg;
        private void UpdateMsg(string originalText, string newText) {
            int existingListIndex;
            if (this.InvokeRequired) {
                try {
                    this.Invoke(m_DelegateUpdateMsg, new object[] { originalText, newText });
                }
                catch (NullReferenceException) { ; }
                catch (System.ObjectDisposedException) { ; }
            }
            else {
                if ( string.IsNullOrEmpty(originalText) ) {
                    // no text; just add a new item, done
                    this.listBox1.Items.Add(newText);
                    return;
                }
                // IndexOf matches the first item with equal text, so if identical text appears
                // earlier, that earlier item is the one replaced; no match means append.
                existingListIndex = this.listBox1.Items.IndexOf(originalText);
                if (existingListIndex > -1) {
                    this.listBox1.Items[existingListIndex] = newText;
                }
                else {
                    this.listBox1.Items.Add(newText);
                }
                this.listBox1.Refresh();
            }
        }
        private void StartStopButton_Click(object sender, EventArgs e) {
            switch (StartStopButton.Text) {
                case StartText: {
                        // Clearing both prior messages makes the next timer and counter lines
                        // start as new list items instead of overwriting lines from the previous
                        // run.
                        priorCountMsg = priorTimerMsg = "";
                        StartStopButton.Text = StopText;
                        // Disables the options while running; they are read once when the task
                        // starts.
                        SelectTestGroupBox.Enabled = false;
                        // A new source is needed for each run because a cancelled source stays
                        // cancelled.
                        cts = new CancellationTokenSource();
                        cancelToken = cts.Token;
                        var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                        // ContinueWith returns the continuation task, so workTask completes only
                        // after DisposeTaskCompleted has run on the UI thread; the continuation
                        // runs whether DomainTask finished or threw.
                        workTask = Task.Factory.StartNew( 
                            () => {
                                DomainTask( NormalDisposeRadioButton.Checked, CreateDomainOnceCheckBox.Checked );
                              },
                              TaskCreationOptions.PreferFairness | TaskCreationOptions.LongRunning | TaskCreationOptions.AttachedToParent
                        ).ContinueWith(
                            antecedent => {
                                DisposeTaskCompleted();
                              },
                            scheduler
                        );

                       break;
                    }
                case StopText: {
                        cts.Cancel();
                        break;
                    }
            }
        }

        /// <summary>
        /// Loops until cancellation; in the create-once mode a single domain serves every pass and
        /// is unloaded after the loop, otherwise each pass creates and unloads its own domain.
        /// </summary>
        private void DomainTask( bool isNormalDispose, bool createDomainOnce ) {
            SendMsg("Starting cross domain Dispose");
            SendMsg("Create domain once is "+createDomainOnce.ToString());
            AppDomain domain = null;
            try {
                if( createDomainOnce ) {  // create domain outside loop
                    domain = AppDomain.CreateDomain("SecondaryDomain");
                }
                while (!cts.IsCancellationRequested) {
                    if (!createDomainOnce) {  // Create a new domain within each loop
                        domain = AppDomain.CreateDomain("SecondaryDomain");
                    }
                    if ( isNormalDispose ) {
                        // Creates the object inside the secondary domain and returns a proxy, so
                        // Capacity and Dispose calls cross the domain boundary.
                        LanviLor.DomainList<string> list = (LanviLor.DomainList<string>)domain.CreateInstanceAndUnwrap(typeof(LanviLor.DomainList<string>).Assembly.FullName,
                                typeof(LanviLor.DomainList<string>).FullName);
                        list.Capacity = 10000;
                        if( list != null ) {
                            // Call Dispose in the normal way, no cross domain access
                            list.Dispose();
                            list = null;
                        }
                    }
                    else {
                        LanviLor.DomainListCD<string> list = (LanviLor.DomainListCD<string>)domain.CreateInstanceAndUnwrap(typeof(LanviLor.DomainListCD<string>).Assembly.FullName,
                                typeof(LanviLor.DomainListCD<string>).FullName);
                        list.Capacity = 10000;
                        if( list != null ) {
                            // Cross AppDomain Dispose call
                            list.Dispose();
                            list = null;
                        }
                    }
                    if (!createDomainOnce && domain != null) {  // Create a new domain within each loop
                        AppDomain.Unload(domain);
                        domain = null;
                    }
                    workIterations++;
                    // Every 10,000 passes the count line is replaced; for example, 20000 is
                    // formatted with n0 as "20,000 iterations" and overwrites the "10,000
                    // iterations" item.
                    if( (0==(workIterations%10000)) ) {
                        UpdateMsg(priorCountMsg, workIterations.ToString("n0" )+" iterations");
                        priorCountMsg = workIterations.ToString("n0" )+" iterations";
                    }
                }
                if( createDomainOnce && domain != null ) {  // create domain once at start, unload at end
                    AppDomain.Unload(domain);
                    domain = null;
                }
            }
            catch( Exception E ) {
                // On any exception the message and current memory are logged, and a still-loaded
                // domain is unloaded so the memory after unloading can be compared.
                const string indentString = "         Current memory usage: ";
                const string postUnloadString = "Memory after Unloading domain: ";
                SendMsg( E.Message );
                StringBuilder total = new StringBuilder(indentString);
                total.Append(CurrentlyUsedMemory());
                SendMsg( total.ToString() );
                if (domain != null) {
                    AppDomain.Unload(domain);
                    domain = null;
                    total.Clear();
                    total.Append(postUnloadString);
                    total.Append(CurrentlyUsedMemory());
                    SendMsg(total.ToString());
                }

            }
        }
        /// <summary>
        /// Runs on the UI thread by way of the continuation scheduler, so it may touch controls
        /// directly.
        /// </summary>
        private void DisposeTaskCompleted(){
            SendMsg(String.Format(
                     "Ended Dispose testing; {0:n0} iterations",
                     workIterations));
            Process proc = System.Diagnostics.Process.GetCurrentProcess();
            // Refresh reloads the cached process data so the peak values include this run.
            proc.Refresh();
            Int64 maxVirtualSize = proc.PeakVirtualMemorySize64;
            Int64 maxWorkingSize = proc.PeakWorkingSet64;
            proc.Dispose();
            SendMsg(String.Format("Peak virtual storage: {0}    Peak working set: {1}",
                    LanviLor.NumericScaling.DisplayScaledNames(maxVirtualSize),
                    LanviLor.NumericScaling.DisplayScaledNames(maxWorkingSize)));
            // Resets the counter, restores the Start caption and re-enables the test options for
            // the next run.
            workIterations = 0;
            StartStopButton.Text = StartText;
            SelectTestGroupBox.Enabled = true;
        }
    }
}   // end namespace DomainMemoryLeakTest
