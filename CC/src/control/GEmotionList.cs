/*
 * Shows the image files of the "emotion" folder under the startup directory as a grid of 24-pixel
 * cells, 15 columns by 6 rows, one page at a time. Pages are read into innerList only as the user
 * moves forward. Moving the pointer works out which cell is under it, shows that image in a small
 * floating panel and raises ItemActived. A click raises ItemSelected with the emotion under the
 * pointer, or with null. The arrow and add buttons take their images from SkinConfig and reload
 * them whenever the skin changes. The constructor runs Initial first, which sets dir and
 * pageCount, and then LoadEmotion, which reads page 0.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace CC.control
{
	public class GEmotionList : System.Windows.Forms.UserControl
	{
        private static readonly int HEIGHT = 24, WIDTH = 24;
        /// <summary>
        /// 15 × 6 gives 90 cells per page.
        /// </summary>
        private static readonly int COLUMNS = 15, ROWS = 6;
        /// <summary>
        /// Zero-based index of the page shown.
        /// </summary>
        private int curPage = 0;
        /// <summary>
        /// Stays 0 when the emotion folder does not exist.
        /// </summary>
        private int pageCount=0;
        private CC.Controls.GPanel gPanel1;
        private CC.Controls.GButton gButton1;
	/// <summary>
	/// Grows page by page. It is null until LoadEmotion finds a folder or btnSelect adds an image.
	/// </summary>
	public	EmotionList innerList;
        public event GEmotionListItemEventHandler ItemSelected;
        public event GEmotionListItemEventHandler ItemActived;
        private CC.Controls.GButton btnForword;
        private CC.Controls.GButton btnback;
        private CC.Controls.GButton btnSelect;
        private CC.Controls.GButton lbl;
        /// <summary>
        /// Null when the folder is missing, which turns LoadEmotion into a no-op.
        /// </summary>
        private string dir;
        /// <summary>
        /// The emotion last under the pointer, kept so that ItemActived fires only when the hovered
        /// item changes.
        /// </summary>
        private Emotion old;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
		public GEmotionList()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();
            Initial();
            LoadEmotion();
            InitialSkin();
            UpdataLbl();
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // The preview panel stays hidden until gButton1 receives a background image.
            gPanel1.Visible = false;
            // This handler is removed in Dispose.
            CC.Common.gowk.SkinConfig.Instance.SkinChanged += new EventHandler(Instance_SkinChanged);
		}
        private void InitialSkin()
        {
            CC.Common.gowk.SkinConfig sw = CC.Common.gowk.SkinConfig.Instance;
            this.btnback.GImage.ActiveImage = sw.GetImage("/gowk_skin/images/scrollbar/scrollbar_leftarrowa");
            this.btnback.GImage.PressedImage = sw.GetImage("/gowk_skin/images/scrollbar/scrollbar_leftarrowp");
            this.btnback.GImage.NormalImage = sw.GetImage("/gowk_skin/images/scrollbar/scrollbar_leftarrow");

            this.btnForword.GImage.ActiveImage = sw.GetImage("/gowk_skin/images/scrollbar/scrollbar_rightarrowa");
            this.btnForword.GImage.PressedImage = sw.GetImage("/gowk_skin/images/scrollbar/scrollbar_rightarrowp");
            this.btnForword.GImage.NormalImage = sw.GetImage("/gowk_skin/images/scrollbar/scrollbar_rightarrow");

            this.btnSelect.GImage.Image = sw.GetImage("/gowk_skin/images/other/addimage");
        }

        private void Instance_SkinChanged(object sender, EventArgs e)
        {
            InitialSkin();
        }
        /// <summary>
        /// 绘制鼠标覆盖区域
        /// </summary>
        /// <param name="e"></param>
        ///
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (innerList == null) return;
            // Index of the hovered item, or -1 outside the grid. It decides which cell gets a
            // frame.
            int index = GetMouseOnItemIndex();
            Graphics g = e.Graphics;
            // For example, on page 1 fromIndex is 90 and toRectIndex is min(Count, 180).
            int fromIndex = COLUMNS * ROWS * curPage;
            int toRectIndex = Math.Min(innerList.Count, fromIndex + COLUMNS * ROWS);
            for (int i = fromIndex; i < toRectIndex; i++)
            {
                Rectangle rect = GetItemRectangle(i);
                if (i == index)
                {
                    Rectangle frame = rect;
                    // Shrinks the frame by 2 so its right and bottom edges stay inside the
                    // 24-pixel cell.
                    frame.Width-=2;
                    frame.Height-=2;
                    g.DrawRectangle(new Pen(Color.Gray), frame);
                }
              
                // Leaves a 2-pixel margin, so each image is drawn at 20×20.
                rect.Inflate(-2, -2);

                // An image that cannot be drawn is traced and skipped, so the rest of the page
                // still paints.
                try
                {
                    g.DrawImage(innerList[i].Image, rect);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (innerList == null) return;
            // When the pointer comes within one cell of the panel's horizontal span, the panel
            // jumps to the other side. If its Left is above 4 it moves to 4; otherwise it moves to
            // Width − 72 − 4, which is 292 at width 368.
            if (contains(e.X,gPanel1.Left- WIDTH,gPanel1.Right+WIDTH))
            {
                Trace.WriteLine(string.Format("width:{0}",this.Width/2));
                Trace.WriteLine(string.Format("e.x:{0}",e.X));
                int x= gPanel1.Left>4?4:this.Width - this.gPanel1.Width-4;
                Trace.WriteLine(x.ToString());
                gPanel1.Location = new Point(x, 4);
            }

            Emotion emo = GetCurrentEmotion();

            // Compares references. Leaving the grid changes the hovered item to null, which also
            // fires ItemActived and repaints.
            if (old != emo)
            {
                
                old = emo;
                // Setting this triggers gButton1_BackgroundImageChanged, which shows or hides the
                // panel.
                gButton1.BackgroundImage = emo == null ? null : emo.Image;
                if (ItemActived != null) ItemActived(this, new GEmotionListItemEventArgs(emo));
                Invalidate();
                
            }
           
        }

        private Emotion GetCurrentEmotion()
        {
            int index = GetMouseOnItemIndex();
            // The index can pass Count on a partly filled page.
            if (index != -1&&index<innerList.Count)
            {
                return innerList[index];
            }
            return null;
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (innerList == null) return;
            Emotion emo=GetCurrentEmotion();
            // Subscribers may receive null when the click is outside a filled cell.
            if (ItemSelected != null) ItemSelected(this, new GEmotionListItemEventArgs(emo));
            
        }
        /// <summary>
        /// 得到鼠标在当前哪个矩形上
        /// </summary>
        /// <returns></returns>
        private int GetMouseOnItemIndex()
        {
            // Example: at point (50, 30) on page 0, x is 2 and y is 1, so the index is 2 + 15 =
            // 17. On page 1 the same point gives 107.
            Rectangle rect = EmotionArea;
            Point pt = PointToClient(MousePosition);
            if (rect.Contains(pt))
            {
                int x = pt.X / WIDTH;
                int y = pt.Y / HEIGHT;
                return x + y * COLUMNS+curPage*ROWS*COLUMNS;
            }
            return -1;
        }
        /// <summary>
        /// 得到表情的矩形
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private Rectangle GetItemRectangle(int index)
        {
            // Position within the page. For index 107, j is 17: column 2, row 1, so the rectangle
            // starts at (51, 27).
            int j = index % (ROWS * COLUMNS);

            return new Rectangle(3 + j % COLUMNS * WIDTH, 3 + j / COLUMNS * HEIGHT, WIDTH, HEIGHT);
        }
        private bool contains(int value,int min,int max)
        {
            // Both bounds are exclusive.
            return value < max && value > min;
        }
        /// <summary>
        /// 表情区域的矩形
        /// </summary>
		Rectangle EmotionArea
        {
            get
            {
                // 360 × 144 pixels, starting at the control origin.
                return new Rectangle(0, 0, COLUMNS * WIDTH, ROWS * HEIGHT);
            }
        }
       
        /// <summary>
        /// 绘制背景
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            Graphics g = pevent.Graphics;
            Pen pen = new Pen(Color.LightBlue);
            // Draws 16 vertical and 7 horizontal lines, since the bounds are inclusive. This
            // outlines the 15 × 6 cells, shifted 3 pixels in.
            for (int i = 0; i <= COLUMNS; i++)
            {
                g.DrawLine(pen, 3 + i * WIDTH, 3, i * WIDTH + 3, ROWS * HEIGHT + 3);
            }
            for (int i = 0; i <= ROWS; i++)
            {
                g.DrawLine(pen, 3, 3 + i * HEIGHT, COLUMNS * WIDTH + 3, i * HEIGHT + 3);
            }
        }
        /// <summary>
        /// 得到页数
        /// </summary>
        /// <param name="cnt"></param>
        /// <returns></returns>
        private int GetPage(int cnt)
        {

            int perpage = COLUMNS * ROWS;
            int page = cnt / perpage;
            // Rounds up, so 91 files give 2 pages and 0 files give 0 pages.
            if (cnt % perpage != 0) page++;
            return page;
        }

        private void Initial()
        {
            string dir = Path.Combine(Application.StartupPath, "emotion");
            if (!Directory.Exists(dir)) return;
            this.dir = dir;
            // Counts every file, including those that LoadEmotion later skips by extension.
            int cnt = Directory.GetFiles(dir).Length;
            pageCount = GetPage(cnt);
            UpdataLbl();
        }
        public void Forword()
        {
            // Stops at the last page. With pageCount 0 the test is always true.
            if (curPage >= pageCount - 1) return;
            curPage++;
            int page =GetPage(innerList.Count);
            // Pages are appended to innerList one at a time as the user goes forward. A page is
            // loaded only while the list does not yet hold it.
            if (page <= curPage)
                LoadEmotion();
            Invalidate();
        }
        private void UpdataLbl()
        {
            // One-based, for example "1/3". With no folder it shows "1/0".
            lbl.Text=string.Format("{0}/{1}",curPage+1, pageCount);
        }
      
        public void Back()
        {
            // Only moves the view back. Loaded pages stay in innerList.
            if (curPage > 0)
                curPage--;
            Invalidate();
        }
        public int PageCount
        {
            get { return pageCount; } 
        }
        public void LoadEmotion()
        {
            if (dir == null) return;
            if (innerList == null) innerList = new EmotionList();
            //计算当前页索引
            int fromIndex=COLUMNS*ROWS*curPage;
            string[] files = Directory.GetFiles(dir);
            for (int i = fromIndex; i < fromIndex + (COLUMNS * ROWS) && i < files.Length; i++)
            {
                string f = files[i];
                // The extension, dot included, is looked up case-sensitively in this
                // space-separated list. Files that don't match are traced and skipped.
                if (".gif .bmp .jpg .jpeg .png .ico .psd ".IndexOf(Path.GetExtension(f)) == -1)
                {
                    Trace.WriteLine(f);
                    continue;
                }
                // Files that Image.FromFile cannot read are dropped without notice.
                try
                {
                    Emotion emo = new Emotion();
                    emo.Image = Image.FromFile(f);
                    emo.Path = f;
                    innerList.Add(emo);
                }
                catch
                {
                }
            }
        }
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Unsubscribes from the SkinConfig singleton so it stops calling into this
				// disposed control.
				CC.Common.gowk.SkinConfig.Instance.SkinChanged -= new EventHandler(Instance_SkinChanged);
				if( components != null )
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
            this.gPanel1 = new CC.Controls.GPanel();
            this.gButton1 = new CC.Controls.GButton();
            this.btnForword = new CC.Controls.GButton();
            this.btnback = new CC.Controls.GButton();
            this.lbl = new CC.Controls.GButton();
            this.btnSelect = new CC.Controls.GButton();
            this.gPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gPanel1
            // 
            this.gPanel1.BackColor = System.Drawing.Color.White;
            this.gPanel1.Controls.Add(this.gButton1);
            this.gPanel1.GBorderStyle = CC.Controls.GBorderStyle.Round;
            this.gPanel1.IsRound = true;
            this.gPanel1.Location = new System.Drawing.Point(4, 4);
            this.gPanel1.Name = "gPanel1";
            this.gPanel1.Size = new System.Drawing.Size(72, 72);
            this.gPanel1.TabIndex = 0;
            // 
            // gButton1
            // 
            this.gButton1.BackColor = System.Drawing.Color.Transparent;
            this.gButton1.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.gButton1.IsRound = true;
            this.gButton1.Location = new System.Drawing.Point(26, 25);
            this.gButton1.Name = "gButton1";
            this.gButton1.Size = new System.Drawing.Size(24, 24);
            this.gButton1.TabIndex = 0;
            this.gButton1.BackgroundImageChanged += new System.EventHandler(this.gButton1_BackgroundImageChanged);
            // 
            // btnForword
            // 
            this.btnForword.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnForword.GBorderStyle = CC.Controls.GBorderStyle.Flat;
            this.btnForword.IsRound = true;
            this.btnForword.Location = new System.Drawing.Point(320, 160);
            this.btnForword.Name = "btnForword";
            this.btnForword.Size = new System.Drawing.Size(16, 16);
            this.btnForword.TabIndex = 2;
            this.btnForword.Click += new System.EventHandler(this.gButton2_Click);
            // 
            // btnback
            // 
            this.btnback.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnback.GBorderStyle = CC.Controls.GBorderStyle.Flat;
            this.btnback.IsRound = true;
            this.btnback.Location = new System.Drawing.Point(288, 161);
            this.btnback.Name = "btnback";
            this.btnback.Size = new System.Drawing.Size(16, 16);
            this.btnback.TabIndex = 3;
            this.btnback.Click += new System.EventHandler(this.gButton3_Click);
            // 
            // lbl
            // 
            this.lbl.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lbl.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.lbl.IsRound = false;
            this.lbl.Location = new System.Drawing.Point(184, 161);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(80, 24);
            this.lbl.TabIndex = 4;
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSelect.GBorderStyle = CC.Controls.GBorderStyle.Flat;
            this.btnSelect.IsRound = true;
            this.btnSelect.Location = new System.Drawing.Point(16, 160);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(22, 22);
            this.btnSelect.TabIndex = 5;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // GEmotionList
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.lbl);
            this.Controls.Add(this.btnback);
            this.Controls.Add(this.btnForword);
            this.Controls.Add(this.gPanel1);
            this.Name = "GEmotionList";
            this.Size = new System.Drawing.Size(368, 192);
            this.gPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void gButton1_BackgroundImageChanged(object sender, EventArgs e)
        {
            // The panel is visible exactly while a hovered emotion supplies an image.
            if (gButton1.BackgroundImage == null)
            {
                gPanel1.Hide();
            }
            else
            {
                gPanel1.Show();
            }
        }

        private void gButton3_Click(object sender, EventArgs e)
        {
            Back();
            // Refreshes the page label after the page changes.
            UpdataLbl();
        }

        private void gButton2_Click(object sender, EventArgs e)
        {
            Forword();
            UpdataLbl();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog f = new OpenFileDialog();
            f.Filter = "*.gif/*.bmp/*.jpg/*.png|*.gif;*.bmp;*.jpg;*.png|所有文件|*.*";
            if (f.ShowDialog() == DialogResult.OK)
            {
                // The chosen file is copied into the emotion folder (made if missing), overwriting
                // any file with the same name; a file of the folder itself is not copied. The
                // Emotion created here still points at the source path.
                string file = Path.Combine(Application.StartupPath, "emotion/" + Path.GetFileName(f.FileName));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                if (Path.GetFullPath(f.FileName) != Path.GetFullPath(file))
                    File.Copy(f.FileName, file, true);
                Emotion emo = new Emotion();
                // The image is read from the chosen source file, not from the copy.
                emo.Image = Image.FromFile(f.FileName);
                emo.Path = f.FileName;
                if (innerList == null) innerList = new EmotionList();
                innerList.Add(emo);
                // Raised at once, so a hosting EmotionForm takes the added image as the chosen
                // emotion.
                if (ItemSelected != null) ItemSelected(this, new GEmotionListItemEventArgs(emo));
            }
            // Runs whether or not a file was chosen.
            f.Dispose();
        }
	}

    /// <summary>
    /// A plain data holder. This code sets only Image and Path, leaving Text and Tag null.
    /// </summary>
    public class Emotion
    {
        public string Text = null;
        public object Tag = null;
        public Image Image = null;
        public string Path = null;
    }
    //自定义列表
    public class EmotionList : ArrayList
    {
        /// <summary>
        /// Hides ArrayList's indexer with a typed one. The cast throws if something other than an
        /// Emotion was added.
        /// </summary>
        public new Emotion this[int i]
        {
            get { return (Emotion)base[i]; }
            set { base[i] = value; }
        }
    }
   
    public class GEmotionListItemEventArgs : EventArgs
    {
        /// <summary>
        /// Null when no emotion was under the pointer.
        /// </summary>
        public Emotion Emotion;
        public GEmotionListItemEventArgs(Emotion e)
        {
            Emotion = e;
        }
    }
}
