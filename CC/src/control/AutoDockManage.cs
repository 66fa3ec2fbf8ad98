/*
 * A 300 ms timer drives the docking, and the form is moved only by changing its Top or Left. While
 * the form is shown, each tick works out the edge again from the primary screen's working area.
 * While it is hidden, the last edge is kept, so the slid-out position is not taken for a new edge.
 * The DockForm setter and ShowForm undo the slide, and the setter also puts back the TopMost value
 * set through IsTopMost.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CC.control
{
    /// <summary>
    /// Docks DockForm at the top, left or right screen edge: once the form touches an edge it
    /// slides out of sight, leaving a thin strip, when the mouse leaves it, and comes back when
    /// the mouse returns. IsActive holds it out (the main form sets it when opened from the tray
    /// and clears it on Deactivate). A null DockForm turns docking off.
    /// </summary>
    public class AutoDockManage : Component
    {
        private enum DockEdge { None, Top, Left, Right }

        /// <summary>
        /// Pixels left on screen while hidden. Example: a 300-pixel-high form at a working-area top
        /// of 0 moves to Top -297, leaving 3 rows for the mouse to reach.
        /// </summary>
        private const int Strip = 3;
        private Timer timer;
        private Form dockForm;
        private DockEdge edge = DockEdge.None;
        private bool isHidden = false;
        private bool isTopMost = false;

        public AutoDockManage(IContainer container)
        {
            container.Add(this);
            timer = new Timer();
            timer.Interval = 300;
            timer.Tick += new EventHandler(timer_Tick);
        }

        public Form DockForm
        {
            get { return dockForm; }
            set
            {
                // Ticks force TopMost on while docked, so turning docking off first brings the
                // form back and restores the stored TopMost.
                if (dockForm != null && value == null)
                {
                    ShowForm();
                    dockForm.TopMost = isTopMost;
                }
                dockForm = value;
                edge = DockEdge.None;
                isHidden = false;
                timer.Enabled = value != null;
            }
        }

        public bool IsActive { get; set; }

        public bool IsTopMost
        {
            get { return isTopMost; }
            set
            {
                isTopMost = value;
                // While docked, the tick decides TopMost, so the value is only stored here until
                // the form leaves the edge.
                if (dockForm != null && edge == DockEdge.None)
                    dockForm.TopMost = value;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Minimised, maximised, hidden or disposed forms are left where they are.
            if (dockForm == null || dockForm.IsDisposed || !dockForm.Visible || dockForm.WindowState != FormWindowState.Normal)
                return;
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            if (!isHidden)
            {
                // The order decides corners: a form touching both the top and the left edge docks
                // at the top.
                if (dockForm.Top <= screen.Top)
                    edge = DockEdge.Top;
                else if (dockForm.Left <= screen.Left)
                    edge = DockEdge.Left;
                else if (dockForm.Right >= screen.Right)
                    edge = DockEdge.Right;
                else
                    edge = DockEdge.None;
                dockForm.TopMost = edge != DockEdge.None || isTopMost;
            }
            if (edge == DockEdge.None)
                return;
            // While hidden, the bounds cover only the visible strip, so the pointer must reach
            // that strip.
            bool mouseIn = dockForm.Bounds.Contains(Control.MousePosition);
            if (isHidden && (mouseIn || IsActive))
            {
                ShowForm();
            }
            else if (!isHidden && !mouseIn && !IsActive && Control.MouseButtons == MouseButtons.None)
            {
                switch (edge)
                {
                    case DockEdge.Top:
                        dockForm.Top = screen.Top - dockForm.Height + Strip;
                        break;
                    case DockEdge.Left:
                        dockForm.Left = screen.Left - dockForm.Width + Strip;
                        break;
                    case DockEdge.Right:
                        // The form's left Strip columns stay inside the right edge of the working
                        // area.
                        dockForm.Left = screen.Right - Strip;
                        break;
                }
                isHidden = true;
            }
        }

        /// <summary>
        /// Brings a slid-out form back to the edge it is docked at.
        /// </summary>
        private void ShowForm()
        {
            // Called from the setter even when nothing is hidden, so it returns without moving the
            // form.
            if (!isHidden)
                return;
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            switch (edge)
            {
                case DockEdge.Top:
                    dockForm.Top = screen.Top;
                    break;
                case DockEdge.Left:
                    dockForm.Left = screen.Left;
                    break;
                case DockEdge.Right:
                    dockForm.Left = screen.Right - dockForm.Width;
                    break;
            }
            isHidden = false;
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is disposed with the component, so no tick reaches a released form.
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
