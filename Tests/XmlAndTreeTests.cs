/*
 * Exercises the library's XML helpers, path lookups and edits on ExtendedXmlDocument, path lookups
 * over ExtendedTreeNode and a caller-built ITreeNode tree, path parsing in NodeAndIndex, and
 * multi-selection in TreeViewMS. Paths are slash-separated names with an optional one-based [n]
 * index. The lookups show that an unindexed inner segment follows only the first match, while the
 * last segment returns every match. Most XML tests load the shared TREE fixture afresh, so edits
 * in one test never reach another. The TreeViewMS test drives real key presses through xdotool, so
 * it needs an X display and a shown form.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using Com.Sellato.Utils;
using Xunit;

namespace Com.Sellato.Tests
{
    /// <summary>
    /// The library's XML helpers and its path lookups over XML, tree-view and caller trees.
    /// </summary>
    public class XmlAndTreeTests
    {
        /// <summary>
        /// The two &lt;a&gt; elements and the repeated &lt;b&gt; under the first one make indexed
        /// and unindexed segments give different results: b[2] means "two", while r/a/b yields
        /// "one" and "two" but never "three".
        /// </summary>
        const string TREE = "<r><a><b>one</b><c>see</c><b>two</b></a><a><b>three</b></a></r>";

        /// <summary>
        /// Joins the inner text of each node with single spaces and trims the trailing one, so two
        /// nodes give "one two".
        /// </summary>
        static string Names(XmlNode[] nodes)
        {
            string names = "";
            foreach (XmlNode node in nodes) names += node.InnerText + " ";
            return names.Trim();
        }

        [Fact]
        public void XmlUtils_HelpersPathsFilesAndSchemas()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(TREE);
            XmlNode a = doc.DocumentElement.FirstChild;
            XmlUtils.SetXmlNodeAttribute(a, "id", "1");
            // Setting the same attribute a second time replaces its value rather than adding
            // another attribute, which the "2" check below relies on.
            XmlUtils.SetXmlNodeAttribute(a, "id", "2");
            XmlUtils.SetChildValue(a, "d", "dee");
            Assert.Equal("2", XmlUtils.GetXmlNodeAttribute(a, "id"));
            Assert.Null(XmlUtils.GetXmlNodeAttribute(a, "none"));
            Assert.Equal("one", XmlUtils.GetChildValue(a, "b"));
            Assert.Equal("dee", XmlUtils.GetChild(a, "d").InnerText);
            Assert.Null(XmlUtils.GetChildValue(a, "none"));

            // ChildNodes[2] is the second <b>. It gets [2], and its parent gets [1] because the
            // parent has a same-named sibling. The root <r> and the lone <c> get no index at all.
            Assert.Equal("/r/a[1]/b[2]", XmlUtils.GetPath(a.ChildNodes[2]));
            Assert.Equal("/r/a[1]/c", XmlUtils.GetPath(a.ChildNodes[1]));

            // The same temporary path is written first as XML and then as XSD, and the second
            // write replaces the first.
            string file = Path.Combine(Path.GetTempPath(), "cic-xmlutils.xml");
            XmlUtils.WriteXml(doc, file);
            Assert.Contains("<d>dee</d>", XmlUtils.ReadXml(file));
            // The expected text shows that ToString indents child elements with tab characters.
            Assert.Contains("\t<a id=\"2\">", XmlUtils.ToString(doc));

            // The expected offset is formatted from the local time zone with "zzz", so the check
            // holds on machines in any zone.
            Assert.Equal("2006-04-14T13:05:09" + new DateTime(2006, 4, 14).ToString("zzz"), XmlUtils.ConvertToXmlSchemaDateTime(new DateTime(2006, 4, 14, 13, 5, 9)));

            XmlSchema schema = XmlUtils.LoadXmlSchema("<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"r\" type=\"xs:string\"/></xs:schema>");
            Assert.Equal("r", ((XmlSchemaElement) schema.Items[0]).Name);
            XmlUtils.WriteXsd(schema, file);
            Assert.Contains("name=\"r\"", File.ReadAllText(file));
        }

        [Fact]
        public void XmlUtils_RunsXmlThroughXsl()
        {
            string xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/>"
                + "<xsl:template match=\"/\">&nbsp;<xsl:for-each select=\"r/a/b\"><xsl:value-of select=\".\"/>,</xsl:for-each></xsl:template></xsl:stylesheet>";

            // The stylesheet uses the HTML entity &nbsp;, and the expected result shows it is
            // accepted and emitted as U+00A0 ahead of the three <b> values.
            Assert.Equal("\u00a0one,two,three,", XmlUtils.RunXmlThroughXsl(TREE, xsl));
        }

        [Fact]
        public void ExtendedXmlDocument_FindsNodesByPathIndexAndWhereClause()
        {
            ExtendedXmlDocument doc = new ExtendedXmlDocument();
            doc.LoadXml(TREE);

            // The unindexed a resolves to the first <a>, and b[2] then picks "two" inside it.
            Assert.Equal("two", Names(doc.GetNode("r/a/b[2]")));
            Assert.Equal("one two", Names(doc.GetNode("r/a/b")));
            // Leading and trailing slashes are ignored, and a[2] steps into the second <a>.
            Assert.Equal("three", Names(doc.GetNode("/r/a[2]/b/")));
            Assert.Equal("one", doc.GetFirstNode("r/a/b").InnerText);
            Assert.Equal("see", doc.GetNodeValue("r/a/c"));
            // A segment that matches nothing makes GetNode return null, not an empty array.
            Assert.Null(doc.GetNode("r/x/b"));
            Assert.Null(doc.GetNodeValue("r/a/x"));

            XmlNode firstA = doc.GetFirstNode("r/a");
            // The path given to GetNodeStartingAt begins with the start node's own name. That is
            // why "r/b" from an <a> finds nothing.
            Assert.Equal("one two", Names(ExtendedXmlDocument.GetNodeStartingAt(firstA, "a/b")));
            Assert.Null(ExtendedXmlDocument.GetNodeStartingAt(firstA, "r/b"));
            ExtendedXmlDocument single = new ExtendedXmlDocument();
            single.LoadXml("<r><a><c/></a></r>");
            // Every element in this document is the only one of its name, so the path carries no
            // indexes.
            Assert.Equal("/r/a/c", single.GetPathOf(single.GetFirstNode("r/a/c")));

            // A clause of the form "Name = c" filters the path's matches. Unlike GetNode, no match
            // gives an empty array rather than null.
            Assert.Equal("see", Names(ExtendedXmlDocument.GetNodeWhere(doc, "r/a/c", "Name = c")));
            Assert.Empty(ExtendedXmlDocument.GetNodeWhere(doc, "r/a/c", "Name = b"));
            // When several clauses are given, every one must hold, so one failing clause empties
            // the result.
            Assert.Empty(ExtendedXmlDocument.GetNodeWhere(doc, "r/a/c", "Value = x", "Name = c"));
            // Text that is not in "field = value" form filters nothing out.
            Assert.Equal("see", Names(ExtendedXmlDocument.GetNodeWhere(doc, "r/a/c", "no clause here")));
        }

        [Fact]
        public void ExtendedXmlDocument_CreatesSetsAndRemovesNodes()
        {
            ExtendedXmlDocument doc = new ExtendedXmlDocument();
            doc.LoadXml(TREE);

            // CreateNodeAt returns an existing node instead of adding a duplicate, with or without
            // an index, as the single <c> check confirms.
            Assert.Same(doc.GetFirstNode("r/a/c"), doc.CreateNodeAt("r/a/c[1]"));
            Assert.Same(doc.GetFirstNode("r/a/c"), doc.CreateNodeAt("r/a/c"));
            Assert.Single(doc.GetNode("r/a/c"));
            // The missing <e> and <f> are created under the second <a>.
            doc.CreateNodeAt("r/a[2]/e/f");
            Assert.NotNull(doc.GetFirstNode("r/a[2]/e/f"));
            // An index past the existing siblings cannot be made, and nothing is left behind.
            Assert.Null(doc.CreateNodeAt("r/g/h[3]/i"));
            Assert.Null(doc.GetNode("r/g"));
            // There are only two <a> elements, so a[3] cannot be reached, nothing is written, and
            // the first <b> keeps "one".
            doc.SetNodeValue("r/a[3]/b", "lost");
            Assert.Equal("one", doc.GetNodeValue("r/a/b"));

            Hashtable attributes = new Hashtable();
            attributes["lang"] = "en";
            // Each Hashtable entry becomes an attribute on the node whose value is set.
            doc.SetNodeValue("r/a/c", "sea", attributes);
            // SetNodeValue creates <n> when it does not exist yet.
            doc.SetNodeValue("r/n", "new");
            Assert.Equal("sea", doc.GetNodeValue("r/a/c"));
            Assert.Equal("en", XmlUtils.GetXmlNodeAttribute(doc.GetFirstNode("r/a/c"), "lang"));
            Assert.Equal("new", doc.GetNodeValue("r/n"));

            // RemoveNode deletes every match of the path, here both <b> elements in the first <a>.
            // It returns false when nothing matched.
            Assert.True(doc.RemoveNode("r/a/b"));
            Assert.False(doc.RemoveNode("r/x"));
            Assert.Equal("three", Names(doc.GetNode("r/a[2]/b")));
            Assert.Null(doc.GetNode("r/a/b"));
            Assert.Contains("\t<n>new</n>", doc.ToString());
            // A document built from another one serialises to the same text.
            Assert.Equal(doc.ToString(), new ExtendedXmlDocument(doc).ToString());
        }

        /// <summary>
        /// Adds an ExtendedTreeNode beneath an ordinary WinForms TreeNode and returns it, so calls
        /// can be chained.
        /// </summary>
        static ExtendedTreeNode Child(TreeNode parent, string name)
        {
            ExtendedTreeNode child = new ExtendedTreeNode(name);
            parent.Nodes.Add(child);
            return child;
        }

        [Fact]
        public void ExtendedTreeNode_PathsRootAndLookups()
        {
            ExtendedTreeNode root = new ExtendedTreeNode("r");
            ExtendedTreeNode a = Child(root, "A");
            ExtendedTreeNode b = Child(a, "B");
            ExtendedTreeNode secondA = Child(root, "A");
            ExtendedTreeNode c = Child(secondA, "B");

            Assert.Same(b, root.GetFirstNode("A/B"));
            Assert.Same(c, root.GetFirstNode("A[2]/B"));
            // GetNode returns all children with that name, in tree order.
            Assert.Equal(new[] { a, secondA }, root.GetNode("A"));
            Assert.Same(secondA, root.GetFirstNode("A[2]"));
            // An empty path resolves to the node it starts from.
            Assert.Same(root, root.GetFirstNode(""));
            Assert.Null(root.GetNode("A/C"));
            Assert.Same(root, c.Root);
            // An ExtendedTreeNode path starts with the root's name and no leading slash. The first
            // A carries [1] because a second A exists.
            Assert.Equal("r/A[1]/B", c.Path);
        }

        /// <summary>
        /// A minimal ITreeNode kept in an ArrayList. Paths and lookups are delegated to
        /// ITreeNodeUtils, which depends on Parent to walk upward.
        /// </summary>
        class Node : ITreeNode
        {
            readonly ArrayList children = new ArrayList();
            Node parent;
            public string Name { get; set; }
            public string Path { get { return ITreeNodeUtils.GetPath(this); } }
            public ITreeNode Parent { get { return parent; } }
            public bool HasChildren { get { return children.Count > 0; } }
            public IList Children { get { return children; } }
            public bool AddChild(ITreeNode itn) { return AddChild(itn, children.Count); }
            /// <summary>
            /// Inserts at the given position and sets the back-reference. The cast means only Node
            /// children can be added.
            /// </summary>
            public bool AddChild(ITreeNode itn, int location) { children.Insert(location, itn); ((Node) itn).parent = this; return true; }
            public ITreeNode GetFirstChild(string nodeName) { return ITreeNodeUtils.GetFirstNode(this, nodeName); }
            public ITreeNode[] GetChildren(string nodeName) { return ITreeNodeUtils.GetNode(this, nodeName); }
            public bool RemoveChild(ITreeNode itn) { children.Remove(itn); return true; }
            public bool RemoveChild(string nodeName) { return RemoveChild(GetFirstChild(nodeName)); }
        }

        /// <summary>
        /// Creates a named Node, appends it to parent and returns it, so calls can be chained.
        /// </summary>
        static Node Add(Node parent, string name)
        {
            Node child = new Node();
            child.Name = name;
            parent.AddChild(child);
            return child;
        }

        [Fact]
        public void ITreeNodeUtils_PathsAndLookupsOverACallersTree()
        {
            Node root = new Node();
            root.Name = "r";
            Node b = Add(Add(root, "A"), "B");
            Node secondA = Add(root, "A");
            Node c = Add(secondA, "B");

            Assert.Same(b, root.GetFirstChild("A/B"));
            Assert.Same(c, ITreeNodeUtils.GetFirstNode(root, "A[2]/B"));
            Assert.Equal(2, root.GetChildren("A").Length);
            Assert.Same(root, root.GetFirstChild(""));
            // For this tree, a path whose segment is missing gives an empty array, whereas a null
            // path gives null.
            Assert.Empty(root.GetChildren("A/C"));
            Assert.Null(ITreeNodeUtils.GetNode(root, (string) null));
            Assert.Equal("r/A[1]/B", c.Path);
            // The root's own path gains a leading slash, unlike the deeper path checked above.
            Assert.Equal("/r", root.Path);
        }

        [Fact]
        public void NodeAndIndex_ParsesNamesAndIndexes()
        {
            // Spaces around segments are trimmed and empty segments at either end are dropped. A
            // name with no index gets 0, and b[3] keeps 3 as written.
            NodeAndIndex[] parsed = NodeAndIndex.ParseNodeAndIndex("/a/ b[3] /c/");

            Assert.Equal(3, parsed.Length);
            Assert.Equal("a", parsed[0].Name);
            Assert.Equal(0, parsed[0].Index);
            Assert.Equal("b", parsed[1].Name);
            Assert.Equal(3, parsed[1].Index);
            Assert.Equal("c", parsed[2].Name);
        }

        /// <summary>
        /// Selects the node with a key held down on the X display, as a person would.
        /// </summary>
        static void SelectHolding(string key, TreeViewMS tree, TreeNode node)
        {
            // Focuses the form's window by its handle, with --sync waiting until it has focus, so
            // the pressed key is seen as held while the selection changes.
            Ui.Xdotool("windowfocus --sync " + tree.FindForm().Handle.ToInt64());
            Ui.Xdotool("keydown " + key);
            ((TreeView) tree).SelectedNode = node;
            // Releasing the key keeps it from staying down for later selections.
            Ui.Xdotool("keyup " + key);
        }

        [Fact]
        public void TreeViewMS_AltTogglesANode_CtrlSelectsARangeOfSiblings()
        {
            TreeViewMS tree = new TreeViewMS();
            TreeNode parent = tree.Nodes.Add("p");
            TreeNode one = parent.Nodes.Add("1");
            TreeNode two = parent.Nodes.Add("2");
            TreeNode three = parent.Nodes.Add("3");
            Form form = new Form();
            form.Controls.Add(tree);
            form.Show();

            // A plain selection replaces the set with that one node.
            tree.SelectedNode = one;
            Assert.Equal(new object[] { one }, new ArrayList(tree.SelectedNodes).ToArray());
            // With Alt held, a node is added and painted in SystemColors.Highlight.
            SelectHolding("alt", tree, three);
            Assert.Equal(new object[] { one, three }, new ArrayList(tree.SelectedNodes).ToArray());
            Assert.Equal(System.Drawing.SystemColors.Highlight, three.BackColor);
            // Alt on an already selected node removes it and restores the tree's background
            // colour.
            SelectHolding("alt", tree, one);
            Assert.Equal(new object[] { three }, new ArrayList(tree.SelectedNodes).ToArray());
            Assert.Equal(tree.BackColor, one.BackColor);
            // After Alt there is no range anchor: Ctrl selects the node alone and anchors there.
            SelectHolding("ctrl", tree, two);
            Assert.Equal(new object[] { two }, new ArrayList(tree.SelectedNodes).ToArray());
            // With Ctrl held, the range runs from the anchor set at two through three.
            SelectHolding("ctrl", tree, three);
            Assert.Equal(new object[] { two, three }, new ArrayList(tree.SelectedNodes).ToArray());

            tree.SelectedNode = one;
            // The plain selection of one became the anchor, so Ctrl on three fills in one, two and
            // three in order.
            SelectHolding("ctrl", tree, three);
            Assert.Equal(new object[] { one, two, three }, new ArrayList(tree.SelectedNodes).ToArray());

            tree.SelectedNodes.Clear();
            // Clearing the collection returned by SelectedNodes leaves the selection as it was, so
            // changes have to go through the setter.
            Assert.Equal(3, tree.SelectedNodes.Count);
            tree.SelectedNodes = new ArrayList(new[] { two });
            Assert.Equal(new object[] { two }, new ArrayList(tree.SelectedNodes).ToArray());
            // Setting null empties the selection and restores the nodes' background colour.
            tree.SelectedNodes = null;
            Assert.Empty(tree.SelectedNodes);
            Assert.Equal(tree.BackColor, two.BackColor);

            TreeNode top = tree.Nodes.Add("q");
            tree.SelectedNode = parent;
            // p and q are both top-level nodes, so the Ctrl range covers just those two siblings
            // and none of p's children.
            SelectHolding("ctrl", tree, top);
            Assert.Equal(new object[] { parent, top }, new ArrayList(tree.SelectedNodes).ToArray());
            form.Close();
        }
    }
}
