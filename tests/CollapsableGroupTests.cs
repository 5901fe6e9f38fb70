/*
 * Tests the collapsible group by clicking and drawing its caption bar, which the helpers take to
 * be the group's first child. Click calls the protected OnMouseDown through reflection, and Draw
 * renders a control to a bitmap. AssertCaptionPainted compares the bar against text drawn by hand.
 * The last test checks designer attributes and colour serialization through TypeDescriptor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Torvanor.Windows.Forms.Tests
{
    public class CollapsableGroupTests
    {
        // The caption bar is the group's first child control.
        private static Control CaptionBar(CollapsableGroup group)
        {
            return group.Controls[0];
        }

        // Raises the caption bar's MouseDown as a click at (x, y) would.
        private static void Click(CollapsableGroup group, int x, int y)
        {
            // MethodInfo.Invoke on the base Control.OnMouseDown still dispatches to any override
            // on the bar's type, so the bar's own handling runs as it would for a real click.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(CaptionBar(group), new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        private static Bitmap Draw(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        // The caption area as the job places it: the text at (18, 4), its shadow one pixel lower-right.
        private static void AssertCaptionPainted(CollapsableGroup group, bool shadow)
        {
            Control bar = CaptionBar(group);
            using (Bitmap painted = Draw(bar))
            using (Bitmap expected = new Bitmap(bar.Width, bar.Height))
            using (Graphics g = Graphics.FromImage(expected))
            {
                // The expected image uses the bar's background, font and text hint, with the
                // shadow drawn first so the caption covers it.
                g.Clear(group.CaptionBarBackColor);
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                if (shadow)
                {
                    g.DrawString(group.Caption, group.Font, new SolidBrush(group.CaptionShadowColor), 19, 5);
                }
                g.DrawString(group.Caption, group.Font, new SolidBrush(group.CaptionColor), 18, 4);
                // Columns 0 to 17 are skipped, so the button area left of the text is not
                // compared; every other pixel must match exactly.
                for (int x = 18; x < bar.Width; x++)
                {
                    for (int y = 0; y < bar.Height; y++)
                    {
                        Assert.Equal(expected.GetPixel(x, y), painted.GetPixel(x, y));
                    }
                }
            }
        }

        [Fact]
        public void ButtonClickCollapsesAndExpands()
        {
            CollapsableGroup group = new CollapsableGroup();
            group.Size = new Size(200, 120);
            using (FormHost.Show(group))
            {
                Click(group, 8, 8);
                Assert.True(group.IsCollapsed);
                // A click at (8, 8) toggles the group. Collapsed, it keeps its width and is 21
                // pixels high.
                Assert.Equal(new Size(200, 21), group.Size);

                Click(group, 8, 8);
                Assert.False(group.IsCollapsed);
                // Expanding restores the height the group had before collapsing.
                Assert.Equal(new Size(200, 120), group.Size);
            }
        }

        [Fact]
        public void ClicksBesideTheButtonAndResizesWhileCollapsedKeepTheExpandedSize()
        {
            CollapsableGroup group = new CollapsableGroup();
            group.Size = new Size(200, 120);
            using (FormHost.Show(group))
            {
                // The points (16, 8) and (8, 16) fall outside the button's hit area, so neither
                // click changes the size.
                Click(group, 16, 8);
                Assert.Equal(new Size(200, 120), group.Size);
                Click(group, 8, 16);
                Assert.Equal(new Size(200, 120), group.Size);

                group.IsCollapsed = true;
                group.Size = new Size(250, 40);
                group.IsCollapsed = false;
                // The size set while collapsed is discarded: expanding restores the 200 by 120
                // kept when the group collapsed.
                Assert.Equal(new Size(200, 120), group.Size);
            }
        }

        [Fact]
        public void PaintsCaptionShadowBarAndBorderInTheirColours()
        {
            CollapsableGroup group = new CollapsableGroup();
            group.Size = new Size(200, 120);
            group.Caption = "Settings";
            group.CaptionColor = Color.Yellow;
            group.CaptionShadowColor = Color.Red;
            group.CaptionBarBackColor = Color.Navy;
            group.ControlBorderColor = Color.Lime;
            using (FormHost.Show(group))
            {
                AssertCaptionPainted(group, false);
                using (Bitmap bar = Draw(CaptionBar(group)))
                {
                    // Expanded, the glyph leaves (10, 10) white but marks (10, 6).
                    Assert.Equal(Color.White.ToArgb(), bar.GetPixel(10, 10).ToArgb());
                    Assert.NotEqual(Color.White.ToArgb(), bar.GetPixel(10, 6).ToArgb());
                }

                group.HasShadow = true;
                AssertCaptionPainted(group, true);
                group.IsCollapsed = true;
                using (Bitmap bar = Draw(CaptionBar(group)))
                {
                    // Collapsed, (10, 6) is white, so the glyph differs between the two states.
                    Assert.Equal(Color.White.ToArgb(), bar.GetPixel(10, 6).ToArgb());
                }

                group.IsCollapsed = false;
                using (Bitmap frame = Draw(group))
                {
                    // The bottom row and the left column are drawn in ControlBorderColor.
                    Assert.Equal(Color.Lime.ToArgb(), frame.GetPixel(100, 119).ToArgb());
                    Assert.Equal(Color.Lime.ToArgb(), frame.GetPixel(0, 60).ToArgb());
                }
            }
        }

        [Fact]
        public void ControlsAreDesignTimeVisibleAndColoursSerializeOnlyWhenChanged()
        {
            foreach (Control control in new Control[] { new AdvanceCheckedListBox(), new AdvanceNumericUpDown(), new CollapsableGroup() })
            {
                // All three controls must carry DesignTimeVisible(true) so the designer shows
                // them.
                Assert.True(((DesignTimeVisibleAttribute)TypeDescriptor.GetAttributes(control)[typeof(DesignTimeVisibleAttribute)]).Visible);
            }

            CollapsableGroup group = new CollapsableGroup();
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(group);
            foreach (string name in new[] { "CaptionColor", "CaptionShadowColor", "ControlBorderColor" })
            {
                PropertyDescriptor property = properties[name];
                object initial = property.GetValue(group);
                // Each colour serializes only when changed: not at its initial value, yes after a
                // change, and not again once ResetValue has restored the initial value.
                Assert.False(property.ShouldSerializeValue(group));
                property.SetValue(group, Color.Orange);
                Assert.True(property.ShouldSerializeValue(group));
                property.ResetValue(group);
                Assert.Equal(initial, property.GetValue(group));
                Assert.False(property.ShouldSerializeValue(group));
            }
        }
    }
}
