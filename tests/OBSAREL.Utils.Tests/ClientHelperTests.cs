/*
 * Tests ClientHelper's static helpers by calling them directly: HTML tag extraction, hex string
 * reversal and conversion, IP lookup through a proxy pointed at the local Ip138.Program listener,
 * the cached database handle, MIME lookup, form detection, address listing, folder deletion,
 * delays and log appending. Several tests change process-wide state (the default web proxy, the
 * registry, the database handle, the log file), and they put it back in finally blocks or delete
 * what they made.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Microsoft.Win32;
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
            // Without the closing tag there is no text to take, and null is expected rather than
            // the rest of the string.
            Assert.Null(ClientHelper.GetHtmlTag("a<b>xy", "<b>", "</b>"));
        }

        [Fact]
        public void HexHelpersReverseAndConvertHexStrings()
        {
            Assert.Equal("C3B2A1", ClientHelper.HexStrReverse("A1B2C3"));
            // An odd-length string is read as if it had a leading zero: "12345" becomes 01 23 45,
            // and reversing the pairs gives 45 23 01.
            Assert.Equal("452301", ClientHelper.HexStrReverse("12345"));
            Assert.Equal("00", ClientHelper.HexStrReverse(""));

            byte[] bytes = ClientHelper.StringToBytes("0AFF");
            Assert.Equal(new byte[] { 0x0A, 0xFF }, bytes);
            Assert.Equal("0AFF", ClientHelper.BytesToString(bytes));

            // An odd count of hex digits must raise a plain Exception, and Assert.Throws accepts
            // only that exact type, not a subclass.
            Assert.Throws<Exception>(() => ClientHelper.StringToBytes("0AF"));
            Exception notHex = Assert.Throws<Exception>(() => ClientHelper.StringToBytes("0AZZ"));
            // The message is expected to give the position 3, which is the first Z counted from
            // one.
            Assert.Contains("位置3处", notHex.Message);
        }

        [Fact]
        public void GetFullIpCityReadsIpAndCityFromTheIp138StandIn()
        {
            // The previous proxy is saved so the finally block can restore it for other code in
            // the process.
            IWebProxy before = WebRequest.DefaultWebProxy;
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener standIn = Ip138.Program.Start(0);
            try
            {
                WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)standIn.LocalEndpoint).Port);
                string ip, city;

                Assert.Equal("您的IP是：[127.0.0.1] 来自：本机地址", ClientHelper.GetFullIpCity(out ip, out city));
                Assert.Equal("127.0.0.1", ip);
                Assert.Equal("本机地址", city);

                standIn.Stop();
                // With the listener stopped the request fails, and null is expected for the result
                // and both out values, not an exception.
                Assert.Null(ClientHelper.GetFullIpCity(out ip, out city));
                Assert.Null(ip);
                Assert.Null(city);
            }
            finally
            {
                // A second Stop covers an assertion that fails before the first one.
                standIn.Stop();
                WebRequest.DefaultWebProxy = before;
            }
        }

        [Fact]
        public void GetDBHandsOutOneHandleUntilCloseDB()
        {
            var db = ClientHelper.getDB();
            // getDB keeps handing out one cached handle; only after closeDB does it create a new
            // one.
            Assert.Same(db, ClientHelper.getDB());

            ClientHelper.closeDB();

            Assert.NotSame(db, ClientHelper.getDB());
        }

        [Fact]
        public void GetMimeTypeAnswersZipsThenTheRegistry()
        {
            Assert.Equal("application/x-zip-compressed", ClientHelper.getMimeType("a.zip"));
            // Zip and eprj extensions are answered without reading the registry.
            Assert.Equal("application/x-zip-compressed", ClientHelper.getMimeType("a.eprj"));
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(".obsareltest"))
                key.SetValue("Content Type", "text/x-obsarel");
            try
            {
                // The extension is registered in lower case and looked up in upper case, which
                // works because registry key names ignore case.
                Assert.Equal("text/x-obsarel", ClientHelper.getMimeType("a.OBSARELTEST"));
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(".obsareltest");
            }
            // An extension with no registry entry falls back to application/octet-stream.
            Assert.Equal("application/octet-stream", ClientHelper.getMimeType("a.obsarelunknown"));
        }

        [Fact]
        public void IsFormOpenedShowsAHiddenFormOfThatName()
        {
            using (Form form = new Form { Name = "HiddenForm", ShowInTaskbar = false })
            {
                form.Show();
                // A hidden form stays in Application.OpenForms, and isFormOpened is expected to
                // find it by Name and make it visible again.
                form.Hide();

                Assert.True(ClientHelper.isFormOpened("HiddenForm"));
                Assert.True(form.Visible);
                Assert.False(ClientHelper.isFormOpened("OtherForm"));
            }
        }

        [Fact]
        public void GetIPV4IsOneOfAllIPV4()
        {
            // The chosen address must be one of the comma-separated addresses that GetAllIPV4
            // lists.
            Assert.Contains(ClientHelper.getIPV4(), ClientHelper.GetAllIPV4().Split(','));
        }

        [Fact]
        public void DeleteFolderRemovesFilesAndSubfoldersAndIgnoresAMissingFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "sub", "b.txt"), "b");

            ClientHelper.DeleteFolder(dir);

            Assert.False(Directory.Exists(dir));
            // A second call on the folder that is now gone must not throw.
            ClientHelper.DeleteFolder(dir);
        }

        [Fact]
        public void DelaysWaitAtLeastTheirTime()
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Delay takes seconds and DelayMS takes milliseconds.
            ClientHelper.Delay(1);
            Assert.True(watch.ElapsedMilliseconds >= 1000);

            watch.Restart();
            ClientHelper.DelayMS(200);
            Assert.True(watch.ElapsedMilliseconds >= 200);
        }

        [Fact]
        public void WriteLogAppendsToTheLogUnderTheStartupFolder()
        {
            string log = Application.StartupPath + "\\Log\\Log.txt";
            File.Delete(log);

            ClientHelper.writeLog("first\n");
            ClientHelper.writeLog("second\n");

            // The two calls append to the file rather than overwrite it, and no separator is added
            // between them.
            Assert.Equal("first\nsecond\n", File.ReadAllText(log));
            File.Delete(log);
        }
    }
}
