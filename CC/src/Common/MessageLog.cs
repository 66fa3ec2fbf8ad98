/*
 * Stores and reads one user's chat messages in that user's SQLite msg.db through the static CLink
 * settings and Pols.Data. Every method first points CLink at this instance's path and then runs
 * its query, because the Pols.Data calls take no connection of their own. Save writes the public
 * properties as one row. The read methods return rows ordered by id, oldest first. NoRead and
 * NoGroupRead follow each select with an update on the same condition, so a row is returned as
 * unread only once.
 */
using System;
using System.Data;
using System.IO;

namespace CC.Common
{
    /// <summary>
    /// The signed-in user's message log. A row stays unread (isread 0) until NoRead or
    /// NoGroupRead hands it out.
    /// </summary>
    public class MessageLog
    {
        /// <summary>
        /// Only the file path is kept here; each method adds the "Data Source=" prefix when it sets
        /// CLink.
        /// </summary>
        private string connstr = "";
        private string source = "sqlite";
        /// <summary>
        /// NoRead and UserLog match rows against this name, while NoReadUserId takes the name as an
        /// argument instead.
        /// </summary>
        private string me;

        public MessageLog(string connstr, string userName)
        {
            // Uses the platform's separator, e.g. connstr "/app" and user "bob" give
            // "/app/Users/bob/msg.db" on Linux.
            this.connstr = Path.Combine(connstr, "Users", userName, "msg.db");
            me = userName;
        }

        public string SenderId { get; set; }
        public string ReceiverId { get; set; }
        public string ReceiverHeaderNum { get; set; }
        public string ReceiverUserName { get; set; }
        public string Message { get; set; }
        public string MessageImg { get; set; }
        public string SendDate { get; set; }
        /// <summary>
        /// Written as its decimal text; NoGroupRead filters types 11, 12 and 13 on this column.
        /// </summary>
        public int MessType { get; set; }
        public string SenderHeaderNum { get; set; }
        public string SenderUserName { get; set; }
        public string FontName { get; set; }
        public string SenderTrueName { get; set; }
        public string ReceverTrueName { get; set; }

        /// <summary>
        /// Stores SendDate with '@' in place of ':'.
        /// </summary>
        public void Save()
        {
            // CLink is static, so it is set again right before the query rather than once in the
            // constructor.
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            // A null SendDate is passed on as null instead of throwing in Replace; "10:30:05" is
            // stored as "10@30@05".
            string[,] param = new string[,] {
                { "@sender", SenderId },
                { "@receiver", ReceiverId },
                { "@receiverheadernum", ReceiverHeaderNum },
                { "@receiverusername", ReceiverUserName },
                { "@message", Message },
                { "@messageimg", MessageImg },
                { "@senddate", SendDate == null ? null : SendDate.Replace(":", "@") },
                { "@messtype", MessType.ToString() },
                { "@sendheadernum", SenderHeaderNum },
                { "@senderusername", SenderUserName },
                { "@FontName", FontName },
                { "@sendertruename", SenderTrueName },
                { "@recevertruename", ReceverTrueName } };
            // isread is not in the column list, so this insert does not set whether the row is
            // read.
            Pols.Data.ExecuteNonQuery("insert into MessageLog(sender,receiver,receiverheadernum,receiverusername,message,messageimg,senddate,messtype,sendheadernum,senderusername,FontName,sendertruename,recevertruename)"
                + " values(@sender,@receiver,@receiverheadernum,@receiverusername,@message,@messageimg,@senddate,@messtype,@sendheadernum,@senderusername,@FontName,@sendertruename,@recevertruename)", param);
        }

        /// <summary>
        /// The unread rows addressed to this user.
        /// </summary>
        public DataSet NoReadUserId(string myUserName)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            return Pols.Data.ExecuteDataSet("select * from MessageLog where receiverusername=@me and isread=0 order by id",
                new string[,] { { "@me", myUserName } });
        }

        /// <summary>
        /// The unread rows from a friend, which are marked read.
        /// </summary>
        public DataSet NoRead(string userName)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string[,] param = new string[,] { { "@name", userName }, { "@me", me } };
            // The select and the update share this condition and these parameters, so the update
            // marks read the rows the select returned.
            string where = " where senderusername=@name and receiverusername=@me and isread=0";
            DataSet ds = Pols.Data.ExecuteDataSet("select * from MessageLog" + where + " order by id", param);
            // Runs after the select has filled ds, so the returned rows still show isread 0.
            Pols.Data.ExecuteNonQuery("update MessageLog set isread=1" + where, param);
            return ds;
        }

        /// <summary>
        /// The unread chat rows of a group (join requests and answers, types 11 to 13, left out as
        /// SetGroupMsg leaves them out of the window), every column as text, which are marked read.
        /// </summary>
        public DataSet NoGroupRead(string groupId)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string[,] param = new string[,] { { "@gid", groupId } };
            string where = " where receiver=@gid and isread=0 and messtype not in (11,12,13)";
            // ifnull turns each null column into an empty string, so callers get text in every
            // cell.
            DataSet ds = Pols.Data.ExecuteDataSet("select ifnull(sender,'') sender,ifnull(senderusername,'') senderusername,ifnull(sendertruename,'') sendertruename,"
                + "ifnull(senddate,'') senddate,ifnull(messageimg,'') messageimg,ifnull(message,'') message,ifnull(FontName,'') FontName"
                + " from MessageLog" + where + " order by id", param);
            Pols.Data.ExecuteNonQuery("update MessageLog set isread=1" + where, param);
            return ds;
        }

        /// <summary>
        /// Every row between this user and a friend, oldest first.
        /// </summary>
        public DataSet UserLog(string userName)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            // Matches both directions, messages from the friend to this user and from this user to
            // the friend.
            return Pols.Data.ExecuteDataSet("select * from MessageLog where (senderusername=@name and receiverusername=@me) or (senderusername=@me and receiverusername=@name) order by id",
                new string[,] { { "@name", userName }, { "@me", me } });
        }

        /// <summary>
        /// Every row of a group, oldest first.
        /// </summary>
        public DataSet GroupLog(string groupId)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            // Only the receiver column is compared, so every row addressed to the group id is
            // returned, whatever its message type.
            return Pols.Data.ExecuteDataSet("select * from MessageLog where receiver=@gid order by id", new string[,] { { "@gid", groupId } });
        }
    }
}
