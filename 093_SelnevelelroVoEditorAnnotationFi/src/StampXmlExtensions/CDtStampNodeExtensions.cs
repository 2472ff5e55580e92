using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.StampXmlExtensions
{
    /// <summary>
    /// Extension helpers over stamp XML nodes. Every member except IsStampRootNode and
    /// IsStampEnabled first passes its node through validationStampNode, so the node must be an
    /// element named after a RootTags member. getStampElements also accepts an XmlDocument.
    /// </summary>
    internal static class CDtStampNodeExtensions
    {
        #region 公開メソッド

        /// <summary>
        /// スタンプIDを取得する。<br/>
        /// Get a stamp id.
        /// </summary>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <returns>
        /// スタンプID。<br/>
        /// A stamp id.
        /// </returns>
        internal static string GetStampID(this XmlNode i_stampNode)
        {
            // A missing StampId attribute yields null, because this reads through
            // GetAttributeValue with T = String.
            return GetAttributeValue<String>(i_stampNode, StampAttributes.StampId);
        }

        /// <summary>
        /// スタンプ種別を取得する。<br/>
        /// Get a stamps.
        /// </summary>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <returns>
        /// スタンプ種別。<br/>
        /// A stamps.
        /// </returns>
        internal static Stamps GetStamps(this XmlNode i_stampNode)
        {
            // A missing or unparseable Stamps attribute yields default(Stamps), the member with
            // value 0, and never throws.
            return GetAttributeValue<Stamps>(i_stampNode, StampAttributes.Stamps);
        }

        /// <summary>
        /// スタンプの編集状態を取得する。<br/>
        /// Get a edit states of a stamp.
        /// </summary>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_tag">
        /// 状態種別。<br/>
        /// A edit state.
        /// </param>
        /// <returns>
        /// 編集状態。<br/>
        /// An edit state of a stamp.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static Boolean GetEditState(this XmlNode i_stampNode, StampEdits i_tag)
        {
            // A null node throws NullReferenceException inside the validation, not
            // InvalidDataException.
            validationStampNode(i_stampNode);

            Boolean state = false;
            XmlNode node = i_stampNode.SelectSingleNode(i_tag.ToString());
            if (node != null)
            {
                try
                {
                    // Boolean.Parse ignores case and surrounding whitespace, so "True", "false"
                    // and " TRUE " all parse. Any other text is swallowed and the state stays
                    // false, as it does when the element is missing.
                    state = Boolean.Parse(node.InnerText);
                }
                catch
                { }
            }

            return state;
        }

        /// <summary>
        /// スタンプの属性値を取得する。<br/>
        /// Get a stamp attribute value.
        /// </summary>
        /// <typeparam name="T">
        /// 取得する値の型。<br/>
        /// A value type.
        /// </typeparam>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_attribute">
        /// スタンプ属性。<br/>
        /// A attribute.
        /// </param>
        /// <returns>
        /// 属性値。<br/>
        /// A attribute value.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static T GetAttributeValue<T>(this XmlNode i_stampNode, StampAttributes i_attribute)
        {
            validationStampNode(i_stampNode);

            // The boxed default(T) is what comes back when the attribute is missing, parsing
            // fails, or T is not one of the types handled below. Because a value type is boxed
            // rather than null, the final (T) cast does not throw.
            Object obj = default(T);
            if (i_stampNode != null)
            {
                String query = String.Format(CultureInfo.InvariantCulture,
                    "@{0}",
                    i_attribute.ToString());
                XmlNode node = i_stampNode.SelectSingleNode(query);
                if (node != null)
                {
                    try
                    {
                        Type type = typeof(T);

                        if (typeof(Stamps).Equals(type))
                        {
                            // Enum.Parse is case-sensitive here and also accepts numeric text and
                            // comma-separated names. On failure, obj keeps default(Stamps).
                            obj = Enum.Parse(type, node.InnerText);
                        }
                        else if (typeof(Stamps?).Equals(type))
                        {
                            obj = (Stamps?)Enum.Parse(type, node.InnerText);
                        }
                        else if (typeof(String).Equals(type))
                        {
                            obj = node.InnerText;
                        }
                        else if (typeof(Boolean).Equals(type))
                        {
                            Boolean ret = false;
                            // The Boolean attribute reads as true whenever the text is not "True"
                            // or "False" in any case. For example, "1", "yes" and an empty
                            // attribute all give true.
                            if (!Boolean.TryParse(node.InnerText, out ret))
                            {
                                ret = true;
                            }
                            obj = ret;
                        }
                        else if (typeof(Boolean?).Equals(type))
                        {
                            // Unlike the non-nullable branch, bad text leaves null here, because
                            // the exception is caught and obj is still default(Boolean?).
                            obj = Boolean.Parse(node.InnerText);
                        }
                    }
                    catch
                    { }
                }
            }

            return (T)obj;
        }

        /// <summary>
        /// スタンプに格納されている着目点に定義された値を取得する。
        /// </summary>
        /// <typeparam name="T">
        /// 取得する値の型。<br/>
        /// A value type.
        /// </typeparam>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_tag">
        /// 着目点を設定する。<br/>
        /// A target tag.
        /// </param>
        /// <param name="i_default">
        /// 取得できない場合、または値の型が存在しない場合に指定する値。<br/>
        /// A default value.<br/>
        /// Default value when geting target tag value faild.
        /// </param>
        /// <returns>
        /// 着目点に定義された値。<br/>
        /// Target added value.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static T GetNodeValue<T>(this XmlNode i_stampNode, StampTags i_tag, T i_default)
        {
            validationStampNode(i_stampNode);

            // Every failure path returns i_default: a missing element, a parse exception, or a T
            // that is not handled below.
            Object returnValue = i_default;
            XmlNode node = i_stampNode.SelectSingleNode(i_tag.ToString());
            if (node != null)
            {
                try
                {
                    Type type = typeof(T);

                    if (typeof(Double).Equals(type))
                    {
                        // Empty text keeps i_default for Double, whereas Double? below sends empty
                        // text to Convert and the resulting FormatException gives i_default too.
                        if (!String.IsNullOrEmpty(node.InnerText))
                        {
                            returnValue = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                        }
                    }
                    else if (typeof(Double?).Equals(type))
                    {
                        // Invariant culture pairs with SetNodeValue, which writes doubles with the
                        // invariant culture. For example, 1.5 is stored as "1.5", never "1,5".
                        returnValue = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    else if (typeof(String).Equals(type))
                    {
                        returnValue = node.InnerText;
                    }
                    else if (typeof(Boolean).Equals(type))
                    {
                        Boolean ret = false;
                        // As with attributes, any text other than "True" or "False" gives true,
                        // including an empty element. i_default is never used for a Boolean that
                        // is present.
                        if (!Boolean.TryParse(node.InnerText, out ret))
                        {
                            ret = true;
                        }
                        returnValue = ret;
                    }
                    else if (typeof(Boolean?).Equals(type))
                    {
                        returnValue = Boolean.Parse(node.InnerText);
                    }
                    else if (typeof(DateTime).Equals(type))
                    {
                        // Invariant parsing matches SetNodeValue, which formats DateTime with
                        // CultureInfo.InvariantCulture.
                        returnValue = DateTime.Parse(node.InnerText,
                            CultureInfo.InvariantCulture);
                    }
                }
                catch
                { }
            }


            return (T)returnValue;
        }

        /// <summary>
        /// スタンプに格納されているEnum着目点に定義された値を取得する。
        /// </summary>
        /// <typeparam name="T">
        /// 取得する値の型。<br/>
        /// A value type.
        /// </typeparam>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_tag">
        /// 着目点を設定する。<br/>
        /// A target tag.
        /// </param>
        /// <param name="i_default">
        /// 取得できない場合、または値の型が存在しない場合に指定する値。<br/>
        /// A default value.<br/>
        /// Default value when geting target tag value faild.
        /// </param>
        /// <returns>
        /// 着目点に定義された値。<br/>
        /// Target added value.
        /// </returns>        
        internal static T GetEnumNodeValue<T>(this XmlNode i_stampNode, StampTags i_tag, T i_default)
        {
            validationStampNode(i_stampNode);

            // Unlike GetAttributeValue, this never calls Enum.Parse on unchecked text. Only an
            // exact, case-sensitive member name is accepted. Numeric text such as "2" or a comma
            // list falls back to i_default.
            T returnValue = i_default;
            XmlNode node = i_stampNode.SelectSingleNode(i_tag.ToString());
            if (node != null)
            {
                String value = node.InnerText;
                if (!String.IsNullOrEmpty(value))
                {
                    // T must be an enum type, otherwise Enum.GetNames throws ArgumentException.
                    // Nothing here catches that exception.
                    foreach (String name in Enum.GetNames(typeof(T)))
                    {
                        if (name.Equals(value))
                        {
                            returnValue = (T)Enum.Parse(typeof(T), value);
                            break;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// スタンプの編集状態を保持する。<br/>
        /// Hold a edit state of a stamp.
        /// </summary>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_tag">
        /// 状態種別。<br/>
        /// A edit state tag.
        /// </param>
        /// <param name="i_state">
        /// 状態。<br/>
        /// A edit state.
        /// </param>
        internal static void SetEditState(this XmlNode i_stampNode, StampEdits i_tag, Boolean i_state)
        {
            validationStampNode(i_stampNode);

            XmlNode node = i_stampNode.SelectSingleNode(i_tag.ToString());
            if (node == null)
            {
                XmlDocument contextDocument = i_stampNode.OwnerDocument;
                if (contextDocument == null)
                {
                    InvalidDataException ex = new InvalidDataException("i_stampNode have not owner document.");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                // The new child has no namespace and is appended after the existing children. The
                // next lookup finds it by the same i_tag name.
                node = contextDocument.CreateNode(XmlNodeType.Element, i_tag.ToString(), null);
                i_stampNode.AppendChild(node);
            }
            // Boolean.ToString writes "True" or "False", which GetEditState and GetNodeValue both
            // read back.
            node.InnerText = i_state.ToString();
        }

        /// <summary>
        /// スタンプに数値を格納する。
        /// </summary>
        /// <typeparam name="T">
        /// 格納する値の型。<br/>
        /// A stored value type.
        /// </typeparam>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_tag">
        /// 数値着目点を設定する。<br/>
        /// A target tag.
        /// </param>
        /// <param name="i_value">
        /// 値。<br/>
        /// A value.
        /// </param>
        internal static void SetNodeValue<T>(this XmlNode i_stampNode, StampTags i_tag, T i_value)
        {
            validationStampNode(i_stampNode);

            Object value = i_value;
            XmlNode node = i_stampNode.SelectSingleNode(i_tag.ToString());
            if (node == null)
            {
                XmlDocument contextDocument = i_stampNode.OwnerDocument;
                if (contextDocument == null)
                {
                    InvalidDataException ex = new InvalidDataException("i_stampNode have not owner document.");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                node = contextDocument.CreateNode(XmlNodeType.Element, i_tag.ToString(), null);
                i_stampNode.AppendChild(node);
            }

            // Double and DateTime are written with the invariant culture so that GetNodeValue can
            // parse them back. Any other T, including enums and Boolean, goes through its own
            // ToString. A null value of those types makes the dynamic call throw.
            Type type = typeof(T);
            if (typeof(Double).Equals(type))
            {
                node.InnerText = ((dynamic)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (typeof(DateTime).Equals(type))
            {
                node.InnerText = ((dynamic)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (typeof(String).Equals(type))
            {
                node.InnerText = (String)value;
            }
            else
            {
                // ※Enumを含む
                node.InnerText = ((dynamic)value).ToString();
            }
        }

        /// <summary>
        /// スタンプに格納されているスタンプIDを付け替える。<br/>
        /// Attached again a stamp id stored in a stamp.
        /// </summary>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <returns>
        /// 割り当てたスタンプID。<br/>
        /// An attached stamp id.
        /// </returns>
        internal static string ReassignStampID(this XmlNode i_stampNode)
        {
            validationStampNode(i_stampNode);

            String stampID = null;
            // Only an existing StampId attribute is replaced. If the attribute is absent, nothing
            // is added and null is returned.
            XmlNode attrId = i_stampNode.Attributes.GetNamedItem(StampAttributes.StampId.ToString());
            if (attrId != null)
            {
                stampID = Guid.NewGuid().ToString();
                attrId.Value = stampID;
            }
            return stampID;
        }

        /// <summary>
        /// スタンプに格納されている登録状態を取り消す。<br/>
        /// A stamp cancel unregister state.
        /// </summary>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        internal static void UnRegistStamp(this XmlNode i_stampNode)
        {
            validationStampNode(i_stampNode);

            if (i_stampNode != null)
            {
                // Registered is cleared only if it is currently true, so a stamp that never had a
                // Registered element does not gain one. Removed, by contrast, is always written,
                // and its element is created when missing.
                if (CDtStampNodeExtensions.GetEditState(i_stampNode, StampEdits.Registered))
                {
                    CDtStampNodeExtensions.SetEditState(i_stampNode, StampEdits.Registered, false);
                }
                CDtStampNodeExtensions.SetEditState(i_stampNode, StampEdits.Removed, true);
            }
        }

        /// <summary>
        /// コンテキストスタンプ要素のノード取得する。<br/>
        /// A set of stamp elements are acquired.
        /// </summary>
        /// <remarks>
        /// 各要素は指定された条件でスタンプ要素で絞り込まれる。<br/>
        /// Each element is narrowed down by the stamp element by specified conditions.
        /// </remarks>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_root">
        /// ルートタグ名。<br/>
        /// A root tag name.
        /// </param>
        /// <param name="i_requirements">
        /// 取得するタグ名。<br/>
        /// A string value is treated as a strict tag name.<br/>
        /// Stamp id, stamps one (<see cref="StampTags"/>), editing state one (<see cref="StampEdits"/>) take into account bundling match of attribute value.
        /// </param>
        /// <returns>
        /// 指定された条件でスタンプ要素で絞り込まれた各要素のノードリスト。<br/>
        /// A node list of each element narrowed down by a stamp element by specified conditions.
        /// </returns>
        internal static XmlNodeList GetStampElements(this XmlNode i_stampNode, RootTags i_root, params Object[] i_requirements)
        {
            return getStampElements(i_stampNode, i_root.ToString(), i_requirements);
        }

        /// <summary>
        /// コンテキストスタンプ要素のノード取得する。<br/>
        /// A set of stamp elements are acquired.
        /// </summary>
        /// <remarks>
        /// 各要素は指定された条件でスタンプ要素で絞り込まれる。<br/>
        /// Each element is narrowed down by the stamp element by specified conditions.
        /// </remarks>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_tag">
        /// 取得するスタンプ項目名。<br/>
        /// A stamp tag name.
        /// </param>
        /// <param name="i_requirements">
        /// 取得するタグ名。<br/>
        /// A string value is treated as a strict tag name.<br/>
        /// Stamp id, stamps one (<see cref="StampTags"/>), editing state one (<see cref="StampEdits"/>) take into account bundling match of attribute value.
        /// </param>
        /// <returns>
        /// 指定された条件でスタンプ要素で絞り込まれた各要素のノードリスト。<br/>
        /// A node list of each element narrowed down by a stamp element by specified conditions.
        /// </returns>
        internal static XmlNodeList GetStampElements(this XmlNode i_stampNode, StampTags i_tag, params Object[] i_requirements)
        {
            return getStampElements(i_stampNode, i_tag.ToString(), i_requirements);
        }

        /// <summary>
        /// コンテキストスタンプ要素のノード取得する。<br/>
        /// A set of stamp elements are acquired.
        /// </summary>
        /// <remarks>
        /// 各要素は指定された条件でスタンプ要素で絞り込まれる。<br/>
        /// Each element is narrowed down by the stamp element by specified conditions.
        /// </remarks>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_edit">
        /// 取得するスタンプ項目名。<br/>
        /// A stamp edit name.
        /// </param>
        /// <param name="i_requirements">
        /// 取得するタグ名。<br/>
        /// A string value is treated as a strict tag name.<br/>
        /// Stamp id, stamps one (<see cref="StampTags"/>), editing state one (<see cref="StampEdits"/>) take into account bundling match of attribute value.
        /// </param>
        /// <returns>
        /// 指定された条件でスタンプ要素で絞り込まれた各要素のノードリスト。<br/>
        /// A node list of each element narrowed down by a stamp element by specified conditions.
        /// </returns>
        internal static XmlNodeList GetStampElements(this XmlNode i_stampNode, StampEdits i_edit, params Object[] i_requirements)
        {
            return getStampElements(i_stampNode, i_edit.ToString(), i_requirements);
        }

        /// <summary>
        /// 対象がスタンプXML上の有効な情報かどうかを判定する。
        /// </summary>
        /// <param name="i_checkNode">
        /// スタンプXML上の情報。<br/>
        /// Information on the Stamp XML.
        /// </param>
        /// <returns>Stampである場合true、それ以外はfalse</returns>
        internal static bool IsStampRootNode(this XmlNode i_checkNode)
        {
            Boolean result = false;
            // No validation is done here, so any node can be tested, but a null node throws. Only
            // an element named exactly Stamp counts. Other RootTags names return false even though
            // validationStampNode accepts them.
            if (i_checkNode.NodeType == XmlNodeType.Element)
            {
                if (i_checkNode.Name.Equals(RootTags.Stamp.ToString()))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 対象のスタンプ要素が出力可能かを評価する。
        /// </summary>
        /// <param name="i_checkNode">
        /// 評価対象ノード
        /// </param>
        /// <returns>
        /// trueである場合：利用可能
        /// falseの場合：利用不能
        /// </returns>
        internal static bool IsStampEnabled(this XmlNode i_checkNode)
        {
            Boolean result = false;
            XmlNode textOrientationNode = i_checkNode.SelectSingleNode(StampTags.TextOrientation.ToString());

            // A stamp is rejected only when vertical stamps are disabled and its TextOrientation
            // text equals the Vertical name exactly, compared case-sensitively. A stamp with no
            // TextOrientation element is always enabled.
            if (CDtFileControlCommon.IsVerticalStampEnabled() == true || textOrientationNode == null || !textOrientationNode.InnerText.Equals(DtTextOrientation.Vertical.ToString()))
            {
                result = true;
            }

            return result;
        }

        #endregion // 公開メソッド

        #region 非公開メソッド

        /// <summary>
        /// スタンプNodeの検証を行う。<br/>
        /// Validate a stamp xml node.
        /// </summary>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <exception cref="System.IO.InvalidDataException">
        /// i_stampNodeがスタンプNodeで無い場合。<br/>
        /// A exception when a node is not a stamp xml node.
        /// </exception>
        private static void validationStampNode(XmlNode i_stampNode)
        {
            // Any RootTags name passes, not only Stamp, so the helpers also work on the other
            // root-level elements. The name comparison is ordinal and case-sensitive.
            if (i_stampNode.NodeType == XmlNodeType.Element)
            {
                foreach (String name in Enum.GetNames(typeof(RootTags)))
                {
                    if (name.Equals(i_stampNode.Name))
                    {
                        return;
                    }
                }
            }

            InvalidDataException ex = new InvalidDataException("i_stampNode is not valid Stamp node.");
            CDtDefines.LOGGER.LogError("{0}", ex.Message);
            throw ex;
        }

        /// <summary>
        /// コンテキストスタンプ要素のノード取得する。<br/>
        /// A set of stamp elements are acquired.
        /// </summary>
        /// <remarks>
        /// 各要素は指定された条件でスタンプ要素で絞り込まれる。<br/>
        /// Each element is narrowed down by the stamp element by specified conditions.
        /// </remarks>
        /// <param name="i_stampNode">
        /// スタンプNode。<br/>
        /// A stamp xml node.
        /// </param>
        /// <param name="i_tag">
        /// ルートタグ。<br/>
        /// A root tag name.
        /// </param>
        /// <param name="i_requirements">
        /// 取得するタグ名。<br/>
        /// A string value is treated as a strict tag name.<br/>
        /// Stamp id, stamps one (<see cref="StampTags"/>), editing state one (<see cref="StampEdits"/>) take into account bundling match of attribute value.
        /// </param>
        /// <returns>
        /// 指定された条件でスタンプ要素で絞り込まれた各要素のノードリスト。<br/>
        /// A node list of each element narrowed down by a stamp element by specified conditions.
        /// </returns>
        private static XmlNodeList getStampElements(XmlNode i_stampNode, String i_tag, params Object[] i_requirements)
        {
            // An XmlDocument skips validation and gets an absolute path under /elroVoStamp/Stamp/.
            // Any other node must validate, and the path is then relative to it.
            Boolean rootFlag = true;    //ドキュメントの場合True
            if(!(i_stampNode is XmlDocument))
            {
                validationStampNode(i_stampNode);
                rootFlag = false;
            }
           

            XmlNodeList result = null;
            if (i_stampNode != null)
            {
                StringBuilder query = new StringBuilder();

                #region xPathタグ属性生成

                if (!String.IsNullOrEmpty(i_tag))
                {
                    // With a document, the Stamp tag itself resolves to "/elroVoStamp/Stamp". Any
                    // other tag resolves to "/elroVoStamp/Stamp/<tag>".
                    if (rootFlag)
                    {
                        query.Append("/elroVoStamp/");
                        if (!i_tag.Equals(RootTags.Stamp.ToString()))
                        {
                            query.Append(RootTags.Stamp.ToString()).Append("/");
                        }
                    }
                    query.Append(i_tag);
                }
                else
                {
                    // An empty tag selects every child element. No absolute prefix is added, even
                    // for a document.
                    query.Append("*");
                }


                #endregion // xPathタグ属性生成

                #region xPathフィルタ属性生成

                if (i_requirements != null && i_requirements.Length != 0)
                {
                    query.Append("[");
                    IList<Int32> removedIndex = new List<Int32>();
                    for (Int32 i = 0; i < i_requirements.Length; i++)
                    {
                        if (!removedIndex.Contains(i))
                        {
                            Object item = i_requirements[i];
                            // Each requirement must be non-null, because GetType is called on it
                            // directly.
                            Type type = item.GetType();

                            // 文字列で渡された項目は所属するタグ名として扱う
                            if (typeof(String).Equals(type))
                            {
                                // A string, a StampTags or a StampEdits entry becomes a bare
                                // child-element name, which only tests that such a child exists.
                                // The text of an edit-state element is not compared.
                                query.Append(item as String);
                            }

                            // 種別属性は一つでも条件に合えばよいのでOR条件をつなげる
                            else if (typeof(Stamps).Equals(type))
                            {
                                StringBuilder stamps = new StringBuilder();
                                Boolean orExist = false;
                                // All Stamps entries from i onward are gathered into one OR group
                                // and their indexes recorded. Later Stamps entries are therefore
                                // skipped and never produce a second group.
                                for (Int32 k = i; k < i_requirements.Length; k++)
                                {
                                    if (typeof(Stamps).Equals(i_requirements[k].GetType()))
                                    {
                                        stamps.AppendFormat(CultureInfo.InvariantCulture,
                                            "@{0}='{1}' or ",
                                            StampAttributes.Stamps.ToString(),
                                            i_requirements[k].ToString());
                                        removedIndex.Add(k);
                                        orExist = true;
                                    }
                                }
                                // This strips "or" and its leading space but keeps the final
                                // space. For example, "@Stamps='A' or @Stamps='B' or " becomes
                                // "(@Stamps='A' or @Stamps='B' ) ".
                                stamps.Remove(stamps.Length - 4, 3);
                                if (orExist)
                                {
                                    stamps.Insert(0, "(");
                                    stamps.Append(") ");
                                }
                                query.Append(stamps.ToString());
                            }

                            // スタンプ項目は単一タグ名。
                            else if (typeof(StampTags).Equals(type))
                            {
                                query.Append(item.ToString());
                            }

                            // 編集状態時項目は単一タグ名。
                            else if (typeof(StampEdits).Equals(type))
                            {
                                query.Append(item.ToString());
                            }

                            // 条件属性はandでつなげる
                            query.Append(" and ");
                        }
                    }
                    
                    // 抽出条件が一つだけの場合「and」で終端文字「]」を消してしまうことを防ぐ
                    if (i_requirements.Length != 0)
                    {
                        // Each condition is followed by " and ". Removing 4 characters from 5
                        // before the end drops " and" but leaves one space before the closing
                        // bracket. For example, {"Foo", Stamps.A} gives "Foo[Foo and (@Stamps='A'
                        // )  ]" relative to a node.
                        query.Remove(query.Length - 5, 4);
                    }
                    query.Append("]");
                }


                #endregion // xPathフィルタ属性生成

                // For a non-document node, the relative query returns only matching direct
                // children of i_stampNode.
                result = i_stampNode.SelectNodes(query.ToString());
            }

            
            return result;
        }

        #endregion // 非公開メソッド

    }
}
