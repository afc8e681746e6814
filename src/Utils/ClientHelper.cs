/*
 * Static helpers shared across the client: session state (language, login name, password, current
 * user and one cookie container), a lazily created database handle, a cached module list, and
 * utilities for MIME lookup, open-form activation, local and external IP lookup, folder deletion,
 * hex conversion, waits, file logging and message boxes. The database handle and module list are
 * created on first request and kept in static fields until closeDB or the ModuleList setter clears
 * them. The ShowMessageBox overloads all lead into the two that build an OBSARELMessageBox, show
 * it modally and read its Result property.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OBSAREL.Data;
using System.Net;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using OBSAREL.Utils.Properties;

namespace OBSAREL.Utils
{
    public class ClientHelper
    {
        /// <summary>
        /// 当前语言
        /// </summary>
        public static string LANG = "zh-CN";

        private static string _loginName;

        private static string _password;
        /// <summary>
        /// 操作管理员数据库的句柄。
        /// </summary>
        private static SqliteHelper db;

        /// <summary>
        /// Null until a caller assigns it; nothing in this class sets it.
        /// </summary>
        public static SysUser User { set; get; }

        /// <summary>
        /// 登录名
        /// </summary>
        public static string LoginName 
        { 
            set 
            {
                _loginName = value;
            } 
            get 
            {
                return _loginName;
            } 
        }

        /// <summary>
        /// 密码
        /// </summary>
        public static string Password { 
            set 
            {
                _password = value;
            } 
            get 
            {
                return _password;
            } 
        }


        /// <summary>
        /// One container shared by every caller of CookieContainerInstance, so cookies stored by
        /// one request that uses it are sent by later ones. The property has no setter, so the
        /// instance is never replaced.
        /// </summary>
        private static CookieContainer  _cookieContainerInstance = new CookieContainer();

        /// <summary>
        /// 获得CookieContainer的全局实例
        /// </summary>
        public static CookieContainer CookieContainerInstance
        {
            get
            {
                return _cookieContainerInstance;
            }
        }

        /// <summary>
        /// 获取数据库连接。
        /// </summary>
        /// <returns>数据库连接实例。</returns>
        public static SqliteHelper getDB()
        {
            // Created on first use and reused by every later call until closeDB sets the field
            // back to null, after which the next call creates a fresh SqliteHelper.
            if (db == null)
            {
                db = new SqliteHelper();
            }
            return db;
        }

        /// <summary>
        /// 关闭数据库操作句柄
        /// </summary>
        public static void closeDB()
        {
            if (db != null)
            {
                // The connection is closed before it and the command are disposed. The field is
                // then cleared so getDB builds a new handle instead of returning a disposed one.
                db.Conn.Close();
                db.Conn.Dispose();
                db.Cmd.Dispose();
                db = null;
                // Requests an immediate full garbage collection after the handle is dropped.
                GC.Collect();
            }
        }

        private static Dictionary<string, string> moduleList = null;

        /// <summary>
        /// Assigning null makes the next GetModuleList call reload the list from DBCommon.
        /// Assigning a dictionary replaces the cache directly.
        /// </summary>
        public static Dictionary<string, string> ModuleList
        {
            get { return ClientHelper.moduleList; }
            set { ClientHelper.moduleList = value; }
        }

        /// <summary>
        /// 获取模块列表。
        /// </summary>
        /// <returns>模块列表。</returns>
        public static Dictionary<string, string> GetModuleList()
        {
            // Only the first call, or the first call after the cache is cleared, queries DBCommon.
            // Later calls return the same dictionary instance, so a caller that modifies it
            // changes the cache.
            if (moduleList == null)
            {
                moduleList = DBCommon.getModuleList();
            }
            return moduleList;
        }

        /// <summary>
        /// 根据给定的文件路径，获取相应的媒体类型。
        /// </summary>
        /// <param name="path">指定的路径</param>
        /// <returns>媒体类型</returns>
        public static string getMimeType(string path)
        {

            string mimetype = "application/octet-stream";

            // Path.GetExtension keeps the dot, and lower-casing makes the comparisons and the
            // registry lookup case-insensitive: "B.ZIP" gives ".zip".
            string fileext = Path.GetExtension(path).ToLower();

            // These two extensions return the zip type without consulting the registry, whatever
            // the machine has registered for them.
            if (fileext == ".eprj" || fileext == ".zip")
            {
                return "application/x-zip-compressed";
            }

            // Otherwise the type comes from the Content Type value under the extension's key in
            // HKEY_CLASSES_ROOT. An unregistered extension, or a key without that value, leaves
            // the octet-stream default.
            RegistryKey regkey = Registry.ClassesRoot.OpenSubKey(fileext);
            if (regkey != null)
            {
                if (regkey.GetValue("Content Type") != null)
                {
                    mimetype = regkey.GetValue("Content Type").ToString();
                }
                regkey.Close();

            }

            return mimetype;

        }

        /// <summary>
        /// 检查指定名称的窗体是否已经打开。是，设置其为可视状态并激活，否，则返回。
        /// </summary>
        /// <param name="formName">窗体的名称。</param>
        /// <returns>已经打开返回True，否者，返回False。</returns>
        public static bool isFormOpened(string formName)
        {
            bool result = false;
            // Matches on the form's Name property, not its caption; only the first match is made
            // visible and activated.
            foreach (Form sysform in Application.OpenForms)
            {
                if (sysform.Name == formName)
                {
                    sysform.Visible = true;
                    sysform.Activate();
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// 获得客户端IPV4地址
        /// </summary>
        /// <returns></returns>
        public static string getIPV4()
        {
            try
            {
                // Returns the first IPv4 address in the order DNS lists them for this host, or an
                // empty string if there is none. A failure is shown in a message box and also
                // yields an empty string.
                string hostName = Dns.GetHostName();//获取本机名
                IPHostEntry ipEntry = Dns.GetHostEntry(hostName);
                for (int i = 0; i < ipEntry.AddressList.Length; i++)
                {
                    //从IP地址列表中筛选出IPv4类型的IP地址
                    //AddressFamily.InterNetwork表示此IP为IPv4,
                    //AddressFamily.InterNetworkV6表示此地址为IPv6类型
                    if (ipEntry.AddressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        return ipEntry.AddressList[i].ToString();
                }
                return "";
            }
            catch (Exception ex)
            {
                MessageBox.Show("获取本机IP出错：" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// 获得客户端所有IPV4地址，以英文逗号分隔
        /// </summary>
        /// <returns></returns>
        public static string GetAllIPV4()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                string hostName = Dns.GetHostName();//获取本机名
                IPHostEntry ipEntry = Dns.GetHostEntry(hostName);
                // An exception ends the loop silently, so the result holds whatever addresses were
                // collected before it, possibly none.
                for (int i = 0; i < ipEntry.AddressList.Length; i++)
                {
                    if (ipEntry.AddressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        sb.Append(ipEntry.AddressList[i].ToString()+",");
                }
            }
            catch {}
            return sb.ToString().TrimEnd(new char[] { ',' });
        }


        /// <summary>
        /// 从ip138上获得IP地址和所在城市
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="city"></param>
        /// <returns></returns>
        public static string GetFullIpCity(out string ip,out string city)
        {
            string result = null;
            ip = null;
            city = null;
            try
            {
                // Fetches the page synchronously. A network failure is swallowed by the catch and
                // leaves the result, ip and city all null.
                WebRequest request = WebRequest.Create("http://1212.ip138.com/ic.asp");
                StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.Default);
                string html = sr.ReadToEnd();
                sr.Close();
                if (!string.IsNullOrWhiteSpace(html))
                {
                    // The text between the first <center> and </center> is returned even if the
                    // split below fails.
                    result = GetHtmlTag(html, "<center>", "</center>");
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        string[] ss = result.Split(']');
                        string sip = ss[0].Split('：')[1];
                        ip = sip.Trim('[');
                        city = ss[1].Split('：')[1];
                    }
                }
            }
            catch { }
            return result;
        }

        public static string GetHtmlTag(string html,string startTag,string endTag)
        {
            string rt = null;
            try
            {
                // Uses the first occurrence of each tag and returns null unless both are present
                // with the end tag after the start tag. For example, "<b>hi</b>" with "<b>" and
                // "</b>" gives start 3, end 5 and the result "hi".
                if (!string.IsNullOrEmpty(html) && html.IndexOf(startTag) >= 0 && html.IndexOf(endTag) > 0 && html.IndexOf(endTag) > html.IndexOf(startTag))
                {
                    int startIndex = html.IndexOf(startTag);
                    int endIndex = html.IndexOf(endTag);
                    int start = startIndex + startTag.Length;
                    rt = html.Substring(start,endIndex-start);
                }
            }
            catch { }
            return rt;
       }

        /// <summary>
        /// 删除文件夹及其下所有的文件和文件夹
        /// </summary>
        /// <param name="dir">要删除的文件夹</param>
        public static void DeleteFolder(string dir)
        {  
            // A missing folder is a no-op. Files are deleted and subfolders recursed into first,
            // so the folder is empty when the non-recursive Directory.Delete runs. An IO error,
            // such as a file in use, propagates to the caller.
            if (Directory.Exists(dir))
            {
                foreach (string d in Directory.GetFileSystemEntries(dir))
                {
                    if (File.Exists(d))
                    {
                        File.Delete(d);
                    }
                    else
                    {
                        DeleteFolder(d);
                    }
                 }
                 Directory.Delete(dir);
            }
        }
        /// <summary>
        /// 高位数组转16进制低位数组
        /// </summary>
        /// <param name="str">高位数组值</param>
        /// <returns>低位数组值</returns>
        public static string HexStrReverse(string str)
        {
            // Null or empty input yields "00" rather than an empty string.
            if (str == null || str == "")
                return "00";
            if (str.Length % 2 != 0)
            {
                // An odd-length input is a number whose leading zero is left off. "12345" becomes
                // "012345", and the result is "452301".
                str = "0" + str;
            }
            Int32 hexLength = str.Length / 2;
            string backStr = "";
            // Each two-character pair is prepended, which reverses the pair order but not the
            // characters inside a pair: "1A2B3C" builds "1A", then "2B1A", then "3C2B1A".
            for (int i = 0; i < hexLength; i++)
            {
                backStr = str.Substring(i * 2, 2) + backStr;
            }
            return backStr;
        }
        public static string BytesToString(byte[] input)
        {
            StringBuilder result = new StringBuilder();
            // Writes each byte as two upper-case hex digits with no separator, so bytes 0x0A and
            // 0xFF give "0AFF". An empty array gives an empty string.
            foreach (byte b in input)
            {
                result.Append(b.ToString("X2"));
            }
            return result.ToString();
        }
        public static byte[] StringToBytes(string input)
        {
            // Reverses BytesToString: each pair of characters is parsed as one hex byte, so "0AFF"
            // gives 0x0A and 0xFF. Null input throws NullReferenceException here.
            int allLength = input.Length;

            if (allLength % 2 != 0)
            {
                throw new Exception("输入的字符串长度有误，必须是偶数。");
            }

            byte[] result = new byte[allLength / 2];

            for (int i = 0; i < allLength / 2; i++)
            {
                // The HexNumber style also allows leading and trailing white space, so a pair such
                // as " A" parses as 0x0A.
                if (Byte.TryParse(input.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out result[i]))
                {
                    continue;
                }
                // Reports the 1-based position of the first character of the bad pair: for "0AZZ"
                // the second pair fails at i = 1, giving position 3.
                throw new Exception(string.Format("在位置{0}处的字符无法转换为16进制字节", i * 2 + 1));
            }
            return result;
        }
        /// <summary>
        /// 等待函数，用以等待一定的秒数
        /// </summary>
        /// <param name="delayTime">要等待的秒数</param>
        /// <returns></returns>
        public static bool Delay(int delayTime)
        {

            // Busy-waits on the calling thread and pumps messages with Application.DoEvents, so
            // other event handlers can run during the wait. Elapsed time is truncated to whole
            // seconds, so Delay(2) returns once 2 full seconds have passed; zero or a negative
            // value returns after one pass. The result is always true.
            DateTime now = DateTime.Now;

            int s;

            do
            {

                TimeSpan spand = DateTime.Now - now;

                s = (int)spand.TotalSeconds;

                Application.DoEvents();

            }

            while (s < delayTime);

            return true;

        }

        public static bool DelayMS(double delayTime)
        {

            // Same loop as Delay, but fractional milliseconds are compared without truncation, so
            // DelayMS(1.5) returns once 1.5 ms have passed.
            DateTime now = DateTime.Now;

            double s;

            do
            {

                TimeSpan spand = DateTime.Now - now;

                s = spand.TotalMilliseconds;

                Application.DoEvents();

            }

            while (s < delayTime);

            return true;

        }
        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="str">内容</param>
        public static void writeLog(string str)
        {
            // Creates the Log folder under the executable's directory if needed, then appends to
            // Log.txt. The text is written as given with no line break added, so callers supply
            // their own.
            if (!Directory.Exists(Application.StartupPath + "\\Log"))
            {
                Directory.CreateDirectory(Application.StartupPath + "\\Log");
            }
            using (StreamWriter sw = new StreamWriter(Application.StartupPath + "\\Log\\Log.txt", true))
            {
                sw.Write(str);
                sw.Close();

            }
        }

        public static void Alert(string txt)
        {
            // Uses the standard Windows message box rather than OBSARELMessageBox, with the
            // DefaultDesktopOnly option instead of an owner window.
            MessageBox.Show(txt, Resources.PROMPT, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

        }

        public static DialogResult Prompt(string txt)
        {
            // Same box with OK and Cancel buttons; returns DialogResult.OK or DialogResult.Cancel.
            return MessageBox.Show(txt, Resources.PROMPT, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }
        public static bool isAICH = false;
        public static string BOOT_FILE_NAME = "";

        public static DialogResult ShowMessageBox(string messages, string[] buttonTexts = null)
        {
            // Defaults are the OK button, the prompt icon and the localized PROMPT caption.
            return ShowMessageBox(messages, OBSARELMessageButton.OK, OBSARELMessageIcon.Prompt, Resources.PROMPT,buttonTexts);
        }

        public static DialogResult ShowMessageBox(string messages, string bottonType, string[] buttonTexts = null)
        {
            // Resolves to the overload below that takes an icon type and button texts, passing the
            // prompt icon.
            return ShowMessageBox(messages, bottonType, OBSARELMessageIcon.Prompt, buttonTexts);
        }

        public static DialogResult ShowMessageBox(string messages, string bottonType, string iconType, string[] buttonTexts = null)
        {
            return ShowMessageBox(messages, bottonType, iconType, Resources.PROMPT, buttonTexts);
        }

        public static DialogResult ShowMessageBox(string messages, string bottonType, string iconType, string caption, string[] buttonTexts = null)
        {

            // Shown modally over the active form, or with no owner when no form is active.
            OBSARELMessageBox frmMsgBox = new OBSARELMessageBox(messages, bottonType, iconType, caption, buttonTexts);
            frmMsgBox.TopMost = true;
            DialogResult res = DialogResult.Cancel;

            frmMsgBox.ShowDialog(System.Windows.Forms.Form.ActiveForm);

            // The dialog's buttons set the form's own Result and call Close, so the answer is read
            // from Result, not from ShowDialog's return. Closing it another way leaves Result at
            // DialogResult.None. The Cancel initial value above is overwritten in every case.
            res = frmMsgBox.Result;
            
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
            // disposed explicitly.
            frmMsgBox.Close();
            frmMsgBox.Dispose();
            return res;
            
        }

        /// <summary>
        /// Same flow as above, but the dialog holds errorDetail, which is shown when the user
        /// clicks its icon.
        /// </summary>
        public static DialogResult ShowMessageBox(string messages, string bottonType, string iconType, string caption,string errorDetail)
        {

            OBSARELMessageBox frmMsgBox = new OBSARELMessageBox(messages, bottonType, iconType, caption, errorDetail);
            frmMsgBox.TopMost = true;

            DialogResult res = DialogResult.Cancel;

            frmMsgBox.ShowDialog(System.Windows.Forms.Form.ActiveForm);

            res = frmMsgBox.Result;

            frmMsgBox.Close();
            frmMsgBox.Dispose();

            return res;
        }

        /// <summary>
        /// 系统用户
        /// </summary>
        public class SysUser
        {
            public string LoginName { get; set; }

            public string UserName { get; set; }

            public string UserId { get; set; }
        }

    }

    
}
