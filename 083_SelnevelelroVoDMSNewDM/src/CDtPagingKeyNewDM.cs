using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// PagingKey Information Class.
    /// This class generate PagingKey string. And Paging Key string has next item number. 
    /// </summary>
    /// <example>
    /// Get Paging Key String.
    /// <code>
    /// CDtPagingKeyNewDM obj = new CDtPagingKeyNewDM();
    /// obj.PagingKey = "dummy";
    /// string pagingKey = obj.GetPagingKeyString();
    /// </code>
    /// </example>
    internal class CDtPagingKeyNewDM
    {
        /// <summary>
        /// Paging key
        /// </summary>
        public string PagingKey { get; set; }

        /// <summary>
        /// Path of previous search result and the start index of the search result in the search results of previous.
        /// Before update the KEY is Path and VALUE is start index.
        /// After update the KEY is after folder path.
        /// </summary>
        public Dictionary<string, int> DuplicatePathList { get { return m_duplicatePathList; } }

        /// <summary>
        /// Is exist duplicate folder path in this instance.
        /// </summary>
        public bool ExistDuplicatePath
        {
            get
            {
                if (0 == m_duplicatePathList.Count)
                {
                    return false;
                }
                return true;
            }
        }

        private Dictionary<string, int> m_duplicatePathList = new Dictionary<string, int>();

        /// <summary>
        /// Initializes a new instance of the CDtPagingKeyNewDM class.
        /// </summary>
        public CDtPagingKeyNewDM()
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="i_pagingKeyString">string from GetPagingKeyString</param>
        public CDtPagingKeyNewDM(string i_pagingKeyString)
        {
            // Accepts the text produced by GetPagingKeyString; null or empty leaves an empty key.
            if (false == String.IsNullOrEmpty(i_pagingKeyString))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(i_pagingKeyString);
                    XmlNode node = doc.SelectSingleNode("/PagingKeyNewDM/PagingKey");
                    if (null != node)
                    {
                        // A missing PagingKey element leaves PagingKey null.
                        this.PagingKey = node.InnerText;
                    }
                    XmlNodeList list = doc.SelectNodes("/PagingKeyNewDM/DuplicatePathList/DuplicatePath");
                    foreach (XmlNode dplNode in list)
                    {
                        // Only XmlException is mapped below. A repeated path throws
                        // ArgumentException, a missing attribute NullReferenceException, and a
                        // non-integer startIndex FormatException.
                        m_duplicatePathList.Add(dplNode.Attributes["path"].Value, int.Parse(dplNode.Attributes["startIndex"].Value, CultureInfo.InvariantCulture));
                    }
                }
                catch (XmlException e)
                {
                    throw CDtArgumentException.NewInstance("pagingKey is wrong", e);
                }
            }
        }

        /// <summary>
        /// Get PagingKey string
        /// </summary>
        /// <returns>PagingKey string</returns>
        public string GetPagingKeyString()
        {
            // With nothing to save, this returns null, which the string constructor reads back as
            // an empty key.
            if (String.IsNullOrEmpty(PagingKey) && m_duplicatePathList.Count == 0)
            {
                return null;
            }

            XmlDocument doc = new XmlDocument();
            // Output shape:
            // <PagingKeyNewDM><PagingKey>k</PagingKey><DuplicatePathList><DuplicatePath path="p"
            // startIndex="3"/></DuplicatePathList></PagingKeyNewDM>, with each child omitted when
            // empty.
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));

            XmlElement root = doc.CreateElement("PagingKeyNewDM");

            if (!String.IsNullOrEmpty(PagingKey))
            {
                XmlElement pagingKeyElement = doc.CreateElement("PagingKey");
                pagingKeyElement.AppendChild(doc.CreateTextNode(PagingKey));
                root.AppendChild(pagingKeyElement);
            }

            if (0 < m_duplicatePathList.Count)
            {
                XmlElement duplicatePathElements = doc.CreateElement("DuplicatePathList");
                XmlElement duplicatePathElement;
                foreach (string path in m_duplicatePathList.Keys)
                {
                    duplicatePathElement = doc.CreateElement("DuplicatePath");
                    duplicatePathElement.SetAttribute("path", path);
                    // Invariant culture matches the invariant parse in the string constructor, so
                    // the index reads back unchanged.
                    duplicatePathElement.SetAttribute("startIndex", m_duplicatePathList[path].ToString(CultureInfo.InvariantCulture));
                    duplicatePathElements.AppendChild(duplicatePathElement);
                }
                root.AppendChild(duplicatePathElements);
            }

            doc.AppendChild(root);
            return doc.OuterXml;
        }
    }
}
