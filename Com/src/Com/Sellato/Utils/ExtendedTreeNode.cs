/*
 * Extends TreeNode so nodes can be addressed by slash-separated paths built from their Text.
 * GetPath walks up through Parent, writing each level's text and, where siblings share that text,
 * a bracketed index. GetNode goes the other way: it parses a path into NodeAndIndex parts and
 * walks down the Nodes collections, one level per part. Root climbs the same Parent chain but
 * stops at the first ancestor that is not an ExtendedTreeNode. No state is kept besides the tree
 * itself, so each result follows whatever the tree holds at the time of the call.
 */
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// This is a base extensions to the MS .Net Windows.Form.TreeNode.
	/// </summary>
	public class ExtendedTreeNode : TreeNode
	{
		#region ExtendedTreeNode() - Default constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public ExtendedTreeNode() : base(){}

		/// <summary>
		/// Constructor with name.
		/// </summary>
		/// <param name="name">name performed on this treenode</param> 
		public ExtendedTreeNode(string name){ Text = name; }

		#endregion

		#region Path
		/// <summary>
		/// Retrieves the path (placed in Text) of this treenode and its ancestors.
		/// </summary>
		public string Path{ get{ return GetPath(this);} }
		#endregion

		#region Root
		/// <summary>
		/// Retrieves the first root parent node of this node.
		/// </summary>
		public ExtendedTreeNode Root
		{
			// The walk starts at this node, so a node with no ExtendedTreeNode parent is its own
			// Root.
			get
			{
				ExtendedTreeNode tempRoot = this;
				// A plain TreeNode above ends the walk: it is not an ExtendedTreeNode to return.
				while( tempRoot.Parent is ExtendedTreeNode )
					tempRoot = tempRoot.Parent as ExtendedTreeNode;

				return tempRoot;
			}
		}

		#endregion

		#region GetPath
		/// <summary>
		/// Retrieves the path (i.e. text) of a tree node up until its ancestor.
		/// 
		/// NOTE: This method searches for the true path of this node, meaning
		///	that if there are repetitive names anywhere along the path towards 
		///	the root, a repetitive index is supplied with the path.  If a 
		///	repetition exists anywhere along the path, the path is NOT simply
		///	the iterative text of the ancestors.
		/// </summary>
		/// <param name="node">returns the path of node up to its recursive ancestors (specified by the widest common ancestor)</param>
		/// <returns>the path using node Text output of traversal from node starting up to its ancestors, returning the text at each ancestor as a separated string (i.e. as the String outPath).  The separator is a slash character (Path.SeparatorChar)</returns>
		public static string GetPath(TreeNode node)
		{
			// The path is built right to left: each pass of the loop inserts at position 0, so the
			// top node's text ends up first.
			StringBuilder outPath = new StringBuilder();

			TreeNode tempNode = node;
			while( tempNode != null )
			{
				// Top-level nodes have no Parent, so duplicates among them never get an index,
				// even when they share their text.
				if( tempNode.Parent != null )
				{
					// now add with index.
					int index = -1;
					int count = 0;
					// Counts every sibling with the same Text and records, at the moment this very
					// node is met, how many came before it. The index is therefore zero-based: the
					// second of two "c" siblings gets count 2 and index 1.
					foreach( TreeNode treeNode in tempNode.Parent.Nodes )
					{
						if( treeNode.Text == tempNode.Text )
							count++;

						if( object.ReferenceEquals( treeNode, tempNode ) )
							index = count - 1;
					}
					// A unique name gets no brackets, so most paths read as plain text.
					if( count > 1 )
						outPath.Insert(0, "[" + index + "]" );
				}

				// now add the name
				outPath.Insert(0, tempNode.Text );

				// now add the path divider.
				if( tempNode.Parent != null || object.ReferenceEquals( tempNode, node ) )
					outPath.Insert(0, '/' );

				// now get the parrent...
				tempNode = tempNode.Parent;
			}
					
			// Example: for c, the second of two "c" children of b under top-level a, the passes
			// give "/c[1]", then "/b/c[1]", then "a/b/c[1]". The top node gets no slash because
			// its Parent is null and it is not the starting node, while a top-level node asked for
			// directly gives "/a".
			return outPath.ToString();
		}
		#endregion

		#region GetFirstNode
		/// <summary>
		/// Retrieves the first child of this node.
		/// </summary>
		/// <param name="nodePath">path ('/' separated, see GetNode methods) of the nodes to retrieve</param>
		/// <returns>the first child ExtendedTreeNode</returns>
		public ExtendedTreeNode GetFirstNode( string nodePath )
		{
			// Returns null both when the path is null and when it matches nothing; otherwise
			// returns the first match in child order.
			ExtendedTreeNode[] foundNodes = this.GetNode(nodePath);
			if( foundNodes == null || foundNodes.Length == 0 )
				return null;

			return foundNodes[0];
		}
		#endregion

		#region GetNode( nodePath ) - 2 overloads
		/// <summary>
		/// Retrieves the children of this node.
		/// </summary>
		/// <param name="nodePath">path ('/' separated, see GetNode methods) of the nodes to retrieve</param>
		/// <returns>an array of found child nodes</returns>
		public ExtendedTreeNode[] GetNode( string nodePath )
		{
			// Resolves the path below this node, so the first part names one of this node's
			// children, not this node.
			return GetNode( this, nodePath );
		}

		/// <summary>
		/// Retrieves the children of the parameter node relative to the path specified.
		///	Each node in the path (divided by '/') is searched for, and the matching 
		///	nodes are relative to the parameter path.
		///	
		///	NOTE that the matching node is not simply an absolute path, nor an absolute
		///	sub-path, in that if a path's node has a matching name to the node name, 
		///	it is declared a valid node in the path.
		///	E.g. if a path is /a/b/c/d and the node has a child a1 relative to itself
		///	and the alias child a1 has a child d, the path as described relative to
		///	node a (or tree root), will return nothing, when in reality you might have
		///	it point to the child of a1.
		///	<br>E.g. if a path is /a/b/c/d and the calling written for /alias/a/b/c/d
		///	if node a a child alias.  In this case you might have written the node path
		///	as /alias/b/c/d.
		///	<br>For this reason, you should your want paths to be declared absolutely.
		/// </summary>
		/// <param name="nodePath">path ('/' separated, following the following pattern [Name][[Index]] where [Index] is optional, see below)
		///	<br>Example path: node2/nodeelement[3]/nodexyz ==> retrieve the first node named 'node2', from this node parameter, retrieve all nodes are named 'nodeelement' residing below node 'node2', from all of these child nodes, select the node out of the range [0, count-1] as described by index 3, and from the node described by index 3 retrieve all child nodes named 'nodexyz'</param>
		///	Where the components of the path are declared as follows [Name][[Index]]:
		///	<ul>
		///	<li> Name = the unqualified name of the node => do NOT specify the fully qualified node name</li>
		///	<li> [[Index]] = the index between open and close brackets '[]', where this element is optional.
		///	<br>&nbsp;NOTE that this index specifies WHICH child with a SPECIFIC SIBLING NAME from 0 to number of all child with Name minus one is to be selected.
		///	<br>&nbsp;Specify an index in order to specify only the node at index, relative to the path traversal tree (from node) from root node to end node.
		///	<br>&nbsp;<br>&nbsp;Numbers greater than 1 in brackets MUST have a preceding bracket that references a valid child Name on that level.
		///	<br>&nbsp;Ex: A/B[2]/C  => find the first child:'A', find all child 'B' matches, then find the the child node under the widest ancestor in a top-down search
		///	<br>Ex: A[1]/B/C[1] => find the second child:'A' (this widest ancestor can be though of as defining the root), find the first child 'B', find the second child 'C'
		/// </ul>
		/// <param name="root">the node to start the search from
		///	<br>E.g. given the path A/B/C, the search begins with path index at 0, and the widest ancestor at this, 
		///	and so searches the child list of node for child named 'A'.  
		///	On success the search picks the child named 'A' as the widest ancestor/root and begins searching for nodes named 'B' that are children of 'A'. etc.
		///	On failure, this method will return null.</param>
		/// <returns>the child nodes as defined by the structures in the path parameter, recursively traversed wideth to depth starting from this node representing the widest ancestor (or node root) and sub paths to find the match of child node at the end of the path
		///	<ul>
		///	<li>NOTE that null is returned if no matches are found</li>
		///	</ul></returns>
		public static ExtendedTreeNode[] GetNode( ExtendedTreeNode root, string nodePath )
		{		
			//	*******************************
			//	Overall retrieval methodology :
			//	*******************************
			//	This method resolves path relative to the parameter node by delegating to a private method 
			//	that searches this node with the parsed names of each elements and indices (for that node's name)
			//	so on so on until the end of the parsed names is reached, in which case it retrieves all 
			//	instances of that node named

			if( nodePath == null ) 
				return null;

			// Parsing leaves each part with Index 0 when no brackets were given.
			NodeAndIndex[] parsedNames = NodeAndIndex.ParseNodeAndIndex( nodePath );

			return GetNode( root, parsedNames );
		}

		/// <summary>
		/// Walks down one level per parsed part. On every level but the last, an Index of 0 becomes
		/// 1, and the Index-th child with the matching Text, counted from 1, becomes the new
		/// ancestor. On the last level, Index 0 collects every child with that Text, and any other
		/// Index picks only that child. For example, "A/B[2]/C" takes the first A, then the second
		/// B under it, then all C under that B. Any level without a match returns null, so the
		/// result is either null or holds at least one node.
		/// </summary>
		private static ExtendedTreeNode[] GetNode( ExtendedTreeNode root, NodeAndIndex[] parsedNames )
		{
			ExtendedTreeNode tempWidestAncestor = root;
			ArrayList foundNodes = new ArrayList();

			// an empty path refers to the root itself
			if( parsedNames.Length == 1 && parsedNames[0].Index == 0 && parsedNames[0].Name == "" )
				return new ExtendedTreeNode[] { root };

			// recursive search
			for( int i = 0; i < parsedNames.Length; i++ )
			{
				if( tempWidestAncestor == null ) 
					return null;

				// nodeAndIndex is a copy of the struct, so raising its Index below leaves the
				// parsed array unchanged.
				NodeAndIndex nodeAndIndex = parsedNames[i];

				// Transform path (sibling) indices from [1, n] to [0, n-1]
				// NOTE : first sibling is 0 for nodes on every level except last level, where first sibling is 1 (unless a 0 is specified)
				if( i + 1 != parsedNames.Length && nodeAndIndex.Index == 0 )
					nodeAndIndex.Index = 1;

				int elementCountFound = 0;
				bool contents = false;

				// foreach casts every child to ExtendedTreeNode, so each level walked must hold
				// only ExtendedTreeNode children or the cast throws.
				foreach( ExtendedTreeNode element in tempWidestAncestor.Nodes )
				{
					// elementCountFound counts only the same-Text children seen so far, giving
					// each its 1-based rank among its namesakes.
					if( nodeAndIndex.Name == element.Text )
						elementCountFound++;

					if( nodeAndIndex.Name == element.Text 
						&& i + 1 == parsedNames.Length ) 
					{
						// desireable node found, it is the last one
						if( nodeAndIndex.Index == 0 )
						{
							foundNodes.Add( element );
							// -- contents
							contents = true;
							// continue keeps scanning, so all namesakes on the last level are
							// gathered.
							continue;
						}
						else if( nodeAndIndex.Index != elementCountFound )
							continue;
						else
						{
							foundNodes.Add( element );
							// -- contents
							contents = true;
							// The wanted rank has been found, and later siblings cannot match it.
							break;
						}
					}
					else if( nodeAndIndex.Name == element.Text )
					{
						// recurse using found ancestor
						if( nodeAndIndex.Index == elementCountFound)
						{
							// desireable node with correct index is found
							// -- contents
							contents = true;
							// Descend: the next part is matched against this child's Nodes.
							tempWidestAncestor = element;
							break;
						}
						// else 
						//	-> continue us recursively parsing siblings 
					} // searching for match is over
				} // loop through widest 

				// No child matched this part, so the whole path fails rather than returning a
				// partial result.
				if( !contents ) 
					return null;
			} // end loop through paths

			// Copies the ArrayList into a typed array in the order found, which is child order.
			ExtendedTreeNode[] returningNodes = new ExtendedTreeNode[ foundNodes.Count ];
			for( int i = 0; i < foundNodes.Count; i++ )
				returningNodes[i] = foundNodes[i] as ExtendedTreeNode;

			return returningNodes;
		}
		#endregion
	}
}
