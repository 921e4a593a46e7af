/*
 * Edits one setting, Root/SavePath in setting.ini under the current working directory. The text
 * box is filled from the file when the form is built and written back only when Save is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace superdownloader
{
    /// <summary>
    /// 设置：setting.ini 中的 Root/SavePath
    /// </summary>
    public class Setting : Form
    {
        /// <summary>
        /// The path is fixed when the form is created, so it follows the working directory at that
        /// moment.
        /// </summary>
        Ini ini = new Ini(Environment.CurrentDirectory + @"\setting.ini");
        TextBox SavePathBox;

        public Setting()
        {
            Text = "设置";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(400, 110);
            Label label = new Label { Text = "保存路径", Location = new Point(12, 15), AutoSize = true };
            SavePathBox = new TextBox { Location = new Point(12, 40), Width = 376, Text = ini.ReadValue("Root", "SavePath") };
            Button saveButton = new Button { Text = "保存", Location = new Point(313, 75) };
            saveButton.Click += SaveButton_Click;
            Controls.Add(label);
            Controls.Add(SavePathBox);
            Controls.Add(saveButton);
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Writes the text as it stands, even when it is empty, then closes; closing the window
            // any other way leaves the file unchanged.
            ini.WriteValue("Root", "SavePath", SavePathBox.Text);
            Close();
        }
    }
}
