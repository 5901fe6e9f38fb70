using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// WinForms under Mono wants one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torvanor.Windows.Forms.Tests
{
    /// <summary>
    /// Holds controls on a shown form, as a program does, and runs its message loop.
    /// </summary>
    internal static class FormHost
    {
        public static Form Show(params Control[] controls)
        {
            Form form = new Form();
            form.Controls.AddRange(controls);
            form.Show();
            Pump(50);
            return form;
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }
    }
}
