using System;
using System.Text;
using System.Collections;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// Utils class for methods associated with ITreeNode-ish implementations.  These should work on any
	/// implementation of the ITreeNode inteface.
	/// </summary>
	public class ITreeNodeUtils
	{
		/// <summary>
		/// Default constructor.  Currently a no-op.
		/// </summary>
		private ITreeNodeUtils() { }

		/// <summary>
		/// Returns the "path" of the node; aka it's absolute path from the root, as a string.  It attempts to do this
		/// using an XPath-Esque (Unix, actually) notation.
		/// </summary>
		/// <returns>Aboslute path of the node from the root node, using XPath-Esque notation.</returns>
		public static string GetPath(ITreeNode node)
		{
			StringBuilder sb = new StringBuilder();
			// Walks from the node up to the root, prepending each segment, so the string is built
			// right to left.
			for (ITreeNode n = node; n != null; n = n.Parent)
			{
				// index
				if (n.Parent != null)
				{
					// The index is zero based among same-named siblings and is only written when
					// the name is shared, e.g. the second of two "item" children gives "item[1]".
					int index = -1;
					int count = 0;
					foreach (ITreeNode sibling in n.Parent.Children)
					{
						if (sibling.Name == n.Name)
							++count;
						if (object.ReferenceEquals(sibling, n))
							index = count-1;
					}
					if (count > 1)
						sb.Insert(0, "["+index+"]");
				}

				sb.Insert(0, n.Name);
				// The root gets no leading slash unless it is the node passed in, so a root named
				// "r" alone yields "/r".
				if (n.Parent != null || object.ReferenceEquals(n, node))
					sb.Insert(0, '/');
			}
			return sb.ToString();
		}

		public static ITreeNode GetFirstNode(ITreeNode root, string nodePath)
		{
			ITreeNode[] nodes = GetNode(root, nodePath);
			if (nodes == null || nodes.Length == 0)
				return null;
			return nodes[0];
		}

		public static ITreeNode GetFirstNode(ITreeNode root, NodeAndIndex[] parsedNames)
		{
			ITreeNode[] nodes = GetNode(root, parsedNames);
			if (nodes == null || nodes.Length == 0)
				return null;
			return nodes[0];
		}

		/// <summary>
		/// Given a string representation of the path, return all encountered nodes.
		/// </summary>
		/// <param name="root">Root node of the tree search.</param>
		/// <param name="nodePath">Path to traverse.</param>
		/// <returns>All encountered nodes, which may be empty.</returns>
		public static ITreeNode[] GetNode(ITreeNode root, string nodePath)
		{
			if (nodePath == null)
				return null;
			NodeAndIndex[] parsedNames = NodeAndIndex.ParseNodeAndIndex(nodePath);
			return GetNode(root, parsedNames);
		}

		/// <summary>
		/// Given an array of NodeAndIndex[], return all encountered nodes.
		/// </summary>
		/// <param name="root">Root node of the tree search.</param>
		/// <param name="parsedNames">Array of NodeAndIndex representing the nodePath to traverse</param>
		/// <returns>All encountered nodes, which may be empty.</returns>
		public static ITreeNode[] GetNode(ITreeNode root, NodeAndIndex[] parsedNames)
		{
			ITreeNode node = root;
			IList matchingNodes = new ArrayList();

			// The "path" is "" so return the root node
			if (parsedNames.Length == 1 && parsedNames[0].Index == 0 && parsedNames[0].Name == "")
			{
				return new ITreeNode[] { root };
			}

			// Search through the tree and return matching nodes
			for (int i = 0;i < parsedNames.Length;i++)
			{
				if (node == null)
					return new ITreeNode[0];

				NodeAndIndex nai = parsedNames[i];
				
				// Indexes are 1 based so if they were not specified make it so they are
				if (i+1 != parsedNames.Length && nai.Index == 0)
					nai.Index = 1;

				int index = 0;
				bool foundIt = false;
				foreach (ITreeNode c in node.Children)
				{
					if (nai.Name == c.Name)
						++index;
					if (nai.Name == c.Name)
					{
						// last bit, check for an index, otherwise or them all in
						if (i+1 == parsedNames.Length)
						{
							// Only the last segment may have index 0, which collects every
							// same-named child instead of one.
							if (nai.Index == 0)
							{
								matchingNodes.Add(c);
								foundIt = true;
							}
							else if (nai.Index == index)
							{
								matchingNodes.Add(c);
								foundIt = true;
								break;
							}
						}
						else
						{	
							if (nai.Index == index)
							{
								foundIt = true;
								node = c;
								break;
							}
						}
					}
				}

				// Any segment that matches nothing ends the search with an empty array, never
				// null.
				if (!foundIt) // couldn't find the node! 
					return new ITreeNode[0];
			}

			// We should have tracked down some nodes by now...
			ITreeNode[] nodes = new ITreeNode[matchingNodes.Count];
			for (int i = 0;i < matchingNodes.Count;i++)
				nodes[i] = matchingNodes[i] as ITreeNode;
			return nodes;
		}
	}
}
