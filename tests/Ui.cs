/*
 * Runs form tests one at a time on a single background STA thread that drains a queue of actions.
 * Run queues a job that creates and shows a Form1, optionally presses btnInitial1 and calls the
 * test. The calling thread blocks until the job ends and then rethrows any exception from it. The
 * other helpers run inside that job, reaching Form1's fields by name through reflection to fill
 * boxes, click buttons and pump messages. Parallel tests are off because the queue, the forms and
 * the working directory are shared.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BmsTester.Tests
{
    // Runs each test on one STA thread with a shown Form1, built as Program.Main builds it
    static class Ui
    {
        /// <summary>
        /// There is a single consumer, so queued jobs run strictly in order and every form lives on
        /// the same thread.
        /// </summary>
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            // Windows Forms and its dialogs need a single-threaded apartment, and the thread is
            // marked background so it does not keep the test process alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Run(Action<Form1> test, bool initialize = true)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                Form1 form = null;
                // Exceptions are stored rather than let through, because one escaping would end
                // the consumer loop and leave later jobs unrun.
                try
                {
                    form = new Form1();
                    form.Show();
                    // This lets the messages queued by Show be handled before any button is
                    // pressed.
                    Application.DoEvents();
                    if (initialize)
                        form.Press("btnInitial1");
                    test(form);
                }
                catch (Exception e) { error = e; }
                finally
                {
                    // form stays null when the constructor throws.
                    if (form != null) form.Dispose();
                    done.Set();
                }
            });
            done.Wait();
            // Rethrowing through ExceptionDispatchInfo keeps the test's original stack trace.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        // Runs body with a new empty folder as the working directory
        public static void InDirectory(Action<string> body)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string before = Directory.GetCurrentDirectory();
            // The working directory is process-wide, so it is restored even when body throws.
            Directory.SetCurrentDirectory(dir);
            try { body(dir); }
            finally { Directory.SetCurrentDirectory(before); }
        }

        public static T Get<T>(this Form1 form, string name)
        {
            // Designer fields are private, hence NonPublic; with a wrong name, GetField returns
            // null and the GetValue call then throws.
            return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static void Press(this Form1 form, string button)
        {
            form.Get<Button>(button).PerformClick();
            Application.DoEvents();
        }

        public static void Set(this Form1 form, string box, string text)
        {
            form.Get<TextBox>(box).Text = text;
        }

        public static string Box(this Form1 form, string box)
        {
            return form.Get<TextBox>(box).Text;
        }

        public static string Log(this Form1 form)
        {
            return form.Box("tbLog");
        }

        // Sets the current command, fills in its CRC and sends it
        public static string Send(this Form1 form, bool write, int device, string register, string value)
        {
            form.Get<RadioButton>(write ? "rbWrite1" : "rbRead1").Checked = true;
            form.Get<NumericUpDown>("nudDevAddress1").Value = device;
            form.Set("tbRegAddr1", register);
            form.Set(write ? "tbDataWrite1" : "tbReadSize1", value);
            // The CRC button is pressed before Send so the sent frame carries a checksum of the
            // values just set; the whole log is returned, not only the new lines.
            form.Press("btnDataCRC1");
            form.Press("btnSend");
            return form.Log();
        }

        // Answers the next file dialog from inside its modal loop with this file name
        public static void AnswerFileDialog(string path)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            // The tick is dispatched even inside a modal loop, and the timer is disposed once any
            // form other than Form1 is open, so it answers only once.
            timer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1)).ToList())
                {
                    timer.Dispose();
                    List<Control> controls = dialog.Controls.Cast<Control>().ToList();
                    // The file name goes into the plain drop-down combo box, and First throws if
                    // the dialog has no such box or button.
                    controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                }
            };
            timer.Start();
        }

        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Waiting gives up after 60 seconds, and DoEvents keeps timers and other queued UI
                // work running meanwhile.
                if (watch.Elapsed > TimeSpan.FromSeconds(60)) throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
