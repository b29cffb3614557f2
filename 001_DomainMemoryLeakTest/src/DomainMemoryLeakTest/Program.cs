using System;
using System.Windows.Forms;
namespace DomainMemoryLeakTest {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the test form on this STA thread until the form closes.
            Application.Run(new Form1());
        }
    }
}
