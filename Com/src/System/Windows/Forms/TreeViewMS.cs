using System;
using System.Collections;
using System.Drawing;

namespace System.Windows.Forms
{
	/// <summary>
	/// TreeViewMS
	/// 
	/// This Class extends a classic TreeView
	/// To provide multiselection of nodes with MouseClick combined with Alt and Control key
	/// </summary>
	public class TreeViewMS : TreeView
	{
		/// <summary>
		/// Collection containing selected nodes.
		/// </summary>
		protected IList m_coll;
		/// <summary>
		/// Last node selected with MouseDown event
		/// Used in Multiselection with ALT Key
		/// </summary>
		protected TreeNode m_lastNode;
		/// <summary>
		/// First node in the selection, before last node selected with MouseDown event
		/// Used in Multiselection with ALT Key
		/// </summary>
		protected TreeNode m_firstNode;
		/// <summary>
		/// SelectAny second node selected with
		/// true: Can be any node
		/// false: Node from the same level then the first selected node
		/// </summary>
		protected bool m_SelectAny;
		/// <summary>
		/// Enabled Multiple Selections
		/// true: Multiple Nodes selected
		/// false: Solo-selection
		/// </summary>
		protected bool m_MultipleSelections;


		/// <summary>
		/// Return nodes selected
		/// </summary>
		public IList SelectedNodes {
			// The getter returns a copy, so changing it does not change the control's selection.
			get {
				IList retColl = new ArrayList();
				foreach(object o in m_coll) {
					retColl.Add(o);
				}

				return retColl;
			}
			set {
				// The old nodes are repainted with the tree colours before the list is cleared.
				// After clearing, their highlight could no longer be removed.
				removePaintFromNodes();
				m_coll.Clear();
				if (value == null) {
					// A null value becomes an empty list, which clears the selection.
					value = ArrayList.Synchronized(new ArrayList());
				}
		
				foreach (object o in value) {
					m_coll.Add(o);
				}
				paintSelectedNodes();
			}
		}

		/// <summary>
		/// This hides the base property instead of overriding it. Code that goes through a TreeView
		/// reference reaches the base setter, which leaves the multi-selection painting untouched.
		/// </summary>
		public TreeNode SelectedNode {
			get {
				return base.SelectedNode;
			}
			set {
				// Setting a single node clears the multi-selection first. OnAfterSelect then puts
				// the new node back into m_coll.
				removePaintFromNodes();
				m_coll.Clear();
				base.SelectedNode = value;
			}
		}

		/// <summary>
		/// Return or assign SelectAny flag to provide SelectMultiple based on the same level
		/// </summary>
		public bool SelectAny {
			get {
				return m_SelectAny;
			}
			set {
				m_SelectAny = value;
			}
		}
	
		/// <summary>
		/// Return or assign m_MultipleSelections flag to disable/enable multinodes selection
		/// </summary>
		public bool MultipleSelections {
			get {
				return m_MultipleSelections;
			}
			set {
				m_MultipleSelections = value;
			}
		}

		/// <summary>
		/// Build a new instance of TreeViewMS
		/// </summary>
		public TreeViewMS() {
			m_coll = ArrayList.Synchronized(new ArrayList());
			m_SelectAny = true;
			m_MultipleSelections = true;
		}
	
		/// <summary>
		/// Override standard OnPaint event
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe) {
			base.OnPaint(pe);
		}

		/// <summary>
		/// Override standard OnMouseDown event for implementing multiselect capability
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e) {
			// Equality means Alt alone. Alt held together with Shift or Control counts as no
			// modifier.
			bool altKey = (Control.ModifierKeys == Keys.Alt);
			bool ctrlKey = (Control.ModifierKeys == Keys.Control);
		
			// Get node at mouseclick location
			TreeNode nodeAtLocation = this.GetNodeAt(new Point(e.X, e.Y));
		
			if (!altKey && !ctrlKey && nodeAtLocation != null) {
				// A plain click on a node that is already selected leaves the group as it is, so a
				// drag or a menu on it can act on every selected node.
				if (!m_coll.Contains(nodeAtLocation)) {
					this.SelectedNode = nodeAtLocation;
				}
			}
		
			// Pass other MouseDown set to default action
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Override standard OnBeforeSelect event for implementing multiselect capability
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBeforeSelect(TreeViewCancelEventArgs e) {
			bool altKey = (Control.ModifierKeys == Keys.Alt);
			bool ctrlKey = (Control.ModifierKeys == Keys.Control);
		
			try {
				if (!m_MultipleSelections) {
					altKey = false;
					ctrlKey = false;
				}
				this.BeginUpdate();
		
				if (altKey || ctrlKey) {
					if (altKey && !ctrlKey) { //Alt
						// With SelectAny off, Alt may only add siblings of the first node in the
						// selection.
						if (!m_SelectAny && m_coll.Count > 0) {
							TreeNode foundNode = (TreeNode) m_coll[0];
							if (!TreeViewMS.haveSameParent(foundNode, e.Node)) {
								e.Cancel = true;
								return;
							} 
						}
					} else if (!altKey && ctrlKey != false) {  //Control
						// When there is a range anchor, Control may only extend to siblings of the
						// first selected node.
						if (m_firstNode != null && m_coll.Count > 0) {
							TreeNode foundNode = (TreeNode) m_coll[0];
							if (!TreeViewMS.haveSameParent(foundNode, e.Node)) {
								e.Cancel = true;
								return;
							}
						}
					} else if (altKey) {  //Control + Alt
						if (ctrlKey) {
							e.Cancel = true;
							return;
						}
					}
				}
			} finally {
				this.EndUpdate();
			}
		
			// Pass other BeforeSelect set to default action
			base.OnBeforeSelect(e);
		}

		
		/// <summary>
		/// Override standard OnAfterSelect event for implementing multiselect capability
		/// </summary>
		/// <param name="e"></param>
		protected override void OnAfterSelect(TreeViewEventArgs e) {
			bool altKey = (Control.ModifierKeys == Keys.Alt);
			bool ctrlKey = (Control.ModifierKeys == Keys.Control);
		
			try {
				if (!m_MultipleSelections) {
					altKey = false;
					ctrlKey = false;
				}
				this.BeginUpdate();
		
				// A plain select resets the range anchor and makes the clicked node the only
				// selection.
				if (!altKey && !ctrlKey) {
					m_firstNode = e.Node;
					removePaintFromNodes();
					m_coll.Clear();
					m_coll.Add(e.Node);
					paintSelectedNodes();
				} else if (altKey && !ctrlKey) {
					// Select/Deselect a single node
					m_firstNode = null;
					if (m_coll.Contains(e.Node)) {
						m_coll.Remove(e.Node);
						paintUnselectedNode(e.Node);
						// The base selection is cleared so the node just deselected does not keep
						// the native highlight.
						base.SelectedNode = null;
					} else {
						m_coll.Add(e.Node);
						paintSelectedNode(e.Node);
					}
				} else if (!altKey && ctrlKey != false) {
					if (m_firstNode == null) {
						// Control with no anchor acts like a plain select. The node is already
						// the base selection, so no second AfterSelect comes: it is added and
						// made the anchor here.
						this.SelectedNode = e.Node;
						m_firstNode = e.Node;
						m_coll.Add(e.Node);
						paintSelectedNode(e.Node);
					} else {
						m_lastNode = e.Node;
						// Nodes from the same parent, or top-level nodes of the tree
						if (m_firstNode.TreeView != null) {
							TreeNodeCollection iSiblings = (m_firstNode.Parent != null) ? m_firstNode.Parent.Nodes : this.Nodes;
							int FirstIndex = m_firstNode.Index;
							int LastIndex = m_lastNode.Index;
							// The indexes are swapped so that selecting upward fills the same
							// range as selecting downward.
							if (FirstIndex > LastIndex) {
								int t = FirstIndex;
								FirstIndex = LastIndex;
								LastIndex = t;
							}
							for (int iChildIndex = FirstIndex; iChildIndex <= LastIndex; iChildIndex++) {
								TreeNode iChildNode = iSiblings[iChildIndex];
								if (!m_coll.Contains(iChildNode)) {
									m_coll.Add(iChildNode);
								}
							}
						} 
						paintSelectedNodes();
					} 
				}
			} finally {
				this.EndUpdate();
			}
		
			// Pass other AfterSelect set to default action
			base.OnAfterSelect(e);
		}

	
		/// <summary>
		/// Figure out if two nodes share the same parent node
		/// </summary>
		/// <param name="node1"></param>
		/// <param name="node2"></param>
		/// <returns></returns>
		protected static bool haveSameParent(TreeNode node1, TreeNode node2) {
			return object.ReferenceEquals(node1.Parent, node2.Parent);
		}
	
		/// <summary>
		/// Check if node is child of ParentNode
		/// </summary>
		/// <param name="parentNode"></param>
		/// <param name="childNode"></param>
		/// <returns></returns>
		protected static bool isParent(TreeNode parentNode, TreeNode childNode) {
			// A node counts as its own parent here.
			if (parentNode == childNode) return true;
		
			TreeNode n = childNode;
			bool bEquals = false;
			while (!bEquals && n != null) {
				n = n.Parent;
				bEquals = (n == parentNode);
			}
			return bEquals;
		}
	
		/// <summary>
		/// Paint nodes in the selection collection
		/// </summary>
		protected void paintSelectedNodes() {
			foreach(TreeNode n in m_coll) {
				paintSelectedNode(n);
			}
		}

		/// <summary>
		/// Paint a node with the selected node appearance
		/// </summary>
		/// <param name="n">the node to make appear selected</param>
		protected static void paintSelectedNode(TreeNode n) {
			n.BackColor = SystemColors.Highlight;
			n.ForeColor = SystemColors.HighlightText;
		}
	
		/// <summary>
		/// Paint a node with the unselected node appearance
		/// </summary>
		/// <param name="n">the node to make appear unselected</param>
		protected static void paintUnselectedNode(TreeNode n) {
			// This throws if the node has been removed from its tree, because TreeView is then
			// null.
			n.BackColor = n.TreeView.BackColor;
			n.ForeColor = n.TreeView.ForeColor;
		}

		/// <summary>
		/// Paint a node with whatever back and forecolor you want
		/// </summary>
		/// <param name="n">the node to make appear a certain way</param>
		/// <param name="back">The back color of the selected node</param>
		/// <param name="fore">The fore color of the selected node</param>
		protected static void paintNode(TreeNode n, Color back, Color fore) {
			n.BackColor = back;
			n.ForeColor = fore;
		}
	
		/// <summary>
		/// Paint all nodes in the selection collection with the tree view's colors
		/// </summary>
		protected void removePaintFromNodes() {
			if (m_coll.Count == 0)
				return;

			TreeNode arbitraryTreeNode = (TreeNode)m_coll[0];
			// If the first node is detached, nothing is repainted, including nodes that are still
			// attached.
			if ( arbitraryTreeNode.TreeView != null)
			{
				Color back = arbitraryTreeNode.TreeView.BackColor;
				Color fore = arbitraryTreeNode.TreeView.ForeColor;
				foreach (TreeNode n in m_coll) {			
					paintNode(n, back, fore);
				}
							

			}
		}
	}
}
