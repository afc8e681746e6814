/*
 * Button subclass that never draws the keyboard focus rectangle.
 */
using System.Windows.Forms;


namespace OBSAREL.Utils
{
    public class ButtonEx : Button
    {
        protected override bool ShowFocusCues
        {
            get { return false; }
        }
    }

}
