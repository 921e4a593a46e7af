/*
 * Window that announces a new version. logLabel is public so the caller can fill it with the
 * change text; the close button only closes the window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace superdownloader
{
    /// <summary>
    /// 发现新版本
    /// </summary>
    public class Update : Form
    {
        public Label logLabel;

        public Update()
        {
            Text = "发现新版本";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 200);
            logLabel = new Label { Location = new Point(12, 12), Size = new Size(336, 140) };
            Button closeButton = new Button { Text = "关闭", Location = new Point(273, 165) };
            closeButton.Click += (sender, e) => Close();
            Controls.Add(logLabel);
            Controls.Add(closeButton);
        }
    }
}
