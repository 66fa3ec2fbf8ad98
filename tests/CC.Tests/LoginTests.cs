using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CC.Tests
{
    public class LoginTests
    {
        [Fact]
        public void TypedAccountLogsInAndLoadsTheRoster()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
                TreeView tree = c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").rosterControl.treeView);
                Assert.Contains("bob", c.Ui(() => string.Join(",", tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Select(n => n.Name))));
            }
        }
    }
}
