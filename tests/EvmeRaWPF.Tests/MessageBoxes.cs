/*
 * Answers a WinForms message box from a background task, as a user would.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvmeRaWPF.Tests
{
    internal static class MessageBoxes
    {
        /// <summary>Answers the next message box that opens (within 10 seconds) as a user would.</summary>
        public static void AnswerNext(DialogResult answer) => Task.Run(async () =>
        {
            // Polls 100 times at 100 ms intervals, about 10 seconds. If no form opens by then, the
            // task ends without answering.
            for (int i = 0; i < 100; i++)
            {
                await Task.Delay(100);
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault();
                if (box != null)
                {
                    // Setting DialogResult on the box's own thread closes the modal box with that
                    // answer.
                    box.BeginInvoke((Action)(() => box.DialogResult = answer));
                    return;
                }
            }
        });
    }
}
