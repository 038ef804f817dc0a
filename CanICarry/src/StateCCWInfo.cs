/*
 * Holds one state's concealed-carry data and converts it to and from an XML element: a name,
 * issuing status, costs, turnaround, last-update time and a map of how other states treat this
 * state's permits. ToXmlNode writes the name and modified time as attributes, the scalar fields as
 * child values, and each reciprocity entry as a State element under a Relations element.
 * LoadXmlNode reads the same layout back using the tag and attribute names from XML. The XmlNode
 * constructor is the load path, while the others only seed Name.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

using Com.Sellato.Utils;

namespace Com.Sellato.Apps.CanICarry
{
	/// <summary>
	/// Summary description for StateCCWInfo.
	/// </summary>
	public class StateCCWInfo
	{
		/// <summary>
		/// Defaults to AK until a constructor or LoadXmlNode sets the name.
		/// </summary>
		public US_STATES Name = US_STATES.AK;

		public CCW_STATUS CCWStatus = CCW_STATUS.NO_ISSUE;
        public int ResidentCost = 0;
        public bool NonResidentPermit = false;
        public int NonResidentCost = 0;
        public int TurnaroundTime = 0;

        public DateTime LastUpdated = DateTime.MinValue;

        /// <summary>
        /// Key is US_STATES, value is CCW_RELATION: how the key state treats permits issued by this
        /// state.
        /// </summary>
        public IDictionary Reciprocity = new Hashtable();

        public StateCCWInfo()
        {
        }

        public StateCCWInfo(US_STATES state)
        {
            Name = state;
        }

        public StateCCWInfo(XmlNode node)
        {
            LoadXmlNode(node);
        }

        /// <summary>
        /// Enum values are written by name, and LastUpdated in the invariant culture, which
        /// LoadXmlNode parses back under any culture.
        /// </summary>
        public XmlNode ToXmlNode(XmlDocument xd)
        {
            // The element is created by the document but not attached to it, so the caller must
            // append it where it belongs.
            XmlNode root = xd.CreateElement(XML.TAG.STATE);
            XmlUtils.SetXmlNodeAttribute(root, XML.ATTR.NAME, this.Name.ToString());
            // Invariant formatting keeps whole seconds only, so any fraction of a second in
            // LastUpdated is lost on a save and reload.
            XmlUtils.SetXmlNodeAttribute(root, XML.ATTR.MODIFIED, this.LastUpdated.ToString(CultureInfo.InvariantCulture));
            
            XmlUtils.SetChildValue(root, XML.TAG.CCW_STATUS, this.CCWStatus.ToString());
            XmlUtils.SetChildValue(root, XML.TAG.RESIDENT_COST, this.ResidentCost.ToString());
            XmlUtils.SetChildValue(root, XML.TAG.NON_RESIDENT_PERMIT, this.NonResidentPermit.ToString());
            XmlUtils.SetChildValue(root, XML.TAG.NON_RESIDENT_COST, this.NonResidentCost.ToString());
            XmlUtils.SetChildValue(root, XML.TAG.TURNAROUND_TIME, this.TurnaroundTime.ToString());
            
            XmlNode relations = xd.CreateElement(XML.TAG.RELATIONS);
            root.AppendChild(relations);
            
            // Hashtable order is unspecified, so the order of State entries in the output can
            // differ between saves of the same data.
            foreach(DictionaryEntry de in this.Reciprocity)
            {
                XmlNode state = xd.CreateElement(XML.TAG.STATE);
                relations.AppendChild(state);
                XmlUtils.SetXmlNodeAttribute(state, XML.ATTR.NAME, de.Key.ToString());
                XmlUtils.SetXmlNodeAttribute(state, XML.ATTR.RELATION, de.Value.ToString());
            }

            return root;
        }

        public void LoadXmlNode(XmlNode node)
        {
            this.Name = (US_STATES) Enum.Parse(typeof(US_STATES), XmlUtils.GetXmlNodeAttribute(node, XML.ATTR.NAME), true);
            this.LastUpdated = DateTime.Parse(XmlUtils.GetXmlNodeAttribute(node, XML.ATTR.MODIFIED), CultureInfo.InvariantCulture);

            // Each parse throws on a malformed value, such as a non-numeric cost. bool.Parse
            // accepts the True or False that ToXmlNode writes, in any letter case.
            this.CCWStatus = (CCW_STATUS) Enum.Parse(typeof(CCW_STATUS), XmlUtils.GetChildValue(node, XML.TAG.CCW_STATUS), true);
            this.ResidentCost = int.Parse(XmlUtils.GetChildValue(node, XML.TAG.RESIDENT_COST));
            this.NonResidentPermit = bool.Parse(XmlUtils.GetChildValue(node, XML.TAG.NON_RESIDENT_PERMIT));
            this.NonResidentCost = int.Parse(XmlUtils.GetChildValue(node, XML.TAG.NON_RESIDENT_COST));
            this.TurnaroundTime = int.Parse(XmlUtils.GetChildValue(node, XML.TAG.TURNAROUND_TIME));

            XmlNode relationsNode = XmlUtils.GetChild(node, XML.TAG.RELATIONS);
            
            // Entries are added or overwritten, never removed, so loading into an instance that
            // already has Reciprocity entries keeps any keys absent from the node.
            foreach (XmlNode stateNode in relationsNode.ChildNodes)
            {
                // Only children whose local name is exactly State are read, which skips whitespace
                // and comment nodes; the match is case-sensitive.
                if (stateNode.LocalName == XML.TAG.STATE)
                {
                	US_STATES state = (US_STATES) Enum.Parse(typeof(US_STATES), XmlUtils.GetXmlNodeAttribute(stateNode, XML.ATTR.NAME), true);
                	CCW_RELATION relation = (CCW_RELATION) Enum.Parse(typeof(CCW_RELATION), XmlUtils.GetXmlNodeAttribute(stateNode, XML.ATTR.RELATION), true);
                    this.Reciprocity[state] = relation;
                }
            }
        }
	}
}
