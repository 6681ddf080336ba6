/*
 * A right-aligned TextBox that edits a decimal: key presses are filtered to digits, signs and
 * separators, and validation parses the text and rounds it into the stored value. The Value setter
 * rounds, writes the text back and raises ValueChanged. Rounding uses MathFunctions.Round with
 * GetDecimalPlaces. While designing, or between BeginInit and EndInit, two places are used and the
 * setter raises no event.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SyvaBex.Common.UI.Components
{
    public class SmartNumericUpdownControl : TextBox, ISupportInitialize
    {
        private decimal value = 0;
        private decimal maximum = 100;
        private decimal minimum = 0;
        private EventHandler valueChanged;
        private int decimalPlaces = -1;

        bool isInitializing=false;


        /// <summary>
        /// Returns 2 during design or initialization, whatever SetDecimalPlaces was given.
        /// Otherwise the unset marker -1 is replaced by 2 on first use.
        /// </summary>
        private int GetDecimalPlaces()
        {
            if (DesignMode || isInitializing)
                return 2;

            if (decimalPlaces == -1)
                decimalPlaces = 2;

            return decimalPlaces;
        }

        /// <summary>
        /// The value goes straight to Math.Round, which accepts 0 to 28 places. Setting -1 falls
        /// back to 2 on the next rounding.
        /// </summary>
        public void SetDecimalPlaces(int dp)
        {
            decimalPlaces = dp;
        }       

        public SmartNumericUpdownControl()
        {
            base.TextAlign = HorizontalAlignment.Right;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            ProcessEnter();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (mevent.Button == MouseButtons.Left)
                ProcessEnter();
        }

        /// <summary>
        /// Runs on focus and on left mouse up, so a click in an already focused box selects the
        /// whole text again.
        /// </summary>
        private void ProcessEnter()
        {
            string txt = base.Text;
            Select(0, txt.Length);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            decimal dec;
            if (decimal.TryParse(base.Text, out dec))
            {
                // Compared with the parsed number, not the rounded one: with two places and a
                // stored 1.23, typing 1.234 counts as a change and raises ValueChanged while the
                // value stays 1.23. Unparsable text leaves the value alone, and the text is never
                // rewritten to the rounded number here.
                bool changed = dec != this.value;
                this.value = Utils.AdjustDecimal(SyvaBex.Common.Business.MathFunctions.Round(dec, GetDecimalPlaces()));
                if(changed)
                    OnValueChanged(new EventArgs());
            }
            base.OnValidating(e);
        }


        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
        }

        /// <summary>
        /// Backspace and '.' reach base.OnKeyPress and its KeyPress handlers. Digits, '-' and ','
        /// skip it but are still typed because Handled stays false. Anything else is swallowed.
        /// Sign placement isn't checked, so OnValidating relies on TryParse.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if ((e.KeyChar == 8) || (e.KeyChar == '.'))
            {
                base.OnKeyPress(e);
            }
            else
            {
                if (((e.KeyChar < '0') || (e.KeyChar > '9')) && (e.KeyChar != '-' && e.KeyChar != '.' && e.KeyChar != ','))
                {
                    e.Handled = true;
                }
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public decimal Minimum
        {
            get
            {
                return this.minimum;
            }
            set
            {
                this.minimum = value;
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public decimal Maximum
        {
            get
            {
                return this.maximum;
            }
            set
            {
                this.maximum = value;
            }
        }
        
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public decimal Value
        {
            get
            {
                return this.value;
            }
            set
            {

                // With default rounding, 2.345 at two places becomes 2.34 (to even); with
                // MathFunctions.UseExcelRound set it becomes 2.35. The event fires on every set,
                // even when the value is unchanged.
                this.value = Utils.AdjustDecimal(SyvaBex.Common.Business.MathFunctions.Round(value, GetDecimalPlaces()));

                base.Text = this.value.ToString();
                if(!DesignMode && !isInitializing)
                        OnValueChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Returns the text as typed, unrounded, and 0 when it doesn't parse. The stored value is
        /// not updated.
        /// </summary>
        public decimal GetValueNow()
        {
            try
            {
                decimal parsed = 0;
                // Parses the current text with the current culture, as OnValidating and the Value
                // setter do; unparsable text gives 0.
                if (decimal.TryParse(this.Text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out parsed))
                    return parsed;
            }
            catch
            { 
            }

            return 0;
        }

        /// <summary>
        /// Handlers are stored in valueChanged; add and remove are locked on the instance.
        /// </summary>
        public event EventHandler ValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                valueChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                valueChanged -= value;
            }
        }

        /// <summary>
        /// Handler exceptions are swallowed, and a throwing handler stops the handlers subscribed
        /// after it.
        /// </summary>
        protected virtual void OnValueChanged(EventArgs e)
        {
            try
            {
                if (valueChanged != null)
                {
                    valueChanged(this, e);
                }
            }
            catch
            { 
            }
        }

        #region ISupportInitialize Members

        public void BeginInit()
        {
            isInitializing = true;
        }

        public void EndInit()
        {
            isInitializing = false;
        }

        #endregion

    }

}
