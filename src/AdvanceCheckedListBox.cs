using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace Torvanor.Windows.Forms
{
    [DesignTimeVisible(true)]
    public class AdvanceCheckedListBox : CheckedListBox
    {
        private System.Windows.Forms.Timer timer;
        public AdvanceCheckedListBox()
        {
            timer = new Timer();
            timer.Enabled = false;
            timer.Interval = 1;
            timer.Tick += new EventHandler(timer_Tick);
        }

        bool[] _states;
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (_states == null || _states.Length < Items.Count)
            {
                Array.Resize(ref _states, Items.Count);
            }
            _states[ice.Index] = ice.NewValue == CheckState.Checked;
            base.OnItemCheck(ice);
            timer.Enabled = true;
        }

        private List<string> _AlwaysOnItems = new List<string>();
        [Description("设置或获取合并列的集合")]
        [Browsable(true)]
#if !COMPACTFRAMEWORK
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design", typeof(UITypeEditor))]
#endif
        [Localizable(true)]
        [Category("Data")]
        public List<string> AlwaysOnItems
        {
            get { return _AlwaysOnItems; }
            set { _AlwaysOnItems = value; }
        }
        
        void timer_Tick(object sender, EventArgs e)
        {
            timer.Enabled = false;
            for (int i = 0; i < _AlwaysOnItems.Count; i++)
            {
                int index= Items.IndexOf(_AlwaysOnItems[i]);
                if (index >= 0)
                {
                    this.SetItemChecked(index, true);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool CheckedAll
        {
            get
            {
                bool bCheckAll = true;
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (!this.GetItemChecked(i))
                    {
                        bCheckAll = false;
                        break;
                    }
                }
                return bCheckAll;
            }
            set
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    this.SetItemChecked(i, value);
                    this.OnSelectedIndexChanged(new EventArgs());
                    this.OnSelectedValueChanged(new EventArgs());
                }
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool[] ItemsSate
        {
            get
            {
                if (_states == null || _states.Length < Items.Count)
                {
                    _states = new bool[Items.Count];
                    for (int i = 0; i < Items.Count; i++)
                    {
                        _states[i] = this.GetItemChecked(i);
                    }
                }
                return _states;
            }
            set
            {
                _states = value;
                this.UpdateData(true);
            }
        }

        private void UpdateData(bool bUpdate)
        {
            if (_states == null)
            {
                return;
            }
            if (bUpdate)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    if (i >= _states.Length)
                    {
                        return;
                    }
                    SetItemChecked(i, _states[i]);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool this[int index]
        {
            get
            {
                return this.ItemsSate[index];
            }
            set
            {
                this.ItemsSate[index] = value;
                this.SetItemChecked(index, _states[index]);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HexValue
        {
            get
            {
                if (_states == null)
                {
                    _states = new bool[Items.Count];
                }
                return GetMaskHexStringFromItemSate(_states);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (_states == null || _states.Length < Items.Count)
                {
                    _states = new bool[Items.Count];
                }
                bool[] mask = GetHexStringMask(value);
                for (int i = 0; i < Items.Count; i++)
                {
                    // As in GetReadMask, an item beyond RealIndex keeps its own position.
                    int realIndex = i < RealIndex.Length ? RealIndex[i] : i;
                    _states[i] = realIndex < mask.Length && mask[realIndex];
                }
                this.UpdateData(true);
            }
        }

        private int _nMaskBitSize;
        /// <summary>
        /// 最大mask位数，不足前面补零
        /// </summary>
        [DefaultValue(false)]
        [Description("最大mask位数，不足前面补零")]
        [Category("Data")]
        [DisplayName("MaskBitSize")]
        public int MaskBitSize
        {
            get
            {
                if (_nMaskBitSize == 0)
                {
                    _nMaskBitSize = Items.Count;
                }
                return _nMaskBitSize;
            }
            set
            {
                _nMaskBitSize = value;
            }
        }
        /// <summary>
        /// 每个子项对应的mask中的位置
        /// </summary>
        int[] _realIndex;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int[] RealIndex
        {
            get
            {
                if (_realIndex == null)
                {
                    _realIndex = new int[Items.Count];
                    for (int i = 0; i < Items.Count; i++)
                    {
                        _realIndex[i] = i;
                    }
                }
                return _realIndex;
            }
            set {
                _realIndex = value;
                if (_realIndex.Length != Items.Count)
                {
                    MessageBox.Show("RealIndex length must match with Items.Count", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _realIndex = null;
                }
            }
        }

        /// <summary>
        /// 从hexstring 转换为二进制的 mask，按照从低到高
        /// </summary>
        /// <param name="hexstring"></param>
        /// <returns></returns>
        private bool[] GetHexStringMask(string hexstring)
        {
            bool[] result = new bool[hexstring.Length * 4];
            string strFlags = string.Empty;
            for (int i = 0; i < hexstring.Length; i++)
            {
                string strByte = hexstring.Substring(hexstring.Length - i - 1, 1);
                byte btByte = Byte.Parse(strByte, System.Globalization.NumberStyles.HexNumber);
                string strBinary = Convert.ToString(btByte, 2);
                int iInsertCount = 4 - strBinary.Length;
                for (int j = 0; j < iInsertCount; j++)
                {
                    strBinary = "0" + strBinary;
                }
                strFlags = strBinary + strFlags;
            }
            for (int i = 0; i < strFlags.Length; i++)
            {
                result[i] = strFlags[strFlags.Length - i - 1] == '1';
            }
            return result;
        }

        /// <summary>
        /// 从状态转换为4位一组的hexstring，不足前面补零
        /// </summary>
        /// <param name="mask"></param>
        /// <returns></returns>
        private string GetMaskHexString(bool[] mask)
        {
            string result = string.Empty;
            for (int i = 0; i < mask.Length; i += 4)
            {
                int sum = 0;
                for (int j = 0; j < 4; j++)
                {
                    if (i + j >= mask.Length)
                    {
                        break;
                    }
                    if (mask[i + j])
                    {
                        sum += (int)Math.Pow(2, j);
                    }
                }
                result = string.Format("{0:X}", sum) + result;
            }
            return result;
        }

        /// <summary>
        /// 以贴近实际的状态生成的子项集，若参数指定的子项集大于MaskBitSize时，返回传入参数。
        /// </summary>
        /// <param name="states"></param>
        /// <returns></returns>
        private bool[] GetReadMask(bool[] states)
        {
            bool[] mask = new bool[MaskBitSize];
            int realIndex = 0;
            if (MaskBitSize < Items.Count)
            {
                return states;
            }
            for (int i = 0; i < Items.Count; i++)
            {
                realIndex = i;
                if (i < this.RealIndex.Length)
                {
                    realIndex = RealIndex[i];
                }
                if (realIndex >= mask.Length || i >= states.Length)
                {
                    break;
                }
                mask[realIndex] = states[i];
            }
            return mask;
        }

        private string GetMaskHexStringFromItemSate(bool[] states)
        {
            bool[] mask = GetReadMask(states);
            return GetMaskHexString(mask);
        }


    }
}
