// Stand-in for the CCWin skin UI library (namespace CCWin.SkinControl), which no registry serves.
// Each skinned control is a plain subclass of the Windows Forms control it draws over; no skins.
using System.ComponentModel;
using System.Windows.Forms;

namespace CCWin.SkinControl
{
    public class SkinPictureBox : PictureBox { }
    public class SkinPanel : Panel { }
    public class SkinLabel : Label { }
    public class SkinButton : Button { }
    public class SkinTabControl : TabControl { }
    public class SkinTextBox : TextBox { }
    public class SkinDataGridView : DataGridView { }
    public class GifBox : PictureBox { }
    public class SkinProgressBar : ProgressBar { }

    public class SkinContextMenuStrip : ContextMenuStrip
    {
        public SkinContextMenuStrip(IContainer container) : base(container) { }
    }
}
