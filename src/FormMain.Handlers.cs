/*
 * Handles the main form's menu, grid and button events. These cover reanalysing or deleting
 * history rows, copying result links, opening the relay site, starting an update check, and
 * analysing the entered URL. Analysis first downloads text from relayBaseUrl, splits it into
 * pieces, and goes on only if the URL contains one of those pieces. The history handlers put a URL
 * into UrlTextBox and then call AnalysisButton_Click directly, and they refuse while
 * AnalysisButton is disabled. Every message text comes from ResourceStrings.DecryptString by index
 * and is shown through helper.MessageExx.
 */
namespace SuperDownloader
{
    using CCWin;
    using HtmlAgilityPack;
    using Loger;
    using MyHelper;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    public partial class FormMain : Form
    {
        /// <summary>
        /// Waits about mm milliseconds while still pumping window messages through
        /// Application.DoEvents, so other handlers can run re-entrantly meanwhile; a zero or
        /// negative mm returns at once.
        /// </summary>
        public static void Delay(int mm)
        {
            DateTime time = DateTime.Now;
            // The deadline is always measured from the fixed start time, so mm = 500 loops until
            // 500 ms after entry however long each DoEvents call takes.
            while (time.AddMilliseconds(mm) > DateTime.Now)
            {
                Application.DoEvents();
            }
        }

        private void reanalyseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dgv_history.Rows.Count == 0)
            {
                this.helper.MessageExx(ResourceStrings.DecryptString(6964));
            }
            else if (!this.AnalysisButton.Enabled)
            {
                this.helper.MessageExx(ResourceStrings.DecryptString(6986));
            }
            else
            {
                // Cells[0] of the selected history row holds the URL that is analysed again.
                this.UrlTextBox.Text = this.dgv_history.CurrentRow.Cells[0].Value.ToString();
                this.AnalysisButton_Click(sender, e);
            }
        }

        private void MoreMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the relay URL through the shell; if that throws, the program named by
                // resource string 7018 is started with the URL as its argument.
                Process.Start(this.relayBaseUrl);
            }
            catch
            {
                Process.Start(ResourceStrings.DecryptString(7018), this.relayBaseUrl);
            }
        }

        private void deletehistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dgv_history.Rows.Count == 0)
            {
                this.helper.MessageExx(ResourceStrings.DecryptString(6964));
            }
            else
            {
                // Deletes the selected row, not necessarily the one under the mouse.
                this.dgv_history.Rows.Remove(this.dgv_history.CurrentRow);
            }
        }

        /// <summary>
        /// Each of the first three columns shows its own message, header clicks included; any other
        /// column does nothing.
        /// </summary>
        private void dgv_down_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                this.helper.MessageExx(ResourceStrings.DecryptString(7064));
            }
            if (e.ColumnIndex == 1)
            {
                this.helper.MessageExx(ResourceStrings.DecryptString(7070));
            }
            if (e.ColumnIndex == 2)
            {
                this.helper.MessageExx(ResourceStrings.DecryptString(7076));
            }
        }

        /// <summary>
        /// Decodes Base64 input, DES-decrypts it with the UTF-8 bytes of key and iv, and returns
        /// UTF-8 text. Key or IV lengths DES rejects and padding errors throw inside the inner try
        /// and return the input unchanged; bad Base64 or null arguments reach the outer catch and
        /// return resource string 7046.
        /// </summary>
        public static string DES_Decrypt(string encryptedString, string key, string iv)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(key);
                byte[] rgbIV = Encoding.UTF8.GetBytes(iv);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                using (MemoryStream stream = new MemoryStream())
                {
                    byte[] inputBuffer = Convert.FromBase64String(encryptedString);
                    try
                    {
                        using (CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(bytes, rgbIV), CryptoStreamMode.Write))
                        {
                            stream2.Write(inputBuffer, 0, inputBuffer.Length);
                            // Writes the final block and removes padding so the memory stream
                            // holds the complete plaintext.
                            stream2.FlushFinalBlock();
                        }
                        // The CryptoStream's disposal closes the memory stream, but
                        // MemoryStream.ToArray still returns its contents after closing.
                        return Encoding.UTF8.GetString(stream.ToArray());
                    }
                    catch
                    {
                        return encryptedString;
                    }
                }
            }
            catch
            {
            }
            return ResourceStrings.DecryptString(7046);
        }

        private void ResultGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.ResultGrid.Rows.Count != 0)
            {
                // Double-clicking column 2 copies the column 1 text of the current row to the
                // clipboard.
                if (e.ColumnIndex == 2)
                {
                    Clipboard.Clear();
                    Clipboard.SetText(this.ResultGrid.CurrentRow.Cells[1].Value.ToString());
                    this.helper.MessageExx(ResourceStrings.DecryptString(6942));
                }
                // The RowIndex check stops a header double-click in column 3 from deleting the
                // selected row.
                if (e.ColumnIndex == 3 && e.RowIndex >= 0)
                {
                    this.ResultGrid.Rows.Remove(this.ResultGrid.CurrentRow);
                }
            }
        }

        private void dgv_history_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (this.dgv_history.Rows.Count == 0)
            {
                this.helper.MessageExx(ResourceStrings.DecryptString(6964));
            }
            else
            {
                if (e.ColumnIndex == 2)
                {
                    if (!this.AnalysisButton.Enabled)
                    {
                        this.helper.MessageExx(ResourceStrings.DecryptString(7082));
                    }
                    else
                    {
                        // Switches to the second tab and removes the history row before analysis
                        // starts on its URL.
                        this.TabControl1.SelectedIndex = 1;
                        this.UrlTextBox.Text = this.dgv_history.CurrentRow.Cells[0].Value.ToString();
                        this.dgv_history.Rows.Remove(this.dgv_history.CurrentRow);
                        this.AnalysisButton_Click(sender, e);
                    }
                }
                if (e.ColumnIndex == 3 && e.RowIndex >= 0)
                {
                    this.dgv_history.Rows.Remove(this.dgv_history.CurrentRow);
                }
            }
        }

        private void CopyAllButton_Click(object sender, EventArgs e)
        {
            this.CopyAllData();
        }

        private void CheckNewMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the update check on a thread-pool thread with null state so the form stays
            // responsive.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.HandleCheckApp2));
        }

        private void AnalysisButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an exactly empty box is rejected; whitespace goes on to the relay check.
                if (this.UrlTextBox.Text == string.Empty)
                {
                    this.helper.MessageExx(ResourceStrings.DecryptString(6250));
                }
                else
                {
                    int num = 0;
                    string text = this.UrlTextBox.Text;
                    // Downloads the relay text synchronously on the UI thread and splits it with
                    // the resource 7144 pattern ignoring case. The URL passes if it contains any
                    // piece, and an empty piece is contained in every string.
                    foreach (string str2 in Regex.Split(this.helper.GetWebClient(this.relayBaseUrl + ResourceStrings.DecryptString(7108)), ResourceStrings.DecryptString(7144), RegexOptions.IgnoreCase))
                    {
                        if (!text.Contains(str2))
                        {
                            // The break on the first hit means num ends as 1 only when some piece
                            // matched.
                            num = 0;
                        }
                        else
                        {
                            num = 1;
                            break;
                        }
                    }
                    if (num == 1)
                    {
                        // Invoke called from the UI thread runs these UI updates synchronously, in
                        // this order.
                        base.Invoke(new Action(this.BeginAnalysisUi));
                        base.Invoke(new Action(this.FillHistoryRows));
                        this.ExportButton.Text = ResourceStrings.DecryptString(7150);
                        // URLs containing either of two resource strings are refused after the
                        // analysis UI has started, so EndAnalysisUi has to undo it here.
                        if (this.UrlTextBox.Text.Contains(ResourceStrings.DecryptString(7162)) || this.UrlTextBox.Text.Contains(ResourceStrings.DecryptString(7186)))
                        {
                            this.helper.MessageExx(ResourceStrings.DecryptString(7210));
                            base.Invoke(new Action(this.EndAnalysisUi));
                        }
                        else
                        {
                            this.GetWangxiaoData(this.UrlTextBox.Text);
                        }
                    }
                    else
                    {
                        this.helper.MessageExx(ResourceStrings.DecryptString(7246));
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure, including the relay download, is logged and shown to the user
                // instead of propagating.
                this.log.Error(exception.Message);
                this.helper.MessageExx(exception.Message);
            }
        }
    }
}
