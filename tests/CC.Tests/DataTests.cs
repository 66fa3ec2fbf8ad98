/*
 * Exercises the local data classes against a private copy of msg.db. The constructor copies the
 * template from the test output folder into Users/alice under a temporary startup folder, and
 * Dispose deletes that folder. xUnit makes a new instance for each test, so every test starts from
 * the unmodified template. Rows are written through objects whose connection string is set by
 * hand. They are read back through stores built from the startup folder and user name, and both
 * must point at the same file.
 */
using System;
using System.Data;
using System.IO;
using CC.Common;
using Xunit;

namespace CC.Tests
{
    /// <summary>
    /// The first commit's data classes on a user's msg.db copied from the template the build makes.
    /// </summary>
    public class DataTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per instance, so tests never share a database.
        /// </summary>
        private readonly string startup = Path.Combine(Path.GetTempPath(), "cc-data-" + Guid.NewGuid().ToString("N"));
        private const string User = "alice";

        public DataTests()
        {
            Directory.CreateDirectory(Path.Combine(startup, "Users", User));
            // The template's seed rows are what the menu and sound assertions below count on.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "msg.db"), Path.Combine(startup, "Users", User, "msg.db"));
        }

        public void Dispose()
        {
            Directory.Delete(startup, true);
        }

        [Fact]
        public void AutoReplaySavesAndReadsBackByType()
        {
            // A (text, type) object has no file until its connection string is set, which is why
            // each one gets the alice path before Save.
            AutoReplay reply = new AutoReplay("稍后回复", 0);
            reply.connstr = Path.Combine(startup, "Users", User, "msg.db");
            reply.Save();
            reply = new AutoReplay("快捷回复", 1);
            reply.connstr = Path.Combine(startup, "Users", User, "msg.db");
            reply.Save();

            AutoReplay store = new AutoReplay(startup, User);
            // Sel filters by type: two rows were saved, but only the type 0 one comes back.
            DataTable auto = store.Sel(0);
            Assert.Equal(1, auto.Rows.Count);
            Assert.Equal("稍后回复", auto.Rows[0]["name"].ToString());
            // Del removes only rows of the given type; the type 1 reply still reads back
            // afterwards.
            store.Del(0);
            Assert.Equal(0, store.Sel(0).Rows.Count);
            Assert.Equal("快捷回复", store.Sel(1).Rows[0]["name"].ToString());
        }

        [Fact]
        public void TipMusicHasASoundPerTypeAndUpdatesIt()
        {
            TipMusic store = new TipMusic(startup, User);
            DataTable seed = store.Sel();
            // The template seeds one sound row for each of the types 1 to 4, in that order.
            Assert.Equal(new[] { "1", "2", "3", "4" }, new[] { seed.Rows[0]["type"].ToString(), seed.Rows[1]["type"].ToString(), seed.Rows[2]["type"].ToString(), seed.Rows[3]["type"].ToString() });

            // The update is keyed on the id of the first seeded row, so only that row changes; the
            // second keeps its seeded sound and the count stays 4.
            TipMusic row = new TipMusic("1", seed.Rows[0]["id"].ToString(), "消息提示", "sound/new.wav");
            row.ConnStr = Path.Combine(startup, "Users", User, "msg.db");
            row.Update();

            DataTable after = store.Sel();
            Assert.Equal(4, after.Rows.Count);
            Assert.Equal("sound/new.wav", after.Rows[0]["musicurl"].ToString());
            Assert.Equal("sound/tip.wav", after.Rows[1]["musicurl"].ToString());
        }

        [Fact]
        public void GroupSavesUpdatesAndClears()
        {
            group g = new group(startup, User) { GroupId = "7", GroupName = "五金", Type = "11", AddTime = "2024-01-02", OrderId = "-1" };
            g.Save();
            g.GroupName = "五金商圈";
            // Save(true) updates the row saved just before rather than adding one, leaving a
            // single row with the new name.
            g.Save(true);

            DataTable rows = new group(startup, User).select().Tables[0];
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("五金商圈", rows.Rows[0]["GroupName"].ToString());

            // del with no arguments clears the whole table.
            new group(startup, User).del();
            Assert.Equal(0, new group(startup, User).select().Tables[0].Rows.Count);
        }

        [Fact]
        public void StatusInfoListsTheMenuAndSavesAStatus()
        {
            StatusInfo store = new StatusInfo(startup, User);
            DataTable menu = store.GetOnLineStatus();
            // Six statuses come from the template, with the first and last names fixed.
            Assert.Equal(6, menu.Rows.Count);
            Assert.Equal("我有空", menu.Rows[0]["name"].ToString());
            Assert.Equal("稍后", menu.Rows[5]["name"].ToString());

            StatusInfo mine = new StatusInfo("开会中", "4", "4");
            mine.ConnStr = Path.Combine(startup, "Users", User, "msg.db");
            // A saved status joins the same list, raising the count from 6 to 7.
            mine.Save();
            Assert.Equal(7, store.GetOnLineStatus().Rows.Count);

            // Another user's store was used last: Del empties this one and leaves that one.
            Directory.CreateDirectory(Path.Combine(startup, "Users", "bob"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "msg.db"), Path.Combine(startup, "Users", "bob", "msg.db"));
            StatusInfo other = new StatusInfo(startup, "bob");
            Assert.Equal(6, other.GetOnLineStatus().Rows.Count);
            store.Del();
            Assert.Equal(0, store.GetOnLineStatus().Rows.Count);
            Assert.Equal(6, other.GetOnLineStatus().Rows.Count);
        }
    }
}
