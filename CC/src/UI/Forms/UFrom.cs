using System.Windows.Forms;

namespace CC.UI.Forms
{
    /// <summary>
    /// Plain borderless form; each subclass draws and drags its own title strip.
    /// </summary>
    public class UFrom : Form
    {
        public UFrom()
        {
            FormBorderStyle = FormBorderStyle.None;
        }
    }
}
