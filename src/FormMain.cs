/*
 * Runs the main window of a video download tool. On load it reads or creates setting.ini for the
 * save folder, fills the history grid from History.xml, starts the scrolling tip and queues a
 * version check on the thread pool. Result rows keep a display name in column 0 and a
 * Base64-encoded address in column 1. Cell clicks copy the decoded address, queue the row in
 * dgv_down or remove it, and the download loops stream each address to savepath\name.mp4.
 * DownStatus is shared by the download loops and the exit prompt, and the history grid is written
 * back to History.xml before every exit.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Windows.Forms;
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Data;
using SuperDownloader;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Net.NetworkInformation;
namespace SuperDownloader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Compared with the server's "number" by plain string inequality, so any difference, not
        /// only a newer number, opens the update form.
        /// </summary>
        string localVersion;
        /// <summary>
        /// Concatenated directly with "GetUpdate.ashx", so any path separator must already end this
        /// value.
        /// </summary>
        string relayBaseUrl;
        MyHelper.myhelper helper;
        Loger.LogWrite log;
        string historyxml;
        string configini;
        /// <summary>
        /// Stays empty until FormMain_Load reads or writes setting.ini; every download path is
        /// built as savepath + "\" + name + ".mp4".
        /// </summary>
        string savepath;
        // The address last analysed: the analysis clears UrlTextBox, and the export is named from it.
        string analysedUrl;
        /// <summary>
        /// Kept between checks so a second check reuses the same window unless it has been
        /// disposed.
        /// </summary>
        public superdownloader.Update updateform;
        /// <summary>
        /// Set true when a ResultGrid click starts the download queue and set false when
        /// DownWangxiaoData or DownData ends; CheckStatus reads it to decide whether exiting needs
        /// confirmation.
        /// </summary>
        public bool DownStatus;
        public superdownloader.Pay PayForm;
        public superdownloader.Setting SetForm;

        private IContainer components;
        private CCWin.SkinControl.SkinPictureBox skinPictureBox2;
        private CCWin.SkinControl.SkinPanel Panel_tip;
        private CCWin.SkinControl.SkinLabel TipLabel;
        private CCWin.SkinControl.SkinLabel NumLabel;
        private System.Windows.Forms.Timer timer2;
        private CCWin.SkinControl.SkinContextMenuStrip MoreMenu;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ExitItem;
        private CCWin.SkinControl.SkinPanel skinPanel_top;
        private CCWin.SkinControl.SkinButton skinButton_set;
        private CCWin.SkinControl.SkinButton skinButton_Min;
        private CCWin.SkinControl.SkinButton skinButton_Exit;
        private ToolStripMenuItem MoreMenuItem;
        private System.Windows.Forms.Timer timer1;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private DataGridViewImageColumn dataGridViewImageColumn2;
        private DataGridViewImageColumn dataGridViewImageColumn3;
        private DataGridViewImageColumn dataGridViewImageColumn4;
        private CCWin.SkinControl.SkinTabControl TabControl1;
        private TabPage tabPage_home;
        private TabPage tabPage_de;
        private TabPage tabPage_down;
        private TabPage tabPage_history;
        private CCWin.SkinControl.SkinButton CopyAllButton;
        private CCWin.SkinControl.SkinTextBox UrlTextBox;
        private CCWin.SkinControl.SkinButton ExportButton;
        private CCWin.SkinControl.SkinButton AnalysisButton;
        private CCWin.SkinControl.SkinDataGridView ResultGrid;
        private CCWin.SkinControl.SkinDataGridView dgv_history;
        private CCWin.SkinControl.GifBox gifBox1;
        private Panel panel_line;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewImageColumn Column3;
        private DataGridViewImageColumn Column4;
        private ImageList imageList1;
        private CCWin.SkinControl.SkinDataGridView dgv_down;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn DownStatusColumn;
        private DataGridViewImageColumn dataGridViewImageColumn6;
        private CCWin.SkinControl.SkinLabel skinLabel1;
        private ToolStripMenuItem PayItem;
        private CCWin.SkinControl.SkinLabel numberLabel;
        private CCWin.SkinControl.SkinProgressBar ProgressBar1;
        private TabPage tabPage_about;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewImageColumn Column5;
        private DataGridViewImageColumn Column1;
        private DataGridViewImageColumn Column2;
        private WebBrowser webBrowser1;
        private WebBrowser webBrowser_log;
        private ToolStripSeparator toolStripSeparator2;
        private CCWin.SkinControl.SkinLabel DownLabel;
        private CCWin.SkinControl.SkinPictureBox VipPictureBox;
        private CCWin.SkinControl.SkinPictureBox freePictureBox;
        private ToolStripMenuItem SetMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem TechnicalUpdateMenuItem;

        public FormMain()
        {
            localVersion = MyHelper.myhelper.CurrentVersion;
            relayBaseUrl = MyHelper.myhelper.WebUrl;
            helper = new MyHelper.myhelper();
            log = new Loger.LogWrite();
            // Both paths depend on Environment.CurrentDirectory when the form is built, so a
            // different working directory gives a different history and settings file.
            historyxml = Environment.CurrentDirectory + @"\History.xml";
            configini = Environment.CurrentDirectory + @"\setting.ini";
            savepath = "";
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            this.Text = "B站视频下载";
            // Showing the window first lets it appear before the file work and the queued network
            // check.
            this.Show();
            // When setting.ini.old exists, the current setting.ini is deleted, so the next branch
            // recreates it with defaults: SavePath set to the current directory and CkZt set to
            // "true".
            if (File.Exists(Environment.CurrentDirectory + @"\setting.ini.old"))
            {
                File.Delete(Environment.CurrentDirectory + @"\setting.ini");
            }
            if (!File.Exists(configini))
            {
                superdownloader.Ini ini = new superdownloader.Ini(configini);
                ini.WriteValue("Root", "SavePath", Environment.CurrentDirectory);
                savepath = Environment.CurrentDirectory;
                ini.WriteValue("Root", "CkZt", "true");
            }
            else
            {
                superdownloader.Ini ini = new superdownloader.Ini(configini);
                // Only SavePath is read from an existing file; CkZt is written on creation but not
                // read here.
                savepath = ini.ReadValue("Root", "SavePath");
            }
            if (!File.Exists(historyxml))
            {
                // File.Create returns an open stream; closing it at once releases the handle so
                // SaveHistoryXml can later overwrite the file.
                File.Create(historyxml).Close();
            }
            else
            {
                // A new or row-less history file is skipped, because ReadXml on an empty file
                // throws and LoadHistoryXml's catch would then rename the file.
                if (File.ReadAllText(historyxml).Contains("Url"))
                {
                    LoadHistoryXml();
                }
            }
            timer1.Start();
            log.Info("主窗体加载成功！");

            // The check takes two hops, HandleCheckNew to CheckNew, which queues HandleCheckApp,
            // so Load never waits on the network.
            ThreadPool.QueueUserWorkItem(new WaitCallback(HandleCheckNew));
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            log.Info("关闭应用程序");
            Exit();
        }

        /// <summary>
        /// Environment.Exit ends the process even while pool threads or downloads are still
        /// running, after Close has raised the form's closing events.
        /// </summary>
        private void Exit()
        {
            this.Close();
            Environment.Exit(0);
        }

        /// <summary>
        /// 下载时询问是否退出
        /// </summary>
        private void CheckStatus()
        {
            // With no download running the app exits without asking; answering No leaves
            // everything running.
            if (DownStatus)
            {
                if (MessageBox.Show("正在下载，确定要退出吗？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Exit();
                }
            }
            else
            {
                Exit();
            }
        }

        private void HandleCheckNew(object state)
        {
            CheckNew();
        }

        private void HandleCheckApp(object state)
        {
            CheckApp();
        }

        private void HandleCheckApp2(object state)
        {
            // CheckApp2 has no catch; an error left on a pool thread would end the process.
            try
            {
                CheckApp2();
            }
            catch (Exception err)
            {
                log.Error("读取版本信息出错：" + err.Message);
                helper.MessageExx("读取版本信息出错：" + err.Message);
            }
        }

        /// <summary>
        /// The catch only covers queuing the work item; network and parse errors surface inside
        /// CheckApp and are reported there.
        /// </summary>
        private void CheckNew()
        {
            try
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(HandleCheckApp));
            }
            catch
            {
                log.Error("对不起，请检测你的网络....GetUpdate");
                helper.MessageExx("对不起，请检测你的网络....GetUpdate");
                Exit();
            }
        }

        private void CheckApp()
        {
            try
            {
                // Expects JSON with "Error"; when it is "NoErr", "data"[0] must carry "number" and
                // "change", otherwise "Content" holds the message shown with the error text.
                JObject JoUpdate = (JObject)JsonConvert.DeserializeObject(helper.GetWebClient(relayBaseUrl + "GetUpdate.ashx"));
                string Error = (JoUpdate["Error"]).ToString();
                if (Error != "NoErr")
                {
                    string Content = (JoUpdate["Content"]).ToString();
                    helper.MessageExx(Error + "\r\n" + Content);
                }
                else
                {
                    string number = (JoUpdate["data"][0]["number"]).ToString();
                    if (localVersion != number)
                    {
                        string change = (JoUpdate["data"][0]["change"]).ToString();
                        // A new form gets a header line with the server number above the change
                        // text, while a reused form gets only the change text.
                        if (updateform == null || updateform.IsDisposed)
                        {
                            updateform = new superdownloader.Update();
                            updateform.logLabel.Text = "发现新版本：" + number + "\r\n" + change;
                            updateform.TopMost = true;
                            // ShowDialog blocks this worker thread until the dialog closes.
                            updateform.ShowDialog();
                        }
                        else
                        {
                            updateform.BringToFront();
                            updateform.logLabel.Text = change;
                            updateform.ShowDialog();
                        }
                    }
                }
            }
            catch (Exception err)
            {
                log.Error("读取版本信息出错：" + err.Message);
                helper.MessageExx("读取版本信息出错：" + err.Message);
            }
        }

        /// <summary>
        /// Same request and branches as CheckApp, but it has no catch of its own and also reports
        /// when the version already matches, so it is called through HandleCheckApp2.
        /// </summary>
        private void CheckApp2()
        {

            JObject JoUpdate = (JObject)JsonConvert.DeserializeObject(helper.GetWebClient(relayBaseUrl + "GetUpdate.ashx"));
            string Error = (JoUpdate["Error"]).ToString();
            if (Error != "NoErr")
            {
                string Content = (JoUpdate["Content"]).ToString();
                helper.MessageExx(Error + "\r\n" + Content);
            }
            else
            {
                string number = (JoUpdate["data"][0]["number"]).ToString();
                if (localVersion != number)
                {
                    string change = (JoUpdate["data"][0]["change"]).ToString();
                    if (updateform == null || updateform.IsDisposed)
                    {
                        updateform = new superdownloader.Update();
                        updateform.logLabel.Text = "发现新版本：" + number + "\r\n" + change;
                        updateform.TopMost = true;
                        updateform.ShowDialog();
                    }
                    else
                    {
                        updateform.BringToFront();
                        updateform.logLabel.Text = change;
                        updateform.ShowDialog();
                    }
                }
                else
                {
                    helper.MessageExx("当前版本已经是最新版本：" + localVersion);
                }
            }


        }

        /// <summary>
        /// The export button's text "处理中" doubles as a busy flag that blocks copying while
        /// processing runs.
        /// </summary>
        private void CopyAllData()
        {
            if (ResultGrid.Rows.Count != 0)
            {
                if (ExportButton.Text == "处理中")
                {
                    helper.MessageExx("请等待处理完才执行本操作....");
                    return;
                }
                var allShareUrl = string.Empty;
                for (var i = 0; i < ResultGrid.Rows.Count; i++)
                {
                    var jxd = helper.Base64_Decode(ResultGrid.Rows[i].Cells[1].Value.ToString(), Encoding.UTF8);
                    if (jxd.Contains("http://bokecc.com"))
                    {
                        // LastIndexOf plus 2 skips the quote and the space of the marker, so the
                        // kept text starts at rel="video_src; the remainder is then passed through
                        // GetDecodedUrl.
                        jxd = jxd.Substring(jxd.LastIndexOf("\" rel=\"video_src") + 2);
                        jxd = helper.GetDecodedUrl(jxd);
                   }
                    else
                    {
                        // Uses the first marker instead of the last; when the marker is absent,
                        // IndexOf gives -1 and -1 + 2 = 1, so only the first character is dropped.
                        jxd = jxd.Substring(jxd.IndexOf("\" rel=\"video_src") + 2);
                    }
                    // Each address ends with CRLF, including the last, so the clipboard text
                    // always ends with a line break.
                    allShareUrl += jxd + "\r\n";
                }
                Clipboard.SetText(allShareUrl);
                helper.MessageExx("复制完成....");
            }
            else
            {
                helper.MessageExx("你当前没有任何匹配集合....");
            }
        }

        /// <summary>
        /// 下载队列：依次下载 dgv_down 中等待的行，包括下载期间新加入的行
        /// </summary>
        private void DownWangxiaoData()
        {
            // Rows.Count is reread on every pass through the loop, so rows appended to dgv_down
            // while the loop runs are still reached.
            for (int i = 0; i < dgv_down.Rows.Count; i++)
            {
                DataGridViewRow row = dgv_down.Rows[i];
                // Only rows whose status is exactly "等待开始.." are taken; finished, failed or
                // running rows are skipped, so a row is not downloaded twice by the same queue.
                if (row.Cells[2].Value.ToString() != "等待开始..")
                {
                    continue;
                }
                // The status changes before the download starts, so the row is no longer waiting
                // while its transfer is in progress.
                row.Cells[2].Value = "正在下载";
                string filename = savepath + "\\" + row.Cells[0].Value + ".mp4";
                // The address is decoded from Base64 just before use, and the progress bar and
                // label are handed over for this one transfer.
                bool done = DownloadFile(helper.Base64_Decode(row.Cells[1].Value.ToString(), Encoding.UTF8), filename, ProgressBar1, DownLabel);
                row.Cells[2].Value = done ? "下载完成" : "下载失败";
            }
            DownStatus = false;
        }

        /// <summary>
        /// 开始下载(&E)：逐行下载 ResultGrid 中的地址
        /// </summary>
        private void DownData()
        {
            // Grid cells are changed only inside Invoke, so this loop can run off the UI thread;
            // every row is downloaded regardless of its status.
            for (int i = 0; i < ResultGrid.Rows.Count; i++)
            {
                DataGridViewRow row = ResultGrid.Rows[i];
                bool done = DownFile(helper.Base64_Decode(row.Cells[1].Value.ToString(), Encoding.UTF8), savepath + "\\" + row.Cells[0].Value + ".mp4");
                this.Invoke(new Action(() =>
                {
                    row.Cells[2].Value = done ? "下载完成" : "下载失败";
                }));
            }
            // DownStatus is cleared before the button is re-enabled, so the exit prompt no longer
            // asks once the last row is done.
            DownStatus = false;
            this.Invoke(new Action(() =>
            {
                this.ExportButton.Enabled = true;
                this.ExportButton.Text = "开始下载(&E)";
            }));
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="path"></param>
        public Boolean DownFile(string url, string path,string Referer="")
        {

            FileStream _FileStream = null;
            Stream _Stream = null;
            try
            {

                //新建文件，同名的旧文件被覆盖 
                _FileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                //远程请求文件 

                HttpWebRequest _WebRequest = WebRequest.Create(url) as HttpWebRequest;

                // The same user agent is sent for every request; Referer defaults to empty and is
                // set either way.
                _WebRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 6.1; WOW64; Trident/5.0)";
                _WebRequest.Referer = Referer;
                // GetResponse throws for error status codes, which lands in the catch and makes
                // the method return false.
                _Stream = (_WebRequest.GetResponse() as HttpWebResponse).GetResponseStream();


                // Copies in 1024-byte chunks until Read returns 0, which marks the end of the
                // response body.
                byte[] b = new byte[1024];

                //本次请求下载的 
                int _iReadSize = _Stream.Read(b, 0, b.Length);


                while (_iReadSize > 0)
                {
                    _FileStream.Write(b, 0, _iReadSize);
                    _iReadSize = _Stream.Read(b, 0, b.Length);
                }
                _FileStream.Close();
                _Stream.Close();
                return true;
            }
            catch
            {
                if (_FileStream != null) _FileStream.Close();
                if (_Stream != null) _Stream.Close();
                return false;
            }
        }


        //窗体拖动
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        /// <summary>
        /// SC_MOVE + HTCAPTION = 0xF010 + 0x0002 = 0xF012, the system move command that drags the
        /// window with the mouse as if the title bar were held.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;
        private void FormMain_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }



        private void skinButton_Exit_Click(object sender, EventArgs e)
        {
            // History is saved before the prompt, so it is written even if the user then declines
            // to exit.
            SaveHistoryXml();
            CheckStatus();
        }


        /// <summary>
        /// 读取历史记录XML
        /// </summary>
        private void LoadHistoryXml()
        {
            try
            {
                DataSet ds = new DataSet();
                // Auto mode reads any embedded schema written by SaveHistoryXml, then each "Url"
                // row supplies the Url and DownType columns.
                ds.ReadXml(historyxml, XmlReadMode.Auto);
                // A file with no "Url" table makes Tables["Url"] null, and the resulting exception
                // goes to the catch like a parse error.
                foreach (DataRow dr in ds.Tables["Url"].Rows)
                {
                    var Url = dr["Url"].ToString();
                    var DownType = dr["DownType"].ToString();
                    var index = dgv_history.Rows.Add();
                    dgv_history.Rows[index].Cells[0].Value = Url;
                    dgv_history.Rows[index].Cells[1].Value = DownType;
                    // Pauses the UI thread for 1 ms per row, so large histories take longer to
                    // load.
                    Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                helper.MessageExx("读取XML文件失败：" + ex.Message);
                // The bad file is renamed with a 13-digit timestamp suffix, so the next launch
                // finds no History.xml and creates an empty one.
                File.Move(historyxml, historyxml + ".old." + helper.GetTimeStamp(13));
            }
        }


        /// <summary>
        /// 写入历史记录XML
        /// </summary>
        private void SaveHistoryXml()
        {
            try
            {
                // The DataSet and table names give root element Root with one Url element per row,
                // holding child elements Url and DownType, which is the "Url" text and table
                // LoadHistoryXml looks for.
                DataSet ds = new DataSet("Root");
                DataTable dt = new DataTable("Url");
                ds.Tables.Add(dt);
                dt.Columns.Add("Url", typeof(string));
                dt.Columns.Add("DownType", typeof(string));
                foreach (DataGridViewRow dr in dgv_history.Rows)
                {
                    DataRow dtrow = dt.NewRow();
                    dtrow[0] = dr.Cells[0].Value;
                    dtrow[1] = dr.Cells[1].Value;
                    ds.Tables["Url"].Rows.Add(dtrow);
                }
                // WriteXml replaces the whole file with the current grid contents, so rows removed
                // from the grid are gone from disk too.
                // The schema is written with the rows: Mono cannot infer the nested Url table.
                ds.WriteXml(historyxml, XmlWriteMode.WriteSchema);
            }
            catch (Exception ex)
            {
                helper.MessageExx("写入XML文件失败：" + ex.Message);
            }
        }


        private void tabControl1_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        private void tabPage1_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        private void tabPage2_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        /// <summary>
        /// 移动窗体
        /// </summary>
        private void MoveForm()
        {
            // Releasing the capture the control took on mouse-down lets the system move loop track
            // the pointer.
            ReleaseCapture();
            SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }


        private void skinButton_Min_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Moves the tip 2 px left per tick; with Left 0 and Width 100, Right first drops below 0
        /// when Left reaches -102 after 51 ticks, and the label restarts at the panel's right edge.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            TipLabel.Left -= 2;
            if (TipLabel.Right < 0)
                TipLabel.Left = this.Panel_tip.Width;

        }



        private void ResultGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (ResultGrid.Rows.Count != 0)
            {
                // Column 2 queues a download, column 3 copies the play address and column 4
                // removes the row; the checks run in that order.
                if (e.ColumnIndex == 2)
                {
                    if (helper.Base64_Decode(ResultGrid.CurrentRow.Cells[1].Value.ToString(), Encoding.UTF8).Contains("http://bokecc.com"))
                    {
                        helper.MessageExx("保存到本地后请到Flash中打开下载...");
                    }
                    else
                    {
                        // Switches to tab index 2 and passes the row's name and still-encoded
                        // address to Data_List.
                        TabControl1.SelectedIndex = 2;
                        Data_List(dgv_down, ResultGrid.CurrentRow.Cells[0].Value.ToString(), ResultGrid.CurrentRow.Cells[1].Value.ToString());
                        // Only the first click starts the queue; later clicks only add rows, which
                        // the running loop picks up because it rereads Rows.Count.
                        if (DownStatus == false)
                        {
                            DownStatus = true;
                            DownWangxiaoData();
                        }
                    }
                }
                if (e.ColumnIndex == 3)
                {
                    Clipboard.Clear();
                    var strUri = helper.Base64_Decode(ResultGrid.CurrentRow.Cells[1].Value.ToString(), Encoding.UTF8);
                    // Decoded text containing the "\">BD" marker is treated as already copied, and
                    // the clipboard stays cleared.
                    if (strUri.Contains("\">BD") || strUri.Contains("\">BDX"))
                    {
                        helper.MessageExx("你晚了一步，刚已经复制！！");
                    }
                    else
                    {
                        if (strUri.Contains("player.youku.com"))
                        {
                            strUri = strUri.Substring(strUri.LastIndexOf("\" rel=\"video_src") + 2);
                            strUri = helper.GetBokeccUrl1("", strUri);
                        }
                        else if (strUri.Contains("http://bokecc.com"))
                        {
                            strUri = strUri.Substring(strUri.LastIndexOf("\" rel=\"video_src") + 2);
                            strUri = helper.GetDecodedUrl(strUri);
                        }
                        else if (strUri.Contains("bokecc.com"))
                        {
                            strUri = strUri.Substring(strUri.LastIndexOf("\" rel=\"video_src") + 2);
                            strUri = helper.GetBokeccUrl2("http://p.bokecc.com/player?", strUri);
                        }
                        else
                        {
                            strUri = strUri.Substring(strUri.LastIndexOf("\" rel=\"video_src") + 2);
                        }
                        Clipboard.SetText(strUri);
                        helper.MessageExx("复制播放地址成功......");
                    }

                }
                // RowIndex >= 0 excludes the header row; the removed row is CurrentRow, which the
                // click has just made the clicked row.
                if (e.ColumnIndex == 4 && e.RowIndex >= 0)
                {
                    ResultGrid.Rows.Remove(this.ResultGrid.CurrentRow);
                    return;
                }
            }
            else
            {
                helper.MessageExx("没有记录相关记录可以编辑....");
            }
        }

        private void CopyItem_Click(object sender, EventArgs e)
        {
            if (ResultGrid.Rows.Count == 0)
            {
                helper.MessageExx("没有记录相关记录可以编辑....");
                return;
            }
            Clipboard.Clear();
            // Copies the stored column 1 value as is, still Base64-encoded, unlike the column 3
            // click, which decodes it first.
            Clipboard.SetText(ResultGrid.CurrentRow.Cells[1].Value.ToString());
            helper.MessageExx("复制播放地址成功....");
        }

        private void DeleteItem_Click(object sender, EventArgs e)
        {
            if (ResultGrid.Rows.Count == 0)
            {
                helper.MessageExx("没有记录相关记录可以编辑....");
                return;
            }
            // Removes only CurrentRow; other selected rows stay.
            ResultGrid.Rows.Remove(this.ResultGrid.CurrentRow);
        }

        private void Panel1_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        private void tabPage1_MouseDown_1(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        private void TipLabel_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            try
            {
                // The count refresh is queued to the pool and marshalled back with Invoke; the
                // catch only covers a failure to queue.
                ThreadPool.QueueUserWorkItem(new WaitCallback(HandleRefreshData));
            }
            catch
            {
                helper.MessageExx("对不起，请检测你的网络....GetUpdate");
                Exit();
            }
        }



        private void RefreshData()
        {
            // Invoke is needed because this runs on a pool thread, and it blocks until the labels
            // are updated on the UI thread.
            this.Invoke(new Action(UpdateStatusLabels));
        }

        private void HandleRefreshData(object state)
        {
            RefreshData();
        }

        private void UpdateStatusLabels()
        {
            // Shows the result count and the download-queue count.
            NumLabel.Text = ResultGrid.Rows.Count.ToString();
            numberLabel.Text = dgv_down.Rows.Count.ToString();
        }

        /// <summary>
        /// 分析前：清空上次结果，导出按钮不可用
        /// </summary>
        private void BeginAnalysisUi()
        {
            // Clearing the old results first keeps rows from separate analyses apart, and
            // disabling export stops copying or exporting a half-built list.
            ResultGrid.Rows.Clear();
            ExportButton.Enabled = false;
        }

        /// <summary>
        /// 把分析的地址和它的类型（如 videojson）加入历史记录
        /// </summary>
        private void FillHistoryRows()
        {
            string downType = UrlTextBox.Text.Split('?')[0];
            var index = dgv_history.Rows.Add();
            // Reads UrlTextBox, so it must run before the analysis clears that box.
            dgv_history.Rows[index].Cells[0].Value = UrlTextBox.Text;
            dgv_history.Rows[index].Cells[1].Value = downType.Substring(downType.LastIndexOf("/") + 1);
        }

        private void EndAnalysisUi()
        {
            ExportButton.Enabled = true;
            // Restores the label that the "处理中" busy check in CopyAllData compares against.
            ExportButton.Text = "导出数据(&E)";
        }

        private void PictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        private void tabPage3_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        private void skinPanel1_MouseDown(object sender, MouseEventArgs e)
        {
            MoveForm();
        }

        private void skinButton_set_Click(object sender, EventArgs e)
        {
            // Opens the menu 1 px below the settings button's bottom edge.
            Point p = this.PointToScreen(this.skinButton_set.Location);
            p.Y = p.Y + (this.skinButton_set.Size.Height + 1);
            this.MoreMenu.Show(p);
        }

        private void ExitItem_Click(object sender, EventArgs e)
        {
            // Same steps as the exit button: history is saved, then exit is confirmed if a
            // download is running.
            SaveHistoryXml();
            CheckStatus();
        }
    }
}
