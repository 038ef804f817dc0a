/*
 * Extends XmlDocument with the same slash-path addressing used by ExtendedTreeNode, matched
 * against XmlNode.Name instead of tree text. NodeAndIndex parses each path, and the private
 * GetNode walks ChildNodes level by level; GetFirstNode, GetNodeValue, GetNodeWhere, RemoveNode
 * and SetNodeValue are all built on that walk. CreateNodeAt walks the same way but appends
 * elements that are missing, and SetNodeValue falls back to it when a path finds nothing.
 * pGetPathOf produces paths in the form GetNode reads, with 1-based sibling indices. ToString
 * gives tab-indented XML, which the copy constructor reloads.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// This is an extension to the MS .Net XmlDocument.
	/// </summary>
	public class ExtendedXmlDocument : XmlDocument
	{
		/// <summary>
		/// contains string constants 
		/// </summary>
		public class WHERE_CLAUSES
		{
			/// <summary>
			/// This is the separator GetNodeWhere splits clauses on. The spaces are part of it, so
			/// "Name=item" contains no separator and is ignored.
			/// </summary>
			public const string EQUALS = " = ";

			/// <summary>
			/// string.Format(EQUALS_FORMAT, "Name", "item") gives "Name = item", a clause
			/// GetNodeWhere can split.
			/// </summary>
			public const string EQUALS_FORMAT = "{0} = {1}";
		}

		#region ExtendedXmlDocument() - default constructor

		/// <summary>
		/// Default constructor
		/// </summary>
		public ExtendedXmlDocument() : base(){}

		#endregion

		#region ExtendedXmlDocument( XmlDocument xdoc ) - constructor with a document
		/// <summary>
		/// Copy constructor from Xml document
		/// </summary>
		/// <param name="xdoc">ExtendedXmlDocument from which to copy</param>
		public ExtendedXmlDocument(XmlDocument xdoc) : this()
		{
			// The copy is made by writing xdoc out as text and parsing it back, so the new
			// document shares no nodes with xdoc.
			this.LoadXml( ToString( xdoc ) );
		}
		#endregion

		#region ToString
		/// <summary>
		/// Retrieves the string representation of this document.
		/// </summary>
		/// <returns>string representation</returns>
		public override string ToString()
		{
			return ToString(this);
		}

		/// <summary>
		/// Writes the whole document into a StringBuilder through an XmlTextWriter set to indent
		/// one tab per nesting level, then returns the builder's text.
		/// </summary>
		public static string ToString( XmlDocument doc )
		{
			StringBuilder contents = new StringBuilder();
			StringWriter stringWriter = new StringWriter( contents );

			XmlTextWriter outputXmlTextWriter = 
				new XmlTextWriter( stringWriter );
			outputXmlTextWriter.Formatting = Formatting.Indented;
			outputXmlTextWriter.Indentation = 1;
			outputXmlTextWriter.IndentChar = '\t';

			doc.WriteTo( outputXmlTextWriter );

			return contents.ToString();
		}

		#endregion

		#region GetNode

		#region GetNode(xPath) methods

		#region GetFirstNode
		/// <summary>
		/// Retrieves the first matching xml node at the specified path.
		/// </summary>
		/// <param name="nodePath">path of nodes to retrieve</param>
		/// <returns>the first matching xml node</returns>
		public	XmlNode GetFirstNode( string	nodePath )
		{
			// Returns null when the path is null or finds nothing; otherwise returns the first
			// match in document order.
			XmlNode[] followingNodes = this.GetNode( nodePath );
			if( followingNodes == null || followingNodes.Length == 0 ) 
				return null;

			return followingNodes[0];
		}
		#endregion

		#region GetNode( nodePath ) - 2 overloads
		/// <summary>
		/// Retrieves the matching xml nodes at the specified path.
		/// </summary>
		/// <param name="nodePath">path of nodes to retrieve</param>
		/// <returns>array of matching xml nodes</returns>
		public	XmlNode[]	GetNode( string	nodePath )
		{
			// The search starts from the document node, so the first path part must name the
			// document element, e.g. "config/item" for a document whose root element is config.
			return GetNode( this, nodePath );
		}

		/// <summary>
		/// Retrieves all xml nodes from the parameter xml document root that conform 
		///	to the parameter path.
		///	Path consists of node names divided by forward slash characters (i.e. '/').
		/// </summary>
		///	<param name="nodePath">path ('/' separated, following the following pattern [Name][[Index]] where [Index] is optional, see below)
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
		/// <param name="root">root node (tree widest ancestor) from which descending to retrieve nodes conforming to path</param>
		/// <returns>all nodes conforming to path from this root</returns>
		public	static XmlNode[]	GetNode( XmlNode root, string nodePath )
		{		
			//	***************
			//	This method finds the contained xmlNodes by delegating
			//	implementation to a private method
			//	*********************************************
			//	Overall retrieval methodology :
			//	*********************************************
			//	This method resolves path relative to the parameter node by delegating to a private method 
			//	that searches this node with the parsed names of each elements and indices (for that node's name)
			//	so on so on until the end of the parsed names is reached, in which case it retrieves all 
			//	instances of that node named

			if( nodePath == null ) 
				return null;

			// A part without brackets keeps Index 0, which the walk reads as "first" on inner
			// levels and "all" on the last.
			NodeAndIndex[] parsedNames = NodeAndIndex.ParseNodeAndIndex( nodePath );

			return GetNode( root, parsedNames );
		}

		/// <summary>
		/// This is the same walk as ExtendedTreeNode's private GetNode, but over ChildNodes and by
		/// Name. Text and comment children are visited too, and they match only a part literally
		/// named like them. Inner parts pick the Index-th namesake counted from 1, or the first
		/// when no index is given. The last part collects all namesakes for Index 0, or only the
		/// Index-th otherwise. On &lt;config&gt;&lt;item/&gt;&lt;item/&gt;&lt;/config&gt;,
		/// "config/item" returns both items and "config/item[2]" only the second. Any unmatched
		/// level returns null, and an empty parsed array returns an empty array.
		/// </summary>
		private static XmlNode[]	GetNode( XmlNode root, NodeAndIndex[] parsedNames )
		{
			XmlNode tempWidestAncestor = root;
			ArrayList foundElements = new ArrayList();

			// recursive search
			for( int i = 0; i < parsedNames.Length; i++ )
			{
				if( tempWidestAncestor == null ) 
					return null;

				// The struct copy lets Index be raised for this level without changing the parsed
				// array.
				NodeAndIndex nodeAndIndex = parsedNames[i];

				// Transform path (sibling) indices from [1, n] to [0, n-1]
				// NOTE : first sibling is 0 for nodes on every level except last level, where first sibling is 1 (unless a 0 is specified)
				if( i + 1 != parsedNames.Length && nodeAndIndex.Index == 0 )
					nodeAndIndex.Index = 1;

				int elementCountFound = 0;
				bool contents = false;

				foreach( XmlNode element in tempWidestAncestor.ChildNodes )
				{
					if( nodeAndIndex.Name == element.Name )
						elementCountFound++;

					if( nodeAndIndex.Name == element.Name 
						&& i + 1 == parsedNames.Length ) 
					{
						// desireable node found, it is the last one
						if( nodeAndIndex.Index == 0 )
						{
							foundElements.Add( element );
							// -- contents
							contents = true;
							continue; // keep looking, cuz they specified index 0, which means all
						}
						else if( nodeAndIndex.Index != elementCountFound )
							continue;
						else
						{
							foundElements.Add( element );
							// -- contents
							contents = true;
							// The requested namesake has been found and added, so the scan of this
							// level stops.
							break;
						}
					}
					else if( nodeAndIndex.Name == element.Name )
					{
						// recurse using found ancestor
						if( nodeAndIndex.Index == elementCountFound)
						{
							// desireable node with correct index is found
							// -- contents
							contents = true;
							// Descend into this child for the next part.
							tempWidestAncestor = element;
							break;
						}
						// else 
						//	-> continue us recursively parsing siblings 
					} // searching for match is over
				} // loop through widest 

				// No namesake sits at the wanted rank on this level, so the path fails as a whole.
				if( !contents ) 
					return null;
			} // end loop through paths

			XmlNode[] returningElements = new XmlNode[ foundElements.Count ];
			for( int i = 0; i < foundElements.Count; i++ )
				returningElements[i] = foundElements[i] as XmlNode;

			return returningElements;
		}
    
		/// <summary>
		/// Works like GetNode, but the first path part must name startNode itself; that part is
		/// dropped and the rest is resolved below startNode, so startNode &lt;item&gt; with
		/// "item/price" returns item's price children. Any index on that first part is not checked.
		/// A path naming only startNode leaves no parts and gives an empty array, while a first
		/// part that names something else gives null.
		/// </summary>
		public static XmlNode[] GetNodeStartingAt( XmlNode startNode, string nodePath )
		{
			if( nodePath == null ) 
				return null;

			NodeAndIndex[] parsedNames = NodeAndIndex.ParseNodeAndIndex( nodePath );
			if( parsedNames.Length > 0 && parsedNames[0].Name == startNode.Name )
			{
				NodeAndIndex[] newParsedNames = new NodeAndIndex[ parsedNames.Length - 1 ];
				for( int i = 1; i < parsedNames.Length; i++ )
					newParsedNames[i-1] = parsedNames[ i ];
				// ok to recursively parse, since they name the starting node
				return GetNode( startNode, newParsedNames );
			}
			return null;
		}
		#endregion

		#endregion

		#region GetNodeWhere
		/// <summary>
		/// Retrieves the matching xml nodes at the specified path (delegates to GetNode()), further
		/// querying those nodes for where clauses as specified by parameter list.
		/// </summary>
		/// <param name="root">root XML node from which to find paths</param>
		/// <param name="nodePath">path of nodes to retrieve</param>
		/// <param name="whereClauses">list of clauses such as 'Name = Value'
		/// Name is a node attribute (i.e. a sub node), and value is a value that should match that sub node
		/// </param>
		/// <returns>array of matching xml nodes</returns>
		public	static XmlNode[]	GetNodeWhere( XmlNode root, string nodePath, params string[] whereClauses )
		{
			// first Do the initial query
			XmlNode[] firstQueryNodes = GetNode( root, nodePath );
			// Null or empty results pass through unchanged, so callers see the same null that
			// GetNode gives for a failed path.
			if( firstQueryNodes == null || firstQueryNodes.Length == 0 ) 
				return firstQueryNodes;

			// then refine the query using the where clauses
			ArrayList finalNodeList = new ArrayList();
			foreach( XmlNode xmlNode in firstQueryNodes )
			{
				// Assume the node matches the clause unless it is intended to be excluded.
				bool nodeMatchesAllClauses = true;

				// see if node matches all where clauses
				foreach( string whereClause in whereClauses )
				{
					// Clauses without " = " are skipped and so exclude nothing; with no clauses at
					// all, every node is kept.
					if( whereClause.IndexOf( WHERE_CLAUSES.EQUALS ) != -1 )
					{
						int indexOfEquals = whereClause.IndexOf( WHERE_CLAUSES.EQUALS );
						// Splits at the first separator: "name = item" gives key "name" and value
						// "item". The value keeps any further text, separators included.
						string whereClauseNodeName = whereClause.Substring( 0, indexOfEquals );
						string whereClauseValue = whereClause.Substring( indexOfEquals + WHERE_CLAUSES.EQUALS.Length );

						// The key is compared upper-cased, so "name", "Name" and "NAME" all select
						// the node-name test.
						switch( whereClauseNodeName.ToUpper() )
						{
							case "NAME":
								nodeMatchesAllClauses &= xmlNode.Name == whereClauseValue;
								break;

							default: 
								// Any key other than NAME excludes every node, because the flag
								// never turns true again.
								nodeMatchesAllClauses = false; // cannot pass all the where clauses!
								break;

						}
					} // find the specific where clause ( clauses must contain name, = , value
				} // loop through where clauses

				if( nodeMatchesAllClauses ){ finalNodeList.Add( xmlNode ); }

			} // loop through nodes

			// set up return value, by copying from what ArrayList has currently.
			XmlNode[] returningNodes = new XmlNode[ finalNodeList.Count ];
			for( int i = 0; i < finalNodeList.Count; i ++ )
				returningNodes[i] = finalNodeList[i] as XmlNode;

			return returningNodes;
		}
		#endregion

		#region GetPathOf

		/// <summary>
		/// The path returned depends only on the node's chain of parents, not on this document.
		/// </summary>
		public string GetPathOf( XmlNode node ){ return pGetPathOf(node); }

		/// <summary>
		/// Builds the path from the node up to, but not including, the document node, inserting
		/// each level at the front. For the second of two item elements under config, the passes
		/// give "/item[2]" and then "/config/item[2]". GetNode on the document reads that path back
		/// to the same element. A node whose parent chain ends without a document gets no leading
		/// slash on its top name.
		/// </summary>
		private static string pGetPathOf(XmlNode node)
		{
			StringBuilder path = new StringBuilder();

			XmlNode tempNode = node;
			while( tempNode != null )
			{
				// Stopping at the document keeps its "#document" name out of the path, where
				// GetNode could not match it.
				if( tempNode.Name == "#document" ){ break; }
				if( tempNode.ParentNode != null )
				{
					// now add with index.
					int index = -1;
					int count = 0;
					foreach( XmlNode childNode in tempNode.ParentNode.ChildNodes )
					{
						if( childNode.Name == tempNode.Name ){ count++; }
						// GetNode counts same-named siblings from 1.
						if( object.ReferenceEquals(childNode, tempNode) ){ index = count; }
					}
					// Only namesakes get an index. A unique name is written bare, which GetNode
					// reads as the first match.
					if( count > 1 ){ path.Insert(0, "[" + index + "]" ); }
				}

				// now add the name
				path.Insert(0, tempNode.Name );

				// now add the path divider.
				if( tempNode.ParentNode != null || object.ReferenceEquals( tempNode, node ) )
					path.Insert(0, '/' );

				// now get the parrent...
				tempNode = tempNode.ParentNode;
			}
					
			return path.ToString();
		}

		#endregion

		#endregion

		#region CreateNode( xPath, parent) methods

		/// <summary>
		/// Retrieves the xml node at the specified path - 
		///	Creates nodes at the specified path where nodes don't exist (the result of this operation
		///	is then the creation of an empty node if it doesn't exist, or the retrieval of the node if it exists).
		/// </summary>
		/// <param name="nodePath">path of nodes to retrieve - node is created if it doesn't exist (thus resulting in either creation of empty node, or retrieval of this node)</param>
		/// <returns>xml node</returns>
		public	XmlNode CreateNodeAt( string	nodePath )
		{
			// nodePath must not be null, because ParseNodeAndIndex reads its Length first.
			NodeAndIndex[] parsedNames = NodeAndIndex.ParseNodeAndIndex(nodePath);

			// i need to traverse path
			// if path doesn't exist create the node.
			XmlNode tempWidestAncestor = this;

			// save the first node created, in the event we need to delete it,
			// in case we cannot create a valid path
			XmlNode firstChildCreated = null;
			// noMoreNodes marks a path that cannot be completed, and it decides both the rollback
			// and the null return.
			bool noMoreNodes = false;

			for( int i = 0; i < parsedNames.Length; i++ )
			{
				if( tempWidestAncestor == null ) 
				{
					noMoreNodes = true;
					break;
				}

				NodeAndIndex nodeAndIndex = parsedNames[ i ];

				// Transform path (sibling) indices from [1, n] to [0, n-1]
				// NOTE : first sibling is 0 for nodes on every level except last level, where first sibling is 1 (unless a 0 is specified)
				if( i + 1 != parsedNames.Length && nodeAndIndex.Index == 0 )
					nodeAndIndex.Index = 1;

				bool contents = false;
				int elementCountFound = 0;
				// Picks the Index-th namesake, counted from 1, or the first when Index is 0; that
				// child becomes the ancestor for the next part.
				foreach( XmlNode element in tempWidestAncestor.ChildNodes )
				{
					if( nodeAndIndex.Name == element.Name )
						elementCountFound ++;

					// With no index on the last name, the first node of that name is the one.
					if( nodeAndIndex.Name == element.Name 
						&& ( nodeAndIndex.Index == elementCountFound || nodeAndIndex.Index == 0 ) )
					{
						// recurse using found ancestor
						tempWidestAncestor = element;
						contents = true;
						break;
					}
				} // searching this level is over

				// if this name equals the last element
				//	create node and retrieve it.

				if( noMoreNodes ) 
					break;

				// A missing last part gets a new element with that name appended, whatever its
				// index asked for. A missing inner part is created only for rank 1. On an empty
				// document, "config/item" creates config, then item, and returns item. On a
				// document whose config has one item, "config/item[3]/x" stops at item[3] and
				// returns null.
				if( !contents )
				{
					// we did not find contents at this level, so create the parsed node
					if( i + 1 == parsedNames.Length )
					{
						// if it is the last node, create it
						tempWidestAncestor = CreateChildNode( tempWidestAncestor, nodeAndIndex.Name );
					}
					else
					{
						// then this path is not valid
						if( nodeAndIndex.Index != 1 )
						{
							noMoreNodes = true;
							break;
						}
						else
						{
							// else create a node
							tempWidestAncestor = CreateChildNode( tempWidestAncestor, nodeAndIndex.Name );

							// Only the highest created element is remembered, since removing it
							// also removes everything created below it.
							if( firstChildCreated == null )
								firstChildCreated = tempWidestAncestor;
						}
					}
				} // create contents
			} // end loop through paths

			// Rollback happens only when an inner part failed after earlier parts were created in
			// this call; elements that already existed are never removed.
			if( noMoreNodes && firstChildCreated != null )
			{
				// if node is not to be found and we've created a node above some ancestor
				//	mistakenly, remove that node now.
				firstChildCreated.ParentNode.RemoveChild( firstChildCreated );
			}
			
			// A path that cannot be made gives no node, not the ancestor where it stopped.
			return noMoreNodes ? null : tempWidestAncestor;
		}

		/// <summary>
		/// Creates a child node appended to the end of the list of nodes contained by the parent node.
		/// </summary>
		/// <param name="parent">parent node</param>
		/// <param name="childName">child name</param>
		/// <returns>child in parent</returns>
		public static XmlNode CreateChildNode( XmlNode parent, string childName )
		{
			// An XmlDocument's OwnerDocument is null, so when the parent is the document itself,
			// the element is created from the document directly.
			XmlDocument doc = parent.OwnerDocument;

			// I personally have trouble with this because
			//	my childs OwnerDocument is not an object of type XmlDocument.
			if( doc == null && parent is XmlDocument )
				doc = parent as XmlDocument;
			XmlNode child = doc.CreateElement( childName );
			// The new element goes after all existing children, so it becomes the last namesake
			// and gets the highest index.
			parent.AppendChild( child );

			return child;
		}
		#endregion

		#region RemoveNode methods
		public bool RemoveNode( string nodePath )
		{
			// Removes every node the path matches, and returns false when the path finds nothing.
			return RemoveNodes( GetNode( nodePath ) );
		}

		public static bool		RemoveNodes( XmlNode[] nodes )
		{
			// A path that matches nothing removes nothing.
			if( nodes == null )
				return false;

			// Keeps going after a failure so that every node with a parent is removed; returns
			// true only if all were.
			bool success = true;
			foreach( XmlNode node in nodes )
			{
				if( !RemoveNode( node ) )
					success = false;
			}

			return success;
		}

		public static bool RemoveNode( XmlNode node )
		{
			// A node without a parent, such as the document itself or a detached node, cannot be
			// removed and gives false.
			if( node.ParentNode != null )
			{
				node.ParentNode.RemoveChild( node );
				return true;
			}
			return false;
		}
		#endregion

		#region SetNodeValue methods
		public void SetNodeValue( string nodePath, string val )
		{
			SetNodeValue( nodePath, val, null );
		}
		/// <summary>
		/// Sets text and attributes on the first match, creating the path through CreateNodeAt when
		/// nothing matches. A path that cannot be created leaves the document unchanged and returns
		/// silently.
		/// </summary>
		public void SetNodeValue( string nodePath, string val, IDictionary properties )
		{
			XmlNode[] foundNodes = this.GetNode( nodePath );
			XmlNode foundNode = null;

			if( foundNodes != null && foundNodes.Length > 0 )
				foundNode = foundNodes[0];

			if( foundNode == null )
			{
				// create it
				foundNode = CreateNodeAt( nodePath );
			}
			
			if( foundNode == null ){ return; }

			SetNodeValue( foundNode, val, properties );
		}

		public void SetNodeValue( XmlNode node, string val )
		{
			SetNodeValue( node, val, null );
		}
		public void SetNodeValue( XmlNode node, string val, IDictionary properties )
		{
			// Setting InnerText on an element replaces all its children with one text node, so any
			// child elements under this node are removed.
			node.InnerText = val;
			SetNodeAttributes( node, properties );
		}

		public static void SetNodeAttributes(XmlNode node, IDictionary attributes )
		{
			if( attributes != null )
			{
				foreach( DictionaryEntry kvp in attributes )
				{
					// Keys and values go through ToString. Attributes.Append with a name already
					// present replaces the old attribute, so repeated calls update it rather than
					// duplicate it.
					XmlAttribute newAttr = node.OwnerDocument.CreateAttribute( kvp.Key.ToString() );
					newAttr.Value = kvp.Value.ToString();
					node.Attributes.Append( newAttr );
				}
			}
		}
		#endregion

		#region GetNodeValue
		/// <summary>
		/// Retrieves the innertext data of the first matching xml node at the specified path.
		/// </summary>
		/// <param name="nodePath">path of nodes to retrieve</param>
		/// <returns>the first matching xml node</returns>
		public string GetNodeValue( string nodePath )
		{
			// Null means no match, while an empty string means a match with no text.
			XmlNode[] nodes = this.GetNode( nodePath );
			if( nodes == null || nodes.Length == 0 )
				return null;

			XmlNode node = nodes[ 0 ];
			if( node == null ) 
				return null;

			// InnerText joins the text of all descendants, not only the node's own text children.
			return node.InnerText;
		}
		#endregion
	}
}
