/*
 * Builds one window that shows the three controls working together, then hands it to the message
 * loop. The checked list and the number box are set up first. They go into the group with the
 * label, the group goes into the form, and Application.Run blocks until that form is closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torvanor.Windows.Forms.Example
{
    /// <summary>
    /// The library's start: one form of a host program that holds the three controls.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            AdvanceCheckedListBox list = new AdvanceCheckedListBox();
            list.Items.AddRange(new object[] { "Read", "Write", "Execute", "Delete" });
            // Item 0 is both listed as always on and checked, so it starts in the state the list
            // keeps it in.
            list.AlwaysOnItems.Add("Read");
            list.SetItemChecked(0, true);
            list.CheckOnClick = true;
            list.Location = new Point(8, 30);
            list.Size = new Size(130, 80);

            Label hexLabel = new Label();
            hexLabel.Location = new Point(150, 30);
            hexLabel.AutoSize = true;
            hexLabel.Text = "HexValue: " + list.HexValue;
            list.ItemCheck += (sender, e) => hexLabel.Text = "HexValue: " + list.HexValue;

            AdvanceNumericUpDown number = new AdvanceNumericUpDown();
            number.Maximum = 100;
            // Per the tests, Up and Down steps that reach 10 to 20 stop on 10 or 20.
            number.SkipRegionFrom = 10;
            number.SkipRegionTo = 20;
            number.Location = new Point(8, 120);

            CollapsableGroup group = new CollapsableGroup();
            group.Caption = "Permissions";
            group.HasShadow = true;
            group.Location = new Point(12, 12);
            group.Size = new Size(280, 155);
            group.Controls.AddRange(new Control[] { list, hexLabel, number });

            Form form = new Form();
            form.Text = "Torvanor.Windows.Forms example";
            form.ClientSize = new Size(304, 180);
            form.Controls.Add(group);
            Application.Run(form);
        }
    }
}
