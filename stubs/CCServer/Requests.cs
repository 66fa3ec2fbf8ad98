// Stands in for the product's server: the answers to the client's IQ requests (roster, disco,
// business districts, reposts, search forms, vCards), built with stubs/agsXMPP's classes.
// Requests whose sender is missing from the client code use these forms:
// - add a friend (fgroup): SearchIq set, field var "sh" label "addFriend", value = the user name,
//   groupid = the contact group; an optional field "msg" carries the verification text. Nothing is
//   answered: a friend added is pushed as a "roster" message; a user who asks for verification
//   gets a "normal" message with MsgType 2, and accepts by adding the requester back.
// - alias (SetAliasName): as FriendPersonal's remark, VcardIq set to one's own JID, vCard Remark =
//   the alias, vCard text = the friend's user name; answered with a result.
// - add or rename a contact group (treeView_AfterLabelEdit): VcardIq set to one's own JID, text =
//   the group id (empty to add), child <groupName>; the result's text is the group id.
// - join a business district that asks for verification (frmGroupVerification): the "addGroup"
//   form of type 16 plus a field "msg"; FORM_TYPE "-2" answers that the request went to the owner
//   and admins, as a groupchat message with MsgType 11 (AddGroup's message); their answer reaches
//   the requester as MsgType 12.
// - change the password (updatePwd): jabber:iq:register set with username, oldpassword and
//   password, DES-encoded; the account keeps the new one while the server runs.
// - one-to-one chat (frmSendMessage): a chat message to friend@server; a one-to-one picture: any
//   ImageMsg header other than Link/Close/GroupImg, ReceverId = the friend's user name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using agsXMPP;
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.businessdistrict;
using agsXMPP.protocol.iq.register;
using agsXMPP.protocol.iq.disco;
using agsXMPP.protocol.iq.rereplease;
using agsXMPP.protocol.iq.roster;
using agsXMPP.protocol.iq.search;
using agsXMPP.protocol.iq.vcard;
using agsXMPP.protocol.x.data;

namespace CCServer
{
    public static class Requests
    {
        public static void Handle(Session s, IQ iq)
        {
            Element q = iq.Query;
            if (q is Roster && iq.Type == IqType.get)
            {
                Roster r = new Roster();
                foreach (Friend f in s.Account.Friends) r.AddChild(Xmpp.ItemOf(s.Account, f));
                Reply(s, iq, IqType.result, r, null);
            }
            else if (q is DiscoItems && iq.Type == IqType.get)
            {
                DiscoItems items = new DiscoItems();
                items.AddChild(new DiscoItem { Jid = new Jid(Program.Address) });
                Reply(s, iq, IqType.result, items, null);
            }
            else if (q is DiscoInfo && iq.Type == IqType.get)
            {
                DiscoInfo info = new DiscoInfo();
                info.AddIdentity(new DiscoIdentity("im", "CC", "server"));
                info.AddFeature(new DiscoFeature("jabber:iq:search"));
                info.AddFeature(new DiscoFeature("http://jabber.org/protocol/bytestreams"));
                Reply(s, iq, IqType.result, info, null);
            }
            else if (q is BusinessDistrict)
                Districts(s, iq);
            else if (q is Rereplease)
                Repost(s, iq, (Rereplease)q);
            else if (q is Search && ((Search)q).Data != null)
                Search(s, iq, ((Search)q).Data);
            else if (iq.Vcard != null)
                Card(s, iq, iq.Vcard);
            else if (q is Register && iq.Type == IqType.set)
            {
                Register r = (Register)q;
                bool ok = r.OldPassword != null && r.Password != null && Web.Common.Encrypt.DES.Decode(r.OldPassword) == s.Account.Password;
                if (ok) s.Account.Password = Web.Common.Encrypt.DES.Decode(r.Password);
                Reply(s, iq, ok ? IqType.result : IqType.error, null, null);
            }
        }

        static void Reply(Session s, IQ iq, IqType type, Element query, string value)
        {
            IQ r = new IQ(type) { Id = iq.Id, From = new Jid(Program.Address), To = Xmpp.JidOf(s.Account.Name), Query = query };
            r.Value = value;
            s.Send(r);
        }

        // R4/R5: the user's business districts; R19 (a get naming one): its details and members,
        // answered with type get and the user's role as text.
        static void Districts(Session s, IQ iq)
        {
            string me = s.Account.Name;
            if (iq.Type == IqType.get && iq.Value != null)
            {
                District d = Store.FindDistrict(iq.Value);
                Member m = d == null ? null : d.Member(me);
                if (m == null)
                {
                    Reply(s, iq, IqType.error, null, iq.Value);
                    return;
                }
                BusinessDistrict bd = new BusinessDistrict { GroupName = d.Name, GroupNum = d.Num };
                foreach (Member x in d.Members)
                {
                    Account a = Store.Accounts[x.User];
                    bd.AddChild(new RosterItem
                    {
                        Jid = new Jid(a.Name, Program.Address, null), UserId = a.UserId, UserName = a.Name, Name = a.TrueName, Alias = x.Role,
                        IsShield = x.IsShield, UserType = "0", Header = a.Header, HeaderNum = a.Header, IsValidate = a.IsValidate, OnLine = Xmpp.StatusOf(a.Name),
                    });
                }
                Reply(s, iq, IqType.get, bd, m.Role);
                return;
            }
            BusinessDistrict list = new BusinessDistrict();
            foreach (District d in Store.Districts.Values)
            {
                Member m = d.Member(me);
                if (m != null)
                    list.AddChild(new BusinessDistrictItem
                    {
                        Subscription = agsXMPP.protocol.iq.businessdistrict.SubscriptionType.none, GroupId = d.Id, GroupNum = d.Num, GroupName = d.Name,
                        IsManage = m.Role, IsShield = m.IsShield, OrderId = "-1", GroupType = d.GroupType, AddTime = d.AddTime,
                    });
            }
            Reply(s, iq, IqType.result, list, null);
        }

        // R30 (set): the counts; R31/R32: repost one page of the sale or buy offers.
        static void Repost(Session s, IQ iq, Rereplease q)
        {
            Account a = s.Account;
            Rereplease r = new Rereplease();
            if (iq.Type == IqType.set)
            {
                r.Total = (a.SalePosts.Count + a.BuyPosts.Count).ToString();
                r.Sale = a.SalePosts.Count.ToString();
                r.Buy = a.BuyPosts.Count.ToString();
            }
            else if (iq.Type == IqType.rereleaseSale)
            {
                r.SalePage = RepostPage(a, "sale", a.SalePosts, q.SalePage, q.SalePageSize, out string last);
                r.SaleId = last ?? q.SaleId;
            }
            else if (iq.Type == IqType.rereleaseBuy)
                r.BuyPage = RepostPage(a, "buy", a.BuyPosts, q.BuyPage, q.BuyPageSize, out string last);
            else
                return;
            Reply(s, iq, IqType.result, r, null);
        }

        // The page just reposted, or "-1" when it was the last.
        static string RepostPage(Account a, string kind, List<string> posts, string page, string size, out string last)
        {
            int p = Math.Max(1, int.Parse(page ?? "1")), n = Math.Max(1, int.Parse(size ?? "10"));
            List<string> ids = posts.Skip((p - 1) * n).Take(n).ToList();
            Program.Log("repost", a.Name + " " + kind + " page " + p + ": " + string.Join(",", ids));
            last = ids.LastOrDefault();
            return p * n < posts.Count ? p.ToString() : "-1";
        }

        static void Search(Session s, IQ iq, Data x)
        {
            Account me = s.Account;
            Field sh = x.GetField("sh");
            if (sh == null)
            {
                if (x.GetField("fuid") != null && x.GetField("gid") != null) Answer(me, x, iq.Type == IqType.set);
                return;
            }
            string term = sh.Value ?? "";
            switch (sh.Label)
            {
                case "compamyname":
                case "username":
                    List<Account> users = Store.Accounts.Values.Where(a => a != me && (sh.Label == "username"
                        ? a.Name.Contains(term) || a.TrueName.Contains(term)
                        : Card(a, "CompanyName").Contains(term))).ToList();
                    Data found = Table(new[] { "id", "un", "name", "sex", "company", "header", "isvalidate" }, new[] { "编号", "用户名", "姓名", "性别", "公司", "头像", "验证" },
                        Page(users, sh).Select(a => new[] { a.UserId, a.Name, a.TrueName, a.Sex, Card(a, "CompanyName"), a.Header, a.IsValidate }));
                    found.AddField(new Field("FORM_TYPE", null, FieldType.hidden) { Value = users.Count.ToString() });
                    Reply(s, iq, IqType.result, new Search { Data = found }, null);
                    break;
                case "num":
                case "name":
                    List<District> ds = Store.Districts.Values.Where(d => sh.Label == "num" ? d.Num == term : d.Name.Contains(term)).ToList();
                    Reply(s, iq, IqType.result, new Search
                    {
                        Data = Table(new[] { "id", "nm", "name", "active", "owner", "validate" }, new[] { "编号", "商圈号", "商圈名称", "激活状态", "创建者", "验证" },
                            Page(ds, sh).Select(d => new[] { d.Id, d.Num, d.Name, d.Active, d.Owner, d.Validate })),
                    }, null);
                    break;
                case "addGroup":
                    Reply(s, iq, IqType.result, new Search { Data = Join(me, Store.FindDistrict(term), x.GetField("msg")) }, null);
                    break;
                case "delFriend":
                    me.Friends.RemoveAll(f => f.User == term);
                    break;
                case "MoveToBack":
                    Account b = Store.Find(term);
                    if (b == null || b == me) break;
                    if (me.Group("81") == null) me.Groups.Add(new ContactGroup { Id = "81", OrderId = "9", Name = "黑名单" });
                    if (me.Friend(b.Name) == null) me.Friends.Add(new Friend { User = b.Name });
                    me.Friend(b.Name).GroupId = sh.GroupId ?? "81";
                    break;
                case "addFriend":
                    AddFriend(me, Store.Find(term), sh.GroupId, x.GetField("msg"));
                    break;
            }
        }

        static IEnumerable<T> Page<T>(List<T> all, Field sh)
        {
            int min = int.Parse(sh.Min ?? "0"), max = int.Parse(sh.Max ?? "10");
            return all.Skip(min).Take(Math.Max(0, max - min));
        }

        static Data Table(string[] vars, string[] labels, IEnumerable<string[]> rows)
        {
            Data x = new Data(XDataFormType.result);
            Reported reported = new Reported();
            for (int i = 0; i < vars.Length; i++) reported.AddField(new Field(vars[i], labels[i], FieldType.text_single));
            x.Reported = reported;
            foreach (string[] row in rows)
            {
                Item item = new Item();
                for (int i = 0; i < vars.Length; i++) item.AddField(new Field(vars[i], null, FieldType.text_single) { Value = row[i] ?? "" });
                x.AddItem(item);
            }
            return x;
        }

        // R26: FORM_TYPE "1" joined, "0" failed, "-1" already a member, "-2" request sent.
        static Data Join(Account me, District d, Field msg)
        {
            Data x = new Data(XDataFormType.result);
            string code;
            if (d == null || d.Active != "2" || d.Validate == "2") code = "0";
            else if (d.Member(me.Name) != null) code = "-1";
            else if (d.Validate == "1")
            {
                code = "-2";
                Message m = new Message
                {
                    Type = MessageType.groupchat, From = new Jid(d.Id, Program.Address, null), To = new Jid(d.Name, Program.Address, null),
                    Body = msg == null ? "" : msg.Value ?? "", MsgType = "11", SendDate = Now(), ReceverId = me.Name, auth = Xmpp.AuthOf(me),
                };
                foreach (Member a in d.Members.Where(a => a.Role != "0")) Xmpp.Deliver(a.User, Xmpp.Copy(m));
            }
            else
            {
                code = "1";
                d.Members.Add(new Member { User = me.Name, Role = "0" });
                Item item = new Item();
                item.AddField(new Field("id", null, FieldType.text_single) { Value = d.Id });
                item.AddField(new Field("nm", null, FieldType.text_single) { Value = d.Num });
                item.AddField(new Field("name", null, FieldType.text_single) { Value = d.Name });
                item.AddField(new Field("ismanage", null, FieldType.text_single) { Value = "0" });
                x.AddItem(item);
            }
            x.AddField(new Field("FORM_TYPE", null, FieldType.hidden) { Value = code });
            return x;
        }

        // R29: an owner's or admin's answer to a join request (set approves, error refuses).
        static void Answer(Account me, Data x, bool approve)
        {
            Account who = Store.Find(x.GetField("fuid").Value);
            District d = Store.FindDistrict(x.GetField("gid").Value);
            Member m = d == null ? null : d.Member(me.Name);
            if (who == null || m == null || m.Role == "0" || d.Member(who.Name) != null) return;
            if (approve) d.Members.Add(new Member { User = who.Name, Role = "0" });
            Field reason = x.GetField("msg");
            Xmpp.Deliver(who.Name, new Message
            {
                Type = MessageType.groupchat, From = new Jid(d.Id, Program.Address, null), To = Xmpp.JidOf(who.Name), MsgType = "12", SendDate = Now(),
                Body = approve ? "您已加入商圈" + d.Name : "加入商圈" + d.Name + "的请求被拒绝:" + (reason == null ? "" : reason.Value), auth = Xmpp.AuthOf(me),
            });
        }

        static void AddFriend(Account me, Account b, string groupId, Field msg)
        {
            if (b == null || b == me || b.IsValidate == "2") return;
            string theirGroup;
            bool asked = me.Requests.TryGetValue(b.Name, out theirGroup);
            if (b.IsValidate == "1" && !asked)
            {
                b.Requests[me.Name] = groupId;
                Xmpp.Deliver(b.Name, new Message
                {
                    Type = MessageType.normal, From = Xmpp.JidOf(me.Name), To = Xmpp.JidOf(b.Name), MsgType = "2", SendDate = Now(),
                    Body = msg == null ? "" : msg.Value ?? "", auth = Xmpp.AuthOf(me),
                });
                return;
            }
            Befriend(me, b, groupId);
            if (asked)
            {
                me.Requests.Remove(b.Name);
                Befriend(b, me, theirGroup);
            }
        }

        static void Befriend(Account owner, Account b, string groupId)
        {
            Friend f = owner.Friend(b.Name);
            if (f == null) owner.Friends.Add(f = new Friend { User = b.Name });
            f.GroupId = groupId != null && owner.Group(groupId) != null ? groupId : "2";
            Xmpp.Deliver(owner.Name, new Message
            {
                Type = MessageType.roster, From = Xmpp.JidOf(b.Name), To = Xmpp.JidOf(owner.Name), MsgType = "0", SendDate = Now(),
                Body = b.Name + "已成为您的好友", auth = Xmpp.AuthOf(b), rosterItem = Xmpp.ItemOf(owner, f),
            });
        }

        static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

        static string Card(Account a, string key)
        {
            string v;
            return a.Card.TryGetValue(key, out v) ? v : "";
        }

        static readonly PropertyInfo[] cardFields = typeof(Vcard).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(p => p.PropertyType == typeof(string) && p.CanWrite).ToArray();

        static Vcard CardOf(Account a)
        {
            Vcard v = new Vcard();
            foreach (PropertyInfo p in cardFields)
                if (a.Card.ContainsKey(p.Name)) p.SetValue(v, a.Card[p.Name]);
            v.Birthday = DateTime.ParseExact(a.Card["Birthday"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            v.Value = a.UserId;
            return v;
        }

        static void Card(Session s, IQ iq, Vcard v)
        {
            Account me = s.Account;
            // Jid(username) on the wire is a bare name: the repost schedule (R7, R8).
            bool schedule = iq.To != null && string.IsNullOrEmpty(iq.To.User) && iq.To.Server == me.Name;
            string groupName = iq.GetTag("groupName");
            District d = Store.FindDistrict(iq.Value);
            Member m = d == null ? null : d.Member(me.Name);
            if (iq.Type == IqType.get && schedule)
                Reply(s, iq, IqType.result, null, me.RepostTimes.Length == 0 ? "" : me.RepostTimes + ",");
            else if (iq.Type == IqType.set && schedule)
            {
                // Each scheduled time is answered once a day; asked again that day, it gets nothing.
                bool due = me.RepostTimes.Split(',').Contains(iq.Value) && me.Reposted.Add(DateTime.Now.ToString("yyyy-MM-dd ") + iq.Value);
                Reply(s, iq, IqType.result, null, due ? string.Join(",", me.SalePosts.Concat(me.BuyPosts)) : "");
            }
            else if (iq.Type == IqType.get && iq.To == null)
            {
                // R17: a business district's card.
                if (m == null) { Reply(s, iq, IqType.error, null, iq.Value); return; }
                Vcard c = new Vcard { CompanyName = d.Name, HeaderNum = d.Num, Description = d.Description, Age = m.Role, Job = m.IsShield, HomeAddress = d.Target, Fullname = d.Owner, JobSet = d.Validate };
                c.Value = d.Id;
                Reply(s, iq, IqType.result, c, d.Id);
            }
            else if (iq.Type == IqType.get)
            {
                // R10, R12, R14: a user's card; someone else's carries the viewer's remark for them.
                Account a = Store.Find(iq.To.User);
                if (a == null) { Reply(s, iq, IqType.error, null, null); return; }
                Vcard c = CardOf(a);
                if (a != me) c.Remark = me.Friend(a.Name) == null ? "" : me.Friend(a.Name).Alias;
                Reply(s, iq, IqType.result, c, null);
            }
            else if (iq.Type == IqType.set && groupName != null)
            {
                // Add (no id) or rename a contact group.
                ContactGroup g = me.Group(iq.Value ?? "");
                if (g == null) me.Groups.Add(g = new ContactGroup { Id = Store.NewGroupId(), OrderId = me.Groups.Count.ToString() });
                g.Name = groupName;
                Reply(s, iq, IqType.result, null, g.Id);
            }
            else if (iq.Type == IqType.delete && groupName != null)
            {
                // R9: delete a contact group; its friends go to "未分组" (2).
                ContactGroup g = me.Group(iq.Value);
                if (g == null) { Reply(s, iq, IqType.error, null, iq.Value); return; }
                me.Groups.Remove(g);
                if (me.Group("2") == null) me.Groups.Add(new ContactGroup { Id = "2", OrderId = "0", Name = "未分组" });
                foreach (Friend f in me.Friends.Where(f => f.GroupId == g.Id)) f.GroupId = "2";
                Reply(s, iq, IqType.result, null, g.Id);
            }
            else if (iq.To == null && d != null && (iq.Type == IqType.set || iq.Type == IqType.apply || iq.Type == IqType.delete) && v.UName != null)
                Manage(s, iq, d, m, Store.Find(v.UName));
            else if (iq.Type == IqType.set && iq.To == null)
            {
                // R15, R18: the user's shield flag; an admin also sets the district's target,
                // description and verification.
                if (m == null) { Reply(s, iq, IqType.error, null, iq.Value); return; }
                if (v.Job != null) m.IsShield = v.Job;
                if (m.Role != "0")
                {
                    if (v.HomeAddress != null) d.Target = v.HomeAddress;
                    if (v.Description != null) d.Description = v.Description;
                    if (v.JobSet != null) d.Validate = v.JobSet;
                }
                Reply(s, iq, IqType.result, null, d.Id);
            }
            else if (iq.Type == IqType.update)
            {
                // R16: leave a district; an owner hands it to an admin and needs one.
                if (m == null) { Reply(s, iq, IqType.result, null, iq.Value + "|1"); return; }
                Member admin = d.Members.FirstOrDefault(x => x.Role == "1");
                if (m.Role == "2" && admin == null) { Reply(s, iq, IqType.result, null, d.Id + "|-1"); return; }
                if (m.Role == "2") admin.Role = "2";
                d.Members.Remove(m);
                Reply(s, iq, IqType.result, null, d.Id + "|0");
            }
            else if (iq.Type == IqType.set)
            {
                // R13 and the alias: a remark for the friend the card's text names; R11: one's own card.
                Account b = Store.Find(v.Value);
                if (b != null && b != me)
                {
                    Friend f = me.Friend(b.Name);
                    if (f != null) f.Alias = v.Remark ?? "";
                }
                else
                {
                    foreach (PropertyInfo p in cardFields)
                        if (p.Name != "UName" && p.GetValue(v) != null) me.Card[p.Name] = (string)p.GetValue(v);
                    if (v.Birthday != DateTime.MinValue) me.Card["Birthday"] = v.Birthday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(v.Fullname)) me.TrueName = v.Fullname;
                    if (!string.IsNullOrEmpty(v.Sex)) me.Sex = v.Sex;
                    if (v.SigNatures != null) me.Signatures = v.SigNatures;
                    if (v.IsSig != null) me.IsSig = v.IsSig;
                    if (v.HeaderNum != null) me.Header = v.HeaderNum;
                }
                Reply(s, iq, IqType.result, null, null);
                // A new avatar (frmHeaderImg) goes to the friends online as a result carrying the Auth.
                if ((b == null || b == me) && v.HeaderNum != null)
                    foreach (Account a in Store.Accounts.Values.Where(x => x.Friend(me.Name) != null))
                    {
                        Session r;
                        if (!Xmpp.Online.TryGetValue(a.Name, out r)) continue;
                        agsXMPP.protocol.iq.auth.Auth au = Xmpp.AuthOf(me);
                        au.Header = v.HeaderNum;
                        r.Send(new IQ(IqType.result) { From = Xmpp.JidOf(me.Name), To = Xmpp.JidOf(a.Name), Query = au });
                    }
            }
        }

        // R20 promote (set: "0" ok, "1" failed, "-1" two admins already), R21 demote (apply: "1" ok,
        // "-1" failed, "2" the last admin stays), R22 remove (delete: result, or error).
        static void Manage(Session s, IQ iq, District d, Member me, Account target)
        {
            Member t = target == null ? null : d.Member(target.Name);
            bool may = me != null && me.Role != "0" && t != null && t != me && t.Role != "2";
            Vcard echo = new Vcard { UName = target == null ? null : target.UserId };
            string code;
            if (iq.Type == IqType.set)
            {
                if (!may || t.Role != "0") code = "1";
                else if (d.Members.Count(x => x.Role == "1") >= 2) code = "-1";
                else { t.Role = "1"; code = "0"; }
            }
            else if (iq.Type == IqType.apply)
            {
                if (!may || t.Role != "1") code = "-1";
                else if (d.Members.Count(x => x.Role == "1") <= 1) code = "2";
                else { t.Role = "0"; code = "1"; }
            }
            else
            {
                if (!may || (me.Role == "1" && t.Role == "1")) { Reply(s, iq, IqType.error, echo, d.Id); return; }
                d.Members.Remove(t);
                code = d.Id;
            }
            Reply(s, iq, IqType.result, echo, code);
        }
    }
}
