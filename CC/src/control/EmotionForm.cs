/*
 * Shows a GEmotionList inside a single borderless tab page and acts as a picker dialog. When the
 * list reports a clicked item, the emotion is stored and DialogResult becomes OK, or Cancel if no
 * emotion was under the pointer. Losing activation applies the same rule, so clicking away ends
 * the dialog. Callers read the result through the Emotion property afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CC.control
{
	public class EmotionForm : CC.Controls.GForm
	{
        private CC.Controls.GTabControl gTabControl1;
        private CC.Controls.GTabPage gTabPage1;
        private GEmotionList gEmotionList1;
        private Emotion emotion;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

		public EmotionForm()
		{
            InitializeComponent();
            // Must run after InitializeComponent, because it adds its page to gTabControl1, which
            // is created there.
            InitializeEmotion();
        }
        private void InitializeEmotion()
        {
            this.gTabPage1=new CC.Controls.GTabPage();
            this.gEmotionList1 = new GEmotionList();
            this.gTabPage1.SuspendLayout();
            this.gTabPage1.Text = "情绪";
            this.gTabControl1.GTabPages.Add(gTabPage1);
            // Replaces the Flat border set in InitializeComponent.
            this.gTabControl1.GBorderStyle = CC.Controls.GBorderStyle.None;

            this.gEmotionList1.Dock = DockStyle.Fill;
            this.gEmotionList1.BackColor = Color.White;
            this.gEmotionList1.ItemSelected += new GEmotionListItemEventHandler(gEmotionList1_ItemSelected);

            this.gTabPage1.Controls.Add(gEmotionList1);
            this.gTabPage1.ResumeLayout();
        }
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.gTabControl1 = new CC.Controls.GTabControl();
            this.SuspendLayout();
            // 
            // gTabControl1
            // 
            this.gTabControl1.Alignment = CC.Controls.GAlignment.Top;
            this.gTabControl1.Dock = DockStyle.Fill;
            this.gTabControl1.GBorderStyle = CC.Controls.GBorderStyle.Flat;
            this.gTabControl1.IsRound = true;
            this.gTabControl1.ItemSize = new System.Drawing.Size(60, 20);
            this.gTabControl1.Location = new System.Drawing.Point(0, 0);
            this.gTabControl1.Name = "gTabControl1";
            this.gTabControl1.SelectedIndex = 0;
            this.gTabControl1.Size = new System.Drawing.Size(368, 213);
            this.gTabControl1.TabIndex = 0;
            // 
            // EmotionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(368, 213);
            this.Controls.Add(this.gTabControl1);
            this.Name = "EmotionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "EmotionForm";
            this.ResumeLayout(false);

        }
        #endregion
        public Emotion Emotion
        {
            get { return emotion; }
        }
        private void gEmotionList1_ItemSelected(object sender, GEmotionListItemEventArgs e)
        {
            // A click outside a filled cell delivers null here, which gives Cancel.
            emotion = e.Emotion;
            if(emotion!=null)
                this.DialogResult = DialogResult.OK;
            else
                this.DialogResult = DialogResult.Cancel;
        }
        protected override void OnDeactivate(EventArgs e)
        {
            // Keeps an emotion chosen earlier as OK; otherwise clicking elsewhere cancels.
            this.DialogResult = emotion == null ? DialogResult.Cancel : DialogResult.OK;
            base.OnDeactivate(e);
        }

       
	}
}
