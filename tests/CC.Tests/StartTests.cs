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
                Assert.True(c.Ui(() => Client.Field<CC.UI.Misc.panel>(c.Form, "panel9").Visible && Client.Field<CC.control.LogIn>(c.Form, "logIn1").Visible));
                Assert.False(c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
            }
        }
    }
}
