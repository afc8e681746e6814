using System;
using Xunit;

namespace OBSAREL.Utils.Tests
{
    public class ClientHelperTests
    {
        [Fact]
        public void GetHtmlTagTakesTheTextBetweenTheFirstTags()
        {
            Assert.Equal("x", ClientHelper.GetHtmlTag("<center>x</center>", "<center>", "</center>"));
            Assert.Equal("xy", ClientHelper.GetHtmlTag("a<b>xy</b>", "<b>", "</b>"));
            Assert.Null(ClientHelper.GetHtmlTag("a<b>xy", "<b>", "</b>"));
        }

        [Fact]
        public void HexHelpersReverseAndConvertHexStrings()
        {
            Assert.Equal("C3B2A1", ClientHelper.HexStrReverse("A1B2C3"));
            Assert.Equal("452301", ClientHelper.HexStrReverse("12345"));
            Assert.Equal("00", ClientHelper.HexStrReverse(""));

            byte[] bytes = ClientHelper.StringToBytes("0AFF");
            Assert.Equal(new byte[] { 0x0A, 0xFF }, bytes);
            Assert.Equal("0AFF", ClientHelper.BytesToString(bytes));

            Assert.Throws<Exception>(() => ClientHelper.StringToBytes("0AF"));
            Exception notHex = Assert.Throws<Exception>(() => ClientHelper.StringToBytes("0AZZ"));
            Assert.Contains("位置3处", notHex.Message);
        }
    }
}
