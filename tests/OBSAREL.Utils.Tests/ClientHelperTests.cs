using System;
using System.Net;
using System.Net.Sockets;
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

        [Fact]
        public void GetFullIpCityReadsIpAndCityFromTheIp138StandIn()
        {
            IWebProxy before = WebRequest.DefaultWebProxy;
            TcpListener standIn = Ip138.Program.Start(0);
            try
            {
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)standIn.LocalEndpoint).Port);
                string ip, city;

                Assert.Equal("您的IP是：[127.0.0.1] 来自：本机地址", ClientHelper.GetFullIpCity(out ip, out city));
                Assert.Equal("127.0.0.1", ip);
                Assert.Equal("本机地址", city);

                standIn.Stop();
                Assert.Null(ClientHelper.GetFullIpCity(out ip, out city));
                Assert.Null(ip);
                Assert.Null(city);
            }
            finally
            {
                standIn.Stop();
                WebRequest.DefaultWebProxy = before;
            }
        }
    }
}
