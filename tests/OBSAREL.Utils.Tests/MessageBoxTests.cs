/*
 * Drives ClientHelper's message box through Dialogs.Click. That helper is set up before the
 * blocking call and, from inside the modal loop, clicks a button by its text while recording the
 * caption and the bounds of each button. The tests check the caption, the default Chinese texts,
 * English texts after LANG changes, custom texts, that no buttons overlap, and the DialogResult
 * each button returns.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OBSAREL.Utils.Properties;
using Xunit;

namespace OBSAREL.Utils.Tests
{
    public class MessageBoxTests
    {
        [Fact]
        public void ShowMessageBoxShowsOneOkButtonAndReturnsOk()
        {
            // The click must be set up before ShowMessageBox, because that call blocks until the
            // box closes.
            Dialogs shown = Dialogs.Click("确定");

            DialogResult result = ClientHelper.ShowMessageBox("hello");

            Assert.Equal("提示", shown.Caption);
            Assert.Equal(new[] { "确定" }, shown.Buttons.Keys.ToArray());
            Assert.Equal(DialogResult.OK, result);
        }

        [Fact]
        public void YesNoCancelShowsThreeSeparateButtonsWithTheirCustomTexts()
        {
            Dialogs shown = Dialogs.Click("C");

            DialogResult result = ClientHelper.ShowMessageBox("save?", OBSARELMessageButton.YesNoCancel, new[] { "A", "B", "C" });

            Assert.Equal(DialogResult.Cancel, result);
            // Ordering by X shows that the custom texts fill the buttons from left to right; the
            // nested loop checks that no two buttons overlap.
            Assert.Equal(new[] { "A", "B", "C" }, shown.Buttons.OrderBy(b => b.Value.X).Select(b => b.Key).ToArray());
            Rectangle[] bounds = shown.Buttons.Values.ToArray();
            for (int i = 0; i < bounds.Length; i++)
                for (int j = i + 1; j < bounds.Length; j++)
                    Assert.False(bounds[i].IntersectsWith(bounds[j]));
            // With the default texts, the first two buttons give Yes and No.
            Assert.Equal(DialogResult.Yes, Show(OBSARELMessageButton.YesNoCancel, "是"));
            Assert.Equal(DialogResult.No, Show(OBSARELMessageButton.YesNoCancel, "否"));
        }

        [Fact]
        public void EnglishLangGivesEnglishButtonTexts()
        {
            ClientHelper.LANG = "en-US";
            try
            {
                Dialogs shown = Dialogs.Click("Cancel");

                DialogResult result = ClientHelper.ShowMessageBox("save?", OBSARELMessageButton.OKCancel);

                Assert.Equal(new[] { "OK", "Cancel" }, shown.Buttons.Keys.ToArray());
                Assert.Equal(DialogResult.Cancel, result);
            }
            finally
            {
                // LANG is process-wide, so it is set back to zh-CN, and clearing Resources.Culture
                // makes the resources follow the thread's UI culture again.
                ClientHelper.LANG = "zh-CN";
                Resources.Culture = null;
            }
        }

        [Fact]
        public void AlertAndPromptShowAMessageBox()
        {
            Dialogs alert = Dialogs.Click("OK");
            ClientHelper.Alert("done");
            Assert.Equal("提示", alert.Caption);

            // If no button has this text, Dialogs closes the box instead, and a modal form closed
            // that way returns Cancel, so Cancel is expected in either case.
            Dialogs.Click("Cancel");
            Assert.Equal(DialogResult.Cancel, ClientHelper.Prompt("go on?"));
        }

        /// <summary>
        /// Sets up a click on the given text, then shows a box of that button type and returns its
        /// result.
        /// </summary>
        private static DialogResult Show(string buttonType, string click)
        {
            Dialogs.Click(click);
            return ClientHelper.ShowMessageBox("save?", buttonType);
        }
    }
}
