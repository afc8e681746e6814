using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace OBSAREL.Utils.Tests
{
    public class MessageBoxTests
    {
        [Fact]
        public void ShowMessageBoxShowsOneOkButtonAndReturnsOk()
        {
            Dialogs shown = Dialogs.Click("确定");

            DialogResult result = ClientHelper.ShowMessageBox("hello");

            Assert.Equal("提示", shown.Caption);
            Assert.Equal(new[] { "确定" }, shown.Buttons.Keys.ToArray());
            Assert.Equal(DialogResult.OK, result);
        }
    }
}
