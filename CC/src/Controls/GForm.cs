using System.Windows.Forms;

namespace CC.Controls
{
    /// <summary>
    /// Borderless pop-up form.
    /// </summary>
    public class GForm : Form
    {
        public GForm()
        {
            FormBorderStyle = FormBorderStyle.None;
        }
    }
}
