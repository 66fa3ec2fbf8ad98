/*
 * Checks the client's start-up screen: on launch the login control and its panel are visible and
 * the friend list is hidden, even when a helper batch file sits beside the program and cannot be
 * run.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CC.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainShowsTheLoginPanel()
        {
            using (Client c = new Client())
            {
                // Form fields are read by name inside c.Ui, which evaluates the lambda and hands
                // back its boolean.
                Assert.True(c.Ui(() => Client.Field<CC.UI.Misc.panel>(c.Form, "panel9").Visible && Client.Field<CC.control.LogIn>(c.Form, "logIn1").Visible));
                Assert.False(c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
            }
        }

        [Fact]
        public void AHelperBatchFileThatCannotRunStopsNoStart()
        {
            // The helper batch file of a Windows install, which Mono cannot start.
            string bat = Path.Combine(Application.StartupPath, "regActiveX.bat");
            // The file is created before the client starts, so start-up meets it.
            File.WriteAllText(bat, "regsvr32 /s cc.ocx\r\n");
            try
            {
                using (Client c = new Client())
                    Assert.True(c.Ui(() => Client.Field<CC.control.LogIn>(c.Form, "logIn1").Visible));
            }
            finally
            {
                // Deleted in finally so later tests start without the file.
                File.Delete(bat);
            }
        }
    }
}
