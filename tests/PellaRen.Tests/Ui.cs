using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace PellaRen.Tests
{
    /// <summary>
    /// Drives modal forms from inside their own message loop: each step waits for a visible form
    /// of the given type and acts on it, as a user would.
    /// </summary>
    internal static class Ui
    {
        public static T Drive<T>(Func<T> show, params Tuple<string, Action<Form>>[] steps)
        {
            int next = 0;
            Exception failure = null;
            var watch = Stopwatch.StartNew();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, args) =>
            {
                var open = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                if (next < steps.Length)
                {
                    var form = open.LastOrDefault(f => f.GetType().Name == steps[next].Item1);
                    if (form != null)
                    {
                        // Run after the tick: a step that opens a message box must not hold the
                        // timer, which fires again only once its tick has returned.
                        var step = steps[next++].Item2;
                        form.BeginInvoke(new Action(() =>
                        {
                            // A failed step closes the forms, so that the failure is reported.
                            try { step(form); }
                            catch (Exception ex) { failure = failure ?? ex; CancelAll(); }
                        }));
                        return;
                    }
                }
                if (watch.Elapsed.TotalSeconds > 20)
                {
                    CancelAll();
                }
            };
            // An exception in one of the forms' own handlers fails the test too.
            System.Threading.ThreadExceptionEventHandler handlerFailure = (sender, args) => { failure = failure ?? args.Exception; CancelAll(); };
            Application.ThreadException += handlerFailure;
            timer.Start();
            T result;
            try
            {
                result = show();
            }
            finally
            {
                timer.Dispose();
                Application.ThreadException -= handlerFailure;
            }
            if (failure != null) throw new Exception("Step failed: " + failure.Message, failure);
            Xunit.Assert.Equal(steps.Length, next);
            return result;
        }

        private static void CancelAll()
        {
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Reverse().ToArray()) f.DialogResult = DialogResult.Cancel;
        }

        public static Tuple<string, Action<Form>> On(string formType, Action<Form> action)
        {
            return Tuple.Create(formType, action);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Control parent, string buttonName)
        {
            Find<Button>(parent, buttonName).PerformClick();
        }

        /// <summary>
        /// Answers a message box.
        /// </summary>
        public static Tuple<string, Action<Form>> MessageBox(DialogResult answer)
        {
            return On("MessageBoxForm", f => f.DialogResult = answer);
        }

        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
