using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// Tests run one at a time: saving a setting rewrites the config file that every controller reads
// its connection string from, and a read during the write fails; and Mono's WinForms hangs when
// forms or message boxes are built on two threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SysControl.Tests
{
    /// <summary>
    /// Runs code that shows message boxes on this thread and closes each one as soon as it is up,
    /// keeping its caption.
    /// </summary>
    public static class Dialogs
    {
        public static List<string> Fechando(Action action)
        {
            var titulos = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && !f.InvokeRequired).ToList())
                    {
                        titulos.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return titulos;
        }

        /// <summary>
        /// The form's one control of that name, at any depth.
        /// </summary>
        public static T Achar<T>(Form form, string nome) where T : Control
        {
            return (T)form.Controls.Find(nome, true).Single();
        }

        /// <summary>
        /// Raises the control's KeyUp, as a key typed into it does.
        /// </summary>
        public static void SoltarTecla(Control controle)
        {
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(controle, new object[] { new KeyEventArgs(Keys.D0) });
        }
    }
}
