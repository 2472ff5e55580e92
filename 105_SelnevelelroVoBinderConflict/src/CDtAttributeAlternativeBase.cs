/*
 * Base for the per-level alternative helpers. It finds the values a print attribute may take by
 * matching the current print settings and the device against patterns in a rule XML file, and
 * wraps those values in CDtAlternativeItem lists. The constructor fixes the XML path once.
 * GetAlternativeList queries the shared parsed document under a lock and returns the values of the
 * first AlternativePattern whose influence-attribute and device-capability conditions all hold, in
 * XML order. The protected getters build on that list. Paper orientation is re-sorted into a fixed
 * order and fails when empty, while paper source ignores the XML and lists the device's paper
 * bins.
 */
namespace Selnevel.elroVo.Binder.Conflict {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Device;
    using Selnevel.iW.Common.Library.Data;

    /// <summary>
    /// 代替値_各属性の基底クラス
    /// </summary>
    internal abstract class CDtAttributeAlternativeBase {

        /// <summary>
        /// デバイス機能判定実施固定値
        /// </summary>
        protected const int DEVICE_CAPABILITY_ID = -1;

        /// <summary>
        /// 一般値
        /// </summary>
        protected CDtDefaultSettings m_defaultSettings = null;

        /// <summary>
        /// Xmlファイルパス
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private string m_xmlPath = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_defaultSettings">初期化処理で生成したCDtDefaultSettings</param>
        /// <param name="i_xmlFileName">XMLファイル名</param>
        public CDtAttributeAlternativeBase(CDtDefaultSettings i_defaultSettings, string i_xmlFileName) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAttributeAlternativeBase() ",
                    "Argument1 = {0} : Argument2 = {1}",
                    "CDtDevice",
                    i_defaultSettings
                );

                // Both arguments are required: null settings or a null file name throws
                // ArgumentNullException before anything is stored.
                if (i_defaultSettings == null) {
                    throw new ArgumentNullException("i_defaultSettings");
                }

                if (i_xmlFileName == null) {
                    throw new ArgumentNullException("i_xmlFileName");
                }

                // Kept for derived helpers, which can read it through the protected field.
                this.m_defaultSettings = i_defaultSettings;

                // An empty file name passes the null check but leaves m_xmlPath null. A non-empty
                // name is combined with the folder returned by
                // CIwAppEnvironment.GetCommonAppDataPath for "BinderLib".
                if (!string.IsNullOrEmpty(i_xmlFileName)) {
                    this.m_xmlPath = Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral), i_xmlFileName);
                }
            }
            finally {
                // The end entry is logged even when a null argument throws above.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAttributeAlternativeBase() ");
            }
        }

        /// <summary>
        /// 文字列型に変換
        /// </summary>
        [SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="1", Justification="外部仕様" )]
        [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "1.0.0 ライブラリ／アプリ統合" )]
        public override string ToString() {
            // Gives only the runtime type name; neither the XML path nor the settings appear.
            return string.Format( CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #region 共通処理メソッド
        /// <summary>
        /// 代替値の一覧を取得します。
        /// </summary>
        /// <param name="i_attributeID">属性ID</param>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値リスト</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "1.0.0 ライブラリ／アプリ統合")]
        protected List<int> GetAlternativeList(DtAttribute i_attributeID, CDtDevice i_device, IDtPrintSettings i_printSettings) {
            // Overload that passes true for i_useCcdSdk, so device-capability checks use the CCD
            // SDK capability data.
            return GetAlternativeList(i_attributeID, i_device, i_printSettings, true);
        }

        /// <summary>
        /// 代替値の一覧を取得します。
        /// </summary>
        /// <param name="i_attributeID">属性ID</param>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_useCcdSdk">CCD SDKで取得したデバイス機能を使用する指定</param>
        /// <returns>代替値リスト</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "1.0.0 ライブラリ／アプリ統合")]
        protected List<int> GetAlternativeList(DtAttribute i_attributeID, CDtDevice i_device, IDtPrintSettings i_printSettings, bool i_useCcdSdk) {
            // 戻り値
            List<int> alternativeList = new List<int>();

            // Result rule: the values of the first AlternativePattern, in document order, whose
            // conditions all hold. If no pattern matches or the attribute has no patterns, the
            // list is empty, never null.
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAttributeAlternativeBase.GetAlternativeList ",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_attributeID,
                    "CDtPrintSettings"
                );

                // The parsed XML is obtained from CDtSharedConflictXmlDocuments.Instance by path,
                // which is why it is queried only inside the lock below.
                XmlDocument attributeAlternativeDoc = CDtSharedConflictXmlDocuments.Instance.GetXmlDocument(this.m_xmlPath);
                string selectNodeFilter = string.Empty;

                string xmlOperationFormat = string.Empty;

                // The pattern path is built from the attribute's enum member name, so the XML
                // element names must match DtAttribute names exactly.
                xmlOperationFormat = "AttributeAlternativeTable/{0}/AlternativePattern";
                  
                // For example, PaperOrient gives the filter
                // "AttributeAlternativeTable/PaperOrient/AlternativePattern".
                selectNodeFilter = string.Format(CultureInfo.InvariantCulture, xmlOperationFormat, Enum.GetName(typeof(DtAttribute), i_attributeID));

                // Every query against this XmlDocument instance happens while holding its lock, so
                // callers that lock the same instance cannot read it at the same time.
                lock (attributeAlternativeDoc) {
                    XmlNodeList altNodeList = attributeAlternativeDoc.SelectNodes(selectNodeFilter);
                    // Patterns are tried in document order and the loop stops at the first one
                    // that passes, so earlier patterns take priority.
                    foreach (XmlNode altNode in altNodeList) {
                        bool isMatchCondition = true;

                        // 対象属性の条件チェック
                        if (isMatchCondition) {
                            // Influence nodes are numbered from 1 without padding:
                            // InfluenceAttribute1, InfluenceAttribute2 and so on.
                            int influenceAttributeNo = 1;
                            xmlOperationFormat = "InfluenceAttribute{0}";

                            // The loop ends at the first missing number or the first node with an
                            // empty Name, Value or Condition, so a gap hides every later node.
                            while (true) {
                                selectNodeFilter = string.Format(CultureInfo.InvariantCulture, xmlOperationFormat, influenceAttributeNo);
                                XmlNode influenceAttributeNode = altNode.SelectSingleNode(selectNodeFilter);

                                if (influenceAttributeNode == null) {
                                    break;
                                }

                                // A node lacking any of these three XML attributes makes the
                                // indexer return null, and reading Value then throws
                                // NullReferenceException.
                                string influenceAttributeName = influenceAttributeNode.Attributes["Name"].Value;
                                string influenceAttributeValue = influenceAttributeNode.Attributes["Value"].Value;
                                string influenceAttributeCondition = influenceAttributeNode.Attributes["Condition"].Value;
                                
                                if (!string.IsNullOrEmpty(influenceAttributeName) &&
                                    !string.IsNullOrEmpty(influenceAttributeValue) &&
                                    !string.IsNullOrEmpty(influenceAttributeCondition)) {

                                    // Name is parsed case-sensitively as a DtAttribute member; an
                                    // unknown name throws ArgumentException.
                                    DtAttribute checkAttributeID = (DtAttribute)Enum.Parse(typeof(DtAttribute), influenceAttributeName);

                                    // XMLの文字列属性値からintへ変換
                                    int influenceAttributeValueInt = CDtConflictUtility.ConvertToAttributeValueInt32(checkAttributeID, influenceAttributeValue);

                                    // 対象属性の値をintで取得
                                    int targetAttributeValueInt = (int)i_printSettings.GetValue(checkAttributeID);

                                    // 影響属性のXMLの属性値が条件なら対象属性の属性値intと比較判定する。
                                    bool convertedConditionBool = System.Convert.ToBoolean(influenceAttributeCondition, CultureInfo.InvariantCulture);
                                    // Condition says whether equality is required. "true" keeps
                                    // the pattern only when the setting equals Value, and "false"
                                    // only when it differs. For example, Condition false with an
                                    // equal setting gives true != false, so the pattern is
                                    // rejected.
                                    bool isMatchInfluenceAttributeCondition = influenceAttributeValueInt == targetAttributeValueInt;

                                    if (isMatchInfluenceAttributeCondition != convertedConditionBool) {
                                        // One failed influence condition rejects the whole
                                        // pattern; no later influence node or capability node is
                                        // read for it.
                                        isMatchCondition = false;
                                        break;
                                    }
                                }
                                else {
                                    // 次の影響属性がないなら終了
                                    break;
                                }

                                // Moves on to the next numbered influence node only after the
                                // current one matched.
                                influenceAttributeNo++;
                            }
                        }

                        // 対象属性のデバイス機能利用条件チェック
                        if (isMatchCondition) {
                            // Capability nodes follow the same numbering and stop rules, keyed by
                            // their ItemID attribute. They are checked only if every influence
                            // attribute matched.
                            xmlOperationFormat = "InfluenceDeviceCapability{0}";
                            int influenceDeviceCapabilityNo = 1;

                            while (true) {
                                selectNodeFilter = string.Format(CultureInfo.InvariantCulture, xmlOperationFormat, influenceDeviceCapabilityNo);
                                XmlNode influenceDeviceCapabilityNode = altNode.SelectSingleNode(selectNodeFilter);

                                if (influenceDeviceCapabilityNode == null) {
                                    break;
                                }

                                string influenceDeviceCapabilityName = influenceDeviceCapabilityNode.Attributes["ItemID"].Value;

                                // An empty ItemID ends the capability scan in the same way a
                                // missing node does.
                                if (!string.IsNullOrEmpty(influenceDeviceCapabilityName)) {
                                    // デバイス未接続の場合は機能判定を行わない
                                    bool isMatchedDeviceCapability = false;

                                    // With no active device the flag stays false, so any pattern
                                    // with a non-empty capability requirement is rejected until
                                    // the device becomes active.
                                    if (i_device.IsActive) {
                                        // ItemID must be an exact DtDeviceCapability member name,
                                        // or Enum.Parse throws.
                                        DtDeviceCapability targetAttributeDeviceCapability = (DtDeviceCapability)Enum.Parse(typeof(DtDeviceCapability), influenceDeviceCapabilityName);

                                        // The capability is checked against the current paper
                                        // size, whatever attribute is being looked up.
                                        int targetAttributeValueInt = (int)i_printSettings.GetValue(DtAttribute.PaperSize);

                                        if (targetAttributeValueInt != (int)DtPaperSize.MatchOriginalSize) {
                                            // A concrete paper size is passed so the device can
                                            // judge the capability for that size.
                                            isMatchedDeviceCapability = i_device.IsAvailableDeviceCapability(targetAttributeDeviceCapability, targetAttributeValueInt, i_useCcdSdk);
                                        }
                                        else {
                                            // For MatchOriginalSize there is no fixed size, so the
                                            // size-independent overload is used.
                                            isMatchedDeviceCapability = i_device.IsAvailableDeviceCapability(targetAttributeDeviceCapability, i_useCcdSdk);
                                        }
                                    }

                                    if (!isMatchedDeviceCapability) {
                                        // Any unavailable capability rejects the pattern, as a
                                        // failed influence condition does.
                                        isMatchCondition = false;
                                        break;
                                    }
                                }
                                else {
                                    // 次の影響デバイス機能属性がないなら終了
                                    break;
                                }

                                influenceDeviceCapabilityNo++;
                            }
                        }

                        if (isMatchCondition) {
                            // "{0:00}" pads to two digits, so values are read from Alternative01,
                            // Alternative02 and so on. The scan stops at the first missing number
                            // or empty Value.
                            xmlOperationFormat = "Alternative{0:00}";
                            int alternativeNo = 1;

                            while (true) {
                                selectNodeFilter = string.Format(CultureInfo.InvariantCulture, xmlOperationFormat, alternativeNo);
                                XmlNode alternativeNode = altNode.SelectSingleNode(selectNodeFilter);

                                if (alternativeNode == null) {
                                    break;
                                }

                                string alternativeValue = alternativeNode.Attributes["Value"].Value;

                                // The literal "DeviceCapability" is matched ignoring case and
                                // becomes -1, the same number as DEVICE_CAPABILITY_ID.
                                if (!string.IsNullOrEmpty(alternativeValue)) {
                                    // [屬性ID]用紙向き、[Value属性値]DeviceCapability(TableSizeのセル表記)
                                    if (alternativeValue.Equals("DeviceCapability", StringComparison.OrdinalIgnoreCase)) {
                                        // 特別な値-1の代替値を返します。-1は呼び出し元で判定されます。
                                        alternativeList.Add(-1);
                                    }
                                    else {
                                        // Other values are converted for i_attributeID, the
                                        // attribute being looked up, not for any influence
                                        // attribute.
                                        alternativeList.Add(CDtConflictUtility.ConvertToAttributeValueInt32(i_attributeID, alternativeValue));
                                    }
                                }
                                else {
                                    // 次の代替値がないなら終了
                                    break;
                                }

                                // The values keep their numbered order, for example Alternative01
                                // before Alternative02.
                                alternativeNo++;
                            }
                        }

                        // 全て条件に合致していたらその時点でループを終了
                        if (isMatchCondition) {
                            // Values are added only after both checks pass, so a rejected pattern
                            // contributes nothing and the search moves on to the next one.
                            break;
                        }
                    }
                }
            }
            finally {
                // Logging in finally records the list as it stands, even when parsing throws
                // part-way.
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAttributeAlternativeBase.GetAlternativeList ",
                    "Return = {0}",
                    alternativeList
                );
            }

            // The caller owns this new list; it is not cached or shared.
            return alternativeList;
        }

        #endregion

        #region 共通取得

        /// <summary>
        /// 用紙向きの代替値対象を取得します。
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値の一覧</returns>
        [SuppressMessage( "Microsoft.Design", "CA1002:DoNotExposeGenericLists" )]
        protected IList<CDtAlternativeItem> GetPaperOrientAlternative(CDtDevice i_device, IDtPrintSettings i_printSettings) {
            List<CDtAlternativeItem> returnValue = new List<CDtAlternativeItem>();
            List<int> paperOrientLiatCcdSdk;
            IOrderedEnumerable<CDtAlternativeItem> acqList;
            
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAttributeAlternativeBase.GetPaperOrientAlternative ",
                    "Argument1 = {0} : Argument2 = {1}",
                    "CDtDevice",
                    "IDtPrintSettings"
                );

                // Uses the overload with i_useCcdSdk set to true.
                paperOrientLiatCcdSdk = this.GetAlternativeList(DtAttribute.PaperOrient, i_device, i_printSettings);

                // An empty result, from no matching pattern or a pattern with no values, throws
                // InvalidOperationException instead of returning an empty list.
                if (paperOrientLiatCcdSdk.Count > 0) {
                    foreach (int altValue in paperOrientLiatCcdSdk) {
                        // Only ID is set; Name is left at the item's default, unlike
                        // GetAttributeAlternative.
                        CDtAlternativeItem altItem = new CDtAlternativeItem();
                        altItem.ID = altValue;
                        returnValue.Add(altItem);
                    }

                    // DtPaperOrient新規項目追加に対応できるように、ここで一度XMLから一覧を取得してから表示を行う為、ソート順をハードコーディングで制御する
                    DtPaperOrient[] order = {
                        DtPaperOrient.Portrait,
                        DtPaperOrient.Landscape,
                    };

                    // OrderBy is stable and ranks each item by its position in order: Portrait 0,
                    // Landscape 1. A value absent from the array, such as the -1 capability
                    // marker, gets IndexOf -1 and sorts first. For example, XML order [Landscape,
                    // -1, Portrait] becomes [-1, Portrait, Landscape].
                    acqList = returnValue.OrderBy(p => Array.IndexOf(order, (DtPaperOrient)p.ID));
                    // Materialised so the log entry and the caller get a concrete List rather than
                    // a deferred query.
                    returnValue = acqList.ToList();
                }
                else {
                    // Thrown inside try, so the end log entry below still runs, with an empty
                    // list.
                    throw new InvalidOperationException("用紙向きの選択肢取得に失敗しました。");
                }
            }
            finally {
                // Logs returnValue as it stands, sorted on success or empty on failure.
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAttributeAlternativeBase.GetPaperOrientAlternative ",
                    "Return = {0}",
                    returnValue
                );
            }

            return returnValue;
        }

        /// <summary>
        /// 給紙段の代替値対象を取得します。
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値の一覧</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "1.0.0 ライブラリ／アプリ統合")]
        protected IList<CDtAlternativeItem> GetPaperSourceAlternative(CDtDevice i_device, IDtPrintSettings i_printSettings) {
            List<CDtAlternativeItem> returnValue = new List<CDtAlternativeItem>();
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAttributeAlternativeBase.GetPaperSourceAlternative ",
                    "Argument1 = {0} : Argument2 = {1}",
                    "CDtDevice",
                    "IDtPrintSettings"
                );

                // Choices come from the device's bin list, not the rule XML, so GetAlternativeList
                // is not used here.
                ReadOnlyCollection<DT_PAPERBININFO> paperBinInfo = i_device.GetPaperBinInfo();

                if (paperBinInfo.Count > 0) {
                    // コンボボックスには有効な給紙段の項目のみ追加する
                    bool isSpecifiedSheetRotated = (DtOutputRotate)i_printSettings.GetValue(DtAttribute.OutputRotate) == DtOutputRotate.True;

                    // Bins are visited in the order the device reports them.
                    foreach (var each in paperBinInfo) {
                        bool isMultipurposeSource = false;

                        // When OutputRotate is True, only the bin whose FeedID is 7 is offered and
                        // the loop stops once it is added. If the device reports no such bin, the
                        // result is empty.
                        if (isSpecifiedSheetRotated) {
                            if (each.FeedID != 7) {
                                continue;
                            }
                            isMultipurposeSource = true;
                        }

                        CDtAlternativeItem altItem = new CDtAlternativeItem();
                        // ID is the device's FeedID and Name its SourceName, so these items carry
                        // a display name, unlike the XML-based ones.
                        altItem.ID = each.FeedID;
                        altItem.Name = each.SourceName;
                        returnValue.Add(altItem);

                        if (isMultipurposeSource) {
                            // Stops at the first bin with FeedID 7, so duplicates reported by the
                            // device are not added.
                            break;
                        }
                    }
                }
                else {
                    // 印刷可能な給紙段がない場合は固定値の給紙段を追加して終了
                    CDtAlternativeItem fixAltItem = new CDtAlternativeItem();
                    // An empty bin list yields one item with ID 7 and an empty name, and the
                    // OutputRotate setting is not read in that case.
                    fixAltItem.ID = 7;
                    fixAltItem.Name = string.Empty;
                    returnValue.Add(fixAltItem);
                }
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAttributeAlternativeBase.GetPaperSourceAlternative ",
                    "Return = {0}",
                    returnValue
                );
            }

            return returnValue;
        }

        /// <summary>
        /// 属性の代替値対象を取得します。
        /// </summary>
        /// <param name="i_attributeID">属性ID</param>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値の一覧</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "1.0.0 ライブラリ／アプリ統合")]
        protected IList<CDtAlternativeItem> GetAttributeAlternative(DtAttribute i_attributeID, CDtDevice i_device, IDtPrintSettings i_printSettings) {
            List<CDtAlternativeItem> returnValue = new List<CDtAlternativeItem>();
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAttributeAlternativeBase.GetAttributeAlternative ",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_attributeID,
                    "CDtDevice",
                    "IDtPrintSettings"
                );

                // The choices are the values of the first matching pattern in the rule XML, in
                // XML order and without names.
                foreach (int altValue in this.GetAlternativeList(i_attributeID, i_device, i_printSettings)) {
                    // Each value becomes one item with an empty Name; a -1 capability marker
                    // passes through as an ordinary ID.
                    CDtAlternativeItem altItem = new CDtAlternativeItem();
                    altItem.ID = altValue;
                    altItem.Name = string.Empty;
                    returnValue.Add(altItem);
                }
            }
            finally {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAttributeAlternativeBase.GetAttributeAlternative ",
                    "Return = {0}",
                    returnValue
                );
            }

            // An empty list is returned as is; this method does not throw for a missing pattern as
            // the paper-orientation getter does.
            return returnValue;
        }

        /// <summary>
        /// ページレイアウトの代替値対象を取得します。
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値の一覧</returns>
        protected IList<CDtAlternativeItem> GetPageLayoutAlternative(CDtDevice i_device, IDtPrintSettings i_printSettings) {
            // Like the four wrappers below, this applies the generic XML lookup for one fixed
            // attribute, with no reordering and no fallback.
            return this.GetAttributeAlternative(DtAttribute.PageLayout, i_device, i_printSettings);
        }

        /// <summary>
        /// ページレイアウト順序の代替値対象を取得します。
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値の一覧</returns>
        protected IList<CDtAlternativeItem> GetPageLayoutOrderAlternative(CDtDevice i_device, IDtPrintSettings i_printSettings) {
            return this.GetAttributeAlternative(DtAttribute.PageLayoutOrder, i_device, i_printSettings);
        }

        /// <summary>
        /// カラーモードの代替値対象を取得します。
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値の一覧</returns>
        protected IList<CDtAlternativeItem> GetColorModeAlternative(CDtDevice i_device, IDtPrintSettings i_printSettings) {
            // Color-mode choices are the XML values only; no device-specific filtering is applied
            // here beyond the capability nodes in the pattern.
            return this.GetAttributeAlternative(DtAttribute.ColorMode, i_device, i_printSettings);
        }

        /// <summary>
        /// 原稿の配置の代替値対象を取得します。
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値の一覧</returns>
        protected IList<CDtAlternativeItem> GetManuscriptArrageAlternative(CDtDevice i_device, IDtPrintSettings i_printSettings) {
            return this.GetAttributeAlternative(DtAttribute.ManuscriptArrange, i_device, i_printSettings);
        }

        /// <summary>
        /// 境界線の代替値対象を取得します。
        /// </summary>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <returns>代替値の一覧</returns>
        protected IList<CDtAlternativeItem> GetBorderlineAlternative(CDtDevice i_device, IDtPrintSettings i_printSettings) {
            // Borderline choices follow the same first-matching-pattern rule, so an empty list
            // means no pattern matched the current settings and device.
            return this.GetAttributeAlternative(DtAttribute.Borderline, i_device, i_printSettings);
        }

        #endregion
        
    }
}
