// Stands in for the agsXMPP library (the maker's customised build): the friend-list tree. Level 0
// nodes are groups (Name = group name, Text = "Name[online/total]"), below them one node per contact,
// matched by the Jid's user. A contact's image index follows the shared avatar list: Header when
// online (OnLine 1..6), Header + 25 otherwise.
using System;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.Base;
using agsXMPP.protocol.iq.roster;

namespace agsXMPP.ui.roster
{
    public class RosterNode : TreeNode
    {
        public RosterNode(string text) : base(text) { }

        public RosterItem RosterItem { get; set; }

        public string GroupId { get; set; }

        /// <summary>For a group: how many of its contacts are online.</summary>
        public int OnLinesCount
        {
            get
            {
                int n = 0;
                foreach (TreeNode t in Nodes)
                {
                    RosterNode r = t as RosterNode;
                    if (r != null && RosterControl.IsOnline(r.RosterItem)) n++;
                }
                return n;
            }
        }
    }

    public class RosterControl : UserControl
    {
        public TreeView treeView;

        public RosterControl()
        {
            treeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false, ShowRootLines = false };
            Controls.Add(treeView);
        }

        public Color ColorGroup { get; set; } = SystemColors.ControlText;
        public Color ColorResource { get; set; } = SystemColors.ControlText;
        public Color ColorRoot { get; set; } = SystemColors.ControlText;
        public Color ColorRoster { get; set; } = SystemColors.ControlText;

        /// <summary>The group for contacts that have none.</summary>
        public string DefaultGroupName { get; set; } = "Contacts";

        public bool HideEmptyGroups { get; set; }

        internal static bool IsOnline(RosterItem item)
        {
            int s;
            return item != null && int.TryParse(item.OnLine, out s) && s >= 1 && s <= 6;
        }

        public void BeginUpdate() { treeView.BeginUpdate(); }

        public void EndUpdate() { treeView.EndUpdate(); }

        public void Clear() { treeView.Nodes.Clear(); }

        public void CollapseAll() { treeView.CollapseAll(); }

        /// <summary>A new group node, not yet in the tree.</summary>
        public RosterNode AddGroup(string name)
        {
            return new RosterNode(name) { Name = name, ForeColor = ColorGroup };
        }

        /// <summary>Adds or updates a contact; the user's own entry is not listed.</summary>
        public void AddRosterItem(RosterItem item, string myUserName)
        {
            if (item.UserName != myUserName) Put(item);
        }

        /// <summary>Updates a contact whose status changed from previousOnlineStatus.</summary>
        public void AddRosterItem(RosterItem item, int previousOnlineStatus)
        {
            Put(item);
        }

        /// <summary>Adds or updates a contact; with show set its group is opened to show it.</summary>
        public void AddRosterItem(RosterItem item, bool show)
        {
            RosterNode node = Put(item);
            if (show) node.EnsureVisible();
        }

        public void RemoveRosterItem(RosterItem item) { RemoveRosterItem(item.Jid); }

        public void RemoveRosterItem(Jid jid)
        {
            RosterNode node = GetItem(jid);
            if (node == null) return;
            RosterNode group = (RosterNode)node.Parent;
            node.Remove();
            UpdateGroup(group);
        }

        /// <summary>The contact node whose Jid has the same user, or null.</summary>
        public RosterNode GetItem(Jid jid)
        {
            foreach (TreeNode g in treeView.Nodes)
                foreach (TreeNode t in g.Nodes)
                {
                    RosterNode r = t as RosterNode;
                    if (r != null && r.RosterItem != null && r.RosterItem.Jid != null && r.RosterItem.Jid.User == jid.User)
                        return r;
                }
            return null;
        }

        /// <summary>Shows every contact as offline (the connection was lost).</summary>
        public void Onffice()
        {
            foreach (TreeNode g in treeView.Nodes)
            {
                foreach (TreeNode t in g.Nodes)
                {
                    RosterNode r = t as RosterNode;
                    if (r == null || r.RosterItem == null) continue;
                    r.RosterItem.OnLine = "0";
                    SetImage(r);
                }
                UpdateGroup(g as RosterNode);
            }
        }

        private RosterNode Put(RosterItem item)
        {
            RosterNode node = item.Jid == null ? null : GetItem(item.Jid);
            RosterNode oldGroup = null;
            if (node == null) node = new RosterNode("") { ForeColor = ColorRoster };
            else
            {
                oldGroup = (RosterNode)node.Parent;
                node.Remove();
            }
            node.RosterItem = item;
            node.Name = item.UserName;
            node.Text = string.IsNullOrEmpty(item.Name) ? item.UserName : item.Name;
            SetImage(node);

            ElementList<Group> groups = item.GetGroups();
            RosterNode group = FindGroup(groups.Count > 0 ? groups.Item(0) : null);
            int at = 0;
            if (IsOnline(item))
                while (at < group.Nodes.Count && IsOnline((group.Nodes[at] as RosterNode)?.RosterItem)) at++;
            else
                at = group.Nodes.Count;
            group.Nodes.Insert(at, node);
            UpdateGroup(group);
            if (oldGroup != null && oldGroup != group) UpdateGroup(oldGroup);
            return node;
        }

        private RosterNode FindGroup(Group g)
        {
            string name = g == null || string.IsNullOrEmpty(g.Name) ? DefaultGroupName : g.Name;
            foreach (TreeNode t in treeView.Nodes)
                if (t.Name == name && t is RosterNode) return (RosterNode)t;
            RosterNode group = AddGroup(name);
            group.GroupId = g == null ? null : g.Id;
            treeView.Nodes.Add(group);
            return group;
        }

        private static void SetImage(RosterNode node)
        {
            int header;
            int.TryParse(node.RosterItem.Header, out header);
            node.ImageIndex = node.SelectedImageIndex = IsOnline(node.RosterItem) ? header : header + 25;
        }

        private void UpdateGroup(RosterNode group)
        {
            if (group == null || group.TreeView == null) return;
            if (HideEmptyGroups && group.Nodes.Count == 0) group.Remove();
            else group.Text = group.Name + "[" + group.OnLinesCount + "/" + group.Nodes.Count + "]";
        }
    }
}
