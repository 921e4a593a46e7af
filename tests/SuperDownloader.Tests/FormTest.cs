/*
 * Base class for the form tests. Each test gets a fresh temporary folder as the process's current
 * directory, and myhelper.WebUrl points at one relay shared by all test classes. Start builds
 * FormMain and puts a RecordingHelper into its private helper field, so message boxes become
 * recorded strings. Private handlers and fields are then reached by name through reflection. With
 * no Application.Run, WaitFor and Pump drive the message loop by hand, and Dispose undoes the
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MyHelper;
using RelayServer;
using SuperDownloader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SuperDownloader.Tests
{
    /// <summary>Records the messages that the form would show in a box.</summary>
    public class RecordingHelper : myhelper
    {
        /// <summary>
        /// Handler code writes to this list and tests read it, always under a lock on the list
        /// itself.
        /// </summary>
        public readonly List<string> Messages = new List<string>();

        public override void MessageExx(string text)
        {
            lock (Messages)
            {
                Messages.Add(text);
            }
        }
    }

    /// <summary>
    /// FormMain in a temporary working directory, against the relay stand-in, its handlers called
    /// as its controls call them.
    /// </summary>
    public abstract class FormTest : IDisposable
    {
        /// <summary>
        /// The field is static, so one relay serves every test of every derived class. Its LoggedIn
        /// flag is therefore reset in Dispose.
        /// </summary>
        protected static readonly Relay relay = StartRelay();
        /// <summary>
        /// A new GUID per test gives each test its own empty folder, so one test's setting.ini and
        /// History.xml never reach another.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "superdownloader-" + Guid.NewGuid().ToString("N"));
        protected readonly RecordingHelper helper = new RecordingHelper();
        protected FormMain form;
        readonly string startDir = Environment.CurrentDirectory;

        static Relay StartRelay()
        {
            Relay started = new Relay(0);
            started.Start();
            return started;
        }

        protected FormTest()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            myhelper.WebUrl = relay.BaseUrl;
        }

        protected void Start()
        {
            form = new FormMain();
            // The helper is replaced before Show so that messages raised while the form loads,
            // such as a failed history read, are already recorded.
            Set("helper", helper);
            form.Show();
            Pump(300);
        }

        public void Dispose()
        {
            if (form != null)
            {
                // The timer is stopped before the pump so that none of its ticks runs against a
                // form that is about to be disposed.
                Get<System.Windows.Forms.Timer>("timer2").Stop();
                Pump(300);
                form.Dispose();
            }
            Environment.CurrentDirectory = startDir;
            relay.LoggedIn = false;
        }

        protected string[] Messages
        {
            // The copy is taken under the same lock, so a test can count or index it while a
            // background handler keeps adding.
            get { lock (helper.Messages) return helper.Messages.ToArray(); }
        }

        protected T Get<T>(string field)
        {
            // With a misspelt name, GetField returns null and the cast call fails with a
            // NullReferenceException.
            return (T)typeof(FormMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        protected void Set(string field, object value)
        {
            typeof(FormMain).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, value);
        }

        protected void Call(string method, params object[] arguments)
        {
            typeof(FormMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, arguments);
        }

        /// <summary>Calls a handler as its control does.</summary>
        protected void Click(string handler)
        {
            Call(handler, form, EventArgs.Empty);
        }

        protected void ClickCell(string handler, string grid, int column, int row)
        {
            DataGridView view = Get<DataGridView>(grid);
            // This moves the current row to the clicked row, for handlers that read the grid's
            // current row rather than the event's index.
            view.CurrentCell = view.Rows[row].Cells[0];
            Call(handler, view, new DataGridViewCellEventArgs(column, row));
        }

        protected void Analyse(string address)
        {
            Get<TextBox>("UrlTextBox").Text = address;
            Click("AnalysisButton_Click");
        }

        protected static void Pump(int milliseconds)
        {
            // The condition is never true, so WaitFor simply runs the loop for the whole time.
            WaitFor(() => false, milliseconds);
        }

        protected static bool WaitFor(Func<bool> done, int milliseconds = 10000)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            // The loop polls every 10 ms and handles queued window messages and timer ticks on
            // this thread between checks. The final check decides the result.
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>Answers the next dialog that opens over the form, from inside its modal loop.</summary>
        protected void OnDialog(Action<Form> answer)
        {
            // A Windows Forms timer ticks inside the modal loop of ShowDialog too, so it can
            // answer while the Click that opened the dialog is still blocked. That is why OnDialog
            // must be called before that Click.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                if (dialog != null)
                {
                    // The timer is disposed before answering, so it handles a single dialog.
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        protected static byte[] RelayBytes(string address)
        {
            using (System.Net.WebClient client = new System.Net.WebClient())
            {
                return client.DownloadData(address);
            }
        }
    }
}
