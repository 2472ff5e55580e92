using System;
using System.Xml;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Manage the edition of "And" and "Or" node.
    /// </summary>
    internal class CDtLogicalOperatorNode
    {
        private XmlDocument m_doc;

        private XmlElement joinNode;

        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="doc">XmlDcokument</param>
        /// <param name="operatorString">'And' or 'Or'</param>
        public CDtLogicalOperatorNode(XmlDocument doc, string operatorString)
        {
            m_doc = doc;
            // Operator text is matched case-insensitively, but the element names are always "And"
            // or "Or".
            if ("AND".Equals(operatorString, StringComparison.OrdinalIgnoreCase))
            {
                joinNode = m_doc.CreateElement("And");
            }
            else if ("OR".Equals(operatorString, StringComparison.OrdinalIgnoreCase))
            {
                joinNode = m_doc.CreateElement("Or");
            }
            else
            {
                throw CDtArgumentException.NewInstance("You must set 'AND' or 'OR', but "+ operatorString);
            }
        }

        /// <summary>
        /// Append new node. This method keeps query valid.
        /// As for a part of query, The node which appended "Or" node becomes "And" node.
        /// So this method add original "Or" node and the node to append direct under "And" node.
        /// </summary>
        /// <param name="node">Object which can set to ChildNodes</param>
        internal void AppendChild(XmlNode node)
        {
            // Keeps at most two children. A third append nests the current pair, so And(a,b) plus
            // c becomes And(And(a,b),c).
            if (joinNode.ChildNodes.Count < 2)
            {
                joinNode.AppendChild(node);
            }
            else
            {
                // The copy must be taken before RemoveAll empties this element.
                XmlNode clone = GetElement().CloneNode(true);
                joinNode.RemoveAll();
                joinNode.AppendChild(clone);
                joinNode.AppendChild(node);
            }
        }

        /// <summary>
        /// Append another CDtLogicalOperatorNode.
        /// </summary>
        /// <param name="node">node to set as ChildNode</param>
        internal void AppendChild(CDtLogicalOperatorNode node)
        {
            // Appends a deep copy, so later changes to the other operator don't reach this tree.
            // Both operators must share the same XmlDocument.
            AppendChild(node.GetElement().CloneNode(true));
        }

        /// <summary>
        /// Get XmlElement composited by this calass.
        /// </summary>
        /// <returns>XmlElement composited by this calass</returns>
        internal XmlElement GetElement()
        {
            return joinNode;
        }
    }
}
