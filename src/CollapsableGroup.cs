using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Torvanor.Windows.Forms
{

    [DesignTimeVisible(true)]
    public class CollapsableGroup : UserControl
    {
        private Container components = null;

        private string m_strControlCaption = "CollapsableGroup";
        private Color m_clrCaptionColor = Color.White;
        private Color m_clrCaptionShadowColor = Color.Black;
        private Color m_clrCaptionBarBackColor = SystemColors.ControlDarkDark;
        private Color m_clrControlBorderColor = SystemColors.ControlDarkDark;
        private bool m_boolIsCollapsed = false;
        private bool m_boolHasShadow = false;
        private Rectangle m_rctControlBtn;
        private Size m_szInitArea;
        private Size m_szResizeToSize;
        protected PictureBox picCaptionbar;

        public CollapsableGroup()
        {

            InitializeComponent();
            // Captured after InitializeComponent, so the first remembered expanded size is the
            // designer size (158 x 88) until a resize replaces it.
            m_szInitArea = this.Size;
            // Toggle button square in caption bar coordinates; the mouse hit test and the drawn
            // glyph both rely on this 12 x 12 area at (4, 4).
            m_rctControlBtn = new Rectangle(new Point(4, 4), new Size(12, 12));
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// 設計工具支援所需的方法 - 請勿使用程式編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent() 
        {
            this.picCaptionbar = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picCaptionbar)).BeginInit();
            this.SuspendLayout();
            // 
            // picCaptionbar
            // 
            this.picCaptionbar.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.picCaptionbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.picCaptionbar.Location = new System.Drawing.Point(0, 0);
            this.picCaptionbar.Name = "picCaptionbar";
            this.picCaptionbar.Size = new System.Drawing.Size(158, 21);
            this.picCaptionbar.TabIndex = 0;
            this.picCaptionbar.TabStop = false;
            this.picCaptionbar.Tag = "Caption Bar";
            this.picCaptionbar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picCaptionbar_MouseDown);
            this.picCaptionbar.Paint += new System.Windows.Forms.PaintEventHandler(this.picCaptionbar_Paint);
            // 
            // CollapsableGroup
            // 
            this.Controls.Add(this.picCaptionbar);
            this.Name = "CollapsableGroup";
            this.Size = new System.Drawing.Size(158, 88);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CollapsableGroup_Paint);
            this.Resize += new System.EventHandler(this.CollapsableGroup_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picCaptionbar)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void CollapsableGroup_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            using (Pen pen = new Pen(this.ControlBorderColor))
            {
                // The frame starts at y = 20, just under the 21-pixel caption bar. With Height 88
                // it spans 67 pixels, so its bottom edge lands on row 87.
                g.DrawRectangle(pen, 0, 20, this.Width - 1, this.Height - 21); 
            }
        }

        private void CollapsableGroup_Resize(object sender, EventArgs e)
        {
            // The frame depends on Width and Height, so the whole control is repainted, not only
            // the newly exposed area.
            this.Refresh(); 
            // Collapsing shrinks the control and raises Resize; skipping the capture while
            // collapsed keeps the expanded size for restoring.
            if (!IsCollapsed)
            { m_szInitArea = this.Size; }
        }

        [Category("Behavior"), DefaultValue(false)]
        public bool IsCollapsed
        {
            get
            {
                return m_boolIsCollapsed;
            }
            set
            {
                // Must be set before resizing so the Resize handler already sees the collapsed
                // state.
                m_boolIsCollapsed = value;
                setControlState();
            }
        }

        private void setControlState()
        {
            if (IsCollapsed)
            {
                // Collapsed height equals the caption bar height, leaving only the bar visible.
                this.Size = new Size(m_szInitArea.Width, picCaptionbar.Height);
            } 
            else if (!IsCollapsed)
            {
                this.Size = new Size(m_szInitArea.Width, m_szInitArea.Height);
            }
        }

        private void picCaptionbar_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle ShadowRect =new Rectangle( m_rctControlBtn.X+1 ,
                                                 m_rctControlBtn.Y +1,
                                                 m_rctControlBtn.Width,
                                                 m_rctControlBtn.Height);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            if (HasShadow)
            {
                // Drawn first and one pixel lower-right, so the caption text covers it and the
                // offset reads as a shadow.
                using (Brush ShadowBrush = new System.Drawing.SolidBrush(CaptionShadowColor))
                {
                    g.DrawString(Caption, this.Font, ShadowBrush, 19, 5);
                }
            }
            using (Brush CaptionBrush = new System.Drawing.SolidBrush(CaptionColor))
            {
                g.DrawString(Caption, this.Font, CaptionBrush, 18, 4);
            }
            
            using (Pen ForePen = new Pen(Color.White, 3), ShadowPen = new Pen(Color.Black, 3))
            {
                if (!IsCollapsed)
                {
                    // The expanded state shows a minus sign. Each stroke is first drawn one pixel
                    // offset in black as a shadow.
                    g.DrawLine(ShadowPen, 6, 11, 16, 11);
                    g.DrawLine(ForePen, 5, 10, 15, 10); 
                    g.DrawRectangle(Pens.Black, ShadowRect);
                    g.DrawRectangle(Pens.White, m_rctControlBtn);
                    
                }
                else if (IsCollapsed)
                {
                    // The collapsed state adds a vertical stroke to make a plus sign.
                    g.DrawLine(ShadowPen, 6, 11, 16, 11);
                    g.DrawLine(ShadowPen, 11, 6, 11, 16);
                    g.DrawLine(ForePen, 5, 10, 15, 10);
                    g.DrawLine(ForePen, 10, 5, 10, 15);
                    g.DrawRectangle(Pens.Black, ShadowRect);
                    g.DrawRectangle(Pens.White, m_rctControlBtn);
                }
            }
        }

        [Category("Appearance"), DefaultValue("CollapsableGroup")]
        [Localizable(true), Bindable(true)]
        public string Caption
        {
            get 
            {
                return m_strControlCaption;
            }
            set 
            {
                m_strControlCaption = value;
                this.picCaptionbar.Invalidate();
            }
        }

        [Category("Behavior")]
        [DefaultValue(false)]  
        public bool HasShadow
        {
            get
            {
                return m_boolHasShadow;
            }
            set
            {
                m_boolHasShadow = value;
                this.picCaptionbar.Invalidate();
            }
        }

        [Category("Appearance")]
        public Color CaptionColor
        {
            get
            {
                return m_clrCaptionColor;
            }
            set
            {
                m_clrCaptionColor = value;
                this.picCaptionbar.Invalidate();
            }
        }
        private void ResetCaptionColor()
        {
            this.CaptionColor = Color.White;
        }
        /// <summary>
        /// Designer convention: the color goes into generated code only when it differs from white,
        /// and Reset restores that default.
        /// </summary>
        private bool ShouldSerializeCaptionColor()
        {
            return (this.CaptionColor != Color.White);
        }

        [Category("Appearance")]
        public Color CaptionShadowColor
        {
            get
            {
                return m_clrCaptionShadowColor;
            }
            set
            {
                m_clrCaptionShadowColor = value;
                this.picCaptionbar.Invalidate();
            }
        }
        private void ResetCaptionShadowColor()
        {
            this.CaptionShadowColor = Color.Black;
        }
        private bool ShouldSerializeCaptionShadowColor()
        {
            return (this.CaptionShadowColor != Color.Black);
        }

        [Category("Appearance")]
        public Color CaptionBarBackColor
        {
            get
            {
                return m_clrCaptionBarBackColor;
            }
            set
            {
                m_clrCaptionBarBackColor = value;
                // The caption bar background is the PictureBox's own BackColor, so the value is
                // applied to it directly.
                this.picCaptionbar.BackColor = value;
                this.picCaptionbar.Invalidate();
            }
        }

        [Category("Appearance")]
        public Color ControlBorderColor
        {
            get
            {
                return m_clrControlBorderColor;
            }
            set
            {
                m_clrControlBorderColor = value;
                // The border is painted by this control, not the caption bar, so this control is
                // invalidated.
                this.Invalidate();
            }
        }
        public void ResetControlBorderColor()
        {
            this.ControlBorderColor = SystemColors.ControlDarkDark;
        }
        public bool ShouldSerializeControlBorderColor()
        {
            return (this.ControlBorderColor != SystemColors.ControlDarkDark);
        }



        // 觸發 IsCollapsed 屬性改變
        private void picCaptionbar_MouseDown(object sender, MouseEventArgs e)
        {
            // Only clicks inside the button square toggle; the rest of the caption bar ignores the
            // mouse.
            if (m_rctControlBtn.Contains(e.X, e.Y))
            {
                this.IsCollapsed = !this.IsCollapsed;
            }
        }

        [Category("Layout")]
        public Size ExpandToSize
        {
            get
            {
                return m_szResizeToSize;
            }
            set
            {
                this.m_szResizeToSize = value;
            }
        }
    }
}
