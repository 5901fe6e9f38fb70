using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace Torvanor.Windows.Forms
{
    [DesignTimeVisible(true)]
    public class AdvanceNumericUpDown : NumericUpDown
    {
        private decimal _PrevValue { get; set; }
        private int _SkipRegionFrom = 0;
        [Category("Behavior")]
        [DefaultValue(false)]
        [DisplayName("SkipRegionFrom")]
        [Description("要跳过区间的开头")]
        public int SkipRegionFrom
        {
            get { return _SkipRegionFrom; }
            set { _SkipRegionFrom = value; }
        }

        private int _SkipRegionTo = 0;
        [Category("Behavior")]
        [DefaultValue(false)]
        [DisplayName("SkipRegionTo")]
        [Description("要跳过区间的结尾")]
        public int SkipRegionTo
        {
            get { return _SkipRegionTo; }
            set { _SkipRegionTo = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (Text.Trim().Length == 0)
            {
                Text = Minimum.ToString();
            }
            base.OnTextChanged(e);
        }

        protected override void OnValueChanged(EventArgs e)
        {
            // Values strictly between the bounds are forbidden, but the bounds themselves are
            // allowed. With From 10 and To 20, stepping up from 10 to 11 jumps to 20, and stepping
            // down from 20 to 19 jumps to 10.
            if (Value > _SkipRegionFrom && Value < _SkipRegionTo)
            {
                if (Value > _PrevValue)
                {
                    Value = _SkipRegionTo;
                }
                else if (Value < _PrevValue)
                {
                    Value = _SkipRegionFrom;
                }
            }
            // Recorded so the next change can tell whether the value moved up or down.
            _PrevValue = Value;
            base.OnValueChanged(e);
        }
    }
}
