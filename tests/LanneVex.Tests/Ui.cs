using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace LanneVex.Tests
{
    /// <summary>
    /// Answers the modal windows that the code under test opens, as a person would: message
    /// boxes (their text is kept in Messages; the first button is pressed unless an answer is
    /// queued), file dialogs (a queued path is typed and Open/Save pressed) and forms of a given
    /// type (a queued action fills and closes them).
    /// </summary>
    public sealed class Ui : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly List<string> failures = new List<string>();
        private readonly Queue<Func<Form, bool>> handlers = new Queue<Func<Form, bool>>();
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly Timer timer = new Timer { Interval = 50 };
        private static readonly Type MessageBoxForm = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm");
        private static readonly Type DialogForm = typeof(Form).Assembly.GetType("System.Windows.Forms.CommonDialog+DialogForm");

        public Ui()
        {
            foreach (Form f in Application.OpenForms) seen.Add(f);
            timer.Tick += (s, e) => Pump();
            timer.Start();
        }

        /// <summary>The next message box is answered with this result.</summary>
        public Ui Answer(DialogResult result)
        {
            handlers.Enqueue(f => { if (f.GetType() != MessageBoxForm) return false; Record(f); f.DialogResult = result; return true; });
            return this;
        }

        /// <summary>The next file dialog gets this path typed in and Open/Save pressed.</summary>
        public Ui File(string path)
        {
            handlers.Enqueue(f =>
            {
                if (f.GetType() != DialogForm || !(Field<object>(f, "owner") is FileDialog dialog)) return false;
                // Mono's dialog opens in the folder it remembers, else in ~/Desktop, and refuses a path
                // while that folder is missing: the path's own folder is shown first. Open/Save is
                // pressed after this tick, as Mono's timer does not tick again while a tick runs and
                // the message boxes that the press opens have to be answered.
                Call(dialog, "SetFileAndDirectory", path);
                Later(f, () =>
                {
                    Field<Button>(dialog, "openSaveButton").PerformClick();
                    if (f.DialogResult == DialogResult.None) Fail(f, "unexpected window " + f.Text);
                });
                return true;
            });
            return this;
        }

        /// <summary>The next form of type T is handed to the action, which fills and closes it.</summary>
        public Ui On<T>(Action<T> action) where T : Form
        {
            handlers.Enqueue(f => { if (!(f is T t)) return false; action(t); return true; });
            return this;
        }

        /// <summary>Runs a press once the handler that the Ui called has returned, so that the message boxes
        /// it opens are answered too. Mono keeps an exception thrown there to itself: a press that throws
        /// fails, naming the error.</summary>
        public void Later(Form form, Action press)
        {
            form.BeginInvoke((Action)(() =>
            {
                try { press(); }
                catch (Exception e)
                {
                    Fail(form, form.Text + " threw " + e.GetBaseException());
                }
            }));
        }

        private void Pump()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (seen.Contains(form) || !form.Visible) continue;
                seen.Add(form);
                if (handlers.Count > 0 && handlers.Peek()(form)) { handlers.Dequeue(); continue; }
                if (form.GetType() == MessageBoxForm)
                {
                    Record(form);
                    Field<Button[]>(form, "buttons").First(b => b != null).PerformClick();
                }
                else if (form.Modal) Fail(form, "unexpected window " + form.Text);
            }
        }

        /// <summary>A window that no handler took, a file dialog that stayed open or a form whose press
        /// threw is closed and fails the test when the Ui is disposed, rather than waiting for an answer
        /// that never comes. A modal form closes so even while it is disabled.</summary>
        private void Fail(Form form, string failure)
        {
            failures.Add(failure);
            form.DialogResult = DialogResult.Cancel;
        }

        private void Record(Form messageBox)
        {
            Messages.Add(Field<string>(messageBox, "msgbox_text"));
        }

        public static T Field<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>Calls a private method, such as a click handler, as the form would.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            for (Type t = target.GetType(); ; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (m != null) return m.Invoke(target, args);
            }
        }

        /// <summary>A form's file dialog is one window shown again on every use: the hidden windows
        /// are forgotten so that the dialog is answered again.</summary>
        public void Forget()
        {
            seen.RemoveWhere(f => !f.Visible);
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
            if (failures.Count > 0) throw new InvalidOperationException(string.Join("; ", failures));
        }
    }
}
