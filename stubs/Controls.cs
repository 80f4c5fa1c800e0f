// Stand-in for the platform's control library (namespace Controls), which can't be had here: plain
// Windows Forms controls with the members that the designers and handlers use. Setting a value from code
// raises its event just as a user's change does.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Controls
{
    public delegate void DSelectedIndexChanged();

    public delegate void DValueChanged(double value);

    public delegate void DCheckChanged(bool Checked);

    public delegate void DTextStrChanged(string textStr);

    public class CComboBox : UserControl
    {
        private readonly ComboBox box = new ComboBox { Dock = DockStyle.Fill };

        public event DSelectedIndexChanged SelectedIndexChanged;

        public CComboBox()
        {
            Controls.Add(box);
            box.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke();
        }

        public string[] Items
        {
            get { return box.Items.Cast<string>().ToArray(); }
            set { box.Items.Clear(); box.Items.AddRange(value); }
        }

        public int SelectedIndex
        {
            get { return box.SelectedIndex; }
            set { box.SelectedIndex = value; }
        }

        public string TextStr
        {
            get { return box.Text; }
            set { if (CanEdit) box.Text = value; else box.SelectedIndex = Items.ToList().IndexOf(value); }
        }

        /// <summary>False: pick from the list only.</summary>
        public bool CanEdit
        {
            get { return box.DropDownStyle == ComboBoxStyle.DropDown; }
            set { box.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }
    }

    public class CNumericUpDown : UserControl
    {
        private readonly NumericUpDown box = new NumericUpDown { Dock = DockStyle.Fill };

        public event DValueChanged ValueChanged;

        public CNumericUpDown()
        {
            Controls.Add(box);
            box.ValueChanged += (s, e) => ValueChanged?.Invoke(Value);
        }

        public int DecimalPlaces
        {
            get { return box.DecimalPlaces; }
            set { box.DecimalPlaces = value; }
        }

        /// <summary>The step.</summary>
        public decimal Incremeent
        {
            get { return box.Increment; }
            set { box.Increment = value; }
        }

        public decimal MinValue
        {
            get { return box.Minimum; }
            set { box.Minimum = value; }
        }

        public decimal MaxValue
        {
            get { return box.Maximum; }
            set { box.Maximum = value; }
        }

        /// <summary>Kept within MinValue..MaxValue.</summary>
        public double Value
        {
            get { return (double)box.Value; }
            set { box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)value)); }
        }
    }

    public class CCheckBox : UserControl
    {
        private readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };

        public event DCheckChanged CheckChanged;

        public CCheckBox()
        {
            Controls.Add(box);
            box.CheckedChanged += (s, e) => CheckChanged?.Invoke(box.Checked);
        }

        public bool Checked
        {
            get { return box.Checked; }
            set { box.Checked = value; }
        }

        public string TextStr
        {
            get { return box.Text; }
            set { box.Text = value; }
        }
    }

    public class CTextBox : UserControl
    {
        private readonly TextBox box = new TextBox { Dock = DockStyle.Fill };

        public event DTextStrChanged TextStrChanged;

        public CTextBox()
        {
            Controls.Add(box);
            box.TextChanged += (s, e) => TextStrChanged?.Invoke(box.Text);
        }

        public string DefaultText { get; set; }

        public bool PasswordChar
        {
            get { return box.UseSystemPasswordChar; }
            set { box.UseSystemPasswordChar = value; }
        }

        public string TextStr
        {
            get { return box.Text; }
            set { box.Text = value; }
        }
    }
}
