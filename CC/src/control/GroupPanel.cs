using System.Windows.Forms;

namespace CC.control
{
    /// <summary>
    /// Shown in the circles tab in place of the list while the user belongs to no circle.
    /// </summary>
    public class GroupPanel : UserControl
    {
        private Label lblMsg;

        public GroupPanel()
        {
            this.lblMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.lblMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Text = "您还没有加入任何商圈";
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblMsg);
            this.Name = "GroupPanel";
            this.ResumeLayout(false);
        }
    }
}
