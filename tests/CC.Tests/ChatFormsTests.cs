/*
 * Checks the chat window's message layout and its send path, both run on the UI thread. The first
 * test calls AppendMsg on a fresh box, with a picture folder in a temporary directory. The second
 * logs in through Client and opens a chat from the main form. After sending, it checks four
 * places: the server log, the record box, the local message log and the ChatForms registry.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IMLibrary.ExtRichTextBox;
using Xunit;

namespace CC.Tests
{
    /// <summary>The one-to-one chat window, and its message layout, which its echo, its unread
    /// replay and the history window share.</summary>
    public class ChatFormsTests
    {
        [Fact]
        public void AppendMsgRebuildsTextFacesAndPictures()
        {
            Client.OnUiThread(() =>
            {
                // A new folder each run, so no picture file left by another run can match the
                // names below.
                string dir = Path.Combine(Path.GetTempPath(), "cc-chat-" + System.Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                // Only this picture gets a file; the name in missing has none in the folder.
                string picture = "0123456789abcdef0123456789abcdefXYZ";
                new Bitmap(30, 20).Save(Path.Combine(dir, picture + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
                string missing = "fedcba9876543210fedcba9876543210";
                MyExtRichTextBox box = new MyExtRichTextBox();

                frmSendMessage.AppendMsg(box, "bob(10:00:00)", Color.Blue, "ab<br />cd", "2,1|6," + picture + "|7," + missing + "|", "Arial|255|0|0|255|12|0|0|1|", dir);

                // The HTML line break becomes a newline, and two spaces join the header to the
                // message.
                Assert.Equal("bob(10:00:00)  ab\ncd  \n", box.Text);
                // Picture positions move by 15, the 13 characters of the header plus its two
                // spaces, so 2 becomes 17, 6 becomes 21 and 7 becomes 22.
                Assert.Equal("17,1|21," + picture + "|22," + missing + "|", box.GetImageInfo());
                Assert.Equal(new Size(30, 20), box.findPic(picture).Image.Size);
                // A picture with no file shows the shared imageWait placeholder, the very same
                // instance.
                Assert.Same(Util.imageWait, box.findPic(missing).Image);
                // Index 16 is the message's "b", so it takes the red bold font from the font
                // string; the header below keeps the colour passed in.
                box.Select(16, 1);
                Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
                Assert.True(box.SelectionFont.Bold);
                box.Select(0, 3);
                Assert.Equal(Color.Blue.ToArgb(), box.SelectionColor.ToArgb());
                Directory.Delete(dir, true);
            });
        }

        [Fact]
        public void ChatWindowSendsEchoesLogsAndUnregisters()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
                c.Ui(() => c.Form.OpenMsgWin("bob"));
                // ChatForms maps a user name to a window handle, and Control.FromHandle turns it
                // back into the form.
                frmSendMessage fsm = c.Ui(() => (frmSendMessage)Control.FromHandle((IntPtr)Util.ChatForms["bob"]));
                Assert.True(c.Ui(() => fsm.Visible));

                c.Ui(() => { fsm.RTBSend.AppendText("hello bob"); fsm.SendMsg(); });
                // The server's log proves the message left; it is read under the same lock as
                // every other reader of c.Log.
                Client.Until(() => { lock (c.Log) return c.Log.Any(l => l != null && l.Contains("xmpp <- alice") && l.Contains("<body>hello bob</body>")); });
                Assert.Contains("hello bob", c.Ui(() => fsm.RTBRecord.Text));
                Assert.Equal("", c.Ui(() => fsm.RTBSend.Text));
                // The message log is read straight from msg.db under the startup folder, so this
                // checks what was saved, not what was shown.
                DataSet log = new CC.Common.MessageLog(Application.StartupPath, "alice").UserLog("bob");
                Assert.Contains(log.Tables[0].Rows.Cast<DataRow>(), r => r["message"].ToString() == "hello bob" && r["senderusername"].ToString() == "alice");

                c.Ui(() => fsm.Close());
                // Closing the window drops its ChatForms entry, so a later OpenMsgWin builds a new
                // window.
                Assert.False(Util.ChatForms.ContainsKey("bob"));
            }
        }
    }
}
