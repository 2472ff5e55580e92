/*
 * Reads the feed window layout from an XML file into properties, lets callers change them, and
 * writes them back into the same XML document before saving it to a file. SetInitialNodeData must
 * succeed first, because it stores the loaded document that both SavePropertyDataToXmlNodes and
 * SaveWindowXmlDocument require. SaveWindowXmlDocument writes the document as it stands, so
 * property changes reach the file only if SavePropertyDataToXmlNodes runs before it. The column
 * widths are looked up by column ID in the column list, which comes either from the load or from
 * SetColumnXmlInfos.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// フィードウィンドウ表示用データ（FeederWindow.xml）の読込み/保存クラスです。
    /// </summary>
    /// <remarks>
    /// The document element carries Width, Height, Top and Left. Its PaneStatus child holds the
    /// description pane element with a Height attribute, and its ColumnStatus child carries
    /// sortTargetColumn and isAscSort and holds one element per shown column, named by the column
    /// ID, with a Width attribute, in display order.
    /// </remarks>
    public class CDtFeederWindowXmlDocument
    {
        #region Field

        /// <summary> クラスID </summary>
        private const string CLASS_ID = "32";

        /// <summary> 読み込んだフィードウィンドウ表示用データ </summary>
        private XmlDocument m_document = null;

        /// <summary> カラムの情報のリスト（表示順） </summary>
        private IList<CDtColumnXmlInfo> m_columnXmlInfos = new Collection<CDtColumnXmlInfo>();

        #endregion Field

        #region Property

        /// <summary>
        /// ウィンドウ幅プロパティ
        /// </summary>
        public double WindowWidth { get; set; }

        /// <summary>
        /// ウィンドウ高さプロパティ
        /// </summary>
        public double WindowHeight { get; set; }

        /// <summary>
        /// 画面左端からのウィンドウの表示座標プロパティ
        /// </summary>
        public double WindowLeft { get; set; }

        /// <summary>
        /// 画面上端からのウィンドウの表示座標プロパティ
        /// </summary>
        public double WindowTop { get; set; }

        /// <summary>
        /// 下画面（フィード内容）の高さプロパティ
        /// </summary>
        public double DescriptionHeight { get; set; }

        /// <summary>
        /// ソート対象のカラムIDプロパティ
        /// </summary>
        public string SortTargetColumn { get; set; }

        /// <summary>
        /// ソート方向プロパティ（true：昇順、false：降順）
        /// </summary>
        public bool IsAscSort { get; set; }

        /// <summary>
        /// カラムの情報のリスト（表示順）プロパティ
        /// </summary>
        public IEnumerable<CDtColumnXmlInfo> ColumnXmlInfos
        {
            get
            {
                // This returns the stored list itself, so after SetColumnXmlInfos it is the
                // caller's own list.
                return m_columnXmlInfos;
            }
        }

        /// <summary>
        /// レベル列の幅プロパティ
        /// </summary>
        public double LevelWidth
        {
            get
            {
                // Like the other width properties, this searches the current column list on every
                // read and gives 0 when the column is not in it.
                return getColumnWidth(CDtFeederConstants.NAME_LEVEL_COLUMN);
            }
        }

        /// <summary>
        /// 状態列の幅プロパティ
        /// </summary>
        public double StatusWidth
        {
            get
            {
                return getColumnWidth(CDtFeederConstants.NAME_STATUS_COLUMN);
            }
        }

        /// <summary>
        /// 日時列の幅プロパティ
        /// </summary>
        public double DateWidth
        {
            get
            {
                return getColumnWidth(CDtFeederConstants.NAME_DATE_COLUMN);
            }
        }

        /// <summary>
        /// タイトル列の幅プロパティ
        /// </summary>
        public double TitleWidth
        {
            get
            {
                return getColumnWidth(CDtFeederConstants.NAME_TITLE_COLUMN);
            }
        }

        #endregion Property

        #region Public Method

        /// <summary>
        /// 指定XMLファイルを読み込み、各プロパティに設定する
        /// </summary>
        /// <param name="i_path">XMLファイルパス</param>
        /// <param name="i_makeBackUpFile">BackUpファイルの作成のon/off（ユーザデータのファイルの時 true）</param>
        /// <exception cref="CDtFeederWindowXmlException">読込みに失敗した場合、または内容が不正な場合</exception>
        public void SetInitialNodeData(string i_path, bool i_makeBackUpFile)
        {
            // CreateFullErrorCode combines CLASS_ID, this method ID and a per-site number, so each
            // throw below carries its own code.
            const string METHOD_ID = "01";
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), "i_path={0}", i_path);

                // The file is loaded into a new document, so m_document keeps the previous load
                // until parsing has fully succeeded.
                XmlDocument document = new XmlDocument();
                // The load helper reports failure by returning true.
                if (new CDtFeederXmlFileAccess().LoadXmlFileWithoutMessageShowing(ref document, i_path, i_makeBackUpFile))
                {
                    // The first catch below takes this exception, logs it and rethrows it
                    // unchanged, so it keeps site code 001 and is not wrapped as 002.
                    throw new CDtFeederWindowXmlException(CDtFeederConstants.MESSAGE_XML_LOAD_ERROR,
                                                          CDtFeederConstants.MODULE_ID_FEEDER,
                                                          CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
                }

                XmlElement rootNode = document.DocumentElement;
                // DocumentElement is null when the loaded document has no root element.
                if (rootNode == null)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, CDtFeederConstants.MESSAGE_XML_FILE_ERROR, "FeederWindow data don't exist."));
                }

                // Each value is assigned as soon as it is read. If a later attribute or child is
                // missing or malformed, the window properties already set keep their new values,
                // while the column list and m_document stay as they were. Each attribute must
                // exist and parse as a number, or a FormatException ends the load.
                WindowWidth = parseDouble(getAttributeNode(rootNode, CDtFeederConstants.NAME_WIDTH));
                WindowHeight = parseDouble(getAttributeNode(rootNode, CDtFeederConstants.NAME_HEIGHT));
                WindowTop = parseDouble(getAttributeNode(rootNode, CDtFeederConstants.NAME_TOP));
                WindowLeft = parseDouble(getAttributeNode(rootNode, CDtFeederConstants.NAME_LEFT));

                // PaneStatus must occur exactly once under the root, and the description pane
                // exactly once under PaneStatus.
                XmlNode descriptionPaneNode = getChildNode(getChildNode(rootNode, CDtFeederConstants.NAME_PANE_STATUS),
                                                           CDtFeederConstants.NAME_FEEDER_DESCRIPTIONPANE);
                DescriptionHeight = parseDouble(getAttributeNode(descriptionPaneNode, CDtFeederConstants.NAME_HEIGHT));

                XmlNode columnStatusNode = getChildNode(rootNode, CDtFeederConstants.NAME_COLUMN_STATUS);
                // The sort column is taken as raw text and is not checked against the columns read
                // below.
                SortTargetColumn = getAttributeNode(columnStatusNode, CDtFeederConstants.NAME_SORTTARGETCOLUMN).Value;
                // bool.Parse accepts only True or False, in any letter case, so a value such as
                // yes throws FormatException and fails the load.
                IsAscSort = bool.Parse(getAttributeNode(columnStatusNode, CDtFeederConstants.NAME_ISASCSORT).Value);

                // The columns are gathered into a new list, which replaces m_columnXmlInfos only
                // after every column has parsed, so a column without a valid Width leaves the
                // previous list in place.
                IList<CDtColumnXmlInfo> columnXmlInfos = new Collection<CDtColumnXmlInfo>();
                foreach (XmlNode columnNode in columnStatusNode.ChildNodes)
                {
                    // Comments and other non-element children are skipped.
                    if (columnNode.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    CDtColumnXmlInfo columnXmlInfo = new CDtColumnXmlInfo();
                    // The element name is the column ID and is kept whatever it is; when two
                    // columns share a name both are kept, and width lookups find the first.
                    columnXmlInfo.ColumnName = columnNode.Name;
                    columnXmlInfo.Width = parseDouble(getAttributeNode(columnNode, CDtFeederConstants.NAME_WIDTH));
                    columnXmlInfos.Add(columnXmlInfo);
                }

                m_columnXmlInfos = columnXmlInfos;
                // Kept so that a later save writes back into the same document.
                m_document = document;
            }
            catch (CDtFeederWindowXmlException error)
            {
                CDtDefines.Logger.LogErrorException(error);
                // A bare throw keeps the original stack trace.
                throw;
            }
            catch (Exception error)
            {
                // Any other failure, such as a FormatException from the helpers or an exception
                // from the load helper, is logged and wrapped with site code 002, with the
                // original as the inner exception.
                CDtDefines.Logger.LogErrorException(error);
                throw new CDtFeederWindowXmlException(CDtFeederConstants.MESSAGE_XML_LOAD_ERROR,
                                                      error,
                                                      CDtFeederConstants.MODULE_ID_FEEDER,
                                                      CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "002"));
            }
            finally
            {
                // This runs on success and on every failure, so the start and end log entries
                // always pair up.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), null);
            }
        }

        /// <summary>
        /// カラムの情報のリストを設定する
        /// </summary>
        /// <param name="i_columnXmlInfos">カラムの情報のリスト（表示順）</param>
        public void SetColumnXmlInfos(IList<CDtColumnXmlInfo> i_columnXmlInfos)
        {
            // The list is kept by reference, not copied. It must not be null, because the width
            // properties and SavePropertyDataToXmlNodes enumerate it.
            m_columnXmlInfos = i_columnXmlInfos;
        }

        /// <summary>
        /// 各プロパティの値を、読み込んだXMLのノードに反映する
        /// </summary>
        /// <exception cref="CDtFeederWindowXmlException">XMLが読み込まれていない場合</exception>
        public void SavePropertyDataToXmlNodes()
        {
            const string METHOD_ID = "02";
            // Only a successful SetInitialNodeData sets m_document. Unlike the load and save
            // methods, this method neither logs nor wraps errors, so a FormatException from
            // getChildNode below reaches the caller as is.
            if (m_document == null || m_document.DocumentElement == null)
            {
                throw new CDtFeederWindowXmlException(CDtFeederConstants.MESSAGE_XML_SAVE_ERROR,
                                                      CDtFeederConstants.MODULE_ID_FEEDER,
                                                      CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
            }

            XmlElement rootNode = m_document.DocumentElement;
            // InvariantCulture keeps the decimal point, matching the invariant parse on load.
            rootNode.SetAttribute(CDtFeederConstants.NAME_WIDTH, WindowWidth.ToString(CultureInfo.InvariantCulture));
            rootNode.SetAttribute(CDtFeederConstants.NAME_HEIGHT, WindowHeight.ToString(CultureInfo.InvariantCulture));
            rootNode.SetAttribute(CDtFeederConstants.NAME_TOP, WindowTop.ToString(CultureInfo.InvariantCulture));
            rootNode.SetAttribute(CDtFeederConstants.NAME_LEFT, WindowLeft.ToString(CultureInfo.InvariantCulture));

            // The nodes are found again by name under the same exactly-one rule as the load.
            // SelectNodes with a plain name returns only elements, so the casts hold.
            XmlElement descriptionPaneNode = (XmlElement)getChildNode(getChildNode(rootNode, CDtFeederConstants.NAME_PANE_STATUS),
                                                                      CDtFeederConstants.NAME_FEEDER_DESCRIPTIONPANE);
            descriptionPaneNode.SetAttribute(CDtFeederConstants.NAME_HEIGHT, DescriptionHeight.ToString(CultureInfo.InvariantCulture));

            XmlElement columnStatusNode = (XmlElement)getChildNode(rootNode, CDtFeederConstants.NAME_COLUMN_STATUS);
            // A null sort column is written as an empty attribute, which the next load reads back
            // as an empty string, not null.
            columnStatusNode.SetAttribute(CDtFeederConstants.NAME_SORTTARGETCOLUMN, SortTargetColumn ?? string.Empty);
            // This writes True or False, which bool.Parse reads back on the next load.
            columnStatusNode.SetAttribute(CDtFeederConstants.NAME_ISASCSORT, IsAscSort.ToString(CultureInfo.InvariantCulture));

            // The column elements are rebuilt from the list, so its order and members are what
            // the next load shows.
            while (columnStatusNode.HasChildNodes)
            {
                // Every child is removed, including the comments and text nodes that the load
                // skips.
                columnStatusNode.RemoveChild(columnStatusNode.FirstChild);
            }
            foreach (CDtColumnXmlInfo columnXmlInfo in m_columnXmlInfos)
            {
                // ColumnName must be a valid XML element name, since CreateElement rejects any
                // other. A width of 120.5 is written as 120.5 in every culture and parses back to
                // the same value.
                XmlElement columnNode = m_document.CreateElement(columnXmlInfo.ColumnName);
                columnNode.SetAttribute(CDtFeederConstants.NAME_WIDTH, columnXmlInfo.Width.ToString(CultureInfo.InvariantCulture));
                columnStatusNode.AppendChild(columnNode);
            }
        }

        /// <summary>
        /// 読み込んだXML（SavePropertyDataToXmlNodesで反映済み）を指定XMLファイルに保存する
        /// </summary>
        /// <param name="i_xmlFilePath">保存先のXMLファイルパス</param>
        /// <exception cref="CDtFeederWindowXmlException">保存に失敗した場合</exception>
        public void SaveWindowXmlDocument(string i_xmlFilePath)
        {
            const string METHOD_ID = "03";
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveWindowXmlDocument"), "i_xmlFilePath={0}", i_xmlFilePath);

                // The InvalidOperationException thrown here is caught below and wrapped like any
                // other save failure.
                if (m_document == null)
                {
                    throw new InvalidOperationException("FeederWindow data is not loaded.");
                }

                // The user data folder does not exist before the first save.
                CDtFeederUtility.CreateDirectory(i_xmlFilePath);
                // The document is written as it currently stands; this method does not call
                // SavePropertyDataToXmlNodes itself.
                new CDtFeederXmlFileAccess().SaveXmlFileWithException(m_document, i_xmlFilePath);
            }
            catch (Exception error)
            {
                // Every failure, the not-loaded case included, leaves with site code 001 and the
                // original as the inner exception.
                CDtDefines.Logger.LogErrorException(error);
                throw new CDtFeederWindowXmlException(CDtFeederConstants.MESSAGE_XML_SAVE_ERROR,
                                                      error,
                                                      CDtFeederConstants.MODULE_ID_FEEDER,
                                                      CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveWindowXmlDocument"), null);
            }
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// 指定カラムの幅を取得する（XMLにないカラムは 0）
        /// </summary>
        /// <param name="i_columnName">カラムID</param>
        /// <returns>カラムの幅</returns>
        private double getColumnWidth(string i_columnName)
        {
            foreach (CDtColumnXmlInfo columnXmlInfo in m_columnXmlInfos)
            {
                // string.Equals is ordinal and case-sensitive, and the first matching column wins.
                if (i_columnName.Equals(columnXmlInfo.ColumnName))
                {
                    return columnXmlInfo.Width;
                }
            }
            // A column missing from the XML is not shown, so its width is not used.
            return 0d;
        }

        /// <summary>
        /// 属性の値を数値に変換する
        /// </summary>
        /// <param name="i_attributeNode">属性ノード</param>
        /// <returns>数値</returns>
        private static double parseDouble(XmlNode i_attributeNode)
        {
            // The invariant culture fixes the decimal point as a dot whatever the user locale; an
            // empty or non-numeric value throws FormatException.
            return double.Parse(i_attributeNode.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// XmlNode に含まれる子 Attribute Node を取得する
        /// </summary>
        /// <param name="i_node">対象ノード</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>属性ノード</returns>
        private static XmlNode getAttributeNode(XmlNode i_node, string i_attributeName)
        {
            // The name must match exactly; a missing attribute becomes a FormatException that
            // names the node and the attribute.
            XmlNode attributeNode = i_node.Attributes.GetNamedItem(i_attributeName);
            if (attributeNode == null)
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, CDtFeederConstants.MESSAGE_XML_ATTRIBUTE_ERROR_FORMAT, i_node.Name, i_attributeName));
            }
            return attributeNode;
        }

        /// <summary>
        /// 指定名の子ノードを取得する（ちょうど１つであること）
        /// </summary>
        /// <param name="i_node">対象ノード</param>
        /// <param name="i_childName">子ノード名</param>
        /// <returns>子ノード</returns>
        private static XmlNode getChildNode(XmlNode i_node, string i_childName)
        {
            // A plain name used as XPath selects only direct children with that name, not deeper
            // descendants.
            XmlNodeList childNodes = i_node.SelectNodes(i_childName);
            // Zero matches and several matches both fail; for example, two ColumnStatus elements
            // make the load throw.
            if (childNodes.Count != 1)
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, CDtFeederConstants.MESSAGE_XML_FILE_ERROR, i_childName + " data don't exist."));
            }
            return childNodes[0];
        }

        #endregion Private Method
    }
}
