/*
 * These tests drive FormMain through its handlers and check what it writes to disk, shows in its
 * grids and reports as messages. StartTests cover what start-up does with the files found in the
 * working folder. AnalysisTests feed relay addresses of every kind into the address box.
 * ResultTests then export, copy, download and delete the analysed rows, and reload history in a
 * second form. MenuTests cover the version check, sign-in, technical update and settings dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using superdownloader;
using Xunit;

namespace SuperDownloader.Tests
{
    public class StartTests : FormTest
    {
        [Fact]
        public void FirstStartWritesDefaultSettingsAndAnEmptyHistory()
        {
            Start();
            Ini ini = new Ini(dir + @"\setting.ini");
            Assert.Equal(dir, ini.ReadValue("Root", "SavePath"));
            Assert.Equal("true", ini.ReadValue("Root", "CkZt"));
            Assert.Equal("", File.ReadAllText(dir + @"\History.xml"));
        }

        [Fact]
        public void AnOldSettingsFileResetsTheSettings()
        {
            File.WriteAllText(dir + @"\setting.ini", "[Root]\nSavePath=/elsewhere\n");
            // When an empty setting.ini.old sits beside it, the SavePath of /elsewhere must be
            // discarded and rewritten as the working folder.
            File.WriteAllText(dir + @"\setting.ini.old", "");
            Start();
            Assert.Equal(dir, new Ini(dir + @"\setting.ini").ReadValue("Root", "SavePath"));
        }

        [Fact]
        public void AnUnreadableHistoryIsSetAside()
        {
            // Truncated XML must produce exactly one message with the read-failure prefix, and the
            // file must be renamed to one History.xml.old.* file.
            File.WriteAllText(dir + @"\History.xml", "<Root><Url>");
            Start();
            Assert.StartsWith("读取XML文件失败：", Messages.Single());
            Assert.Single(Directory.GetFiles(dir, "History.xml.old.*"));
        }
    }

    public class AnalysisTests : FormTest
    {
        [Theory]
        [InlineData("videojson?notencode={0}course/algebra", "videojson", 2, "向量")]
        [InlineData("videoxjson?botany&from=list", "videoxjson", 2, "根")]
        [InlineData("m3u8json?course=algebra", "m3u8json", 2, "向量")]
        [InlineData("m3u8json?u={0}v/leaves?x", "m3u8json", 1, "叶")]
        [InlineData("ketangm3u8json?course=botany", "ketangm3u8json", 2, "根")]
        [InlineData("lem3u8json?course=algebra", "lem3u8json", 2, "向量")]
        [InlineData("searchjson?botany&kw=x", "searchjson", 2, "根")]
        [InlineData("playjson?algebra", "playjson", 2, "向量")]
        public void EachKindListsTheVideosAndIsKeptInHistory(string path, string kind, int rows, string title)
        {
            Start();
            Analyse(relay.BaseUrl + string.Format(path, relay.BaseUrl));
            DataGridView result = Get<DataGridView>("ResultGrid");
            Assert.Equal(rows, result.Rows.Count);
            // The m3u8json rows hold the title as the relay sends it, in Base64.
            object first = result.Rows[0].Cells[0].Value;
            // Passing first's text as the failure message shows the actual cell value when neither
            // form matches.
            Assert.True(title.Equals(first) || Convert.ToBase64String(Encoding.UTF8.GetBytes(title)).Equals(first), first.ToString());
            Assert.Equal(kind, Get<DataGridView>("dgv_history").Rows[0].Cells[1].Value);
            Assert.Empty(Messages);
        }

        [Theory]
        [InlineData("", "6250")]
        [InlineData("http://example.invalid/videojson?notencode=x", "7246")]
        [InlineData("{0}videojson?notencode=7162", "7210")]
        [InlineData("{0}videojson?notencode={0}course/unknown", "该页面找不到数据,请检查是否正确")]
        public void AnAddressThatGivesNoVideosSaysWhy(string address, string message)
        {
            Start();
            Analyse(string.Format(address, relay.BaseUrl));
            Assert.Equal(message, Messages.Single());
            Assert.Equal(0, Get<DataGridView>("ResultGrid").Rows.Count);
        }
    }

    public class ResultTests : FormTest
    {
        string Course()
        {
            // The outer videojson address carries a second relay address, course/algebra, as its
            // notencode value. That course analyses to two rows, 向量 and 矩阵.
            return relay.BaseUrl + "videojson?notencode=" + relay.BaseUrl + "course/algebra";
        }

        [Fact]
        public void ExportWritesTheTitleAndAddressPairsOrSaysWhyNot()
        {
            Start();
            Analyse(Course());
            Click("ExportButton_Click");
            // The export reports through the helper after the click returns, so the test pumps
            // until a message is recorded.
            Assert.True(WaitFor(() => Messages.Length > 0));
            Assert.Contains("algebra.txt", Messages[0]);
            foreach (string folder in Directory.GetDirectories(ProgramOutput()))
            {
                // This recreates, in the working folder, each folder name found in the program's
                // build output. After that, the second export must succeed and write
                // file\algebra.txt with every title followed by $$.
                Directory.CreateDirectory(Path.Combine(dir, Path.GetFileName(folder)));
            }
            Click("ExportButton_Click");
            Assert.True(WaitFor(() => Messages.Length > 1));
            Assert.Equal("导出成功,请在程序根目录[file]文件夹中查看...", Messages[1]);
            string text = File.ReadAllText(dir + @"\file\algebra.txt");
            Assert.Contains("向量$$", text);
            Assert.Contains("矩阵$$", text);
        }

        [Fact]
        public void CopyAllPutsEveryAddressOnTheClipboard()
        {
            Start();
            Analyse(Course());
            Click("CopyAllButton_Click");
            Assert.Equal("复制完成....", Messages.Single());
            Assert.Contains("videoid=vectors", Clipboard.GetText());
            Assert.Contains("videoid=matrices", Clipboard.GetText());
        }

        [Fact]
        public void AStatusClickQueuesAndDownloadsTheVideo()
        {
            Start();
            Analyse(Course());
            // Column 2 of row 1 is the second video's status cell. The download grid must then
            // hold one row showing the finished status, and 矩阵.mp4 must match the relay's bytes.
            ClickCell("ResultGrid_CellClick", "ResultGrid", 2, 1);
            DataGridView down = Get<DataGridView>("dgv_down");
            Assert.Equal("下载完成", down.Rows.Cast<DataGridViewRow>().Single().Cells[2].Value);
            Assert.Equal(RelayBytes(relay.BaseUrl + "json?key=0&videoid=matrices"), File.ReadAllBytes(dir + @"\矩阵.mp4"));
        }

        [Fact]
        public void ADownloadThatFailsSaysSoThoughAnEarlierFileIsThere()
        {
            // A separate relay is stopped after the analysis, so the later download cannot reach
            // it. A file already named 矩阵.mp4 must still not be reported as a success.
            RelayServer.Relay gone = new RelayServer.Relay(0);
            gone.Start();
            Start();
            Set("relayBaseUrl", gone.BaseUrl);
            Analyse(gone.BaseUrl + "videojson?notencode=" + gone.BaseUrl + "course/algebra");
            gone.Stop();
            File.WriteAllText(dir + @"\矩阵.mp4", "earlier");
            ClickCell("ResultGrid_CellClick", "ResultGrid", 2, 1);
            Assert.Equal("下载失败", Get<DataGridView>("dgv_down").Rows[0].Cells[2].Value);
        }

        [Fact]
        public void PlayAddressesDownloadThroughTheExportButton()
        {
            Start();
            Analyse(relay.BaseUrl + "playjson?botany");
            Button export = Get<Button>("ExportButton");
            Assert.Equal("开始下载(&E)", export.Text);
            File.WriteAllText(dir + @"\叶.mp4", "earlier");
            Click("ExportButton_Click");
            // The button text must switch to the running state and then return, enabled. The
            // earlier 叶.mp4 must be replaced by the relay's bytes.
            Assert.True(WaitFor(() => export.Text == "正在下载"));
            Assert.True(WaitFor(() => export.Text == "开始下载(&E)" && export.Enabled));
            Assert.Equal(RelayBytes(relay.BaseUrl + "json?key=0&videoid=leaves"), File.ReadAllBytes(dir + @"\叶.mp4"));
            Assert.Equal("下载完成", Get<DataGridView>("ResultGrid").Rows[0].Cells[2].Value);
        }

        [Fact]
        public void RowsAreDeletedAndHistoryIsReanalysedSavedAndLoaded()
        {
            Start();
            Analyse(Course());
            // Selecting column 4 of the first row and then deleting must leave the result grid
            // empty.
            ClickCell("ResultGrid_CellClick", "ResultGrid", 4, 0);
            Click("DeleteItem_Click");
            Assert.Equal(0, Get<DataGridView>("ResultGrid").Rows.Count);

            // Clicking the history row analyses the course again. The history must still hold that
            // one address, not a duplicate.
            ClickCell("dgv_history_CellClick", "dgv_history", 2, 0);
            Assert.Equal(2, Get<DataGridView>("ResultGrid").Rows.Count);
            Assert.Equal(Course(), Get<DataGridView>("dgv_history").Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);

            Call("SaveHistoryXml");
            // Dispose restores the starting directory, so the working folder is set again before a
            // second form loads the saved History.xml. xUnit calls Dispose once more at the end,
            // which disposes that second form.
            Dispose();
            Environment.CurrentDirectory = dir;
            Start();
            Assert.Equal(Course(), Get<DataGridView>("dgv_history").Rows[0].Cells[0].Value);
        }

        static string ProgramOutput()
        {
            // The program's own output folder, beside this test's: src/bin/<configuration>/net48.
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            string configuration = Path.GetFileName(Path.GetDirectoryName(bin));
            // The configuration is the name of the folder above the test's own. For a base
            // directory ending in tests\SuperDownloader.Tests\bin\Debug\net48, five ".." steps
            // reach the repository root, giving src\bin\Debug\net48.
            return Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", "..", "src", "bin", configuration, "net48"));
        }
    }

    public class MenuTests : FormTest
    {
        [Fact]
        public void VersionCheckSaysCurrentOrReportsAnUnreachableService()
        {
            Start();
            Click("CheckNewMenuItem_Click");
            Assert.True(WaitFor(() => Messages.Length > 0));
            Assert.Equal("当前版本已经是最新版本：" + MyHelper.myhelper.CurrentVersion, Messages.Single());

            // The test expects this address to be unreachable, so the second check must report a
            // read error instead of the version.
            Set("relayBaseUrl", "http://127.0.0.1:1/");
            Click("CheckNewMenuItem_Click");
            Assert.True(WaitFor(() => Messages.Length > 1));
            Assert.StartsWith("读取版本信息出错：", Messages[1]);
        }

        [Fact]
        public void OrdersAskForSignInAndTechnicalUpdateTakesTheLink()
        {
            Start();
            Click("PayItem_Click");
            // Ordering without signing in must record exactly that one sign-in prompt.
            Assert.Equal("请先登录！", Messages.Single());

            // Yes is chosen on the dialog that the technical update opens. The update must then
            // not record the timeout message.
            OnDialog(box => box.DialogResult = DialogResult.Yes);
            Click("TechnicalUpdateMenuItem_Click");
            Assert.DoesNotContain("更新超时，请稍后再试或联系管理员解决！", Messages);
        }

        [Fact]
        public void SettingSaveWritesSavePath()
        {
            Start();
            OnDialog(setting =>
            {
                // The settings dialog must hold exactly one TextBox and one Button. Clicking the
                // button after entering /videos must write that value to SavePath.
                setting.Controls.OfType<TextBox>().Single().Text = "/videos";
                setting.Controls.OfType<Button>().Single().PerformClick();
            });
            Click("SetMenuItem_Click");
            Assert.Equal("/videos", new Ini(dir + @"\setting.ini").ReadValue("Root", "SavePath"));
        }
    }
}
