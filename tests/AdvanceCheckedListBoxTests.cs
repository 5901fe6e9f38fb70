/*
 * Drives the checked list inside a shown form and reads its states back through GetItemChecked.
 * Each test builds items named item0, item1 and so on with NewList and sets state through one of
 * the list's properties. It then compares the per-item checks against an expected array using
 * Checks.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Torvanor.Windows.Forms.Tests
{
    public class AdvanceCheckedListBoxTests
    {
        private static AdvanceCheckedListBox NewList(int count)
        {
            AdvanceCheckedListBox list = new AdvanceCheckedListBox();
            for (int i = 0; i < count; i++)
            {
                list.Items.Add("item" + i);
            }
            return list;
        }

        /// <summary>
        /// Reads every check in item order, so index i of the array is item i.
        /// </summary>
        private static bool[] Checks(AdvanceCheckedListBox list)
        {
            return Enumerable.Range(0, list.Items.Count).Select(list.GetItemChecked).ToArray();
        }

        [Fact]
        public void AlwaysOnItemIsCheckedAgainAndOthersKeepTheirState()
        {
            // Only item1 is always on: after both checks are cleared and the loop is pumped, item1
            // reads checked again while item0 stays cleared.
            AdvanceCheckedListBox list = NewList(3);
            list.AlwaysOnItems.Add("item1");
            using (FormHost.Show(list))
            {
                list.SetItemChecked(0, true);
                list.SetItemChecked(1, true);
                FormHost.Pump(100);
                list.SetItemChecked(1, false);
                list.SetItemChecked(0, false);
                FormHost.Pump(200);
                Assert.Equal(new[] { false, true, false }, Checks(list));
            }
        }

        [Fact]
        public void CheckedAllChecksEveryItemAndRaisesTheSelectionEvents()
        {
            AdvanceCheckedListBox list = NewList(3);
            int indexChanged = 0;
            int valueChanged = 0;
            list.SelectedIndexChanged += (sender, e) => indexChanged++;
            list.SelectedValueChanged += (sender, e) => valueChanged++;
            using (FormHost.Show(list))
            {
                list.CheckedAll = true;
                Assert.Equal(new[] { true, true, true }, Checks(list));
                Assert.True(list.CheckedAll);
                Assert.True(indexChanged > 0 && valueChanged > 0);

                list.SetItemChecked(1, false);
                // CheckedAll is read from the current checks, so clearing one item turns it false.
                Assert.False(list.CheckedAll);
                list.CheckedAll = false;
                Assert.Equal(new[] { false, false, false }, Checks(list));
            }
        }

        [Fact]
        public void ItemsSateAndIndexerReadAndApplyTheChecks()
        {
            AdvanceCheckedListBox list = NewList(3);
            using (FormHost.Show(list))
            {
                list.ItemsSate = new[] { true, false, true };
                Assert.Equal(new[] { true, false, true }, Checks(list));

                list.SetItemChecked(1, true);
                Assert.Equal(new[] { true, true, true }, list.ItemsSate);

                list[2] = false;
                Assert.False(list.GetItemChecked(2));
                Assert.False(list[2]);
                Assert.True(list[0]);

                // Items added, checked or not, after the states were first kept.
                list.Items.Add("item3", true);
                list.Items.Add("item4");
                Assert.True(list[3]);
                list[4] = true;
                Assert.True(list.GetItemChecked(4));
            }
        }

        [Fact]
        public void HexValueReadsAndSetsOneBitPerItem()
        {
            AdvanceCheckedListBox list = NewList(5);
            using (FormHost.Show(list))
            {
                list.SetItemChecked(1, true);
                list.SetItemChecked(4, true);
                // Items 1 and 4 set bits 1 and 4: 2 + 16 = 18, written 12 in hex.
                Assert.Equal("12", list.HexValue);

                // Hex A is binary 1010, which is bits 1 and 3, so items 1 and 3 are checked and
                // the rest cleared.
                list.HexValue = "A";
                Assert.Equal(new[] { false, true, false, true, false }, Checks(list));
                list.HexValue = "";
                Assert.Equal(new[] { false, true, false, true, false }, Checks(list));

                // An item added after the first set gets its own bit.
                list.Items.Add("item5");
                // Hex 21 is 33, which is bits 0 and 5, so item0 and the new item5 are checked.
                list.HexValue = "21";
                Assert.Equal(new[] { true, false, false, false, false, true }, Checks(list));
            }
        }

        [Fact]
        public void HexValueFollowsRealIndexAndMaskBitSize()
        {
            AdvanceCheckedListBox list = NewList(3);
            list.RealIndex = new[] { 4, 0, 9 };
            list.MaskBitSize = 12;
            using (FormHost.Show(list))
            {
                list.SetItemChecked(0, true);
                list.SetItemChecked(2, true);
                // Each item sets the bit its RealIndex gives. Items 0 and 2 map to bits 4 and 9,
                // so 16 + 512 = 528 = 0x210, written as three digits for a 12-bit mask.
                Assert.Equal("210", list.HexValue);
                list.SetItemChecked(2, false);
                // Only bit 4 is left, 0x10, padded to three digits as 010.
                Assert.Equal("010", list.HexValue);

                list.HexValue = "001";
                // Bit 0 belongs to item 1, whose real index is 0.
                Assert.Equal(new[] { false, true, false }, Checks(list));
            }
        }

        [Fact]
        public void RealIndexOfTheWrongLengthShowsTheErrorAndFallsBack()
        {
            AdvanceCheckedListBox list = NewList(3);
            using (Form form = FormHost.Show(list))
            {
                // The error box is modal: a timer started before it finds it, reads it and closes it.
                string shown = null;
                Timer closer = new Timer();
                closer.Interval = 50;
                // Windows Forms timers tick on the UI message loop, which the modal box keeps
                // pumping, so this handler runs while the RealIndex setter is blocked.
                closer.Tick += (sender, e) =>
                {
                    // Any open form other than the host is taken to be the box.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                    if (box != null)
                    {
                        closer.Stop();
                        // Reads the message from a non-public msgbox_text field on the box's type,
                        // so this depends on how the runtime's message box stores its text.
                        shown = box.Text + ": " + box.GetType()
                            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)
                            .GetValue(box);
                        box.Close();
                    }
                };
                closer.Start();
                list.RealIndex = new[] { 2, 0 };
                closer.Dispose();

                Assert.Equal("Error: RealIndex length must match with Items.Count", shown);
                // After the error the mapping is the identity, so item 2 sets bit 2 and HexValue
                // is 4, with no padding.
                Assert.Equal(new[] { 0, 1, 2 }, list.RealIndex);
                list.SetItemChecked(2, true);
                Assert.Equal("4", list.HexValue);
            }
        }
    }
}
