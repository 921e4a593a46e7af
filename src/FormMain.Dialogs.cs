/*
 * Handles the menu clicks that open the order (pay) and settings dialogs and that launch a client
 * update, plus the form's disposal. The pay and update handlers query the relay server at
 * relayBaseUrl through helper.GetWebClient and act on the text it returns. PayForm and SetForm
 * hold reused dialog instances, which are recreated once they are null or disposed. Failures are
 * logged and then shown to the user as a message.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using superdownloader;

namespace SuperDownloader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// 我的订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PayItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The membership endpoint counts as logged in only when its reply is exactly "ok".
                // Any other reply leads to the login prompt.
                if (helper.GetWebClient(relayBaseUrl + "/OldData/APPAPI.aspx?Action=Member") == "ok")
                {
                    // A new dialog is built if none exists yet or the previous one was disposed.
                    // ShowDialog blocks until the user closes it.
                    if (PayForm == null || PayForm.IsDisposed)
                    {
                        PayForm = new Pay();
                        PayForm.TopMost = true;
                        PayForm.ShowDialog();
                    }
                    else
                    {
                        PayForm.BringToFront();
                        PayForm.ShowDialog();
                    }
                }
                else
                {
                    helper.MessageExx("请先登录！");
                }
            }
            catch (Exception er)
            {
                // Only the exception message is logged, and the user sees a generic network error.
                log.Error(er.Message);
                helper.MessageExx("系统运行错误：请检查网络连接是否正确或联系管理员解决！");
            }
        }
        private void webBrowser_log_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }
        #region 其它事项
        private void SetMenuItem_Click(object sender, EventArgs e)
        {
            if (SetForm == null || SetForm.IsDisposed)
            {
                SetForm = new Setting();
                SetForm.TopMost = true;
                SetForm.ShowDialog();
            }
            else
            {
                SetForm.BringToFront();
                SetForm.ShowDialog();
            }
        }
        /// <summary>
        /// 技术更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TechnicalUpdateMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (MessageBox.Show("确认要更新客户端么？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    string SendApiRtn = helper.GetWebClient(relayBaseUrl + "/Data/Products.aspx");
                    // The download link is searched for only when the reply contains the
                    // download-address marker.
                    if (SendApiRtn.Contains("下载地址："))
                    {
                        Uri downloadUri;
                        // The URL is taken from the first "http" to the end of the reply, trimmed.
                        // If there is no "http", IndexOf returns -1, Substring throws and the
                        // catch below runs. Only absolute http or https URIs are accepted.
                        if (Uri.TryCreate(SendApiRtn.Substring(SendApiRtn.IndexOf("http")).Trim(), UriKind.Absolute, out downloadUri)
                            && (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
                        {
                            // The URL is handed to the shell to open with its default handler.
                            System.Diagnostics.Process.Start(downloadUri.AbsoluteUri);
                        }
                        else
                        {
                            helper.MessageExx("更新超时，请稍后再试或联系管理员解决！");
                        }
                    }
                    else
                    {
                        helper.MessageExx("更新超时，请稍后再试或联系管理员解决！");
                    }
                  
                }
            }
            catch (Exception es)
            {
                log.Error(es.Message);
                helper.MessageExx("技术运行错误：请检查更新 或联系管理员解决！");
            }
        }
        #endregion
        /// <summary>
        /// 清理资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components are freed only on explicit disposal, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
