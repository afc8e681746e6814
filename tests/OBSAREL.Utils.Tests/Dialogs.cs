using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OBSAREL.Utils.Tests
{
    /// <summary>
    /// Answers the next dialog that opens on this thread, as a user would, from a timer that
    /// ticks inside its modal loop.
    /// </summary>
    public class Dialogs
    {
        public string Caption;
        public Dictionary<string, Rectangle> Buttons = new Dictionary<string, Rectangle>();

        /// <summary>Clicks the button with this text, after noting the caption and the buttons.</summary>
        public static Dialogs Click(string buttonText)
        {
            Dialogs shown = new Dialogs();
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                if (box == null)
                    return;
                timer.Dispose();
                shown.Caption = box.Text;
                List<Button> buttons = box.Controls.OfType<Button>().ToList();
                foreach (Button b in buttons)
                    shown.Buttons[b.Text] = b.Bounds;
                Button wanted = buttons.FirstOrDefault(b => b.Text == buttonText);
                if (wanted != null)
                    wanted.PerformClick();
                else
                    box.Close();
            };
            timer.Start();
            return shown;
        }
    }
}
