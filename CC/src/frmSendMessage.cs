/*
 * Runs a one-to-one chat. The constructor looks the contact up in FormAccess.FriendList, clears
 * the contact's unread marker, adopts the shared message font, loads the quick replies and replays
 * unread rows from the local log. Outgoing input passes through one path. SendMsg collects
 * pictures from RTBSend and packs the font into a string. Send then sends the XMPP chat message
 * and logs it, AppendMsg echoes it into RTBRecord, and SendImage delivers the picture bytes
 * separately on the picture socket. A name of 32 or more characters marks a picture stored as a
 * .jpg under SendImageDir or ActivityDir; shorter names are emoticon resources. The font, the
 * Enter-key mode and the active chat window are shared through static FormAccess state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.iq.roster;
using CC.Common;
using CSharpWin;

namespace CC
{
    /// <summary>
    /// One window per contact, the one-to-one sibling of frmGroupSendMsg. It shows itself when
    /// created, replays the contact's unread messages, and sends text, emoticons and pictures.
    /// Callers keep its handle in Util.ChatForms; Closing removes it. Message 10000 with LParam 101
    /// or 100 tells it the contact came online or went offline.
    /// </summary>
    public class frmSendMessage : CC.UI.Forms.UFrom
    {
        /// <summary>
        /// Handled in WndProc for the online/offline notices, and also sent to the settings and log
        /// windows with the page number as last argument.
        /// </summary>
        private const int WM_SET_SHOWFORM = 10000;

        /// <summary>
        /// User name of the contact; the key of this window in Util.ChatForms.
        /// </summary>
        private string userName;
        /// <summary>
        /// The contact's roster entry, or null when the contact is not in FormAccess.FriendList.
        /// </summary>
        private RosterItem friend;
        /// <summary>
        /// Emoticon picker that writes into RTBSend; created on first use and again after it has
        /// been disposed.
        /// </summary>
        private frmFace face;
        /// <summary>
        /// Negated position of the press point in window terms, added to the screen cursor while
        /// dragging the title area.
        /// </summary>
        private Point mouseOffset;
        /// <summary>
        /// True between a left press and its release on the title area; only then does MouseMove
        /// move the window.
        /// </summary>
        private bool isMouseDown = false;
        /// <summary>
        /// Read by picMax_Click to choose between maximise and restore; flipped after every click.
        /// </summary>
        private bool isMax = true;

        public frmSendMessage(string userName)
        {
            // Double buffering cuts flicker when the borderless window repaints.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            this.userName = userName;
            // Null when the contact is not in the friend list; every later use of friend checks
            // for null.
            friend = CC.code.FormAccess.FriendList[userName] as RosterItem;
            // Opening the window counts as reading: the pending marker goes, and SetNoRead below
            // replays the messages themselves.
            if (CC.code.FormAccess.NoReadMsg.ContainsKey(userName))
                CC.code.FormAccess.NoReadMsg.Remove(userName);
            BindFont();
            this.Closing += new System.ComponentModel.CancelEventHandler(frmSendMessage_Closing);
            this.Activated += new EventHandler(frmSendMessage_Activated);
            // The first window to open publishes its font as the shared MsgFont; later windows
            // take that font, so a font change made in one chat window carries over to windows
            // opened afterwards.
            if (CC.code.FormAccess.MsgFont == null)
                CC.code.FormAccess.MsgFont = RTBSend.Font;
            else
                RTBSend.Font = CC.code.FormAccess.MsgFont;
            BindCmsMsg();
            // The font bar starts hidden; tsbtnFont and the context menu's font item toggle it.
            this.ctlFont1.Visible = false;
            // The screenshot button shows the configured hotkey in its text and tooltip.
            tsbCut.Text = "屏幕截图" + CC.Common.config.CutKeyStr;
            tsbCut.ToolTipText = "屏幕截图" + CC.Common.config.CutKeyStr;
            Bitmap faceBitmap = new Bitmap(Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.button.lt_bq.gif")));
            // The toolbar icon is the top-left 24x22 region of the button image, clamped to the
            // image's own size because Clone needs a rectangle inside the bitmap.
            TsbtnFace.Image = (Image)faceBitmap.Clone(new Rectangle(0, 0, Math.Min(24, faceBitmap.Width), Math.Min(22, faceBitmap.Height)), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);

            // The display name falls back to the user name when there is no roster entry or its
            // Name is empty; name "Support" and user "u1001" give "Support(u1001)".
            string name = friend != null && !string.IsNullOrEmpty(friend.Name) ? friend.Name : userName;
            lblUserName.Text = name + "(" + userName + ")";
            this.Text = "与 " + name + " 对话";
            // Online means a numeric OnLine value from 1 to 6; "3" shows online, while "0", "7" or
            // a missing roster entry show offline.
            SetOnLine(friend != null && Web.Common.Utils.IsNumeric(friend.OnLine) && Convert.ToInt32(friend.OnLine) >= 1 && Convert.ToInt32(friend.OnLine) < 7);
            Show();
            SetNoRead();
            // Activating raises Activated, which makes this the window that receives hotkey
            // screenshots.
            Activate();
        }

        public void frmSendMessage_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The contact's entry is removed so nothing finds this closing window by userName.
            Util.ChatForms.Remove(userName);
        }

        /// <summary>
        /// The active chat window receives the screenshot taken with the hotkey.
        /// </summary>
        private void frmSendMessage_Activated(object sender, EventArgs e)
        {
            // Screenshots go to whichever chat window was activated last.
            CC.code.FormAccess.frmSM = this;
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Other messages go straight to the base handler; message 10000 with an LParam other
            // than 101 or 100 changes nothing, and it still reaches base.WndProc.
            if (m.Msg == WM_SET_SHOWFORM)
            {
                if (m.LParam.ToInt32() == 101)
                    SetOnLine(true);
                else if (m.LParam.ToInt32() == 100)
                    SetOnLine(false);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Shows the contact's avatar in colour when online and grey (the image 25 places later in
        /// the shared list) when offline or invisible.
        /// </summary>
        private void SetOnLine(bool onLine)
        {
            lblStatus.Text = onLine ? "在线" : "离线";
            // The avatar index comes from the roster entry's Header; a missing entry or a
            // non-numeric value uses image 0.
            int header = 0;
            if (friend != null && Web.Common.Utils.IsNumeric(friend.Header))
                header = Convert.ToInt32(friend.Header);
            // Image 0 has no grey twin, so it is used in both states; header 3 gives index 3
            // online and 28 offline.
            int index = onLine || header == 0 ? header : header + 25;
            // An index past the end of the shared list leaves the previous picture in place.
            if (index < CC.code.FormAccess.imgList.Images.Count)
                picHeader.Image = CC.code.FormAccess.imgList.Images[index];
        }

        #region 消息显示
        /// <summary>
        /// Appends one message to box: the header line in titleColor, then the text with its
        /// emoticons and pictures, styled by fontName ("name|A|B|G|R|size|italic|underline|bold|").
        /// face holds "position,name|" pairs; a name of 32 or more characters is a picture
        /// "&lt;name&gt;.jpg" in imageDir, a shorter one an emoticon resource.
        /// </summary>
        public static void AppendMsg(IMLibrary.ExtRichTextBox.MyExtRichTextBox box, string title, Color titleColor, string body, string face, string fontName, string imageDir)
        {
            // Only the header text takes the title colour and font; the two spaces after it are
            // left out of the selection.
            int start = box.TextLength;
            box.AppendText(title + "  ");
            box.Select(start, title.Length);
            box.SelectionColor = titleColor;
            box.SelectionFont = new Font("宋体", 10);
            // Positions in face are counted against this converted text, so the HTML breaks must
            // become newlines first.
            string msgtext = (body ?? "").Replace("<br />", "\n").Replace("<br/>", "\n").Replace("<br>", "\n");
            int bodyStart = box.TextLength;
            if (!string.IsNullOrEmpty(face))
            {
                string[] allGif = face.Split('|');
                // streamPos counts characters written plus one per picture already placed,
                // matching face's positions, while textPos counts characters of msgtext used; body
                // "ab" with face "1,smile|" writes "a", then the picture, then "b".
                int streamPos = 0; int textPos = 0;
                // The final split element is the empty text after the last '|' and is skipped.
                for (int i = 0; i < allGif.Length - 1; i++)
                {
                    string[] entry = allGif[i].Split(',');
                    int number = Convert.ToInt32(entry[0]) - streamPos;
                    // A position behind the text already written or beyond the end is clamped, so
                    // Substring stays in range and pictures keep their order.
                    if (number < 0)
                        number = 0;
                    if (number > msgtext.Length - textPos)
                        number = msgtext.Length - textPos;
                    box.AppendText(msgtext.Substring(textPos, number));
                    // The caret is put at the end before the picture is added.
                    box.SelectionStart = box.TextLength;
                    textPos += number;
                    streamPos += number;
                    Image im;
                    if (entry[1].Length >= 32)
                    {
                        // A name containing any path part is refused and shown as the error image,
                        // so only files directly inside imageDir are read.
                        string path = Path.Combine(imageDir, entry[1] + ".jpg");
                        if (Path.GetFileName(entry[1]) != entry[1])
                            im = CC.Util.imageError;
                        else if (File.Exists(path))
                        {
                            // A file that is present but unreadable shows the error image; a file
                            // not yet on disk shows the waiting image, because pictures arrive
                            // separately from the message.
                            try { im = Image.FromFile(path); }
                            catch { im = CC.Util.imageError; }
                        }
                        else
                            im = CC.Util.imageWait;
                    }
                    else if (box.findPic(entry[1]) != null)
                        im = box.findPic(entry[1]).Image;
                    else
                    {
                        // Shorter names are emoticons: one already in the box is reused, otherwise
                        // it is loaded from the embedded face resources, and a missing resource
                        // shows the error image.
                        try { im = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.face." + entry[1] + ".gif")); }
                        catch { im = CC.Util.imageError; }
                    }
                    box.addGifControl(entry[1], im);
                    // Each picture takes one position in face's numbering.
                    streamPos++;
                }
                // Text left after the last picture closes the line.
                box.AppendText(msgtext.Substring(textPos) + "  " + '\n');
            }
            else
            {
                box.AppendText(msgtext + '\n');
            }
            // The whole body, pictures included, is selected so the sender's font and colour apply
            // to it.
            box.Select(bodyStart, box.TextLength - bodyStart);
            string[] fonts = (fontName ?? "").Split('|');
            // A font string with fewer than nine fields, such as the empty one quick replies send,
            // keeps the box's default style.
            if (fonts.Length > 8)
            {
                // The colour fields are stored as A, B, G, R and reordered into FromArgb's A, R,
                // G, B; "Arial|255|0|0|255|9|0|0|1|" gives opaque red, 9 point, bold.
                box.SelectionColor = Color.FromArgb(Convert.ToInt32(fonts[1]), Convert.ToInt32(fonts[4]), Convert.ToInt32(fonts[3]), Convert.ToInt32(fonts[2]));
                FontStyle fs = FontStyle.Regular;
                if (fonts[6] == "1")
                    fs = FontStyle.Italic;
                if (fonts[7] == "1")
                    fs = fs | FontStyle.Underline;
                if (fonts[8] == "1")
                    fs = fs | FontStyle.Bold;
                box.SelectionFont = new Font(fonts[0], (float)Convert.ToDouble(fonts[5]), fs);
            }
            // The selection collapses at the end so the next append and the scroll both start from
            // the last line.
            box.Select(box.TextLength, 0);
            box.ScrollToCaret();
        }

        /// <summary>
        /// Folder of this user's received one-to-one pictures.
        /// </summary>
        public static string ActivityDir
        {
            get { return Path.Combine(Application.StartupPath, "Users", CC.code.FormAccess.xmlConn.MyJID.User, "Activity"); }
        }

        /// <summary>
        /// Folder of the pictures this user sends.
        /// </summary>
        public static string SendImageDir
        {
            // InsertPicture creates this folder on demand, and SendMsg reads outgoing pictures
            // back from it by name.
            get { return Path.Combine(Application.StartupPath, "Users", CC.code.FormAccess.xmlConn.MyJID.User, "sendImage"); }
        }

        /// <summary>
        /// Shows the contact's unread messages from the local log, which marks them read; the
        /// main form calls it again for each message that arrives while the window is open.
        /// </summary>
        public void SetNoRead()
        {
            // The log belongs to the logged-in account; NoRead returns the contact's unread rows
            // in its first table.
            MessageLog msgLog = new MessageLog(Application.StartupPath, CC.code.FormAccess.auth.Username);
            System.Data.DataSet ds = msgLog.NoRead(userName);
            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                // Any '@' in the stored date becomes ':' before parsing, and only the time of day
                // is shown.
                string title = dr["sendertruename"].ToString() + "(" + Convert.ToDateTime(dr["senddate"].ToString().Replace("@", ":")).ToString("HH:mm:ss") + ")";
                // Received messages get blue headers and take their pictures from ActivityDir;
                // sent ones are echoed in red.
                AppendMsg(RTBRecord, title, Color.Blue, dr["message"].ToString(), dr["messageimg"].ToString(), dr["FontName"].ToString(), ActivityDir);
            }
            RTBSend.Focus();
        }

        /// <summary>
        /// Writes a notice in blue into the record instead of sending.
        /// </summary>
        private void Notice(string text)
        {
            // Only the notice text is coloured, in the same header font AppendMsg uses.
            int start = RTBRecord.TextLength;
            RTBRecord.AppendText(text + "  ");
            RTBRecord.Select(start, text.Length);
            RTBRecord.SelectionColor = Color.Blue;
            RTBRecord.SelectionFont = new Font("宋体", 10);
            RTBRecord.Select(RTBRecord.TextLength, 0);
        }
        #endregion

        #region 字体设置
        public void BindFont()
        {
            // Wires the hidden font bar to this window's input box; the constructor calls it once,
            // so each handler is attached once.
            this.ctlFont1.btnBord.Click += new EventHandler(btnBord_Click);
            this.ctlFont1.btnItalic.Click += new EventHandler(btnItalic_Click);
            this.ctlFont1.btnColor.Click += new EventHandler(btnColor_Click);
            this.ctlFont1.btnUnderLine.Click += new EventHandler(btnUnderLine_Click);
            this.ctlFont1.cbFontName.SelectedIndexChanged += new EventHandler(cbFontName_SelectedIndexChanged);
            this.ctlFont1.cbFontSize.SelectedIndexChanged += new EventHandler(cbFontSize_SelectedIndexChanged);
        }

        /// <summary>
        /// Turns one style flag of the input font on or off, keeping the others; the result is
        /// also the shared MsgFont.
        /// </summary>
        private void ToggleStyle(FontStyle flag)
        {
            // XOR flips only the chosen flag; toggling Bold on a Bold|Italic font leaves Italic.
            CC.code.FormAccess.MsgFont = new Font(RTBSend.Font, RTBSend.Font.Style ^ flag);
            RTBSend.Font = CC.code.FormAccess.MsgFont;
        }
        private void btnBord_Click(object sender, EventArgs e)
        {
            ToggleStyle(FontStyle.Bold);
        }
        private void btnItalic_Click(object sender, EventArgs e)
        {
            ToggleStyle(FontStyle.Italic);
        }
        private void btnUnderLine_Click(object sender, EventArgs e)
        {
            ToggleStyle(FontStyle.Underline);
        }
        private void btnColor_Click(object sender, EventArgs e)
        {
            // The colour applies to the whole input box and goes out in the font string's colour
            // fields; it is not stored in MsgFont, so each window keeps its own colour.
            if (ctlFont1.colorDialog1.ShowDialog() == DialogResult.OK)
                RTBSend.ForeColor = ctlFont1.colorDialog1.Color;
            RTBSend.Focus();
        }
        private void cbFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex -1 means no list entry is chosen, and the font is left as it is.
            if (ctlFont1.cbFontName.SelectedIndex > -1)
            {
                CC.code.FormAccess.MsgFont = new Font(ctlFont1.cbFontName.Text, RTBSend.Font.Size, RTBSend.Font.Style);
                RTBSend.Font = CC.code.FormAccess.MsgFont;
            }
        }
        private void cbFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The size list text is parsed as a whole number, and the family and style are kept.
            CC.code.FormAccess.MsgFont = new Font(RTBSend.Font.FontFamily.Name, Convert.ToInt32(ctlFont1.cbFontSize.Text), RTBSend.Font.Style);
            RTBSend.Font = CC.code.FormAccess.MsgFont;
        }
        #endregion

        #region 工具栏
        private void tsbtnFont_Click(object sender, EventArgs e)
        {
            // Showing or hiding the bar changes the record's height, so the record is scrolled
            // back to its end and the focus returns to typing.
            this.ctlFont1.Visible = !this.ctlFont1.Visible;
            RTBRecord.Select(RTBRecord.TextLength, 0);
            RTBRecord.ScrollToCaret();
            RTBSend.Focus();
        }

        /// <summary>
        /// Copies the chosen picture into sendImage under its MD5 plus ten random characters (a
        /// name of 32 or more characters marks a picture) and inserts it into the input box. After
        /// a dialog the input box takes the focus back, which Mono leaves elsewhere.
        /// </summary>
        private void tsbtnCutPic_Click(object sender, EventArgs e)
        {
            // The file must still exist after the dialog closes; an image that cannot be loaded is
            // dropped by the empty catch.
            if (openFileDialog1.ShowDialog() == DialogResult.OK && File.Exists(openFileDialog1.FileName))
            {
                try
                {
                    Image im = Image.FromFile(openFileDialog1.FileName);
                    InsertPicture(IMLibrary.Class.Hasher.GetMD5Hash(openFileDialog1.FileName) + Web.Common.Rand.Str(10), im);
                }
                catch
                {
                }
            }
            RTBSend.Focus();
        }

        private void InsertPicture(string fileName, Image img)
        {
            // CreateDirectory leaves an existing folder as it is, so it runs on every insert.
            Directory.CreateDirectory(SendImageDir);
            string fileAllName = Path.Combine(SendImageDir, fileName + ".jpg");
            // An existing file with the same name is kept rather than overwritten; every picture
            // is saved as JPEG whatever its source format.
            if (!File.Exists(fileAllName))
                img.Save(fileAllName, System.Drawing.Imaging.ImageFormat.Jpeg);
            // The name given here is treated as a picture name by AppendMsg and SendMsg, because
            // it has 32 or more characters.
            RTBSend.addGifControl(fileName, img);
        }

        private void tsbCut_Click(object sender, EventArgs e)
        {
            // The capture tool uses the application's own cursors for selecting and drawing.
            CaptureImageTool capture = new CaptureImageTool();
            capture.SelectCursor = CC.code.CursorManager.ArrowNew;
            capture.DrawCursor = CC.code.CursorManager.CrossNew;
            if (capture.ShowDialog() == DialogResult.OK)
            {
                Image img = capture.Image;
                // The screenshot is encoded as PNG only so its bytes can be hashed for the name;
                // InsertPicture stores it as JPEG.
                MemoryStream ms = new MemoryStream();
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                InsertPicture(IMLibrary.Class.Hasher.GetMD5Hash(ms) + Web.Common.Rand.Str(10), img);
            }
            RTBSend.Focus();
        }

        private void tsbtnTool_Click(object sender, EventArgs e)
        {
            ShowSystemManage(1);
        }

        private void setShortcut_Click(object sender, EventArgs e)
        {
            ShowSystemManage(6);
        }

        private void ShowSystemManage(int page)
        {
            // A handle of -1 means no settings window exists yet, so one is created before the
            // page message is sent to ClassName.SystemManage.
            if (CC.Config.ClassName.SystemManage == -1)
                new CC.manage.systemManage();
            // The page number picks the settings page: 1 for the toolbar button, 6 for the
            // quick-reply setup item.
            Win32.SendMessage((IntPtr)CC.Config.ClassName.SystemManage, WM_SET_SHOWFORM, 0, page);
        }

        private void tsbtnMsgLog_Click(object sender, EventArgs e)
        {
            // The contact is published in showMsgUName before the log window is created or
            // signalled.
            CC.code.FormAccess.showMsgUName = userName;
            if (CC.Config.ClassName.MessageLog == -1)
                new frmSendMsgLog(CC.code.FormAccess.xmlConn);
            Win32.SendMessage((IntPtr)CC.Config.ClassName.MessageLog, WM_SET_SHOWFORM, 0, 1);
        }

        private void TsbtnFace_Click(object sender, EventArgs e)
        {
            // One picker per chat window, recreated after it has been closed and disposed.
            if (this.face == null || this.face.IsDisposed)
                this.face = new frmFace(RTBSend);
            int y = 0;
            // Adding Top up the parent chain, ending with the form's own Top, gives the toolbar's
            // screen y.
            for (Control c = toolStrip2; c != null; c = c.Parent)
                y += c.Top;
            // The picker's left edge follows the window but stays on the primary screen; a window
            // at x 1800 on a 1920-wide screen with a 400-wide picker gives 1520.
            int x = Math.Max(0, Math.Min(this.Left, Screen.PrimaryScreen.Bounds.Width - this.face.Width));
            // The picker's bottom edge touches the toolbar's top edge.
            this.face.SetDesktopLocation(x, y - this.face.Height);
            this.face.Show();
        }
        #endregion

        #region 消息发送
        /// <summary>
        /// The quick replies (autoReply rows of type 1) go above the settings item.
        /// </summary>
        public void BindCmsMsg()
        {
            // Type 1 rows are the quick replies; each becomes a menu item sending its name as
            // text.
            AutoReplay aReplay = new AutoReplay(Application.StartupPath, CC.code.FormAccess.auth.Username);
            System.Data.DataTable dt = aReplay.Sel(1);
            int i = 0;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                ToolStripMenuItem tsm = new ToolStripMenuItem();
                tsm.Text = dr["name"].ToString();
                tsm.Click += new EventHandler(tsmi_Click);
                // Inserting at i keeps table order while the fixed separator and setup item stay
                // last.
                cmsMsg.Items.Insert(i++, tsm);
            }
        }

        private void tsmi_Click(object sender, EventArgs e)
        {
            SendMsg(((ToolStripMenuItem)sender).Text);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // With an empty input box the send button opens the quick-reply menu just below
            // itself.
            if (this.RTBSend.gifs.Count <= 0 && RTBSend.Text == "")
            {
                Point p = btnSend.PointToScreen(new Point(0, btnSend.Height));
                cmsMsg.Show(p);
            }
            else
            {
                SendMsg();
            }
        }

        /// <summary>
        /// Sends the typed text with its emoticons and pictures, echoes it into the record and
        /// logs it. Pictures follow on the picture socket.
        /// </summary>
        public void SendMsg()
        {
            // When not Connected, a notice goes into the record and nothing is sent, logged or
            // cleared.
            if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
            {
                Notice("您处于离线状态,无法发送消息,请上线后再试!");
                return;
            }
            if (RTBSend.Text == "" && RTBSend.gifs.Count <= 0)
            {
                MessageBox.Show("不能发送空消息。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // 4000 characters is the limit on one message's text; pictures do not count toward it.
            if (RTBSend.Text.Length > 4000)
            {
                Notice("发送消息内容超长，请分条发送。");
                return;
            }
            string strEmot = "";
            ArrayList arrListEmot = new ArrayList();
            // Only pictures (names of 32 or more characters) are collected for the picture socket;
            // emoticons travel inside the message's face string.
            foreach (IMLibrary.MyPicture pic in this.RTBSend.GetExistGifs())
            {
                if (pic.ImageMD5.Length >= 32)
                {
                    string path = Path.Combine(SendImageDir, pic.ImageMD5 + ".jpg");
                    byte[] bytePic = File.ReadAllBytes(path);
                    // A file above 204800 bytes is re-encoded by ComImage.ImageGdi; if it is still
                    // above, the whole message is cancelled with a notice and the input box is
                    // kept.
                    if (bytePic.Length > 204800)
                        bytePic = ComImage.ImageGdi((Bitmap)Image.FromFile(path));
                    if (bytePic.Length > 204800)
                    {
                        Notice("图片过大,无法发送!");
                        return;
                    }
                    // strEmot and arrListEmot grow together, so name i in the list matches byte
                    // array i in SendImage.
                    strEmot = strEmot + pic.ImageMD5 + "|";
                    arrListEmot.Add(bytePic);
                }
            }
            // Layout is name|A|B|G|R|size|italic|underline|bold|, the one AppendMsg reads back; 9
            // point bold black Arial gives "Arial|255|0|0|0|9|0|0|1|".
            string font = RTBSend.Font.Name + '|' + RTBSend.ForeColor.A + '|' + RTBSend.ForeColor.B + '|' + RTBSend.ForeColor.G + '|' + RTBSend.ForeColor.R + '|' + RTBSend.Font.Size + '|'
                + (RTBSend.Font.Italic ? "1|" : "0|") + (RTBSend.Font.Underline ? "1|" : "0|") + (RTBSend.Font.Bold ? "1|" : "0|");
            // The text message goes out before any picture bytes.
            agsXMPP.protocol.client.Message m = Send(RTBSend.Text, RTBSend.GetImageInfo(), font);
            if (strEmot != "")
            {
                // SendImage receives the trimmed-and-split names, the bytes in the same order and
                // the contact's user name.
                new asyncCallback().SendImg(new CC.Common.asyncCallback.DeleteSendImg(SendImage), strEmot, arrListEmot, userName);
            }
            // The echo uses the sent message's own body, face and SendDate, and finds the pictures
            // in SendImageDir where they were saved.
            AppendMsg(RTBRecord, CC.code.FormAccess.auth.TrueName + "(" + Convert.ToDateTime(m.SendDate).ToString("HH:mm:ss") + ")", Color.Red, m.Body, m.face, font, SendImageDir);
            RTBSend.Clear();
            RTBSend.Focus();
        }

        /// <summary>
        /// Sends plain text, as the quick replies do, and echoes it.
        /// </summary>
        public void SendMsg(String sendmsg)
        {
            // Quick replies skip the empty, length and picture checks and send with no face and no
            // font, so their echo uses the default style.
            if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
            {
                Notice("您处于离线状态,无法发送消息,请上线后再试!");
                return;
            }
            agsXMPP.protocol.client.Message m = Send(sendmsg, "", "");
            AppendMsg(RTBRecord, CC.code.FormAccess.auth.TrueName + "(" + Convert.ToDateTime(m.SendDate).ToString("HH:mm:ss") + ")", Color.Red, sendmsg, "", "", SendImageDir);
        }

        /// <summary>
        /// Sends one chat message (MsgType "0") stamped with the server clock and, when the chat-log
        /// setting (config.IsSaveLog) is on, writes it to the local log.
        /// </summary>
        private agsXMPP.protocol.client.Message Send(string body, string face, string font)
        {
            agsXMPP.protocol.client.Message m = new agsXMPP.protocol.client.Message();
            m.Type = agsXMPP.protocol.client.MessageType.chat;
            // The contact's JID is built from the user name and the connection's server.
            m.To = new Jid(userName + "@" + CC.code.FormAccess.xmlConn.Server);
            m.From = CC.code.FormAccess.xmlConn.MyJID;
            m.Body = body;
            // SendDate is LogTime as a string; callers parse it back with Convert.ToDateTime for
            // the echo.
            m.SendDate = CC.code.FormAccess.LogTime.ToString();
            m.SenderId = CC.code.FormAccess.auth.UserId;
            m.SendHead = CC.code.FormAccess.auth.Header;
            m.OnLine = "1";
            m.MsgType = "0";
            // Without a roster entry ReceverId is the user name.
            m.ReceverId = friend != null ? friend.UserId : userName;
            m.auth = CC.code.FormAccess.auth;
            m.face = face;
            m.FontName = font;
            CC.code.FormAccess.xmlConn.Send(m);
            MessageLog mg = new MessageLog(Application.StartupPath, CC.code.FormAccess.auth.Username)
            {
                SenderId = CC.code.FormAccess.auth.UserId,
                ReceiverId = m.ReceverId,
                ReceiverHeaderNum = friend != null ? friend.Header : "",
                ReceiverUserName = userName,
                Message = body,
                MessageImg = face,
                SendDate = m.SendDate,
                MessType = 0,
                SenderHeaderNum = CC.code.FormAccess.auth.Header,
                SenderUserName = CC.code.FormAccess.auth.Username,
                FontName = font,
                SenderTrueName = CC.code.FormAccess.auth.TrueName,
                ReceverTrueName = friend != null ? friend.Name : userName
            };
            // The message is sent whatever the setting; only the local copy depends on it.
            if (CC.Common.config.IsSaveLog)
                mg.Save();
            ((frmDefault)Control.FromHandle((IntPtr)CC.Config.ClassName.Default)).AddRecent(userName, m.ReceverId, friend != null ? friend.Header : "");
            // Returned so callers echo with the same SendDate, body and face that went out.
            return m;
        }

        /// <summary>
        /// Sends each picture as its own "Img" frame on the picture socket, one second apart; it
        /// runs off the UI thread.
        /// </summary>
        public void SendImage(string fileName, string userId, System.Collections.ArrayList arrImg)
        {
            // Leading and trailing '|' are trimmed so "a|b|" gives two names, matching two entries
            // in arrImg.
            string[] fileNames = fileName.Trim(new char[] { '|' }).Split('|');
            for (int i = 0; i < fileNames.Length; i++)
            {
                agsXMPP.image.ImageMsg imageMsg = new agsXMPP.image.ImageMsg();
                imageMsg.SendId = CC.code.FormAccess.xmlConn.MyJID.User;
                imageMsg.ReceverId = userId;
                imageMsg.MsgHeader = "Img";
                imageMsg.MsgImage = (byte[])arrImg[i];
                imageMsg.FileName = fileNames[i];
                // Length is filled from the computed message size before msgBytes is taken.
                imageMsg.Length = imageMsg.getMsgLength;
                CC.code.FormAccess.clientScoket.Send(imageMsg.msgBytes);
                System.Threading.Thread.Sleep(1000);
            }
        }

        private void btnEnter_Click(object sender, EventArgs e)
        {
            // The marker image shows the current mode: Enter alone or Ctrl+Enter.
            enttsm.Image = CC.code.FormAccess.IsEnter ? Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png")) : null;
            ctlentertsm.Image = CC.code.FormAccess.IsEnter ? null : Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
            cmsEnter.Show(btnEnter.PointToScreen(new Point(0, btnEnter.Height)));
        }

        private void enttsm_Click(object sender, EventArgs e)
        {
            // IsEnter and config.Shortcut are kept opposite and saved together.
            CC.code.FormAccess.IsEnter = true;
            CC.Common.config.Shortcut = false;
            CC.Common.config.SaveEnter();
        }

        private void ctlentertsm_Click(object sender, EventArgs e)
        {
            CC.code.FormAccess.IsEnter = false;
            CC.Common.config.Shortcut = true;
            CC.Common.config.SaveEnter();
        }

        private void RTBSend_KeyDown(object sender, KeyEventArgs e)
        {
            // In Enter mode, Enter without Ctrl sends and Ctrl+Enter passes to the box; in
            // Ctrl+Enter mode it is the reverse.
            if (e.KeyCode == Keys.Return && (CC.code.FormAccess.IsEnter ? !e.Control : e.Control))
            {
                SendMsg();
                // Suppressing the key press keeps the Enter that sent out of the cleared box.
                e.SuppressKeyPress = true;
            }
            // Ctrl+V goes through Paste so clipboard images become stored pictures rather than
            // being pasted by the box itself.
            if (e.Control && e.KeyCode == Keys.V)
            {
                Paste();
                e.SuppressKeyPress = true;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region 右键菜单
        private void tsmRecordCopy_Click(object sender, EventArgs e)
        {
            RTBRecord.Copy();
        }

        private void tsmRecoreAll_Click(object sender, EventArgs e)
        {
            RTBRecord.SelectAll();
        }

        private void tsmDelete_Click(object sender, EventArgs e)
        {
            RTBRecord.Clear();
        }

        private void RTBRecord_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Menu items are enabled from the current text and selection each time the menu
                // opens.
                tsmRecoreAll.Enabled = RTBRecord.Text.Length > 0;
                tsmRecordCopy.Enabled = RTBRecord.SelectedText.Length > 0;
                contextMenuStrip1.Show(Control.MousePosition);
            }
        }

        private void tsmSendCut_Click(object sender, EventArgs e)
        {
            RTBSend.Cut();
        }

        private void tsmSendCopy_Click(object sender, EventArgs e)
        {
            RTBSend.Copy();
        }

        private void tsmSendPaste_Click(object sender, EventArgs e)
        {
            Paste();
        }

        private void tsmSendAll_Click(object sender, EventArgs e)
        {
            RTBSend.SelectAll();
        }

        private void RTBSend_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                tsmSendAll.Enabled = RTBSend.Text.Length > 0;
                tsmSendCopy.Enabled = tsmSendCut.Enabled = RTBSend.SelectedText.Length > 0;
                // Paste is offered only for text or an image, the two kinds Paste handles.
                tsmSendPaste.Enabled = Clipboard.ContainsText() || Clipboard.ContainsImage();
                contextMenuStrip2.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// A clipboard picture goes in like a chosen picture file; text is inserted at the caret.
        /// </summary>
        public void Paste()
        {
            // An image wins over text when the clipboard holds both.
            if (Clipboard.ContainsImage())
            {
                Image img = Clipboard.GetImage();
                MemoryStream ms = new MemoryStream();
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                InsertPicture(IMLibrary.Class.Hasher.GetMD5Hash(ms) + Web.Common.Rand.Str(10), img);
            }
            else if (Clipboard.ContainsText())
            {
                // The text replaces any selection, as a normal paste does.
                RTBSend.SelectedText = Clipboard.GetText();
            }
        }
        #endregion

        #region 标题栏
        private void plTitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Pressing at X 10 on the label at Left 56 gives an X offset of -66, so a cursor
                // at screen x 500 puts the window at 434.
                mouseOffset = new Point(-e.X - ((Control)sender).Left, -e.Y - ((Control)sender).Top);
                isMouseDown = true;
            }
        }

        private void plTitle_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging is ignored unless the window is in its normal state.
            if (isMouseDown && WindowState == FormWindowState.Normal)
            {
                Point mousePos = Control.MousePosition;
                mousePos.Offset(mouseOffset.X, mouseOffset.Y);
                Location = mousePos;
            }
        }

        private void plTitle_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void picMin_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void picMax_Click(object sender, EventArgs e)
        {
            // isMax is read before it is flipped, so clicks alternate between maximise and restore
            // and the button image is swapped each time.
            this.WindowState = isMax ? FormWindowState.Maximized : FormWindowState.Normal;
            picMax.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream(isMax ? "CC.UI.Resources.From.jslt_zxhAnniu01.gif" : "CC.UI.Resources.From.jslt_zdhAnniu01.gif"));
            isMax = !isMax;
        }
        #endregion

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads a form image by file name from the embedded resources of the shared UI assembly.
        /// </summary>
        private static Image Res(string name)
        {
            return Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From." + name));
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new CC.UI.Misc.panel(this.components);
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picMin = new System.Windows.Forms.PictureBox();
            this.picMax = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.plMid = new CC.UI.Misc.panel(this.components);
            this.RTBRecord = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
            this.ctlFont1 = new CC.control.ctlFont();
            this.panel20 = new CC.UI.Misc.panel(this.components);
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.TsbtnFace = new System.Windows.Forms.ToolStripButton();
            this.tsbtnFont = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCutPic = new System.Windows.Forms.ToolStripButton();
            this.tsbtnTool = new System.Windows.Forms.ToolStripButton();
            this.tsbCut = new System.Windows.Forms.ToolStripButton();
            this.tsbtnMsgLog = new System.Windows.Forms.ToolStripButton();
            this.RTBSend = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
            this.plSend = new CC.UI.Misc.panel(this.components);
            this.btnSend = new CC.UI.Misc.Button.MButton();
            this.btnClose = new CC.UI.Misc.Button.Button();
            this.btnEnter = new CC.UI.Misc.Button.MButton1();
            this.cmsEnter = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.enttsm = new System.Windows.Forms.ToolStripMenuItem();
            this.ctlentertsm = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.cmsMsg = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.setShortcut = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmRecordCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRecoreAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSendCut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSendCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSendPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSendAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmSendFont = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.plMid.SuspendLayout();
            this.panel20.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.plSend.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(252, 221, 222);
            this.panel1.Controls.Add(this.picHeader);
            this.panel1.Controls.Add(this.lblUserName);
            this.panel1.Controls.Add(this.lblStatus);
            this.panel1.Controls.Add(this.picMin);
            this.panel1.Controls.Add(this.picMax);
            this.panel1.Controls.Add(this.picClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(420, 60);
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.plTitle_MouseDown);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plTitle_MouseMove);
            this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.plTitle_MouseUp);
            // 
            // picHeader
            // 
            this.picHeader.BackColor = System.Drawing.Color.Transparent;
            this.picHeader.Location = new System.Drawing.Point(8, 10);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(40, 40);
            this.picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.BackColor = System.Drawing.Color.Transparent;
            this.lblUserName.Location = new System.Drawing.Point(56, 14);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.plTitle_MouseDown);
            this.lblUserName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plTitle_MouseMove);
            this.lblUserName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.plTitle_MouseUp);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.ForeColor = System.Drawing.Color.Gray;
            this.lblStatus.Location = new System.Drawing.Point(56, 34);
            this.lblStatus.Name = "lblStatus";
            // 
            // picMin
            // 
            this.picMin.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.picMin.BackgroundImage = Res("jslt_ycAnniu01.gif");
            this.picMin.Location = new System.Drawing.Point(354, 4);
            this.picMin.Name = "picMin";
            this.picMin.Size = new System.Drawing.Size(19, 15);
            this.picMin.Click += new System.EventHandler(this.picMin_Click);
            // 
            // picMax
            // 
            this.picMax.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.picMax.BackgroundImage = Res("jslt_zdhAnniu01.gif");
            this.picMax.Location = new System.Drawing.Point(376, 4);
            this.picMax.Name = "picMax";
            this.picMax.Size = new System.Drawing.Size(19, 15);
            this.picMax.Click += new System.EventHandler(this.picMax_Click);
            // 
            // picClose
            // 
            this.picClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.picClose.BackgroundImage = Res("jslt_gbAnniu01.gif");
            this.picClose.Location = new System.Drawing.Point(398, 4);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(19, 15);
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // plMid
            // 
            this.plMid.BackColor = System.Drawing.Color.White;
            this.plMid.Controls.Add(this.RTBRecord);
            this.plMid.Controls.Add(this.ctlFont1);
            this.plMid.Controls.Add(this.panel20);
            this.plMid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plMid.Name = "plMid";
            this.plMid.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
            // 
            // RTBRecord
            // 
            this.RTBRecord.BackColor = System.Drawing.Color.White;
            this.RTBRecord.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RTBRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RTBRecord.HiglightColor = IMLibrary.ExtRichTextBox.RtfColor.White;
            this.RTBRecord.Name = "RTBRecord";
            this.RTBRecord.ReadOnly = true;
            this.RTBRecord.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.RTBRecord.TabIndex = 0;
            this.RTBRecord.Text = "";
            this.RTBRecord.TextColor = IMLibrary.ExtRichTextBox.RtfColor.Black;
            this.RTBRecord.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RTBRecord_MouseDown);
            // 
            // ctlFont1
            // 
            this.ctlFont1.BackColor = System.Drawing.Color.White;
            this.ctlFont1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ctlFont1.Name = "ctlFont1";
            this.ctlFont1.Size = new System.Drawing.Size(410, 37);
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.RTBSend);
            this.panel20.Controls.Add(this.toolStrip2);
            this.panel20.Controls.Add(this.plSend);
            this.panel20.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(410, 170);
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.FromArgb(254, 232, 232);
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsbtnFace,
            this.tsbtnFont,
            this.tsbtnCutPic,
            this.tsbtnTool,
            this.tsbCut,
            this.tsbtnMsgLog});
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // TsbtnFace
            // 
            this.TsbtnFace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TsbtnFace.Name = "TsbtnFace";
            this.TsbtnFace.Text = "发送表情";
            this.TsbtnFace.Click += new System.EventHandler(this.TsbtnFace_Click);
            // 
            // tsbtnFont
            // 
            this.tsbtnFont.Name = "tsbtnFont";
            this.tsbtnFont.Text = "字体";
            this.tsbtnFont.ToolTipText = "设置字体颜色和格式";
            this.tsbtnFont.Click += new System.EventHandler(this.tsbtnFont_Click);
            // 
            // tsbtnCutPic
            // 
            this.tsbtnCutPic.Name = "tsbtnCutPic";
            this.tsbtnCutPic.Text = "图片";
            this.tsbtnCutPic.ToolTipText = "发送图片";
            this.tsbtnCutPic.Click += new System.EventHandler(this.tsbtnCutPic_Click);
            // 
            // tsbtnTool
            // 
            this.tsbtnTool.Name = "tsbtnTool";
            this.tsbtnTool.Text = "设置";
            this.tsbtnTool.ToolTipText = "打开信息设置";
            this.tsbtnTool.Click += new System.EventHandler(this.tsbtnTool_Click);
            // 
            // tsbCut
            // 
            this.tsbCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbCut.Name = "tsbCut";
            this.tsbCut.Text = "截图";
            this.tsbCut.Click += new System.EventHandler(this.tsbCut_Click);
            // 
            // tsbtnMsgLog
            // 
            this.tsbtnMsgLog.Name = "tsbtnMsgLog";
            this.tsbtnMsgLog.Text = "消息记录";
            this.tsbtnMsgLog.Click += new System.EventHandler(this.tsbtnMsgLog_Click);
            // 
            // RTBSend
            // 
            this.RTBSend.BackColor = System.Drawing.Color.White;
            this.RTBSend.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RTBSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RTBSend.HiglightColor = IMLibrary.ExtRichTextBox.RtfColor.White;
            this.RTBSend.Name = "RTBSend";
            this.RTBSend.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.RTBSend.TabIndex = 1;
            this.RTBSend.Text = "";
            this.RTBSend.TextColor = IMLibrary.ExtRichTextBox.RtfColor.Black;
            this.RTBSend.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RTBSend_KeyDown);
            this.RTBSend.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RTBSend_MouseDown);
            // 
            // plSend
            // 
            this.plSend.Controls.Add(this.btnClose);
            this.plSend.Controls.Add(this.btnSend);
            this.plSend.Controls.Add(this.btnEnter);
            this.plSend.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.plSend.Name = "plSend";
            this.plSend.Size = new System.Drawing.Size(410, 32);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.Caption = "关闭";
            this.btnClose.Location = new System.Drawing.Point(278, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(52, 22);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSend.Caption = "发送";
            this.btnSend.Location = new System.Drawing.Point(338, 5);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(45, 22);
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnEnter
            // 
            this.btnEnter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnEnter.Caption = "";
            this.btnEnter.Location = new System.Drawing.Point(383, 5);
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.Size = new System.Drawing.Size(21, 22);
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // cmsEnter
            // 
            this.cmsEnter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enttsm,
            this.ctlentertsm});
            this.cmsEnter.Name = "cmsEnter";
            this.enttsm.Name = "enttsm";
            this.enttsm.Text = "按Enter键发送消息";
            this.enttsm.Click += new System.EventHandler(this.enttsm_Click);
            this.ctlentertsm.Name = "ctlentertsm";
            this.ctlentertsm.Text = "按Ctrl+Enter键发送消息";
            this.ctlentertsm.Click += new System.EventHandler(this.ctlentertsm_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "图片文件(*.jpg,*.gif,*.bmp,*.jpeg,*.png)|*.jpg;*.gif;*.bmp;*.jpeg;*.png";
            // 
            // cmsMsg
            // 
            this.cmsMsg.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.setShortcut});
            this.cmsMsg.Name = "cmsMsg";
            this.setShortcut.Name = "setShortcut";
            this.setShortcut.Text = "进行快捷回复菜单设置...";
            this.setShortcut.Click += new System.EventHandler(this.setShortcut_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmRecordCopy,
            this.tsmRecoreAll,
            this.tsmDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.tsmRecordCopy.Name = "tsmRecordCopy";
            this.tsmRecordCopy.Text = "复制";
            this.tsmRecordCopy.Click += new System.EventHandler(this.tsmRecordCopy_Click);
            this.tsmRecoreAll.Name = "tsmRecoreAll";
            this.tsmRecoreAll.Text = "全部选择";
            this.tsmRecoreAll.Click += new System.EventHandler(this.tsmRecoreAll_Click);
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Text = "清屏";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSendCut,
            this.tsmSendCopy,
            this.tsmSendPaste,
            this.tsmSendAll,
            this.toolStripSeparator2,
            this.tsmSendFont});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.tsmSendCut.Name = "tsmSendCut";
            this.tsmSendCut.Text = "剪切";
            this.tsmSendCut.Click += new System.EventHandler(this.tsmSendCut_Click);
            this.tsmSendCopy.Name = "tsmSendCopy";
            this.tsmSendCopy.Text = "复制";
            this.tsmSendCopy.Click += new System.EventHandler(this.tsmSendCopy_Click);
            this.tsmSendPaste.Name = "tsmSendPaste";
            this.tsmSendPaste.Text = "粘贴";
            this.tsmSendPaste.Click += new System.EventHandler(this.tsmSendPaste_Click);
            this.tsmSendAll.Name = "tsmSendAll";
            this.tsmSendAll.Text = "全部选择";
            this.tsmSendAll.Click += new System.EventHandler(this.tsmSendAll_Click);
            this.tsmSendFont.Name = "tsmSendFont";
            this.tsmSendFont.Text = "字体";
            this.tsmSendFont.Click += new System.EventHandler(this.tsbtnFont_Click);
            // 
            // frmSendMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(252, 156, 157);
            this.ClientSize = new System.Drawing.Size(420, 480);
            this.Controls.Add(this.plMid);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(420, 480);
            this.Name = "frmSendMessage";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.plMid.ResumeLayout(false);
            this.panel20.ResumeLayout(false);
            this.panel20.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.plSend.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private CC.UI.Misc.panel panel1;
        private System.Windows.Forms.PictureBox picHeader;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picMin;
        private System.Windows.Forms.PictureBox picMax;
        private System.Windows.Forms.PictureBox picClose;
        private CC.UI.Misc.panel plMid;
        public IMLibrary.ExtRichTextBox.MyExtRichTextBox RTBRecord;
        private CC.control.ctlFont ctlFont1;
        private CC.UI.Misc.panel panel20;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton TsbtnFace;
        private System.Windows.Forms.ToolStripButton tsbtnFont;
        private System.Windows.Forms.ToolStripButton tsbtnCutPic;
        private System.Windows.Forms.ToolStripButton tsbtnTool;
        private System.Windows.Forms.ToolStripButton tsbCut;
        private System.Windows.Forms.ToolStripButton tsbtnMsgLog;
        public IMLibrary.ExtRichTextBox.MyExtRichTextBox RTBSend;
        private CC.UI.Misc.panel plSend;
        private CC.UI.Misc.Button.MButton btnSend;
        private CC.UI.Misc.Button.Button btnClose;
        private CC.UI.Misc.Button.MButton1 btnEnter;
        private System.Windows.Forms.ContextMenuStrip cmsEnter;
        private System.Windows.Forms.ToolStripMenuItem enttsm;
        private System.Windows.Forms.ToolStripMenuItem ctlentertsm;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ContextMenuStrip cmsMsg;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem setShortcut;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmRecordCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmRecoreAll;
        private System.Windows.Forms.ToolStripMenuItem tsmDelete;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem tsmSendCut;
        private System.Windows.Forms.ToolStripMenuItem tsmSendCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmSendPaste;
        private System.Windows.Forms.ToolStripMenuItem tsmSendAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmSendFont;

        #endregion
    }
}
