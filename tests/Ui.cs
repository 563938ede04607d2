using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace kbdconfig.Tests
{
    /// <summary>
    /// Drives the program's forms as a person would: calls their handlers, reads their controls,
    /// and answers the dialogs and message boxes that a handler opens.
    /// </summary>
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object obj, string name)
        {
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null) return (T)f.GetValue(obj);
            }
            throw new MissingFieldException(obj.GetType().Name, name);
        }

        public static object Call(object obj, string name, params object[] args)
        {
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Any))
                {
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                        return m.Invoke(obj, args);
                }
            }
            throw new MissingMethodException(obj.GetType().Name, name);
        }

        /// <summary>Clicks a menu item or button through its handler.</summary>
        public static void Click(object form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the action; each dialog it opens is answered by the next answer in turn. Returns
        /// the texts of the message boxes shown.
        /// </summary>
        public static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            List<string> messages = new List<string>();
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            HashSet<Form> seen = new HashSet<Form>();
            foreach (Form f in Application.OpenForms) seen.Add(f);

            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form top = null;
                foreach (Form f in Application.OpenForms)
                    if (f.Visible && !seen.Contains(f)) top = f;
                if (top == null || queue.Count == 0) return;
                seen.Add(top);
                if (top.GetType().Name == "MessageBoxForm")
                    messages.Add(Get<string>(top, "msgbox_text"));
                queue.Dequeue()(top);
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            Assert.Empty(queue);
            return messages;
        }

        public static Action<Form> Press(DialogResult result)
        {
            return f => f.DialogResult = result;
        }

        public static Action<Form> Handler(string handler)
        {
            return f => Click(f, handler);
        }

        /// <summary>Types the name into the file dialog and presses OK.</summary>
        public static Action<Form> Choose(string name)
        {
            return f =>
            {
                Get<TextBox>(f, "fileName").Text = name;
                Click(f, "btnOK_Click");
            };
        }

        /// <summary>
        /// Catch in the window selection, once its polling has seen the window in front.
        /// </summary>
        public static readonly Action<Form> Catch = f =>
        {
            System.Threading.Thread.Sleep(300);
            Click(f, "btnCatch_Click");
        };

        /// <summary>
        /// Puts another program's window in front, as the device stand-in reads it.
        /// </summary>
        public static void Foreground(string className, string text, int processId)
        {
            Environment.SetEnvironmentVariable("KBDSTUB_FOREGROUND_CLASS", className);
            Environment.SetEnvironmentVariable("KBDSTUB_FOREGROUND_TEXT", text);
            Environment.SetEnvironmentVariable("KBDSTUB_FOREGROUND_PID", className == null ? null : processId.ToString());
        }

        /// <summary>The keys the device's keyboard presses when a key is learned.</summary>
        public static void Learn(string keys)
        {
            Environment.SetEnvironmentVariable("KBDSTUB_KEY_DELAY", "300");
            Environment.SetEnvironmentVariable("KBDSTUB_KEYS", keys);
        }

        public static readonly Action<Form> Yes = Press(DialogResult.Yes);
        public static readonly Action<Form> No = Press(DialogResult.No);
        public static readonly Action<Form> OK = Press(DialogResult.OK);

        /// <summary>
        /// A MainForm as the program starts it, over the registry as it is now, after Load.
        /// </summary>
        public static MainForm StartMainForm()
        {
            ActionInfo.InitActionNames();
            MainForm form = new MainForm();
            form.Show();
            return form;
        }

        public static void ClearRegistry()
        {
            Registry.LocalMachine.DeleteSubKeyTree("Software\\KeyboardConfig", false);
        }

        public static List<KeyData> Keys(MainForm form)
        {
            return Get<List<KeyData>>(form, "keyDataList");
        }

        public static ListView KeysList(MainForm form)
        {
            return Get<ListView>(form, "keysList");
        }
    }
}
