using System;
using System.Linq;
using System.Windows.Forms;
using EltaRix.Views;

namespace Tests
{
    /// <summary>MainView in a shown window, and what a user does on it.</summary>
    public sealed class ViewHost : IDisposable
    {
        readonly Form form = new Form { Width = 1200, Height = 800 };

        public ViewHost()
        {
            View = new MainView { Dock = DockStyle.Fill };
            form.Controls.Add(View);
            form.Show();
        }

        public MainView View { get; }

        /// <summary>The control of the page shown now.</summary>
        public static Control Page => MainView.Navigator.SelectedPage.Controls[0];

        public void Dispose() => form.Dispose();

        public static T Find<T>(Control root, Func<T, bool> match = null) where T : Control =>
            root.Controls.Cast<Control>().Select(c => c as T != null && (match == null || match((T)c)) ? (T)c : Find(c, match)).FirstOrDefault(c => c != null);

        /// <summary>The record's own fields of an edit page, not those of its lines.</summary>
        public static FieldEditor Header(Control page) => Find<FieldEditor>(page, f => !(f.Parent is RecordGrid) && f.Current is DevExpress.Xpo.XPBaseObject);

        /// <summary>The editor beside the caption.</summary>
        public static T Field<T>(FieldEditor editor, string caption) where T : Control
        {
            var controls = editor.Controls.Cast<Control>().ToList();
            return (T)controls[controls.FindIndex(c => c is Label && c.Text == caption) + 1];
        }

        public static void Choose(ComboBox combo, string text) =>
            combo.SelectedIndex = combo.Items.Cast<object>().Select(x => x.ToString()).ToList().IndexOf(text);

        public static void Click(Control root, string text) => Find<Button>(root, b => b.Text == text).PerformClick();

        /// <summary>Runs the action and answers each modal window it opens; gives the first one's caption.</summary>
        public static string Answer(DialogResult answer, Action action)
        {
            string caption = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var modal = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (modal == null) return;
                caption = caption ?? modal.Text;
                modal.DialogResult = answer;
            };
            timer.Start();
            action();
            timer.Dispose();
            return caption;
        }
    }
}
