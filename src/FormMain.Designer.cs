using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SuperDownloader
{
    partial class FormMain
    {
        private DataGridViewTextBoxColumn ResultStatusColumn;
        private DataGridViewTextBoxColumn ResultCopyColumn;
        private DataGridViewTextBoxColumn ResultDeleteColumn;
        private DataGridViewTextBoxColumn HistoryReanalyseColumn;
        private DataGridViewTextBoxColumn HistoryDeleteColumn;
        private ContextMenuStrip ResultMenu;
        private ToolStripMenuItem CopyItem;
        private ToolStripMenuItem DeleteItem;
        private ContextMenuStrip HistoryMenu;
        private ToolStripMenuItem reanalyseToolStripMenuItem;
        private ToolStripMenuItem deletehistoryToolStripMenuItem;
        private ToolStripMenuItem CheckNewMenuItem;

        private void InitializeComponent()
        {
            this.components = new Container();
            this.skinPanel_top = new CCWin.SkinControl.SkinPanel();
            this.skinPictureBox2 = new CCWin.SkinControl.SkinPictureBox();
            this.VipPictureBox = new CCWin.SkinControl.SkinPictureBox();
            this.freePictureBox = new CCWin.SkinControl.SkinPictureBox();
            this.skinButton_set = new CCWin.SkinControl.SkinButton();
            this.skinButton_Min = new CCWin.SkinControl.SkinButton();
            this.skinButton_Exit = new CCWin.SkinControl.SkinButton();
            this.Panel_tip = new CCWin.SkinControl.SkinPanel();
            this.TipLabel = new CCWin.SkinControl.SkinLabel();
            this.panel_line = new Panel();
            this.TabControl1 = new CCWin.SkinControl.SkinTabControl();
            this.tabPage_home = new TabPage();
            this.webBrowser_log = new WebBrowser();
            this.skinLabel1 = new CCWin.SkinControl.SkinLabel();
            this.NumLabel = new CCWin.SkinControl.SkinLabel();
            this.numberLabel = new CCWin.SkinControl.SkinLabel();
            this.tabPage_de = new TabPage();
            this.UrlTextBox = new CCWin.SkinControl.SkinTextBox();
            this.AnalysisButton = new CCWin.SkinControl.SkinButton();
            this.ExportButton = new CCWin.SkinControl.SkinButton();
            this.CopyAllButton = new CCWin.SkinControl.SkinButton();
            this.gifBox1 = new CCWin.SkinControl.GifBox();
            this.ResultGrid = new CCWin.SkinControl.SkinDataGridView();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.ResultStatusColumn = new DataGridViewTextBoxColumn();
            this.ResultCopyColumn = new DataGridViewTextBoxColumn();
            this.ResultDeleteColumn = new DataGridViewTextBoxColumn();
            this.ResultMenu = new ContextMenuStrip(this.components);
            this.CopyItem = new ToolStripMenuItem();
            this.DeleteItem = new ToolStripMenuItem();
            this.tabPage_down = new TabPage();
            this.dgv_down = new CCWin.SkinControl.SkinDataGridView();
            this.dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            this.DownStatusColumn = new DataGridViewTextBoxColumn();
            this.ProgressBar1 = new CCWin.SkinControl.SkinProgressBar();
            this.DownLabel = new CCWin.SkinControl.SkinLabel();
            this.tabPage_history = new TabPage();
            this.dgv_history = new CCWin.SkinControl.SkinDataGridView();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            this.HistoryReanalyseColumn = new DataGridViewTextBoxColumn();
            this.HistoryDeleteColumn = new DataGridViewTextBoxColumn();
            this.HistoryMenu = new ContextMenuStrip(this.components);
            this.reanalyseToolStripMenuItem = new ToolStripMenuItem();
            this.deletehistoryToolStripMenuItem = new ToolStripMenuItem();
            this.tabPage_about = new TabPage();
            this.webBrowser1 = new WebBrowser();
            this.MoreMenu = new CCWin.SkinControl.SkinContextMenuStrip(this.components);
            this.MoreMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.SetMenuItem = new ToolStripMenuItem();
            this.PayItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.CheckNewMenuItem = new ToolStripMenuItem();
            this.TechnicalUpdateMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.ExitItem = new ToolStripMenuItem();
            this.timer1 = new Timer(this.components);
            this.timer2 = new Timer(this.components);
            this.imageList1 = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // skinPanel_top
            // 
            this.skinPanel_top.Dock = DockStyle.Top;
            this.skinPanel_top.Height = 40;
            this.skinPanel_top.Controls.AddRange(new Control[] { this.skinPictureBox2, this.VipPictureBox, this.freePictureBox, this.skinButton_set, this.skinButton_Min, this.skinButton_Exit });
            this.skinPanel_top.MouseDown += new MouseEventHandler(this.skinPanel1_MouseDown);
            this.skinPictureBox2.Bounds = new Rectangle(8, 4, 32, 32);
            this.skinPictureBox2.MouseDown += new MouseEventHandler(this.PictureBox1_MouseDown);
            this.VipPictureBox.Bounds = new Rectangle(48, 8, 24, 24);
            this.freePictureBox.Bounds = new Rectangle(76, 8, 24, 24);
            this.skinButton_set.Bounds = new Rectangle(650, 8, 60, 24);
            this.skinButton_set.Text = "设置";
            this.skinButton_set.Click += new System.EventHandler(this.skinButton_set_Click);
            this.skinButton_Min.Bounds = new Rectangle(714, 8, 36, 24);
            this.skinButton_Min.Text = "_";
            this.skinButton_Min.Click += new System.EventHandler(this.skinButton_Min_Click);
            this.skinButton_Exit.Bounds = new Rectangle(754, 8, 36, 24);
            this.skinButton_Exit.Text = "X";
            this.skinButton_Exit.Click += new System.EventHandler(this.skinButton_Exit_Click);
            // 
            // Panel_tip
            // 
            this.Panel_tip.Dock = DockStyle.Top;
            this.Panel_tip.Height = 24;
            this.Panel_tip.Controls.Add(this.TipLabel);
            this.Panel_tip.MouseDown += new MouseEventHandler(this.Panel1_MouseDown);
            this.TipLabel.AutoSize = true;
            this.TipLabel.Location = new Point(800, 5);
            this.TipLabel.Text = "输入课程页面地址，点击分析即可列出视频";
            this.TipLabel.MouseDown += new MouseEventHandler(this.TipLabel_MouseDown);
            this.panel_line.Dock = DockStyle.Top;
            this.panel_line.Height = 1;
            this.panel_line.BackColor = Color.Gray;
            // 
            // TabControl1
            // 
            this.TabControl1.Dock = DockStyle.Fill;
            this.TabControl1.Controls.AddRange(new Control[] { this.tabPage_home, this.tabPage_de, this.tabPage_down, this.tabPage_history, this.tabPage_about });
            this.TabControl1.MouseDown += new MouseEventHandler(this.tabControl1_MouseDown);
            // 
            // tabPage_home
            // 
            this.tabPage_home.Text = "首页";
            this.tabPage_home.Controls.AddRange(new Control[] { this.webBrowser_log, this.skinLabel1, this.NumLabel, this.numberLabel });
            this.tabPage_home.MouseDown += new MouseEventHandler(this.tabPage1_MouseDown);
            this.webBrowser_log.Bounds = new Rectangle(8, 40, 776, 380);
            this.webBrowser_log.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser_log_DocumentCompleted);
            this.skinLabel1.AutoSize = true;
            this.skinLabel1.Location = new Point(8, 12);
            this.skinLabel1.Text = "分析结果 / 下载队列：";
            this.NumLabel.AutoSize = true;
            this.NumLabel.Location = new Point(160, 12);
            this.NumLabel.Text = "0";
            this.numberLabel.AutoSize = true;
            this.numberLabel.Location = new Point(220, 12);
            this.numberLabel.Text = "0";
            // 
            // tabPage_de
            // 
            this.tabPage_de.Text = "视频分析";
            this.tabPage_de.Controls.AddRange(new Control[] { this.UrlTextBox, this.AnalysisButton, this.ExportButton, this.CopyAllButton, this.gifBox1, this.ResultGrid });
            this.tabPage_de.MouseDown += new MouseEventHandler(this.tabPage2_MouseDown);
            this.UrlTextBox.Bounds = new Rectangle(8, 10, 420, 24);
            this.AnalysisButton.Bounds = new Rectangle(436, 9, 100, 26);
            this.AnalysisButton.Text = "分析(&A)";
            this.AnalysisButton.Click += new System.EventHandler(this.AnalysisButton_Click);
            this.ExportButton.Bounds = new Rectangle(540, 9, 110, 26);
            this.ExportButton.Text = "导出数据(&E)";
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            this.CopyAllButton.Bounds = new Rectangle(654, 9, 100, 26);
            this.CopyAllButton.Text = "复制全部(&C)";
            this.CopyAllButton.Click += new System.EventHandler(this.CopyAllButton_Click);
            this.gifBox1.Bounds = new Rectangle(758, 9, 26, 26);
            // 
            // ResultGrid
            // 
            this.ResultGrid.Bounds = new Rectangle(8, 44, 776, 376);
            this.ResultGrid.Columns.AddRange(new DataGridViewColumn[] { this.dataGridViewTextBoxColumn1, this.dataGridViewTextBoxColumn2, this.ResultStatusColumn, this.ResultCopyColumn, this.ResultDeleteColumn });
            this.ResultGrid.ContextMenuStrip = this.ResultMenu;
            this.ResultGrid.CellClick += new DataGridViewCellEventHandler(this.ResultGrid_CellClick);
            this.ResultGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.ResultGrid_CellDoubleClick);
            this.dataGridViewTextBoxColumn1.HeaderText = "标题";
            this.dataGridViewTextBoxColumn1.Width = 200;
            this.dataGridViewTextBoxColumn2.HeaderText = "地址";
            this.dataGridViewTextBoxColumn2.Width = 320;
            this.ResultStatusColumn.HeaderText = "下载";
            this.ResultCopyColumn.HeaderText = "复制";
            this.ResultDeleteColumn.HeaderText = "删除";
            this.ResultMenu.Items.AddRange(new ToolStripItem[] { this.CopyItem, this.DeleteItem });
            this.CopyItem.Text = "复制";
            this.CopyItem.Click += new System.EventHandler(this.CopyItem_Click);
            this.DeleteItem.Text = "删除";
            this.DeleteItem.Click += new System.EventHandler(this.DeleteItem_Click);
            // 
            // tabPage_down
            // 
            this.tabPage_down.Text = "下载列表";
            this.tabPage_down.Controls.AddRange(new Control[] { this.dgv_down, this.ProgressBar1, this.DownLabel });
            this.tabPage_down.MouseDown += new MouseEventHandler(this.tabPage3_MouseDown);
            this.dgv_down.Bounds = new Rectangle(8, 8, 776, 376);
            this.dgv_down.Columns.AddRange(new DataGridViewColumn[] { this.dataGridViewTextBoxColumn5, this.dataGridViewTextBoxColumn6, this.DownStatusColumn });
            this.dgv_down.CellClick += new DataGridViewCellEventHandler(this.dgv_down_CellClick);
            this.dataGridViewTextBoxColumn5.HeaderText = "标题";
            this.dataGridViewTextBoxColumn5.Width = 200;
            this.dataGridViewTextBoxColumn6.HeaderText = "地址";
            this.dataGridViewTextBoxColumn6.Width = 420;
            this.DownStatusColumn.HeaderText = "状态";
            this.ProgressBar1.Bounds = new Rectangle(8, 392, 580, 20);
            this.DownLabel.AutoSize = true;
            this.DownLabel.Location = new Point(596, 395);
            this.DownLabel.Text = "下载进度：";
            // 
            // tabPage_history
            // 
            this.tabPage_history.Text = "历史记录";
            this.tabPage_history.Controls.Add(this.dgv_history);
            this.tabPage_history.MouseDown += new MouseEventHandler(this.tabPage1_MouseDown_1);
            this.dgv_history.Bounds = new Rectangle(8, 8, 776, 412);
            this.dgv_history.Columns.AddRange(new DataGridViewColumn[] { this.dataGridViewTextBoxColumn3, this.dataGridViewTextBoxColumn4, this.HistoryReanalyseColumn, this.HistoryDeleteColumn });
            this.dgv_history.ContextMenuStrip = this.HistoryMenu;
            this.dgv_history.CellClick += new DataGridViewCellEventHandler(this.dgv_history_CellClick);
            this.dataGridViewTextBoxColumn3.HeaderText = "Url";
            this.dataGridViewTextBoxColumn3.Width = 460;
            this.dataGridViewTextBoxColumn4.HeaderText = "DownType";
            this.HistoryReanalyseColumn.HeaderText = "重新分析";
            this.HistoryDeleteColumn.HeaderText = "删除";
            this.HistoryMenu.Items.AddRange(new ToolStripItem[] { this.reanalyseToolStripMenuItem, this.deletehistoryToolStripMenuItem });
            this.reanalyseToolStripMenuItem.Text = "重新分析";
            this.reanalyseToolStripMenuItem.Click += new System.EventHandler(this.reanalyseToolStripMenuItem_Click);
            this.deletehistoryToolStripMenuItem.Text = "删除";
            this.deletehistoryToolStripMenuItem.Click += new System.EventHandler(this.deletehistoryToolStripMenuItem_Click);
            // 
            // grids: no new-row line, read-only, whole rows; action columns hold no value
            // 
            foreach (DataGridView grid in new DataGridView[] { this.ResultGrid, this.dgv_down, this.dgv_history })
            {
                grid.AllowUserToAddRows = false;
                grid.ReadOnly = true;
                grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                grid.RowHeadersVisible = false;
            }
            // 
            // tabPage_about
            // 
            this.tabPage_about.Text = "关于";
            this.tabPage_about.Controls.Add(this.webBrowser1);
            this.webBrowser1.Dock = DockStyle.Fill;
            // 
            // MoreMenu
            // 
            this.MoreMenu.Items.AddRange(new ToolStripItem[] { this.MoreMenuItem, this.toolStripSeparator1, this.SetMenuItem, this.PayItem, this.toolStripSeparator2, this.CheckNewMenuItem, this.TechnicalUpdateMenuItem, this.toolStripSeparator3, this.ExitItem });
            this.MoreMenuItem.Text = "官方网站";
            this.MoreMenuItem.Click += new System.EventHandler(this.MoreMenuItem_Click);
            this.SetMenuItem.Text = "设置";
            this.SetMenuItem.Click += new System.EventHandler(this.SetMenuItem_Click);
            this.PayItem.Text = "我的订单";
            this.PayItem.Click += new System.EventHandler(this.PayItem_Click);
            this.CheckNewMenuItem.Text = "检查更新";
            this.CheckNewMenuItem.Click += new System.EventHandler(this.CheckNewMenuItem_Click);
            this.TechnicalUpdateMenuItem.Text = "技术更新";
            this.TechnicalUpdateMenuItem.Click += new System.EventHandler(this.TechnicalUpdateMenuItem_Click);
            this.ExitItem.Text = "退出";
            this.ExitItem.Click += new System.EventHandler(this.ExitItem_Click);
            // 
            // timers
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.timer2.Enabled = true;
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // FormMain
            // 
            this.ClientSize = new Size(800, 520);
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Controls.Add(this.TabControl1);
            this.Controls.Add(this.panel_line);
            this.Controls.Add(this.Panel_tip);
            this.Controls.Add(this.skinPanel_top);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.MouseDown += new MouseEventHandler(this.FormMain_MouseDown);
            this.ResumeLayout(false);
        }
    }
}
