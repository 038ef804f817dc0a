using System.Collections;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// A named node in a tree that can hold child nodes.
	/// </summary>
	public interface ITreeNode
	{
		string Name { get; set; }
		string Path { get; }
		ITreeNode Parent { get; }
		bool HasChildren { get; }
		IList Children { get; }
		/// <summary>
		/// The bool result reports whether the child was added.
		/// </summary>
		bool AddChild(ITreeNode itn);
		/// <summary>
		/// location is the position among the existing children.
		/// </summary>
		bool AddChild(ITreeNode itn, int location);
		ITreeNode GetFirstChild(string nodeName);
		ITreeNode[] GetChildren(string nodeName);
		bool RemoveChild(ITreeNode itn);
		bool RemoveChild(string nodeName);
	}
}
