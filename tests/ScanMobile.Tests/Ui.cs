using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ObjMobile;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScanMobile.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: each step waits for the next open form of its
    /// type (modal dialogs included) and acts on it; a watchdog closes everything after 30 s.
    /// </summary>
    internal static class Ui
    {
        private class Step
        {
            public Predicate<Form> Match;
            public Action<Form> Act;
        }

        private static readonly List<Step> steps = new List<Step>();
        /// <summary>
        /// While a step acts, the steps it adds, for the dialogs it opens, come before the tail
        /// of steps that were waiting when it started.
        /// </summary>
        private static int tail = -1;

        private static void Add(Step step)
        {
            if (tail < 0)
                steps.Add(step);
            else
                steps.Insert(steps.Count - tail, step);
        }
        private static readonly List<Exception> errors = new List<Exception>();

        public static void On<T>(Action<T> act) where T : Form
        {
            Add(new Step { Match = f => f is T, Act = f => act((T)f) });
        }

        /// <summary>The next MessageBox: its text is checked, then it is answered.</summary>
        public static void OnMessage(string contains, DialogResult answer)
        {
            Add(new Step
            {
                Match = f => f.GetType().Name == "MessageBoxForm",
                Act = f =>
                {
                    Assert.Contains(contains, Get<string>(f, "msgbox_text"));
                    f.DialogResult = answer;
                }
            });
        }

        private static DateTime limit;

        /// <summary>
        /// A timer of its own for each level of dialogs: a timer does not tick again while its
        /// own step waits in a dialog it opened.
        /// </summary>
        private static Timer Pump()
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate { Tick(); };
            timer.Start();
            return timer;
        }

        private static void Tick()
        {
            if (DateTime.Now > limit)
            {
                if (steps.Count > 0 || errors.Count == 0)
                    errors.Add(new TimeoutException("steps left: " + steps.Count));
                steps.Clear();
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                    Application.OpenForms[i].Close();
                return;
            }
            if (steps.Count == 0)
                return;
            Form form = null;
            foreach (Form f in Application.OpenForms)
                if (f.Visible && steps[0].Match(f))
                    form = f;
            if (form == null)
                return;
            Step step = steps[0];
            steps.RemoveAt(0);
            int outer = tail;
            tail = steps.Count;
            Timer inner = Pump();
            try
            {
                step.Act(form);
            }
            catch (Exception ex)
            {
                errors.Add(ex);
                form.Close();
            }
            finally
            {
                inner.Dispose();
                tail = outer;
            }
        }

        /// <summary>Runs start, which shows forms, while the queued steps act on them.</summary>
        public static void Run(Action start)
        {
            errors.Clear();
            limit = DateTime.Now.AddSeconds(30);
            Timer timer = Pump();
            try
            {
                start();
            }
            finally
            {
                timer.Dispose();
            }
            int left = steps.Count;
            steps.Clear();
            if (errors.Count > 0)
                throw new Exception("UI step failed", errors[0]);
            Assert.Equal(0, left);
        }

        public static T Get<T>(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (fi != null)
                    return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, field);
        }

        /// <summary>Clicks a control where a user can: inside its parent's client area.</summary>
        public static void Click(object o, string field)
        {
            Control c = Get<Control>(o, field);
            if (c.Parent != null)
                Assert.True(c.Parent.ClientRectangle.Contains(c.Bounds), field + " lies outside " + c.Parent.GetType().Name);
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary>Clicks a menu item of the form.</summary>
        public static void Menu(object o, string field)
        {
            Get<MenuItem>(o, field).PerformClick();
        }

        /// <summary>Opens a context menu, as a long press does.</summary>
        public static void Popup(object o, string field)
        {
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Get<ContextMenu>(o, field), new object[] { EventArgs.Empty });
        }

        public static void Type(object o, string field, string text)
        {
            Get<Control>(o, field).Text = text;
        }

        /// <summary>Enter in the control; a number box takes it in its text, as a keypad does.</summary>
        public static void Enter(object o, string field)
        {
            Control c = Get<Control>(o, field);
            if (c is UpDownBase)
                c = c.Controls.OfType<TextBox>().Single();
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { new KeyPressEventArgs('\r') });
        }

        public static void Value(object o, string field, decimal value)
        {
            Get<NumericUpDown>(o, field).Value = value;
        }

        /// <summary>As a tap does: through CheckState, which raises CheckStateChanged.</summary>
        public static void Check(object o, string field, bool value)
        {
            Get<CheckBox>(o, field).CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }
    }

    /// <summary>
    /// The folders beside ObjMobile.dll that the program uses: "Fichiers Systeme" is fixed by
    /// Parametres, documents go to a fresh "Fichiers Articles" for each test.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        private static int stamp = 0;
        protected readonly string Articles;

        protected ProgramTest()
        {
            Articles = Path.Combine(Path.GetTempPath(), "scanmobile-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Articles);
            Parametres.Rep_Files = Articles;
            Parametres.bKeyCheck = true;
            Parametres.bCheckExistEAN = true;
            Parametres.bRFSCheck = false;
            Parametres.bClavierAuto = false;
            Parametres.bDesactivePrecomptage = false;
            Parametres.bForceQteUn = false;
            Parametres.Laser = 0;
            Directory.CreateDirectory(Parametres.Rep_System);
            foreach (string f in new[] { "params.dat", "barcodes.dat" })
                File.Delete(Path.Combine(Parametres.Rep_System, f));
            Parametres.LoadParams();
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        }

        /// <summary>
        /// Writes a file of "Fichiers Systeme" with a write time of its own, so the tables that
        /// reload on a new time see each change.
        /// </summary>
        protected static void SystemFile(string name, params string[] lines)
        {
            string path = Path.Combine(Parametres.Rep_System, name);
            File.WriteAllLines(path, lines);
            File.SetLastWriteTime(path, new DateTime(2001, 1, 1).AddMinutes(++stamp));
        }

        protected string[] Documents(string pattern)
        {
            string[] files = Directory.GetFiles(Articles, pattern);
            Array.Sort(files);
            return files;
        }

        public void Dispose()
        {
            for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                Application.OpenForms[i].Close();
            Directory.Delete(Articles, true);
        }
    }
}
