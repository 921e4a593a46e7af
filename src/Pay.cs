/*
 * Shows a fixed 360 by 200 window whose only control is a button that closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace superdownloader
{
    /// <summary>
    /// 我的订单：计费服务不在本程序中，这里只是一个可关闭的窗口
    /// </summary>
    public class Pay : Form
    {
        public Pay()
        {
            Text = "我的订单";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 200);
            Button closeButton = new Button { Text = "关闭", Location = new Point(273, 165) };
            closeButton.Click += (sender, e) => Close();
            Controls.Add(closeButton);
        }
    }
}
