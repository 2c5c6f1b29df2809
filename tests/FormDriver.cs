using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Workflow.Tests
{
    /// <summary>
    /// Answers the windows a call opens while it runs (modal ones included): message boxes are
    /// closed and their texts kept; a form of a registered type gets its handler, posted to its
    /// own message queue, then is closed unless the handler closed it.
    /// </summary>
    public sealed class FormDriver : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Dictionary<Type, Action<Form>> oHandlers = new Dictionary<Type, Action<Form>>();
        private readonly HashSet<Form> oDone = new HashSet<Form>();
        private readonly Timer oTimer = new Timer { Interval = 50 };

        public FormDriver()
        {
            oTimer.Tick += Tick;
            oTimer.Start();
        }

        /// <summary>Runs oHandler on each form of type T that opens.</summary>
        public FormDriver On<T>(Action<T> oHandler) where T : Form
        {
            oHandlers[typeof(T)] = f => oHandler((T)f);
            return this;
        }

        private void Tick(object sender, EventArgs e)
        {
            List<Form> oForms = new List<Form>();
            foreach (Form f in Application.OpenForms) oForms.Add(f);
            foreach (Form f in oForms)
            {
                if (!f.Visible || oDone.Contains(f)) continue;
                Action<Form> oHandler;
                if (f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
                {
                    FieldInfo oText = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(oText == null ? f.Text : (string)oText.GetValue(f));
                }
                else if (oHandlers.TryGetValue(f.GetType(), out oHandler))
                {
                    // Posted to the form's own queue, so windows the handler opens are answered too.
                    Form oForm = f;
                    oDone.Add(f);
                    f.BeginInvoke((MethodInvoker)(() =>
                    {
                        oHandler(oForm);
                        if (!oForm.IsDisposed && oForm.Visible) oForm.Close();
                    }));
                    continue;
                }
                else
                    continue;
                oDone.Add(f);
                if (!f.IsDisposed && f.Visible) f.Close();
            }
        }

        public void Dispose()
        {
            oTimer.Stop();
            oTimer.Dispose();
        }
    }
}
