// Stand-in for the DevExpress editors (no registry serves DevExpress): a spin edit built on the
// WinForms NumericUpDown. Code may assign any value; only the up/down buttons keep to
// Properties.MinValue..MaxValue (both 0 means no limit).

using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class SpinEdit : NumericUpDown
    {
        private readonly SpinEditProperties properties;

        public SpinEdit()
        {
            properties = new SpinEditProperties(this);
            // The NumericUpDown range is left wide open, so an assigned Value is never clamped.
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
        }

        public SpinEditProperties Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// The value as an object; assigning converts it to decimal (null gives 0).
        /// </summary>
        public object EditValue
        {
            get { return Value; }
            set { Value = value == null ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture); }
        }

        public override void UpButton()
        {
            Step(Increment);
        }

        public override void DownButton()
        {
            Step(-Increment);
        }

        internal void ApplyTextEditStyle()
        {
            ReadOnly = properties.TextEditStyle == TextEditStyles.HideTextEditor;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // The designer sets DisplayFormat after the value, so the text is formatted again.
            UpdateEditText();
        }

        protected override void UpdateEditText()
        {
            string text = properties == null ? null : properties.FormatValue(Value);
            if (text == null)
            {
                base.UpdateEditText();
                return;
            }
            ChangingText = true;
            Text = text;
        }

        private void Step(decimal delta)
        {
            decimal next = Value + delta;
            if (properties.MinValue != 0m || properties.MaxValue != 0m)
            {
                next = Math.Max(properties.MinValue, Math.Min(properties.MaxValue, next));
            }
            Value = next;
        }
    }

    public class SpinEditProperties : ButtonEditProperties
    {
        private readonly SpinEdit owner;
        private readonly FormatInfo displayFormat = new FormatInfo();
        private readonly MaskSettings mask = new MaskSettings();

        internal SpinEditProperties(SpinEdit owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// With FormatType Numeric and a FormatString such as "D2", the value is shown in that
        /// format.
        /// </summary>
        public FormatInfo DisplayFormat
        {
            get { return displayFormat; }
        }

        /// <summary>
        /// Stored only; the value is shown as assigned.
        /// </summary>
        public bool IsFloatValue { get; set; }

        public MaskSettings Mask
        {
            get { return mask; }
        }

        /// <summary>
        /// Stored only; the text part accepts typing only with TextEditStyles.Standard.
        /// </summary>
        public int MaxLength { get; set; }

        public decimal MaxValue { get; set; }

        public decimal MinValue { get; set; }

        /// <summary>
        /// Gives the text for a value, or null when no display format applies.
        /// </summary>
        internal string FormatValue(decimal value)
        {
            if (displayFormat.FormatType != FormatType.Numeric || string.IsNullOrEmpty(displayFormat.FormatString))
            {
                return null;
            }
            try
            {
                // Integer formats such as "D2" accept only integral types.
                if (value == decimal.Truncate(value) && value >= long.MinValue && value <= long.MaxValue)
                {
                    return ((long)value).ToString(displayFormat.FormatString, CultureInfo.CurrentCulture);
                }
                return value.ToString(displayFormat.FormatString, CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        protected override void OnTextEditStyleChanged()
        {
            owner.ApplyTextEditStyle();
        }
    }
}
