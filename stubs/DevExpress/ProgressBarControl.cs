// Stand-in for the DevExpress editors (no registry serves DevExpress): a progress bar drawn on a
// plain WinForms Control, with an optional percentage title and a solid or broken (block) bar.

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Derives from a plain WinForms Control, unlike the DevExpress control, which is an editor
    /// with an EditValue, so the progress is read and set only through Position.
    /// </summary>
    public class ProgressBarControl : Control
    {
        private readonly ProgressBarProperties properties;
        private readonly LookAndFeelSettings lookAndFeel = new LookAndFeelSettings();
        private int position;

        public ProgressBarControl()
        {
            properties = new ProgressBarProperties(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        public ProgressBarProperties Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// Stored only, like Properties.LookAndFeel.
        /// </summary>
        public LookAndFeelSettings LookAndFeel
        {
            get { return lookAndFeel; }
        }

        /// <summary>
        /// The progress, kept within 0..Properties.Maximum.
        /// </summary>
        public int Position
        {
            get { return position; }
            set
            {
                // The lower bound is fixed at 0 in this stub, while DevExpress also offers
                // Properties.Minimum as the low end of the range.
                int clamped = Math.Max(0, Math.Min(properties.Maximum, value));
                if (clamped != position)
                {
                    position = clamped;
                    Invalidate();
                }
            }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 18); }
        }

        /// <summary>
        /// Called when a setting changes; a lower Maximum also lowers the Position.
        /// </summary>
        internal void OnPropertiesChanged()
        {
            Position = position;
            Invalidate();
        }

        /// <summary>
        /// Paints with plain GDI+ and system colours and ignores both LookAndFeel settings, whereas
        /// DevExpress paints the bar through its skins.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            EditorAppearance appearance = properties.Appearance;
            Rectangle bounds = ClientRectangle;
            if (bounds.Width <= 2 || bounds.Height <= 2)
            {
                return;
            }

            if (appearance.BackColor.A > 0)
            {
                using (SolidBrush back = new SolidBrush(appearance.BackColor))
                {
                    g.FillRectangle(back, bounds);
                }
            }

            // The bar runs from the highlight colour to EndColor across the whole width.
            Rectangle inner = Rectangle.Inflate(bounds, -2, -2);
            int max = properties.Maximum;
            int filled = max > 0 ? (int)((long)inner.Width * position / max) : 0;
            if (filled > 0 && inner.Height > 0)
            {
                // The bar always starts at the system highlight colour, while DevExpress also
                // takes a StartColor from the properties.
                Color end = properties.EndColor.IsEmpty ? SystemColors.Highlight : properties.EndColor;
                using (LinearGradientBrush bar = new LinearGradientBrush(inner, SystemColors.Highlight, end, LinearGradientMode.Horizontal))
                {
                    if (properties.ProgressViewStyle == ProgressViewStyle.Solid)
                    {
                        g.FillRectangle(bar, inner.X, inner.Y, filled, inner.Height);
                    }
                    else
                    {
                        int block = Math.Max(4, inner.Height * 2 / 3);
                        for (int x = inner.X; x < inner.X + filled; x += block + 2)
                        {
                            g.FillRectangle(bar, x, inner.Y, Math.Min(block, inner.X + filled - x), inner.Height);
                        }
                    }
                }
            }

            if (properties.BorderStyle == BorderStyles.Simple)
            {
                Color border = appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : appearance.BorderColor;
                using (Pen pen = new Pen(border))
                {
                    g.DrawRectangle(pen, 0, 0, bounds.Width - 1, bounds.Height - 1);
                }
            }
            else
            {
                ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.SunkenOuter);
            }

            if (properties.ShowTitle)
            {
                long percent = max > 0 ? (long)position * 100 / max : 0;
                Color fore = appearance.ForeColor.IsEmpty ? ForeColor : appearance.ForeColor;
                TextRenderer.DrawText(g, percent + "%", Font, bounds, fore,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }
    }

    public class ProgressBarProperties : EditorProperties
    {
        private readonly ProgressBarControl owner;
        private BorderStyles borderStyle;
        private Color endColor;
        private ProgressViewStyle progressViewStyle;
        private bool showTitle;
        private int maximum = 100;

        internal ProgressBarProperties(ProgressBarControl owner)
        {
            this.owner = owner;
        }

        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                owner.OnPropertiesChanged();
            }
        }

        /// <summary>
        /// The colour the bar fades to at its right end.
        /// </summary>
        public Color EndColor
        {
            get { return endColor; }
            set
            {
                endColor = value;
                owner.OnPropertiesChanged();
            }
        }

        public ProgressViewStyle ProgressViewStyle
        {
            get { return progressViewStyle; }
            set
            {
                progressViewStyle = value;
                owner.OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Shows the progress as a percentage in the middle of the bar.
        /// </summary>
        public bool ShowTitle
        {
            get { return showTitle; }
            set
            {
                showTitle = value;
                owner.OnPropertiesChanged();
            }
        }

        public int Maximum
        {
            get { return maximum; }
            set
            {
                maximum = Math.Max(0, value);
                owner.OnPropertiesChanged();
            }
        }
    }
}
