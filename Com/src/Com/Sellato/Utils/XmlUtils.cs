using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.Xsl;

namespace Com.Sellato.Utils
{
	/// <summary>
	/// Helper functions for reading, writing and transforming XML.
	/// </summary>
	public class XmlUtils
	{
		/// <summary>
		/// The "zzz" part writes the UTC offset, for example 2000-01-02T03:04:05-05:00.
		/// </summary>
		public const string XML_DATETIME_FORMAT = "yyyy-MM-ddTHH:mm:sszzz";
		
		public static string ConvertToXmlSchemaDateTime(DateTime dt) {
			return dt.ToString(XML_DATETIME_FORMAT, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Builds an xpath expression that could be used to find the node
		/// passed in as a param.
		/// </summary>
		/// <param name="node">"The node to build an xpath for"</param>
		/// <returns>"the xpath expression"</returns>
		public static string GetPath(XmlNode node) {
			StringBuilder xpath = new StringBuilder();

			XmlNode current = node;
			XmlNode parent = null;

			// The walk stops at the document node, so the path starts at the root element.
			while (current != null && current != node.OwnerDocument) {
				int nodeIndex=0, countInPath=0;

				parent = current;
				current = current.ParentNode;

				if (current != null) {
					foreach(XmlNode n in current.ChildNodes) {
						// Siblings are matched by Name, so text nodes and other node kinds share
						// names such as "#text".
						if (n.Name == parent.Name)
							++ countInPath;
						if (n == parent)
							nodeIndex = countInPath;
					}
				}

				// An index is added only when siblings share the name. XPath indexes start at 1,
				// and nodeIndex counts from 1 too.
				if (countInPath <= 1) {
					xpath.Insert(0, '/' + parent.Name);
				} else {
					xpath.Insert(0, String.Format("/{0}[{1}]", parent.Name, nodeIndex));
				}
			}

			return xpath.ToString();
		}

		public static string RunXmlThroughXsl(string xmlStr, string xslStr){
			XmlDocument xml = new XmlDocument();
			// A null resolver stops the document from loading external entities or a DTD.
			xml.XmlResolver = null;
			xml.LoadXml(xmlStr);
			return RunXmlThroughXsl(xml, xslStr);
		}

		public static string RunXmlThroughXsl(XmlDocument xml, string xslStr) {
			// The stylesheet is parsed as plain XML, which does not define &nbsp;. It is swapped
			// for the numeric character reference to the same character.
			xslStr = xslStr.Replace("&nbsp;", "&#160;");
			XmlTextReader xtr = new XmlTextReader(new StringReader(xslStr));
			xtr.XmlResolver = null;
			XmlValidatingReader xsr = new XmlValidatingReader(xtr);
			xsr.XmlResolver = null;
			XslTransform xsl = new XslTransform();
			xsl.Load(xsr, new XmlUrlResolver(), typeof(XmlUtils).Assembly.Evidence);
			return RunXmlThroughXsl(xml, xsl);
		}

		public static string RunXmlThroughXsl(XmlDocument xml, XslTransform xsl){
			FileStream tempOut = FileUtils.CreateTempFile();
			StreamWriter tempStreamWriter = new StreamWriter(tempOut, Encoding.UTF8);
			string result;
			try {
				xsl.Transform(xml.CreateNavigator(), null, tempStreamWriter, new XmlUrlResolver());
				// The writer's buffer goes to the file before the file is closed and read.
				tempStreamWriter.Flush();
				tempOut.Close();
				result = FileUtils.GetAsString(tempOut.Name);
			} finally {
				// The temporary file is closed and deleted even when the transform throws.
				tempOut.Close();
				File.Delete(tempOut.Name);
			}
			return result;
		}

		public static string ReadXml(string fileName)
		{
			XmlDocument xml = new XmlDocument();
			xml.XmlResolver = null;
			xml.Load(fileName);
			StringWriter sw = new StringWriter();
			XmlTextWriter xmlTW = new XmlTextWriter(sw);
			xml.WriteTo(xmlTW);
			return sw.ToString();
		}

		public static void WriteXml(XmlDocument xml, string fileName)
		{
			XmlTextWriter xmlTW = new XmlTextWriter(fileName, Encoding.UTF8);
			xmlTW.Formatting = Formatting.Indented;
			xmlTW.Indentation = 1;
			xmlTW.IndentChar = '\t';
			xml.WriteTo(xmlTW);
			xmlTW.Flush();
			xmlTW.Close();
		}

		/// <summary>
		/// Write the contents of the XmlDocument as a string.  This uses the same formatting
		/// as saving to a file with WriteXml(xml, fileName)
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static string ToString(XmlDocument xml)
		{
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			// Nothing is flushed before the read, so buffered output may be missing.
			XmlTextWriter xmlTW = new XmlTextWriter(sw);
			xmlTW.Formatting = Formatting.Indented;
			xmlTW.Indentation = 1;
			xmlTW.IndentChar = '\t';
			xml.WriteTo(xmlTW);
			return sb.ToString();
		}

		public static void WriteXsd(XmlSchema xsd, string fileName)
		{
			XmlTextWriter xmlTW = new XmlTextWriter(fileName, Encoding.UTF8);
			xmlTW.Formatting = Formatting.Indented;
			xmlTW.Indentation = 1;
			xmlTW.IndentChar = '\t';
			xsd.Write(xmlTW);
			xmlTW.Flush();
			xmlTW.Close();
		}

	
		public static XmlSchema LoadXmlSchema(string xsdConstruct)
		{
			StringReader stringR = new StringReader(xsdConstruct);
			XmlTextReader xmlTR = new XmlTextReader(stringR);
			xmlTR.XmlResolver = null;
			XmlSchema xmlS = XmlSchema.Read(xmlTR, null);
			stringR.Close();
			xmlTR.Close();
			return xmlS;
		}

		public static void SetXmlNodeAttribute(XmlNode node, string attrName, string attrVal)
		{
			// Nodes with no attribute collection, such as text nodes, are ignored without any
			// error.
			if (node == null || node.Attributes == null)
			{
				return;
			}
			XmlAttribute attr = node.Attributes[attrName];
			if (attr == null)
			{
				// If the node is an XmlDocument, OwnerDocument is null and this throws.
				attr = node.OwnerDocument.CreateAttribute(attrName);
				node.Attributes.Append(attr);
			}

			attr.Value = attrVal;
		}

		public static string GetXmlNodeAttribute(XmlNode node, string attrName)
		{
			if (node == null || node.Attributes == null)
			{
				return null;
			}
			XmlAttribute attr = node.Attributes[attrName];
			
			if (attr == null)
			{
				return null;
			}

			return attr.Value;
		}
		public static string GetXmlNodeAttribute(XmlNode node, string attrName, string namespaceURI)
		{
			if (node == null || node.Attributes == null)
			{
				return null;
			}

			XmlAttribute attr = node.Attributes[attrName, namespaceURI];

			if (attr == null)
			{
				return null;
			}

			return attr.Value;
		}

		public static string GetChildValue(XmlNode node, string childName) {
			foreach (XmlNode n in node.ChildNodes)
			{
				// Children are matched by LocalName, so a namespace prefix is ignored. The first
				// match wins.
				if (n.LocalName == childName)
				{
					return n.InnerText;
				}
			}
			return null;
		}

		public static XmlNode GetChild(XmlNode node, string childName) {
			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.LocalName == childName)
				{
					return n;
				}
			}
			return null;
		}

		/// <summary>
		/// A new child element is always appended, even if one with the same name already exists.
		/// </summary>
		public static void SetChildValue(XmlNode node, string childName, string childVal) {
			XmlDocument xmlDoc = node.OwnerDocument;

			XmlNode bN = xmlDoc.CreateElement(childName);
			node.AppendChild(bN);

			bN.InnerText = childVal;
		}
	}
}
