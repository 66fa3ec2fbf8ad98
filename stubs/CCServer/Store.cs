// Stands in for the product's server: its accounts, friends, contact groups, business districts,
// offline messages and reposts, held in memory and seeded from seed.txt beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using agsXMPP.Xml.Dom;

namespace CCServer
{
    public class Account
    {
        public string Name, Password, UserId, Header, TrueName, Sex, IsSig, IsValidate, Signatures;
        public string SetupInfo = "0";
        // vCard property name -> value (the property names of agsXMPP's Vcard).
        public Dictionary<string, string> Card = new Dictionary<string, string>();
        public List<ContactGroup> Groups = new List<ContactGroup>();
        public List<Friend> Friends = new List<Friend>();
        // Friend requests waiting for this user: requester -> the requester's contact group for
        // this user. Adding the requester back accepts.
        public Dictionary<string, string> Requests = new Dictionary<string, string>();
        public string RepostTimes = "";
        public List<string> SalePosts = new List<string>(), BuyPosts = new List<string>();
        // The scheduled times already answered, as "yyyy-MM-dd HH:mm".
        public HashSet<string> Reposted = new HashSet<string>();

        public Friend Friend(string user)
        {
            return Friends.FirstOrDefault(f => f.User == user);
        }

        public ContactGroup Group(string id)
        {
            return Groups.FirstOrDefault(g => g.Id == id);
        }
    }

    public class ContactGroup
    {
        public string Id, OrderId, Name;
        public string GroupType = "0";
    }

    public class Friend
    {
        public string User, GroupId, Alias = "";
    }

    public class District
    {
        public string Id, Num, Validate, Active, Name;
        public string Description = "", Target = "";
        public string GroupType = "11", AddTime = DateTime.Now.ToString("yyyy-MM-dd");
        public List<Member> Members = new List<Member>();

        public Member Member(string user)
        {
            return Members.FirstOrDefault(m => m.User == user);
        }

        public string Owner
        {
            get { Member m = Members.FirstOrDefault(x => x.Role == "2"); return m == null ? "" : m.User; }
        }
    }

    public class Member
    {
        public string User, Role;
        public string IsShield = "0";
    }

    public static class Store
    {
        public static readonly object Lock = new object();
        public static Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public static Dictionary<string, District> Districts = new Dictionary<string, District>();
        // user -> stanzas kept until that user asks for offline messages.
        public static Dictionary<string, List<Element>> Offline = new Dictionary<string, List<Element>>();
        // web sign-in cookie value -> user
        public static Dictionary<string, string> WebSessions = new Dictionary<string, string>();
        static int lastGroupId = 100;

        public static void Load(string path)
        {
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] f = line.Split(new[] { ' ', '\t' }, 10, StringSplitOptions.RemoveEmptyEntries);
                switch (f[0])
                {
                    case "user":
                        Accounts[f[1]] = new Account { Name = f[1], Password = f[2], UserId = f[3], Header = f[4], TrueName = f[5], Sex = f[6], IsSig = f[7], IsValidate = f[8], Signatures = f.Length > 9 ? f[9] : "" };
                        break;
                    case "card":
                        Accounts[f[1]].Card[f[2]] = line.Split(new[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries)[3];
                        break;
                    case "cgroup":
                        Accounts[f[1]].Groups.Add(new ContactGroup { Id = f[2], OrderId = f[3], Name = f[4] });
                        break;
                    case "friend":
                        Accounts[f[1]].Friends.Add(new Friend { User = f[2], GroupId = f[3] });
                        break;
                    case "district":
                        Districts[f[1]] = new District { Id = f[1], Num = f[2], Validate = f[3], Active = f[4], Name = f[5] };
                        break;
                    case "member":
                        Districts[f[1]].Members.Add(new Member { User = f[2], Role = f[3] });
                        break;
                    case "repost":
                        Account a = Accounts[f[1]];
                        a.RepostTimes = f[2];
                        a.SalePosts = f[3].Split(',').ToList();
                        a.BuyPosts = f[4].Split(',').ToList();
                        break;
                }
            }
            foreach (Account a in Accounts.Values)
            {
                Default(a.Card, "Fullname", a.TrueName);
                Default(a.Card, "Sex", a.Sex);
                Default(a.Card, "Age", "28");
                Default(a.Card, "Birthday", "1990-01-01");
                Default(a.Card, "BloodType", "A型");
                Default(a.Card, "Country", "中国");
                Default(a.Card, "BasicsSet", "0");
                Default(a.Card, "ContactSet", "0");
                Default(a.Card, "JobSet", "0");
                Default(a.Card, "IsSig", a.IsSig);
                Default(a.Card, "SigNatures", a.Signatures);
                Default(a.Card, "HeaderNum", a.Header);
                Default(a.Card, "UName", a.Name);
            }
            foreach (Account a in Accounts.Values)
                foreach (ContactGroup g in a.Groups)
                {
                    int n;
                    if (int.TryParse(g.Id, out n) && n > lastGroupId && n != 81) lastGroupId = n;
                }
        }

        static void Default(Dictionary<string, string> d, string key, string value)
        {
            if (!d.ContainsKey(key)) d[key] = value;
        }

        public static Account Find(string nameOrId)
        {
            if (nameOrId == null) return null;
            Account a;
            if (Accounts.TryGetValue(nameOrId, out a)) return a;
            return Accounts.Values.FirstOrDefault(x => x.UserId == nameOrId);
        }

        public static District FindDistrict(string idOrNum)
        {
            if (idOrNum == null) return null;
            District d;
            if (Districts.TryGetValue(idOrNum, out d)) return d;
            return Districts.Values.FirstOrDefault(x => x.Num == idOrNum);
        }

        public static string NewGroupId()
        {
            return (++lastGroupId).ToString();
        }

        public static void Keep(string user, Element stanza)
        {
            if (!Offline.ContainsKey(user)) Offline[user] = new List<Element>();
            Offline[user].Add(stanza);
        }

        public static List<Element> TakeOffline(string user)
        {
            List<Element> l;
            if (!Offline.TryGetValue(user, out l)) return new List<Element>();
            Offline.Remove(user);
            return l;
        }
    }
}
