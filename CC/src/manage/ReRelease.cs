/*
 * A window that asks the server for counts of listings to re-send, shows them, and lets the user
 * start re-sending supply or purchase listings through the main form. Bind sends an XMPP IQ set,
 * and the reply callback fills the labels, stores the counts and page counts in
 * CC.Config.Rereplease, and only then shows the window. Those shared config fields carry state
 * between this window and the sending code, and window messages handled in WndProc move the two
 * progress bars as pages go out. ClassName.ReRelease holds this window's handle while it is open,
 * and is reset to -1 on close or on a non-result reply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CC.UI.Misc.Button;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.rereplease;
using CC.Config;
using agsXMPP;
using CC.code;

namespace CC.manage
{
	/// <summary>
	/// A ParentFrom subclass whose controls all sit on the inherited plMidMid panel.
	/// </summary>
	public class ReRelease : CC.UI.Forms.ParentFrom
	{
        private Container components = null;
        private CC.UI.Misc.Button.Button btnSendSale;
        private Label lblBuy;
        private Label lblSale;
        private Label lblTotal;
        private Label label3;
        private Label label2;
        private Label label1;
        private CC.UI.Misc.Button.Button btnCancel;
        private CC.UI.Misc.Button.Button btnSendBuy;
        private Label label6;
        private Label label5;
        private ProgressBar pbBuy;
        private ProgressBar pbSale;
        /// <summary>
        /// Becomes true only once a result reply has shown the window. Until then, activation
        /// messages are ignored.
        /// </summary>
        private bool IsShow = false;
        /// <summary>
        /// Id of the latest IQ sent by Bind, which is also the key its callback is registered under
        /// in the IqGrabber.
        /// </summary>
        private string packetId = "";

		public ReRelease()
		{
			InitializeComponent();
            // Other code finds this window through the stored handle. It is reset to -1 on close.
            ClassName.ReRelease = (long)Handle;
            MinimizeBox = true;
            MaximizeBox = false;
            // Closing is wired here rather than in the designer code, so the stored handle is
            // cleared whichever way the window closes.
            Closing += new CancelEventHandler(ReRelease_Closing);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The three count labels start at "0" and both progress bars keep their
        /// default range until a reply arrives.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReRelease));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblSale = new System.Windows.Forms.Label();
            this.lblBuy = new System.Windows.Forms.Label();
            this.btnSendSale = new CC.UI.Misc.Button.Button();
            this.btnSendBuy = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.pbSale = new System.Windows.Forms.ProgressBar();
            this.pbBuy = new System.Windows.Forms.ProgressBar();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.label6);
            this.plMidMid.Controls.Add(this.label5);
            this.plMidMid.Controls.Add(this.pbBuy);
            this.plMidMid.Controls.Add(this.pbSale);
            this.plMidMid.Controls.Add(this.btnCancel);
            this.plMidMid.Controls.Add(this.btnSendBuy);
            this.plMidMid.Controls.Add(this.btnSendSale);
            this.plMidMid.Controls.Add(this.lblBuy);
            this.plMidMid.Controls.Add(this.lblSale);
            this.plMidMid.Controls.Add(this.lblTotal);
            this.plMidMid.Controls.Add(this.label3);
            this.plMidMid.Controls.Add(this.label2);
            this.plMidMid.Controls.Add(this.label1);
            this.plMidMid.Size = new System.Drawing.Size(406, 296);
            this.plMidMid.Paint += new System.Windows.Forms.PaintEventHandler(this.plMidMid_Paint);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "总信息条数：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "供应信息条数：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(25, 85);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "求购信息条数：";
            // 
            // lblTotal
            // 
            this.lblTotal.AutoSize = true;
            this.lblTotal.Location = new System.Drawing.Point(120, 30);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(11, 12);
            this.lblTotal.TabIndex = 4;
            this.lblTotal.Text = "0";
            // 
            // lblSale
            // 
            this.lblSale.AutoSize = true;
            this.lblSale.Location = new System.Drawing.Point(120, 56);
            this.lblSale.Name = "lblSale";
            this.lblSale.Size = new System.Drawing.Size(11, 12);
            this.lblSale.TabIndex = 5;
            this.lblSale.Text = "0";
            // 
            // lblBuy
            // 
            this.lblBuy.AutoSize = true;
            this.lblBuy.Location = new System.Drawing.Point(120, 85);
            this.lblBuy.Name = "lblBuy";
            this.lblBuy.Size = new System.Drawing.Size(11, 12);
            this.lblBuy.TabIndex = 6;
            this.lblBuy.Text = "0";
            // 
            // btnSendSale
            // 
            this.btnSendSale.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSendSale.BackgroundImage")));
            this.btnSendSale.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSendSale.Caption = "重发供应信息";
            this.btnSendSale.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSendSale.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSendSale.Location = new System.Drawing.Point(58, 252);
            this.btnSendSale.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnSendSale.MouseDownImage")));
            this.btnSendSale.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnSendSale.MouseMoveImage")));
            this.btnSendSale.Name = "btnSendSale";
            this.btnSendSale.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnSendSale.NormalImage")));
            this.btnSendSale.Size = new System.Drawing.Size(85, 22);
            this.btnSendSale.TabIndex = 8;
            this.btnSendSale.ToolTip = null;
            this.btnSendSale.Click += new System.EventHandler(this.btnSendSale_Click);
            // 
            // btnSendBuy
            // 
            this.btnSendBuy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSendBuy.BackgroundImage")));
            this.btnSendBuy.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSendBuy.Caption = "重发求购信息";
            this.btnSendBuy.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSendBuy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSendBuy.Location = new System.Drawing.Point(178, 252);
            this.btnSendBuy.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnSendBuy.MouseDownImage")));
            this.btnSendBuy.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnSendBuy.MouseMoveImage")));
            this.btnSendBuy.Name = "btnSendBuy";
            this.btnSendBuy.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnSendBuy.NormalImage")));
            this.btnSendBuy.Size = new System.Drawing.Size(85, 22);
            this.btnSendBuy.TabIndex = 9;
            this.btnSendBuy.ToolTip = null;
            this.btnSendBuy.Click += new System.EventHandler(this.btnSendBuy_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.Caption = "取消";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancel.Location = new System.Drawing.Point(294, 252);
            this.btnCancel.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseDownImage")));
            this.btnCancel.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseMoveImage")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
            this.btnCancel.Size = new System.Drawing.Size(64, 22);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.ToolTip = null;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pbSale
            // 
            this.pbSale.Location = new System.Drawing.Point(15, 166);
            this.pbSale.Name = "pbSale";
            this.pbSale.Size = new System.Drawing.Size(373, 23);
            this.pbSale.TabIndex = 11;
            // 
            // pbBuy
            // 
            this.pbBuy.Location = new System.Drawing.Point(15, 213);
            this.pbBuy.Name = "pbBuy";
            this.pbBuy.Size = new System.Drawing.Size(373, 23);
            this.pbBuy.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 142);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(119, 12);
            this.label5.TabIndex = 13;
            this.label5.Text = "重发供应信息进度条:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 194);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(119, 12);
            this.label6.TabIndex = 14;
            this.label6.Text = "重发求购信息进度条:";
            // 
            // ReRelease
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(408, 337);
            this.Name = "ReRelease";
            this.Load += new System.EventHandler(this.ReRelease_Load);
            this.plMidMid.ResumeLayout(false);
            this.plMidMid.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Clears the handle so other code no longer finds this window once it closes.
        /// </summary>
        public void ReRelease_Closing(object sender, CancelEventArgs e)
        {
            ClassName.ReRelease = -1;
        }
        private void plMidMid_Paint(object sender, PaintEventArgs e)
        {

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ReRelease_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 重发
        /// </summary>
        public void Bind()
        {
            // Builds an IQ of type set with an empty Rereplease payload. The callback is what
            // fills the window, so constructing the form alone never shows it.
            agsXMPP.protocol.iq.rereplease.RerepleaseIq iq = new RerepleaseIq();
            iq.Rereplease = new agsXMPP.protocol.iq.rereplease.Rereplease();
            iq.Type = agsXMPP.protocol.client.IqType.set;
            // The id is kept before sending, and any callback already registered under it is
            // removed so that only RerepleaseResult answers this id.
            packetId = iq.Id;
            if (CC.code.FormAccess.xmlConn.IqGrabber != null)
                CC.code.FormAccess.xmlConn.IqGrabber.Remove(packetId);
            CC.code.FormAccess.xmlConn.IqGrabber.SendIq(iq, new IqCB(RerepleaseResult), null);
        }
        /// <summary>
        /// 接收结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="iq"></param>
        /// <param name="data"></param>
        private void RerepleaseResult(object sender, IQ iq, object data)
        {
            // The reply may arrive off the UI thread, so it is re-posted to the form's thread
            // before any control is touched.
            if (this.InvokeRequired)
                this.BeginInvoke(new IqCB(RerepleaseResult), sender, iq, data);
            else
            {
                // On any reply other than result the stored handle is reset and the method returns
                // before Show, so the window stays hidden.
                if (iq.Type != agsXMPP.protocol.client.IqType.result)
                {
                    ClassName.ReRelease = -1;
                    return;
                }
                agsXMPP.protocol.iq.rereplease.Rereplease rereplease = iq.Rereplease;
                if (rereplease != null)
                {
                    lblTotal.Text = rereplease.Total;
                    lblSale.Text = rereplease.Sale;
                    lblBuy.Text = rereplease.Buy;
                    // Convert.ToInt32 throws on non-numeric text.
                    CC.Config.Rereplease.Total = Convert.ToInt32(rereplease.Total);
                    CC.Config.Rereplease.Sale = Convert.ToInt32(rereplease.Sale);
                    CC.Config.Rereplease.Buy = Convert.ToInt32(rereplease.Buy);
                    // The comparison is on the reply text, so only exactly "0" disables both send
                    // buttons.
                    if (rereplease.Total == "0")
                    {
                        btnSendBuy.Enabled = false;
                        btnSendSale.Enabled = false;
                    }
                    // SaleSize and BuySize divide here, so a size of 0 throws
                    // DivideByZeroException.
                    int count = Convert.ToInt32(rereplease.Sale);
                    // Ceiling division turns a listing count into a page count. For example, 25
                    // listings with SaleSize 10 give 2 pages plus a remainder of 5, so 3 pages. A
                    // count of 0 gives 0 pages.
                    int page = count / CC.Config.Rereplease.SaleSize;
                    if (count % CC.Config.Rereplease.SaleSize > 0)
                        page += 1;
                    // The bar counts listings, not pages, so its values are page offsets times
                    // page size.
                    pbSale.Maximum = count;
                    CC.Config.Rereplease.SalePage = page;
                    count = Convert.ToInt32(rereplease.Buy);
                    // The same ceiling division for purchase listings. For example, 7 listings
                    // with BuySize 5 give 1 page plus a remainder of 2, so 2 pages.
                    page = count / CC.Config.Rereplease.BuySize;
                    if (count % CC.Config.Rereplease.BuySize > 0)
                        page += 1;
                    CC.Config.Rereplease.BuyPage = page;
                    pbBuy.Maximum = count;
                    // The flag is set by the sale button and read back here, so reopening the
                    // window mid-send restores the bar and keeps the button off.
                    if (CC.Config.Rereplease.IsSale == true)
                    {
                        // Pages before the one being sent count as done. With SendSalePage 3 and
                        // SaleSize 10 the bar shows 20. Page 0 would give a negative value, which
                        // is raised to 0.
                        int value = ((CC.Config.Rereplease.SendSalePage - 1) * CC.Config.Rereplease.SaleSize);
                        pbSale.Value = value < 0 ? 0 : value;
                        btnSendSale.Enabled = false;
                    }
                    if (CC.Config.Rereplease.IsBuy == true)
                    {
                        int value = ((CC.Config.Rereplease.SendBuyPage - 1) * CC.Config.Rereplease.BuySize);
                        pbBuy.Value = value < 0 ? 0 : value;
                        btnSendBuy.Enabled = false;
                    }
                }
                // This is reached even when the reply has no Rereplease payload. In that case the
                // window shows with the labels at "0".
                this.Show();
                this.Activate();
                IsShow = true;
            }
        }
		
		
		/// <summary>
		/// Handles two custom messages and always passes every message on to the base handler
		/// afterwards.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg)
			{
				case Windows.APP_WPARAM_ACTIVE:
					// Restoring is ignored until the first result has shown the window.
					if (IsShow)
					{
						if (WindowState == System.Windows.Forms.FormWindowState.Minimized)
							WindowState = System.Windows.Forms.FormWindowState.Normal;
						Show();
						Activate();
					}
					break;
                // LParam 0 and 1 move the sale and buy bars to the current page's offset. 3 and 4
                // fill the sale and buy bars.
                case Windows.SENDPROGRESS:
                    if ((int)m.LParam == 0)
                    {
                        // ProgressBar.Value throws when set outside Minimum to Maximum. Unlike the
                        // result path, nothing raises a negative value to 0 here, so SendSalePage
                        // must be at least 1 and the offset must not exceed the listing count.
                        pbSale.Value = (CC.Config.Rereplease.SendSalePage - 1) * CC.Config.Rereplease.SaleSize;
                    }
                    else if ((int)m.LParam == 1)
                    {
                        pbBuy.Value = (CC.Config.Rereplease.SendBuyPage - 1) * CC.Config.Rereplease.BuySize;
                    }
                    else if ((int)m.LParam == 3)
                    {
                        // An LParam of 2, or any value not listed, leaves both bars unchanged.
                        pbSale.Value = pbSale.Maximum;
                    }
                    else if ((int)m.LParam == 4)
                    {
                        pbBuy.Value = pbBuy.Maximum;
                    }
                    break;
			}
			base.WndProc(ref m);
		}

        /// <summary>
        /// Starts re-sending supply listings. The IsSale flag set here is what RerepleaseResult
        /// reads when the window is opened again.
        /// </summary>
        private void btnSendSale_Click(object sender, EventArgs e)
        {
            CC.Config.Rereplease.IsSale = true;
            // The form found by the stored handle is preferred over FormAccess.defaultFrom. If
            // neither exists nothing is sent, yet the flag and button still change.
            if (Control.FromHandle(new IntPtr(ClassName.Default)) != null)
            {
                ((frmDefault)Control.FromHandle(new IntPtr(ClassName.Default))).SendSaleInfo(null);
            }
            else if (FormAccess.defaultFrom!=null)
            {
                FormAccess.defaultFrom.SendSaleInfo(null);
            }
            // The button is disabled here. Nothing in this form enables it again, so a new send
            // needs a new window.
            btnSendSale.Enabled = false;
        }

        /// <summary>
        /// Same flow as the supply button, for purchase listings, using IsBuy and SendBuyInfo.
        /// </summary>
        private void btnSendBuy_Click(object sender, EventArgs e)
        {
            CC.Config.Rereplease.IsBuy = true;
            if (Control.FromHandle(new IntPtr(ClassName.Default))!=null)
            {
                ((frmDefault)Control.FromHandle(new IntPtr(ClassName.Default))).SendBuyInfo(null);
            }
            else if (FormAccess.defaultFrom!=null)
            {
                FormAccess.defaultFrom.SendBuyInfo(null);
            }
            // Disabled even when neither form was found and nothing was sent.
            btnSendBuy.Enabled = false;
        }
    }
}
