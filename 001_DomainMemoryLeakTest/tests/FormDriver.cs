using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Drives a form from the thread that created it: controls are found by Name, and the message
/// loop is pumped with Application.DoEvents until the awaited state is reached.
/// </summary>
static class FormDriver
{
    /// <summary>
    /// Shows a new form in a new AppDomain on a new thread, as a new run of the program would, runs
    /// the test there and rethrows its failure. Both are needed under Mono: Load names its thread,
    /// which a thread allows once, and the forms' synchronization context posts to the thread that
    /// first used it in the domain. The test must capture nothing, since it is serialized into that
    /// domain.
    /// </summary>
    public static void Show<TForm> (Action<TForm> test) where TForm : Form, new ()
    {
        Exception failure = null;
        Thread thread = new Thread (() => {
            AppDomain domain = AppDomain.CreateDomain ("FormTest", null, AppDomain.CurrentDomain.SetupInformation);
            try
                {
                var runner = (Runner)domain.CreateInstanceAndUnwrap (typeof (Runner).Assembly.FullName, typeof (Runner).FullName);
                runner.Show (typeof (TForm), test);
                }
            catch (Exception ex)
                {
                failure = ex;
                }
            AppDomain.Unload (domain);
            });
        thread.SetApartmentState (ApartmentState.STA);
        thread.Start ();
        thread.Join ();
        if (failure != null)
            throw failure;
    }

    class Runner : MarshalByRefObject
    {
        public void Show (Type formType, Delegate test)
        {
            try
                {
                using (Form form = (Form)Activator.CreateInstance (formType))
                    {
                    form.Show ();
                    test.DynamicInvoke (form);
                    }
                }
            catch (Exception ex)
                {
                // The whole report crosses back as text, whatever the exception's type.
                throw new Exception ((ex.InnerException ?? ex).ToString ());
                }
        }
    }

    public static T Find<T> (Form form, string name) where T : Control
    {
        return (T)form.Controls.Find (name, true)[0];
    }

    public static List<string> Lines (Form form)
    {
        return Find<ListBox> (form, "listBox1").Items.Cast<object> ().Select (item => item.ToString ()).ToList ();
    }

    /// <summary>
    /// Pumps until done or until the time-out; returns done's last answer.
    /// </summary>
    public static bool PumpUntil (Func<bool> done, int seconds)
    {
        Stopwatch watch = Stopwatch.StartNew ();
        while (!done ())
            {
            if (watch.Elapsed.TotalSeconds > seconds)
                return false;
            Application.DoEvents ();
            Thread.Sleep (20);
            }
        return true;
    }

    public static void Pump (int milliseconds)
    {
        Stopwatch watch = Stopwatch.StartNew ();
        PumpUntil (() => watch.ElapsedMilliseconds >= milliseconds, milliseconds / 1000 + 1);
    }

    /// <summary>
    /// Pumps until the list box holds a line that starts with start, and returns its last such
    /// line; fails with the list's lines after the time-out.
    /// </summary>
    public static string WaitFor (Form form, string start, int seconds)
    {
        Func<string> line = () => Lines (form).LastOrDefault (text => text.StartsWith (start));
        if (!PumpUntil (() => line () != null, seconds))
            throw new TimeoutException ("Waited " + seconds + " s for \"" + start + "\" in:\n" + string.Join ("\n", Lines (form)));
        return line ();
    }
}
