/*
 * Checks two rules of the number box on a shown control: steps that meet the skip region stop on
 * its bounds, and blank text is replaced by Minimum.
 */
using Xunit;

namespace Torvanor.Windows.Forms.Tests
{
    public class AdvanceNumericUpDownTests
    {
        [Fact]
        public void StepsIntoTheSkipRegionLandOnItsBounds()
        {
            AdvanceNumericUpDown number = new AdvanceNumericUpDown();
            number.Maximum = 100;
            number.SkipRegionFrom = 10;
            number.SkipRegionTo = 20;
            using (FormHost.Show(number))
            {
                number.Value = 9;
                // From 9, Up lands on 10, the region's start. The next Up jumps from 10 to 20, and
                // Down from 20 returns to 10.
                number.UpButton();
                Assert.Equal(10m, number.Value);
                number.UpButton();
                Assert.Equal(20m, number.Value);
                number.DownButton();
                Assert.Equal(10m, number.Value);
            }
        }

        [Fact]
        public void BlankTextPutsMinimumBack()
        {
            AdvanceNumericUpDown number = new AdvanceNumericUpDown();
            number.Minimum = 5;
            number.Maximum = 100;
            using (FormHost.Show(number))
            {
                number.Value = 30;
                number.Text = " ";
                // The pump lets the box handle the blank text before Text and Value are read.
                FormHost.Pump(50);
                Assert.Equal("5", number.Text);
                Assert.Equal(5m, number.Value);
            }
        }
    }
}
