/*
 * Builds one labelled editor per chosen member and keeps the bound object and those controls in
 * step both ways. The constructor picks a control by each member's type. Bind sets the object and
 * refills each drop-down from the session, then ShowValues copies the member values into the
 * controls with the loading flag set. Each control's change event goes through Write, which sets
 * the member and raises ValueChanged with ChangedMember. Until Bind gives a non-null object, edits
 * are written nowhere.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;

namespace EltaRix.Views
{
    /// <summary>
    /// Editors for chosen members of one object: text boxes, numbers, check boxes and dates, and
    /// drop-downs for enums, references and strings with named choices. An edit is written to the
    /// object at once.
    /// </summary>
    public class FieldEditor : TableLayoutPanel
    {
        /// <summary>
        /// Members in the order given, each with its control; a list keeps that order for the table
        /// layout.
        /// </summary>
        readonly List<KeyValuePair<PropertyInfo, Control>> fields = new List<KeyValuePair<PropertyInfo, Control>>();
        readonly IDictionary<string, Func<Session, IEnumerable<string>>> choices;
        object current;
        /// <summary>
        /// True while code fills the controls, so their change events do not write the shown values
        /// back to the object.
        /// </summary>
        bool loading;

        /// <summary>An item of a drop-down; null stands for "none". Mono's drop-down fails on typing
        /// when an item reads as empty, so no item does.</summary>
        class Choice
        {
            public object Value;
            /// <summary>
            /// Text gives null for a null value and for a record with no Name property, so both
            /// read as (none), as does an empty name.
            /// </summary>
            public override string ToString() => Text(Value) is string text && text.Length > 0 ? text : "(none)";
        }

        public FieldEditor(Type type, string[] members, IDictionary<string, Func<Session, IEnumerable<string>>> choices = null)
        {
            // With no choices given, an empty dictionary is used, so the ContainsKey checks below
            // need no null test.
            this.choices = choices ?? new Dictionary<string, Func<Session, IEnumerable<string>>>();
            // A label and its editor take one cell each, so two members share a row: members A, B,
            // C fill A's label, A's editor, B's label and B's editor, then C starts the next row.
            ColumnCount = 4;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Dock = DockStyle.Top;
            foreach (var member in members)
            {
                // Each name must be a public property of the type; an unknown name gives null
                // here, and CreateEditor then throws.
                var property = type.GetProperty(member);
                var editor = CreateEditor(property);
                Controls.Add(new Label { Text = Caption(property), AutoSize = true, Anchor = AnchorStyles.Left });
                Controls.Add(editor);
                fields.Add(new KeyValuePair<PropertyInfo, Control>(property, editor));
            }
        }

        public event EventHandler ValueChanged;

        public object Current => current;

        /// <summary>The member's caption: its display name, else its name.</summary>
        public static string Caption(PropertyInfo property) =>
            property.GetCustomAttribute<DevExpress.Xpo.DisplayNameAttribute>()?.DisplayName
            ?? property.GetCustomAttribute<System.ComponentModel.DisplayNameAttribute>()?.DisplayName
            ?? property.GetCustomAttribute<DisplayAttribute>()?.Name
            ?? property.Name;

        /// <summary>How a value reads on screen; a record by its Name.</summary>
        public static string Text(object value) =>
            value is XPBaseObject ? value.GetType().GetProperty("Name")?.GetValue(value) as string : value?.ToString();

        /// <summary>The member the last edit changed.</summary>
        public string ChangedMember { get; private set; }

        /// <summary>Shows the object (null empties and disables the editors); drop-downs take their
        /// choices from the session.</summary>
        public void Bind(Session session, object obj)
        {
            current = obj;
            Enabled = obj != null;
            foreach (var field in fields)
            {
                if (!(field.Value is ComboBox combo)) continue;
                var type = Nullable.GetUnderlyingType(field.Key.PropertyType) ?? field.Key.PropertyType;
                // Items come from the enum's values, else from the choice function named for this
                // member, else from Session.Query of the member's type, called by reflection since
                // that type is only known at run time.
                IEnumerable items = type.IsEnum ? Enum.GetValues(type)
                    : choices.ContainsKey(field.Key.Name) ? choices[field.Key.Name](session)
                    : (IEnumerable)typeof(Session).GetMethod("Query").MakeGenericMethod(type).Invoke(session, null);
                // Clearing the items changes the selection; the flag keeps that from writing null
                // into the object.
                loading = true;
                combo.Items.Clear();
                // Enums get no empty item, so an enum member cannot be set to none; every other
                // drop-down starts with one that stands for null.
                if (!type.IsEnum) combo.Items.Add(new Choice());
                foreach (var item in items)
                    combo.Items.Add(new Choice { Value = item });
            }
            ShowValues();
        }

        /// <summary>Shows the object's values again, after code changed them.</summary>
        public void ShowValues()
        {
            loading = true;
            foreach (var field in fields)
            {
                object value = current == null ? null : field.Key.GetValue(current);
                switch (field.Value)
                {
                    case CheckBox check: check.Checked = value is bool b && b; break;
                    // Null shows as 0, and values are clamped to the control's range, so
                    // 2,000,000,000 shows as 1,000,000,000; with loading set, the clamped value is
                    // not written back.
                    case NumericUpDown number: number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, Convert.ToDecimal(value ?? 0))); break;
                    case DateTimePicker date:
                        date.Checked = value != null;
                        // A null date leaves the box unchecked; a date before the picker's
                        // MinDate, such as DateTime.MinValue, shows as MinDate.
                        if (value != null) date.Value = (DateTime)value < date.MinDate ? date.MinDate : (DateTime)value;
                        break;
                    // Items are matched with Equals; a value that is not among them leaves nothing
                    // selected.
                    case ComboBox combo: combo.SelectedItem = combo.Items.Cast<Choice>().FirstOrDefault(x => Equals(x.Value, value)); break;
                    default: field.Value.Text = value as string ?? ""; break;
                }
            }
            loading = false;
        }

        Control CreateEditor(PropertyInfo property)
        {
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            Control editor;
            if (type == typeof(bool))
            {
                var check = new CheckBox();
                check.CheckedChanged += (s, e) => Write(property, check.Checked);
                editor = check;
            }
            else if (type == typeof(decimal) || type == typeof(int) || type == typeof(short))
            {
                // Four decimal places for decimal and none for whole numbers; ChangeType turns the
                // control's decimal back into the member's type before it is written.
                var number = new NumericUpDown { DecimalPlaces = type == typeof(decimal) ? 4 : 0, Minimum = -1000000000, Maximum = 1000000000 };
                number.ValueChanged += (s, e) => Write(property, Convert.ChangeType(number.Value, type));
                editor = number;
            }
            else if (type == typeof(DateTime))
            {
                // Only a nullable date gets a check box, and clearing that box writes null.
                var date = new DateTimePicker { ShowCheckBox = type != property.PropertyType };
                date.ValueChanged += (s, e) => Write(property, date.ShowCheckBox && !date.Checked ? (object)null : date.Value);
                editor = date;
            }
            else if (type == typeof(string) && !choices.ContainsKey(property.Name))
            {
                var text = new TextBox();
                text.TextChanged += (s, e) => Write(property, text.Text);
                editor = text;
            }
            else
            {
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                combo.SelectedIndexChanged += (s, e) => Write(property, (combo.SelectedItem as Choice)?.Value);
                editor = combo;
            }
            editor.Width = 220;
            return editor;
        }

        void Write(PropertyInfo property, object value)
        {
            if (loading || current == null) return;
            property.SetValue(current, value);
            ChangedMember = property.Name;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
