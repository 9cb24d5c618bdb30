/*
 * Shows a tree of pages on the left and hosts the selected page in the content panel on the right.
 * Each page is wrapped in a Lazy and built only when first read. The constructor registers every
 * page in menu under a backslash-separated path, grows tree nodes from those paths and selects the
 * page saved in Config.cfg.activePage. Selecting a node swaps its page into pContent, or lists the
 * node's children as links when it has no page, and saves the selected path back to the config.
 * DiagWarning marks the diagnostic status node, and owner drawing adds a warning icon beside it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using NorreTo.Controls;
using NorreTo.Controls.Service;
using NorreTo.Controls.Diagnostic;



namespace NorreTo.Controls
{
    public partial class Menu : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Reusable placeholder shown for a branch node that has no page of its own; its link
        /// labels are disposed and rebuilt every time such a node is selected.
        /// </summary>
        private System.Windows.Forms.UserControl empty = new System.Windows.Forms.UserControl();

        /// <summary>
        /// Each page is built on the first read of Value, and the result is cached. If
        /// CreateControl fails, the cached Value is null and stays null, so that page never
        /// appears.
        /// </summary>
        public Lazy<System.Windows.Forms.UserControl> LazyMeters = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<MetersTable>());
        public Lazy<System.Windows.Forms.UserControl> LazyMetersExt = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<MetersExt>());
        public Lazy<System.Windows.Forms.UserControl> LazyGraphs = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<MetersGraph>());
        public Lazy<System.Windows.Forms.UserControl> LazyVectors = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<MetersVectors>());


        public Lazy<System.Windows.Forms.UserControl> LazyHarmonics = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<HarmonicsTable>());
        public Lazy<System.Windows.Forms.UserControl> LazyHarmonicBars = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<HarmonicsBars>());
        public Lazy<System.Windows.Forms.UserControl> LazyEnergy = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<Energy>());
        public Lazy<System.Windows.Forms.UserControl> LazyEnergyStore = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<EnergyStore>());

        public Lazy<System.Windows.Forms.UserControl> LazyProfiles = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<Profiles>());
        public Lazy<System.Windows.Forms.UserControl> LazyDio = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<DIO>());
        public Lazy<System.Windows.Forms.UserControl> LazyQReports = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<QualityReports>());
        public Lazy<System.Windows.Forms.UserControl> LazyTime = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Service.TimeControl>());
        public Lazy<System.Windows.Forms.UserControl> LazyFirmware = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Service.Firmware>());

        public Lazy<System.Windows.Forms.UserControl> LazyDiagStatus = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Diagnostic.Status>());
        public Lazy<System.Windows.Forms.UserControl> LazyDiagPrp = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Diagnostic.PRP>());
        public Lazy<System.Windows.Forms.UserControl> LazyDiagRstp = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Diagnostic.RSTP>());
        public Lazy<System.Windows.Forms.UserControl> LazyDiagSv = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Diagnostic.SV>());
        public Lazy<System.Windows.Forms.UserControl> LazyInfo = new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Info>());

        /// <summary>
        /// Lazy of the last selected node that has an entry in menu; selecting a branch without an
        /// entry leaves it unchanged.
        /// </summary>
        public Lazy<System.Windows.Forms.UserControl> content;

        /// <summary>
        /// Keys are tree paths joined with a backslash, matching TreeView's default PathSeparator,
        /// so a node's FullPath equals its key. Add throws on a duplicate key, for example if two
        /// localized names coincide.
        /// </summary>
        public Dictionary<string, Lazy<System.Windows.Forms.UserControl>> menu = new Dictionary<string, Lazy<System.Windows.Forms.UserControl>>();

        /// <summary>
        /// Reading any of these typed properties builds the page if needed; the cast of a failed,
        /// null page yields null.
        /// </summary>
        public MetersTable Meters => (MetersTable)LazyMeters.Value;

        public MetersExt MetersExt => (MetersExt)LazyMetersExt.Value;

        public MetersGraph Graphs => (MetersGraph)LazyGraphs.Value;

        public MetersVectors Vectors => (MetersVectors)LazyVectors.Value;

        public HarmonicsTable Harmonics => (HarmonicsTable)LazyHarmonics.Value;

        public HarmonicsBars HarmonicBars => (HarmonicsBars)LazyHarmonicBars.Value;

        public Energy Energy => (Energy)LazyEnergy.Value;

        public Profiles Profiles => (Profiles)LazyProfiles.Value;

        public DIO Dio => (DIO)LazyDio.Value;

        public QualityReports QReports => (QualityReports)LazyQReports.Value;

        public NorreTo.Controls.Service.TimeControl Time => (NorreTo.Controls.Service.TimeControl)LazyTime.Value;
        public NorreTo.Controls.Service.Firmware Firmware => (NorreTo.Controls.Service.Firmware)LazyFirmware.Value;

        public NorreTo.Controls.Diagnostic.Status DiagStatus => (NorreTo.Controls.Diagnostic.Status)LazyDiagStatus.Value;

        public NorreTo.Controls.Diagnostic.PRP DiagPrp => (NorreTo.Controls.Diagnostic.PRP)LazyDiagPrp.Value;

        public NorreTo.Controls.Diagnostic.RSTP DiagRstp => (NorreTo.Controls.Diagnostic.RSTP)LazyDiagRstp.Value;

        public NorreTo.Controls.Diagnostic.SV DiagSv => (NorreTo.Controls.Diagnostic.SV)LazyDiagSv.Value;

        public NorreTo.Controls.Info Info => (NorreTo.Controls.Info)LazyInfo.Value;

        public Menu()
        {
            InitializeComponent();
            var m = Locale.Menu;

            // The "Energy" and "Logs" entries register a page both for a node and for its child,
            // so those nodes show their own page rather than a link list.
            menu.Add(m.Measurements + "\\" + m.Table, LazyMeters);
            menu.Add(m.Measurements + "\\" + m.MeasExt, LazyMetersExt);
            menu.Add(m.Measurements + "\\" + m.Graph, LazyGraphs);
            menu.Add(m.Measurements + "\\" + m.Diagramm, LazyVectors);
            menu.Add(m.Harmonics + "\\" + m.Table, LazyHarmonics);
            menu.Add(m.Harmonics + "\\" + m.Graph, LazyHarmonicBars);
            menu.Add(m.Energy, LazyEnergy);
            menu.Add(m.Energy + "\\" + m.EnergySlices, LazyEnergyStore);
            menu.Add(m.Logs, LazyProfiles);
            menu.Add(m.Logs + "\\" + m.LogsClear, new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<ProfilesClear>()));
            menu.Add(m.DIO, LazyDio);
            menu.Add(m.Diagnostic + "\\" + m.Status, LazyDiagStatus);
            // These three diagnostic labels are fixed strings, not localized.
            menu.Add(m.Diagnostic + "\\" + "PRP", LazyDiagPrp);
            menu.Add(m.Diagnostic + "\\" + "RSTP", LazyDiagRstp);
            menu.Add(m.Diagnostic + "\\" + "SV", LazyDiagSv);
            menu.Add(m.Service + "\\" + m.Time, LazyTime);
            menu.Add(m.Service + "\\" + m.Commands, new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Service.Commands>()));
            menu.Add(m.Service + "\\" + m.Update, LazyFirmware);
            menu.Add(m.Service + "\\" + m.Production, new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Service.Production>()));
            menu.Add(m.Service + "\\" + m.PassChange, new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Service.Passwords>()));
            menu.Add(m.Service + "\\" + m.Activation, new Lazy<System.Windows.Forms.UserControl>(() => CreateControl<NorreTo.Controls.Service.Activation>()));
            // Joined with a space, not a backslash, so this becomes one top-level node.
            menu.Add(m.About + " " + Locale.Brand.DeviceName, LazyInfo);

            tvMenu.Nodes.Clear();

            foreach (var v in menu)
            {
                CreatePath(tvMenu.Nodes, v.Key, v.Value); 
            }
            tvMenu.ExpandAll();
            // If the saved path no longer matches any node, for example after the locale changes
            // the labels, the first root node is selected instead. Setting SelectedNode raises
            // AfterSelect, which loads the page at once.
            var node = FindNode(tvMenu.Nodes, Config.cfg.activePage);
            if (node != null)
            {
                tvMenu.SelectedNode = node;
            }
            else
            {
                tvMenu.SelectedNode = tvMenu.Nodes[0];
            }
        }

        /// <summary>
        /// Constructs T through Program.form1.Invoke, so the control is created on that form's
        /// thread even when a Lazy is first read elsewhere. Any exception, from the constructor or
        /// from Invoke, yields null, which the calling Lazy then caches.
        /// </summary>
        private static T CreateControl<T>() where T : class, new()
        {
            T w = null;
            try
            {
                w = (T)Program.form1.Invoke(new Func<T>(() => { return new T(); }));
            }
            catch (Exception)
            {
                return null;
            }
            return w;
        }

        /// <summary>
        /// Must match the actual layout; only FullscreenToggle changes it. Fullscreen collapses the
        /// tree and hides the header and its rule so the page fills the control.
        /// </summary>
        public bool fullscreen = false;
        public void FullscreenToggle()
        {
            if (fullscreen)
            {
                splitContainer1.Panel1Collapsed = false;
                panelInfo.Visible = true;
                panelSplitter.Visible = true;
                fullscreen = false;
            }
            else
            {
                splitContainer1.Panel1Collapsed = true;
                panelInfo.Visible = false;
                panelSplitter.Visible = false;
                fullscreen = true;
            }
        }
        /// <summary>
        /// Splits off the text before the first backslash, finds or adds that node at this level,
        /// then recurses into its children with the rest. Example: "Service\Time" at the root uses
        /// or creates "Service", then a second call creates "Time" under it. When the path has no
        /// backslash, the remainder becomes "" and the recursion stops.
        /// </summary>
        private void CreatePath(TreeNodeCollection nodeList, string path, Lazy<System.Windows.Forms.UserControl> control)
        {
        
            TreeNode parentNode = null;
            string nodeText = "";
            int pos = path.IndexOf('\\');
            if (pos == -1)
            {
                nodeText = path;
                path = "";
            }
            else
            {
                nodeText = path.Substring(0, pos);
                path = path.Substring(pos + 1, path.Length - (pos + 1));
            }

            // If several siblings share the text, the last one wins.
            foreach (TreeNode n in nodeList)
            {
                if (n.Text == nodeText)
                {
                    parentNode = n;
                }
            }
            if (parentNode == null)
            {
                parentNode = new TreeNode(nodeText);
                // A red background marks only newly created nodes registered without a page.
                if (control == null)
                {
                    parentNode.BackColor = Color.Red;
                }

                nodeList.Add(parentNode);
            }

            if (path != "")
            {
                CreatePath(parentNode.Nodes, path, control);
            }
        }
        /// <summary>
        /// Reverse lookup by Lazy reference. If the Lazy is not registered, the key is null, no
        /// FullPath equals it, and null is returned.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, Lazy<System.Windows.Forms.UserControl> control)
        {
            string path = menu.FirstOrDefault(x => x.Value == control).Key;
            return FindNode(nodes, path);
        }
        /// <summary>
        /// Depth-first search that returns the first node whose FullPath equals path, checking each
        /// node before its children.
        /// </summary>
        private TreeNode FindNode(TreeNodeCollection nodes, string path)
        {
            foreach (TreeNode n in nodes)
            {
                if (n.FullPath == path)
                {
                    return n;
                }
                else
                {
                    TreeNode res = FindNode(n.Nodes, path);
                    if (res != null)
                    {
                        return res;
                    }
                }
            }
            return null;
        }

        bool showWarning = false;
        /// <summary>
        /// Returns early when the state is unchanged, so repeated calls do no lookup or UI work.
        /// showWarning is updated before the UI change is made.
        /// </summary>
        public void DiagWarning(bool show)
        {
            if (showWarning == show)
            {
                return;
            }
            showWarning = show;
            var node = FindNode(tvMenu.Nodes, LazyDiagStatus);
            if (node == null)
            {
                throw new Exception("DiagStatus not found!");
            }
            // Runs on the control's thread and blocks the caller until done. Any non-null Tag
            // makes TvMenu_DrawNode paint the warning icon, and Invalidate forces that repaint.
            this.Invoke(new MethodInvoker(() =>
            {
                node.Tag = show ? (object)1 : null;
                tvMenu.Invalidate();
            }));
        }


        /// <summary>
        /// Comparing item.Value.Value builds each page visited before the match. If the control is
        /// not found or its node is missing, the selection stays as it is.
        /// </summary>
        public void ActivateNode(System.Windows.Forms.UserControl control)
        {
            foreach (var item in menu)
            {
                if (item.Value.Value == control)
                {
                    var node = FindNode(tvMenu.Nodes, item.Key);
                    if (node == null)
                    {
                        break;
                    }
                    tvMenu.SelectedNode = node;
                    return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Only pages that were actually built are disposed; reading Value on an uncreated
                // Lazy here would build it just to dispose it. A failed page holds null and is
                // skipped.
                foreach (var item in menu)
                {
                    if (item.Value.IsValueCreated)
                        item.Value.Value?.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void TvMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var emptyNode = true;
            lbMenu.Text = e.Node.FullPath;
            // Clear only detaches the previous page without disposing it, so the Lazy can hand the
            // same instance back later.
            pContent.Controls.Clear();
            if (menu.ContainsKey(e.Node.FullPath))
            {
                content = menu[e.Node.FullPath];
                // A page whose creation failed is null, so its node is treated like one without a
                // page.
                if (content.Value != null)
                {
                    pContent.Controls.Add(content.Value);
                    content.Value.Dock = DockStyle.Fill;
                    emptyNode = false;
                }
            }
            // A leaf with no page and no children leaves the content panel blank.
            if (emptyNode && e.Node.Nodes != null && e.Node.Nodes.Count > 0)
            {
                // Disposing a child also removes it from empty.Controls, so this loop ends once
                // all old links are gone.
                while (empty.Controls.Count > 0)
                    empty.Controls[0].Dispose();
                empty.Controls.Clear();
                empty.Padding = new Padding(3);
                foreach (TreeNode node in e.Node.Nodes)
                {
                    var tx = new LinkLabel();
                    tx.Dock = DockStyle.Top;
                    tx.AutoSize = true;
                    tx.Text = node.Text;
                    tx.Tag = node.FullPath;
                    tx.LinkClicked += NodeLinkClick;
                    empty.Controls.Add(tx);
                    // Top-docked controls are laid out from the highest index down, so inserting
                    // each link and spacer at index 0 keeps the links in child order top to
                    // bottom. Example: children A and B give the order pB, B, pA, A, which
                    // displays as A, spacer, B, spacer.
                    empty.Controls.SetChildIndex(tx, 0);
                    var p = new Panel();
                    p.Dock = DockStyle.Top;
                    p.Height = 3;
                    empty.Controls.Add(p);
                    empty.Controls.SetChildIndex(p, 0);
                }
                pContent.Controls.Add(empty);
            }
            // Saved even for nodes without a page, so the constructor can reselect it next time.
            Config.cfg.activePage = e.Node.FullPath;
        }

        private void NodeLinkClick(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel linkLabel = (LinkLabel)sender;
            // Tag holds the child's FullPath. Selecting the node raises AfterSelect, which shows
            // that page.
            var node = FindNode(tvMenu.Nodes, linkLabel.Tag.ToString());
            if (node != null)
            {
                tvMenu.SelectedNode = node;
            }
        }

        private void TvMenu_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            var node = e.Node;

            // The system still draws the node normally; the icon is only added for tagged nodes.
            e.DrawDefault = true;
            if (node.Tag == null)
            {
                return;
            }

            Bitmap icon = Properties.Resources.warning;
            var imgRect = new Rectangle();
            // Placed just right of the node's text and centered in the row. Example: row height 18
            // and icon height 16 give Y plus (18 - 16 + 1) / 2 = 1.
            imgRect.X = node.Bounds.Right + 2;
            imgRect.Y = e.Bounds.Y + (e.Bounds.Height - icon.Height + 1) / 2;
            imgRect.Width = icon.Width;
            imgRect.Height = icon.Height;
            e.Graphics.DrawImage(icon, imgRect);
            // The bitmap is disposed after each draw.
            icon.Dispose();
        }
    }
}
