/*
 * Turns a pasted URL into rows of titles and links in ResultGrid, then either exports those rows
 * to a text file or starts a download. GetWangxiaoData picks its branches by substrings of the
 * URL, hashes part of it with MD5, queries relayBaseUrl (in most branches with a second request if
 * the first comes back empty) and adds each title/link through Data_List, marshalled with Invoke.
 * It stores the URL in analysedUrl, which ExportData later uses to name the output file. The
 * caption it leaves on ExportButton decides whether ExportData writes a file or sets DownStatus
 * and queues DownData. DownloadFile streams one URL to a file, reporting progress to a bar and a
 * label.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Threading;
using System.Net.Sockets;

using HtmlAgilityPack;

using MyHelper;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



namespace SuperDownloader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// The branches are separate ifs, not else-ifs, so a URL holding two markers runs both. Any
        /// exception from any branch goes to the single catch at the end. The Invoke calls around
        /// grid and button changes mean this method is expected to run off the UI thread.
        /// </summary>
        void GetWangxiaoData(string url)
        {
            try
            {
                // Set before any branch runs, so ExportData names its file after the last URL
                // passed in, even if its analysis failed.
                analysedUrl = url;
                if (url.Contains("/videojson?"))
                {
                    string fname = url.Substring(url.LastIndexOf("/") + 1);

                    string md5url = helper.Md5(fname).ToLower();

                    // The lookup is by the lowercase hex MD5 of that text; the fallback below
                    // sends the URL itself instead.
                    string value = helper.GetWebClient(relayBaseUrl + "/videojson?md5=" + md5url + "&method=notencodegkp");

                    // Strips the marker and passes the rest in the query string as is, without URL
                    // encoding.
                    if (String.IsNullOrEmpty(value))
                        value = helper.GetWebClient(relayBaseUrl + "/videojson?key=notjson&url=" + url.Replace("/videojson?notencode=", ""));

                    /**返回数据**/
                    if (value.Contains("\"status\":\"success\""))
                    {
                        // Success is tested as a plain substring before parsing. A body that holds
                        // the text but is not valid JSON throws here, and so does a videoarray
                        // element that is not an object; both land in the catch.
                        JObject json_a = (JObject)JsonConvert.DeserializeObject(value);
                        foreach (JObject video in (JArray)json_a["videoarray"])
                        {
                            string title = video.Value<string>("title");
                            string videoid = video.Value<string>("videoid");
                            // Invoke is synchronous, so rows are added one at a time in the order
                            // of videoarray.
                            this.Invoke(new Action(() =>
                            {
                                this.Data_List(ResultGrid, title, relayBaseUrl + "/json?key=0&videoid=" + videoid);
                            }));
                        }
                    }
                    else
                    {
                        helper.MessageExx("该页面找不到数据,请检查是否正确");
                    }

                    // Counts every row in the grid, including rows from earlier runs, since
                    // nothing here clears it.
                    if (ResultGrid.Rows.Count != 0)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.ExportButton.Enabled = true;
                            this.ExportButton.Text = "导出数据(&E)";
                        }));
                    }

                    // Runs whether or not rows were found, so the input box is emptied even after
                    // a failure message.
                    this.Invoke(new Action(delegate
                    {
                        this.ResultGrid.ClearSelection();
                        UrlTextBox.Text = "";
                    }));

                }
                if (url.Contains("/videoxjson?"))
                {
                    // Takes the query text between '?' and the first '&'; "…/videoxjson?id=7&t=1"
                    // gives "id=7". With no '&', IndexOf returns -1, Substring throws and the
                    // catch reports it.
                    string fname = url.Substring(url.LastIndexOf("?") + 1);
                    fname = fname.Substring(0, fname.IndexOf("&"));

                    string md5url = helper.Md5(fname).ToLower();

                    string value = helper.GetWebClient(relayBaseUrl + "/videojson?md5key=" + md5url + "&method=datastring");

                    if (String.IsNullOrEmpty(value))
                        value = helper.GetWebClient(relayBaseUrl + "/json?md5=notjson&method=notencode&notadd=" + url);

                    /**返回数据**/
                    if (value.Contains("\"status\":\"success\""))
                    {
                        JObject json_a = (JObject)JsonConvert.DeserializeObject(value);
                        foreach (JObject video in (JArray)json_a["videoarray"])
                        {
                            string title = video.Value<string>("title");
                            string videoid = video.Value<string>("videoid");
                            this.Invoke(new Action(() =>
                            {
                                this.Data_List(ResultGrid, title, relayBaseUrl + "/json?key=0&videoid=" + videoid);
                            }));
                        }
                    }
                    else
                    {
                        // Unlike the other branches, shows the relay's raw reply rather than a
                        // fixed message.
                        helper.MessageExx(value);
                    }

                    if (ResultGrid.Rows.Count != 0)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.ExportButton.Enabled = true;
                            this.ExportButton.Text = "导出数据(&E)";
                        }));
                    }

                    this.Invoke(new Action(delegate
                    {
                        this.ResultGrid.ClearSelection();
                        UrlTextBox.Text = "";
                    }));
                }
                if (url.Contains("/m3u8json?"))
                {
                    // This branch fetches the page itself first; a page containing "user-ucenter"
                    // is read as a course catalog, and any other page falls back to slicing an id
                    // out of the URL.
                    string js_url = helper.GetWebClient(url);

                    string fname = "";

                    if (js_url.Contains("user-ucenter"))
                    {
                        HtmlAgilityPack.HtmlDocument document = new HtmlAgilityPack.HtmlDocument();
                        document.LoadHtml(js_url);

                        // The class test matches the whole attribute string, so a catalog list
                        // with its classes in another order or with one more class is not found,
                        // and then no row and no message appear.
                        HtmlAgilityPack.HtmlNode catalog = document.DocumentNode.SelectSingleNode(@"//ul[@class='CmCourseCatalog panel-collapse collapse in']");

                        if (catalog != null)
                        {
                            HtmlAgilityPack.HtmlNodeCollection childHtmlNodes = catalog.SelectNodes(@".//li[@class]");
                            if (childHtmlNodes.Count < 1)
                            {
                                // Returning inside the try also skips the caption update and the
                                // clearing of the input box further down.
                                return;
                            }
                            foreach (HtmlAgilityPack.HtmlNode oneNode in childHtmlNodes)
                            {
                                HtmlAgilityPack.HtmlNode value = oneNode.SelectSingleNode(@".//div[@class='item item-count-icon']");

                                HtmlAgilityPack.HtmlNodeCollection items = value.SelectNodes(@".//a[@class='catalogue']");
                                foreach (HtmlAgilityPack.HtmlNode itemNode in items)
                                {
                                    // A link without this attribute throws a
                                    // NullReferenceException, which aborts the whole catalog loop.
                                    fname = itemNode.Attributes["data-tenvideoclassid"].Value.Trim();

                                    string mdfile = helper.Md5(fname).ToLower();
                                    // Keeps the first 10 of the 32 hex characters; the other
                                    // branches send the full hash.
                                    mdfile = mdfile.Substring(0, 10);

                                    string result = helper.GetWebClient(relayBaseUrl + "/json?md5file=" + mdfile + "&method=notencodegkp10");

                                    if (String.IsNullOrEmpty(result))
                                        result = helper.GetWebClient(relayBaseUrl + "/json?locod=notjson&method=notencodegkp10&url=" + fname);


                                    // An empty reply skips this link without a message, whereas
                                    // the single-video path below reports one.
                                    if (result != "")
                                    {
                                        // The title is the text between the first '=' and the next
                                        // '^'; for a reply "t=AB^xCD" that is "AB".
                                        string title = result.Substring(result.IndexOf("=") + 1);
                                        title = title.Substring(0, title.IndexOf("^"));
                                        title = DES_Decrypt(title, "YOUR_DES_KEY", "YOUR_DES_IV");

                                        // Skips the last '^' and the character after it, so
                                        // "t=AB^xCD" gives "CD". Both pieces go through
                                        // DES_Decrypt with the same key and IV strings.
                                        string playurl = result.Substring(result.LastIndexOf("^") + 2);
                                        playurl = DES_Decrypt(playurl, "YOUR_DES_KEY", "YOUR_DES_IV");

                                        this.Invoke(new Action(() =>
                                        {
                                            this.Data_List(ResultGrid, title,
                                                relayBaseUrl + "/json?fname=yes&value=" + playurl + "&offline=notjson&listorder=");
                                        }));

                                    }

                                }

                            }
                        }
                    }
                    else
                    {
                        // Takes the last path segment up to '?'; "…/abc?x=1" gives "abc".
                        fname = url.Substring(url.LastIndexOf("/") + 1);
                        fname = fname.Substring(0, fname.IndexOf("?"));

                        string mdfile = helper.Md5(fname).ToLower();
                        mdfile = mdfile.Substring(0, 10);

                        string result = helper.GetWebClient(relayBaseUrl + "/json?md5file=" + mdfile + "&method=notencodegkp10");

                        if (String.IsNullOrEmpty(result))
                            result = helper.GetWebClient(relayBaseUrl + "/json?locod=notjson&method=notencodegkp10&url=" + fname);

                        if (result != "")
                        {
                            string title = result.Substring(result.IndexOf("=") + 1);
                            title = title.Substring(0, title.IndexOf("^"));
                            title = DES_Decrypt(title, "YOUR_DES_KEY", "YOUR_DES_IV");

                            string playurl = result.Substring(result.LastIndexOf("^") + 2);
                            playurl = DES_Decrypt(playurl, "YOUR_DES_KEY", "YOUR_DES_IV");

                            this.Invoke(new Action(() =>
                            {
                                this.Data_List(ResultGrid, title,
                                    relayBaseUrl + "/json?fname=yes&value=" + playurl + "&offline=notjson&listorder=");
                            }));

                        }
                        else
                        {
                            helper.MessageExx("无法分析出地址,暂时支持[腾讯课堂]格式的视频地址");
                        }
                    }

                    if (ResultGrid.Rows.Count != 0)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.ExportButton.Enabled = true;
                            this.ExportButton.Text = "导出数据(&E)";
                        }));
                    }

                    this.Invoke(new Action(delegate
                    {
                        this.ResultGrid.ClearSelection();
                        UrlTextBox.Text = "";
                    }));

                }
                if (url.Contains("/ketangm3u8json?"))
                {
                    string js_url = helper.GetWebClient(url);
                    js_url = js_url.Substring(js_url.LastIndexOf("url=") + "url=".Length);
                    js_url = js_url.Substring(0, js_url.IndexOf("\" />"));

                    string fname = js_url;

                    string md5url = helper.Md5(fname).ToLower();

                    // Here the full 32-character hash is sent, not the 10-character prefix used by
                    // the m3u8json branch.
                    string value = helper.GetWebClient(relayBaseUrl + "/json?md5file=" + md5url + "&method=kddecodegkp");

                    if (string.IsNullOrEmpty(value))
                        value = helper.GetWebClient(relayBaseUrl + "/json?md5file=notjson&method=kddecodegkp&geturl=" + url);
                    /**返回数据**/
                    if (value.Contains("\"status\":\"success\""))
                    {
                        JObject json_a = (JObject)JsonConvert.DeserializeObject(value);
                        foreach (JObject video in (JArray)json_a["videoarray"])
                        {
                            string title = video.Value<string>("title");
                            string videoid = video.Value<string>("videoid");

                            this.Invoke(new Action(() =>
                            {
                                this.Data_List(ResultGrid, title, relayBaseUrl + "/json?key=0&videoid=" + videoid);
                            }));
                        }
                    }
                    else
                    {
                        helper.MessageExx("该页面找不到数据,请检查是否正确");
                    }

                    if (ResultGrid.Rows.Count != 0)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.ExportButton.Enabled = true;
                            this.ExportButton.Text = "导出数据(&E)";
                        }));
                    }

                    this.Invoke(new Action(delegate
                    {
                        this.ResultGrid.ClearSelection();
                        UrlTextBox.Text = "";
                    }));
                }
                if (url.Contains("/lem3u8json?"))
                {
                    string js_url = helper.GetWebClient(url);
                    // Takes the value after the last data-levid=" up to the first '/';
                    // data-levid="ab12/x" gives "ab12".
                    js_url = js_url.Substring(js_url.LastIndexOf("data-levid=\"") + "data-levid=\"".Length);
                    js_url = js_url.Substring(0, js_url.IndexOf("/"));

                    string md5url = helper.Md5(js_url).ToLower();

                    string value = helper.GetWebClient(relayBaseUrl + "/json?lemd5=" + md5url + "&method=notencodegkp");

                    if (string.IsNullOrEmpty(value))
                        value = helper.GetWebClient(relayBaseUrl + "/json?lemd5=notjson&method=lecodegkp&geturl=" + url);
                    /**返回数据**/
                    if (value.Contains("\"status\":\"success\""))
                    {
                        JObject json_a = (JObject)JsonConvert.DeserializeObject(value);
                        foreach (JObject video in (JArray)json_a["videoarray"])
                        {
                            string title = video.Value<string>("title");
                            // The id key here is "levideoid", and it goes into a levideoid
                            // parameter of the row link.
                            string levideoid = video.Value<string>("levideoid");

                            this.Invoke(new Action(() =>
                            {
                                this.Data_List(ResultGrid, title, relayBaseUrl + "/json?key=0&levideoid=" + levideoid);
                            }));
                        }
                    }
                    else
                    {
                        helper.MessageExx(value);
                    }

                    if (ResultGrid.Rows.Count != 0)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.ExportButton.Enabled = true;
                            this.ExportButton.Text = "导出数据(&E)";
                        }));
                    }

                    this.Invoke(new Action(delegate
                    {
                        this.ResultGrid.ClearSelection();
                        UrlTextBox.Text = "";
                    }));
                }
                if (url.Contains("/searchjson?"))
                {
                    string fname = url.Substring(url.LastIndexOf("?") + 1);
                    fname = fname.Substring(0, fname.IndexOf("&"));

                    string md5url = helper.Md5(fname).ToLower();

                    // This branch has no fallback request, so an empty reply fails the success
                    // test and shows the not-found message.
                    string value = helper.GetWebClient(relayBaseUrl + "/json?searchmd5=" + md5url + "&method=notencodegkp");

                    /**返回数据**/
                    if (value.Contains("\"status\":\"success\""))
                    {
                        JObject json_a = (JObject)JsonConvert.DeserializeObject(value);
                        foreach (JObject video in (JArray)json_a["videoarray"])
                        {
                            string title = video.Value<string>("title");
                            string videoid = video.Value<string>("videoid");

                            this.Invoke(new Action(() =>
                            {
                                this.Data_List(ResultGrid, title, relayBaseUrl + "/json?key=0&videoid=" + videoid);
                            }));
                        }
                    }
                    else
                    {
                        helper.MessageExx("该页面找不到数据,请检查是否正确");
                    }

                    if (ResultGrid.Rows.Count != 0)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.ExportButton.Enabled = true;
                            this.ExportButton.Text = "导出数据(&E)";
                        }));
                    }

                    this.Invoke(new Action(delegate
                    {
                        this.ResultGrid.ClearSelection();
                        UrlTextBox.Text = "";
                    }));
                }
                if (url.Contains("/playjson?"))
                {
                    // Hashes the whole query after the last '?', without cutting at '&'.
                    string fname = url.Substring(url.LastIndexOf("?") + 1);

                    string md5url = helper.Md5(fname).ToLower();

                    string value = helper.GetWebClient(relayBaseUrl + "/json?playmd5=" + md5url + "&method=notencodegkp");

                    if (string.IsNullOrEmpty(value))
                        value = helper.GetWebClient(relayBaseUrl + "/json?playmd5=notjson&method=playdecodegkp&geturl=" + url);
                    /**返回数据**/
                    if (value.Contains("\"status\":\"success\""))
                    {
                        JObject json_a = (JObject)JsonConvert.DeserializeObject(value);
                        foreach (JObject video in (JArray)json_a["videoarray"])
                        {
                            string title = video.Value<string>("title");
                            string playurl = video.Value<string>("playurl");

                            this.Invoke(new Action(() =>
                            {
                                // Stores the play URL itself as the link, not a relay link.
                                this.Data_List(ResultGrid, title, playurl);
                            }));
                        }
                    }
                    else
                    {
                        helper.MessageExx("该页面找不到数据,请检查是否正确");
                    }

                    if (ResultGrid.Rows.Count != 0)
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.ExportButton.Enabled = true;
                            // The "start download" caption is what makes ExportData take its
                            // download path instead of exporting a file.
                            this.ExportButton.Text = "开始下载(&E)";
                        }));
                    }

                    this.Invoke(new Action(delegate
                    {
                        this.ResultGrid.ClearSelection();
                        UrlTextBox.Text = "";
                    }));
                }
            }
            catch (Exception ex)
            {
                // After any error the button comes back with the export caption, even when the
                // playjson branch had been running.
                this.Invoke(new Action(() =>
                {
                    this.ExportButton.Enabled = true;
                    this.ExportButton.Text = "导出数据(&E)";
                }));
            
                log.Error(ex.Message);
                // Shows the exception message to the user, in addition to logging it.
                helper.MessageExx("战士们保持冷静,在查找数据中出错了；\n详情如下：" + ex.Message);
            }

        }

        void ExportButton_Click(object sender, EventArgs e)
        {
            // An error left uncaught on the pool thread would end the process.
            ThreadPool.QueueUserWorkItem(x =>
            {
                try
                {
                    // ExportData runs on a pool thread, so it uses Invoke for button changes but
                    // still reads the grid and the button caption directly.
                    ExportData();
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message);
                    helper.MessageExx(ex.Message);
                }
            });
        }

        void ExportData()
        {
            // With an empty grid, nothing happens and no message is shown.
            if (ResultGrid.Rows.Count != 0)
            {
                // The action is chosen by comparing the button caption with the same literals that
                // GetWangxiaoData sets, so a change to either caption must be made in both places.
                // Export does not change the caption, so the download check below is not taken
                // afterwards.
                if (ExportButton.Text == "导出数据(&E)")
                {
                    string stext = "";
                    for (int i = 0; i < ResultGrid.Rows.Count; i++)
                    {
                        // Column 1 is Base64-decoded as UTF-8 by helper before it is trimmed.
                        string url = ResultGrid.Rows[i].Cells[1].Value.ToString();
                        url = helper.Base64_Decode(url, Encoding.UTF8);

                        // Both paths keep the text after the last "0="; "a?x0=abc" gives "abc".
                        // Links containing "/json?value" are additionally passed through
                        // GetDecodedUrl. If "0=" is absent, LastIndexOf is -1 and only the first
                        // character is dropped.
                        if (url.Contains("/json?value"))
                        {
                            url = url.Substring(url.LastIndexOf("0=") + 2);
                            url = helper.GetDecodedUrl(url);
                        }
                        else
                        {
                            url = url.Substring(url.LastIndexOf("0=") + 2);
                        }

                        // Title and link are each followed by "$$", including the last one; two
                        // rows give "t1$$u1$$t2$$u2$$".
                        stext += ResultGrid.Rows[i].Cells[0].Value + "$$" + url + "$$";
                    }
                    FileStream fs = null;
                    string fileName = string.Empty;

                    // For "…/xcjson?id=9&k=1" the name becomes "wangxiao_liveid=9": the prefix
                    // plus the query, cut at the first '&'. The file goes under the working
                    // directory's "file" folder. FileMode.Create overwrites an existing file, and
                    // a missing folder throws into the click handler's catch.
                    if (analysedUrl.Contains("/xcjson?"))
                    {
                        fileName = "wangxiao_live" + analysedUrl.Substring(analysedUrl.LastIndexOf("?") + 1);
                        fileName = fileName.Substring(0, fileName.IndexOf("&"));
                        fs = new FileStream(System.Environment.CurrentDirectory + "\\file\\" + fileName + ".txt", FileMode.Create);
                    }
                    else if (analysedUrl.Contains("/exclxcjson?"))
                    {
                        fileName = "wangxiao_live_ex" + analysedUrl.Substring(analysedUrl.LastIndexOf("?") + 1);
                        fileName = fileName.Substring(0, fileName.IndexOf("&"));
                        fs = new FileStream(System.Environment.CurrentDirectory + "\\file\\" + fileName + ".txt", FileMode.Create);
                    }
                    else
                    {
                        // Any other URL is named by its last path segment, query included.
                        fileName = analysedUrl.Substring(analysedUrl.LastIndexOf("/") + 1);
                        fs = new FileStream(System.Environment.CurrentDirectory + "\\file\\" + fileName + ".txt", FileMode.Create);
                    }

                    // StreamWriter built on a stream writes UTF-8 without a byte-order mark by
                    // default.
                    StreamWriter sw = new StreamWriter(fs);
                    //开始写入
                    sw.Write(stext);
                    //清空缓冲区
                    sw.Flush();
                    //关闭流
                    sw.Close();
                    fs.Close();

                    helper.MessageExx("导出成功,请在程序根目录[file]文件夹中查看...");
                }
                // The button is disabled first so it can't be clicked again while DownData runs.
                if (ExportButton.Text == "开始下载(&E)")
                {
                    this.Invoke(new Action(delegate
                    {
                        this.ExportButton.Enabled = false;
                        this.ExportButton.Text = "正在下载";
                    }));

                    // DownStatus is set before DownData is queued, so while it stays true a
                    // further call only changes the caption and starts nothing.
                    if (!DownStatus)
                    {
                        DownStatus = true;
                        ThreadPool.QueueUserWorkItem(x => DownData());
                    }
                }
            }
        }

        /// <summary>
        /// It touches the grid directly, so callers on other threads go through Invoke, as
        /// GetWangxiaoData does. The grid needs at least three columns: title, link and a status
        /// cell that starts at "waiting to start".
        /// </summary>
        public void Data_List(DataGridView grid, string title, string url)
        {
            int i = grid.Rows.Add();
            grid.Rows[i].Cells[0].Value = title;
            grid.Rows[i].Cells[1].Value = url;
            grid.Rows[i].Cells[2].Value = "等待开始..";
        }

        /// <summary>
        /// Returns true when the whole body has been written to filename and false after any
        /// exception, with both streams closed in either case. refer is sent as the Referer header;
        /// by default it is the empty string.
        /// </summary>
        public Boolean DownloadFile(string URL, string filename, ProgressBar prog, Label label1, string refer = "")
        {
            float percent = 0;
            Stream st = null;
            Stream so = null;
            try
            {

                HttpWebRequest Myrq = (HttpWebRequest)HttpWebRequest.Create(URL);
                Myrq.Referer = refer;

                HttpWebResponse myrp = (HttpWebResponse)Myrq.GetResponse();
                // ContentLength is -1 when the server gives no length.
                long totalBytes = myrp.ContentLength;

                // ContentLength is -1 when the server gives no length; the bar and the percentage are then
                // left alone.
                if (prog != null && totalBytes >= 0)
                {
                    prog.Maximum = (int)totalBytes;
                }

                st = myrp.GetResponseStream();
                so = new FileStream(filename, FileMode.Create);

                long totalDownloadedByte = 0;
                // Copies in 1024-byte chunks until Read returns 0.
                byte[] by = new byte[1024];

                int osize = st.Read(by, 0, by.Length);
                while (osize > 0)
                {
                    totalDownloadedByte = osize + totalDownloadedByte;

                    // DoEvents processes the calling thread's pending window messages between
                    // chunks.
                    System.Windows.Forms.Application.DoEvents();
                    so.Write(by, 0, osize);

                    if (prog != null && totalBytes >= 0)
                    {
                        prog.Value = (int)totalDownloadedByte;
                    }

                    osize = st.Read(by, 0, by.Length);

                    // For 512 of 2048 bytes this gives 25.000%. With an unknown length the value
                    // is meaningless, but it is only shown when totalBytes is non-negative.
                    percent = (float)totalDownloadedByte / (float)totalBytes * 100;

                    if (totalBytes >= 0)
                    {
                        // The label is set through Invoke so the change happens on the UI thread.
                        this.Invoke(new EventHandler(delegate
                        {
                            label1.Text = "下载进度：" + percent.ToString("0.000") + "%";
                        }));
                    }

                    System.Windows.Forms.Application.DoEvents();

                }

                so.Close();
                st.Close();
                return true;
            }
            catch (System.Exception ex)
            {
                // Either stream may still be null if the request or the file open failed, hence
                // the checks.
                if (so != null) so.Close();
                if (st != null) st.Close();
                log.Error(ex.Message);
                // The error also goes to the console, besides the log.
                Console.Write(ex.Message);
                return false;
            }

        }

    }
}
