/*
 * Loads header and footer presets from an XML file in the common application data folder and lets
 * callers look up the preset that matches a page's header or footer settings. The four public
 * getters and both match methods go through getHeaderFooterPrestItems. On its first call, under a
 * lock, it builds a static dictionary with one list for each of four page positions and fills
 * those lists from the file. Every later call returns the cached list for the requested position.
 * The match methods pick the header or footer list, then compare a page area's three texts and
 * drawing types against each preset in file order. The nested data class holds one preset and
 * defines value equality over all of its fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// ページのヘッダ フッタのプリセット設定です。
    /// </summary>
    public static class CDtHeaderFooterPrestSettings
    {

        #region [Constant Definitions]

        /// <summary>
        /// ログ型名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterPrestSettings";

        /// <summary>
        /// ファイル名
        /// </summary>
        private const string HEADER_FOOTE_PRESET_FALENAME = @"HeaderFooterPresetFile.xml";

        #endregion

        #region [Member Variables]

        /// <summary>
        /// プリセットの設定
        /// </summary>
        private static IDictionary<DtHeaderFooterSettingPosition, IList<CDtHeaderFooterPresetData>> s_presetSettings = null;

        /// <summary>
        /// ロック オブジェクト
        /// </summary>
        private static object s_lockObject = new object();

        #endregion

        #region [Methods(Public)]

        /// <summary>
        /// 印刷ページのヘッダのプリセット設定を取得します。
        /// </summary>
        /// <returns>プリセット設定</returns>
        public static IList<CDtHeaderFooterPresetData> GetInstalledPrintPageHeader()
        {
            // Returns the cached list object itself, so anything a caller adds to or removes from
            // it is seen by every later caller of this getter.
            return getHeaderFooterPrestItems(DtHeaderFooterSettingPosition.LayoutedPageHeader);
        }

        /// <summary>
        /// 印刷ページのフッタのプリセット設定を取得します。
        /// </summary>
        /// <returns>プリセット設定</returns>
        public static IList<CDtHeaderFooterPresetData> GetInstalledPrintPageFooter()
        {
            // Like the other getters, this triggers the one-time file load if no earlier call has
            // done it, and it can throw whatever that load throws.
            return getHeaderFooterPrestItems(DtHeaderFooterSettingPosition.LayoutedPageFooter);
        }

        /// <summary>
        /// 文書ページのヘッダのプリセット設定を取得します。
        /// </summary>
        /// <returns>プリセット設定</returns>
        public static IList<CDtHeaderFooterPresetData> GetInstalledDocumentPageHeader()
        {
            return getHeaderFooterPrestItems(DtHeaderFooterSettingPosition.DocumentPageHeader);
        }

        /// <summary>
        /// 文書ページのフッタのプリセット設定を取得します。
        /// </summary>
        /// <returns>プリセット設定</returns>
        public static IList<CDtHeaderFooterPresetData> GetInstalledDocumentPageFooter()
        {
            return getHeaderFooterPrestItems(DtHeaderFooterSettingPosition.DocumentPageFooter);
        }

        /// <summary>
        /// 引数から該当するヘッダ フッタのプリセットを取得します。
        /// </summary>
        /// <param name="i_headerFooter">ヘッダ フッタ</param>
        /// <param name="i_documentPageSettings">確認対象</param>
        /// <returns>該当するプリセットのデータ</returns>
        public static CDtHeaderFooterPresetData GetMatchDocumentPageHeaderFooterPresetData(DtHeaderFooter i_headerFooter, CDtHeaderFooter i_documentPageSettings)
        {
            CDtHeaderFooterPresetData retValue = null;
            try
            {
                // The second logged argument is the literal type name rather than the settings
                // object, so the settings' contents never appear in this log entry.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_headerFooter, "CDtHeaderFooter");

                IList<CDtHeaderFooterPresetData> presetList = null;
                // Any value other than Header or Footer leaves presetList null, and
                // getMatchHeaderFooterPresetData then throws ArgumentNullException for
                // i_presetList.
                switch (i_headerFooter)
                {
                    case DtHeaderFooter.Header:
                        presetList = GetInstalledDocumentPageHeader();
                        break;
                    case DtHeaderFooter.Footer:
                        presetList = GetInstalledDocumentPageFooter();
                        break;
                }
                // A null result means no preset matched. It does not signal an error, because
                // errors surface as exceptions.
                retValue = getMatchHeaderFooterPresetData(i_headerFooter, i_documentPageSettings, presetList);
            }
            finally
            {
                // Runs even when the lookup throws, so the end entry is logged with a null return
                // in that case.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        /// <summary>
        /// 引数から該当するヘッダ フッタのプリセットを取得します。
        /// </summary>
        /// <param name="i_headerFooter">ヘッダ フッタ</param>
        /// <param name="i_printPageSettings">確認対象</param>
        /// <returns>該当するプリセットのデータ</returns>
        public static CDtHeaderFooterPresetData GetMatchPrintPageHeaderFooterPresetData(DtHeaderFooter i_headerFooter, CDtHeaderFooter i_printPageSettings)
        {
            CDtHeaderFooterPresetData retValue = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_headerFooter, "CDtHeaderFooter");

                IList<CDtHeaderFooterPresetData> presetList = null;
                // Same selection as the document-page version, but it draws on the layouted-page
                // lists that the print-page getters return.
                switch (i_headerFooter)
                {
                    case DtHeaderFooter.Header:
                        presetList = GetInstalledPrintPageHeader();
                        break;
                    case DtHeaderFooter.Footer:
                        presetList = GetInstalledPrintPageFooter();
                        break;
                }
                retValue = getMatchHeaderFooterPresetData(i_headerFooter, i_printPageSettings, presetList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        #endregion

        #region [Methods(Private)]

        /// <summary>
        /// 引数から該当するヘッダ フッタのプリセットを取得します。
        /// </summary>
        /// <param name="i_headerFooter">ヘッダ フッタ</param>
        /// <param name="i_settings">確認対象</param>
        /// <param name="i_presetList">プリセット一覧</param>
        /// <returns>該当するプリセットのデータ</returns>
        private static CDtHeaderFooterPresetData getMatchHeaderFooterPresetData(DtHeaderFooter i_headerFooter, CDtHeaderFooter i_settings, IList<CDtHeaderFooterPresetData> i_presetList)
        {
            CDtHeaderFooterPresetData retValue = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_headerFooter, "CDtHeaderFooter", "IList<CDtHeaderFooterPresetData>");

                // The preset list is checked before the settings, so when both are null the
                // exception names i_presetList.
                if (i_presetList == null)
                {
                    throw new ArgumentNullException("i_presetList");
                }
                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                // Matching happens only for this setting type. For any other FooterSettingType the
                // method returns null without reading the preset list, for headers as well as
                // footers.
                if (i_settings.FooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                {
                    CDtHeaderFooterArea area = null;
                    switch (i_headerFooter)
                    {
                        case DtHeaderFooter.Header:
                            area = i_settings.EntireDocumentHeader;
                            break;
                        case DtHeaderFooter.Footer:
                            area = i_settings.EntireDocumentFooter;
                            break;
                    }

                    // A header or footer area that is not set yields null rather than an
                    // exception.
                    if (area != null)
                    {
                        foreach (CDtHeaderFooterPresetData presetData in i_presetList)
                        {
                            // Only the three texts and three drawing types are compared, with the
                            // ordinal, case-sensitive string.Equals. Name, UIDs and image keys are
                            // ignored, so the Equals override of the data class is not used here.
                            // The first match in list order wins. For example, a preset with Left
                            // "", Center "A" and Right "" matches an area whose left and right
                            // texts are empty and whose center text is "A", provided all three
                            // drawing types are Text. Presets loaded from the file always carry
                            // Text, so an area with any other drawing type matches none of them.
                            if (presetData.LeftText.Equals(area.Left.Text) &&
                                presetData.CenterText.Equals(area.Center.Text) &&
                                presetData.RightText.Equals(area.Right.Text) &&
                                presetData.LeftDrawingType.Equals(area.Left.DrawingDataType) &&
                                presetData.CenterDrawingType.Equals(area.Center.DrawingDataType) &&
                                presetData.RightDrawingType.Equals(area.Right.DrawingDataType))
                            {
                                retValue = presetData;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        /// <summary>
        /// 該当データのプリセット一覧を返す
        /// </summary>
        /// <param name="i_settingPosition">設定するページ ヘッダ フッタの位置情報</param>
        /// <returns>プリセット一覧</returns>
        private static IList<CDtHeaderFooterPresetData> getHeaderFooterPrestItems(DtHeaderFooterSettingPosition i_settingPosition)
        {
            IList<CDtHeaderFooterPresetData> retValue = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_settingPosition);

                // The whole lazy load and the lookup run under one lock, so concurrent first calls
                // read the file only once and never see a half-built dictionary being created.
                lock (s_lockObject)
                {
                    // presetリストはファイルから取得
                    if (s_presetSettings == null)
                    {
                        // The dictionary is assigned before the file is read. If loading then
                        // throws, the dictionary stays in place, and later calls return whatever
                        // lists were filled so far instead of reading the file again.
                        s_presetSettings = new Dictionary<DtHeaderFooterSettingPosition, IList<CDtHeaderFooterPresetData>>();
                        // All four positions get an empty list up front, so the indexers below
                        // find a list for each of them even when the file has no entries for that
                        // position.
                        s_presetSettings.Add(DtHeaderFooterSettingPosition.DocumentPageHeader, new List<CDtHeaderFooterPresetData>());
                        s_presetSettings.Add(DtHeaderFooterSettingPosition.DocumentPageFooter, new List<CDtHeaderFooterPresetData>());
                        s_presetSettings.Add(DtHeaderFooterSettingPosition.LayoutedPageHeader, new List<CDtHeaderFooterPresetData>());
                        s_presetSettings.Add(DtHeaderFooterSettingPosition.LayoutedPageFooter, new List<CDtHeaderFooterPresetData>());

                        // ファイル名のセットアップ
                        string presetFilePath = Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral), HEADER_FOOTE_PRESET_FALENAME);


                        // プリセットを更新
                        XmlDocument doc = new XmlDocument();
                        // The path is the common application data folder for "BinderLib" with the
                        // neutral locale, plus the fixed file name. A missing or malformed file
                        // makes Load throw, and the exception leaves this method after the end
                        // entry is logged.
                        doc.Load(presetFilePath);
                        // This XPath is evaluated from the document node, so only HeaderFooter
                        // elements directly under a root element named PresetFile are read.
                        XmlNodeList headerFooterNodeList = doc.SelectNodes("PresetFile/HeaderFooter");
                        foreach (XmlNode headerFooterNode in headerFooterNodeList)
                        {
                            // Each HeaderFooter element must have a key attribute. Without one,
                            // the indexer returns null and reading Value throws.
                            string nodeKey = headerFooterNode.Attributes["key"].Value.ToString();
                            DtHeaderFooterSettingPosition layoutPosition;
                            // Matching ignores case, so "documentpageheader" maps to
                            // DocumentPageHeader. A key that names no value is skipped, together
                            // with all of its presets.
                            if (!Enum.TryParse<DtHeaderFooterSettingPosition>(nodeKey, true, out layoutPosition))
                            {
                                // 一致しない場合は次のノードを読む
                                continue;
                            }

                            int ruleNo = 1;
                            foreach (XmlNode presetNode in headerFooterNode.ChildNodes)
                            {
                                // Only child elements named Preset (in any case) become presets.
                                // Comments, text nodes and other elements are passed over.
                                if (!presetNode.Name.Equals("Preset", StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                CDtHeaderFooterPresetData data = new CDtHeaderFooterPresetData();
                                // Each lookup returns the first child with that exact,
                                // case-sensitive name. A missing child leaves the matching field
                                // at its empty default.
                                XmlNode name = presetNode.SelectSingleNode("Name");
                                XmlNode center = presetNode.SelectSingleNode("Center");
                                XmlNode left = presetNode.SelectSingleNode("Left");
                                XmlNode right = presetNode.SelectSingleNode("Right");
                                XmlNode image16 = presetNode.SelectSingleNode("Image16");
                                XmlNode image32 = presetNode.SelectSingleNode("Image32");

                                data.Name = string.Empty;
                                if (name != null)
                                {
                                    // Once a Name element exists, its x:Uid attribute is required,
                                    // because a missing attribute makes Value throw. The same
                                    // holds for Left, Center and Right.
                                    data.NameUID = name.Attributes["x:Uid"].Value.ToString();
                                    data.Name = name.InnerText;
                                }
                                data.LeftText = string.Empty;
                                if (left != null)
                                {
                                    data.LeftTextUID = left.Attributes["x:Uid"].Value.ToString();
                                    data.LeftText = left.InnerText;
                                }
                                data.CenterText = string.Empty;
                                if (center != null)
                                {
                                    data.CenterTextUID = center.Attributes["x:Uid"].Value.ToString();
                                    data.CenterText = center.InnerText;
                                }
                                data.RightText = string.Empty;
                                if (right != null)
                                {
                                    data.RightTextUID = right.Attributes["x:Uid"].Value.ToString();
                                    data.RightText = right.InnerText;
                                }
                                data.Image16Key = string.Empty;
                                if (image16 != null)
                                {
                                    // A present Image16 or Image32 element must carry an ImageKey
                                    // attribute for the same reason.
                                    data.Image16Key = image16.Attributes["ImageKey"].Value.ToString();
                                }
                                data.Image32Key = string.Empty;
                                if (image32 != null)
                                {
                                    data.Image32Key = image32.Attributes["ImageKey"].Value.ToString();
                                }
                                // Presets from the file are always plain text in all three areas.
                                // The matching method depends on this when it compares drawing
                                // types.
                                data.LeftDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text;
                                data.CenterDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text;
                                data.RightDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text;
                                // Several HeaderFooter elements with the same key append to the
                                // same list, so presets keep the order in which they appear across
                                // the whole file.
                                s_presetSettings[layoutPosition].Add(data);
                                ruleNo++;
                            }
                        }
                    }

                    // プリセットのリストを呼び出す
                    retValue = s_presetSettings[i_settingPosition];
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
            }
            return retValue;
        }

        #endregion

        /// <summary>
        /// ヘッダ フッタのプリセット データです。
        /// </summary>
        public class CDtHeaderFooterPresetData
        {
            #region [Constant Definitions]

            /// <summary>
            /// ログ型名
            /// </summary>
            private const string LOG_CLASS_NAME = "CDtHeaderFooterPresetData";

            #endregion

            #region [PropertyMethods(Public)]

            /// <summary>
            /// Gets or sets 左側の領域データ
            /// </summary>
            public string LeftText { get; set; }

            /// <summary>
            /// Gets or sets 左側の領域データ UID
            /// </summary>
            public string LeftTextUID { get; set; }

            /// <summary>
            /// Gets or sets 左側の領域データ描画データ種類
            /// </summary>
            public CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType LeftDrawingType { get; set; }

            /// <summary>
            /// Gets or sets 中央の領域データ
            /// </summary>
            public string CenterText { get; set; }

            /// <summary>
            /// Gets or sets 中央の領域データ Uid
            /// </summary>
            public string CenterTextUID { get; set; }

            /// <summary>
            /// Gets or sets 中央の領域データ描画データ種類
            /// </summary>
            public CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType CenterDrawingType { get; set; }

            /// <summary>
            /// Gets or sets 右側の領域データ
            /// </summary>
            public string RightText { get; set; }

            /// <summary>
            /// Gets or sets 右側の領域データ Uid
            /// </summary>
            public string RightTextUID { get; set; }

            /// <summary>
            /// Gets or sets 右側の領域データ描画データ種類
            /// </summary>
            public CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType RightDrawingType { get; set; }

            /// <summary>
            /// Gets or sets プリセットの名前
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets プリセットの名前 Uid
            /// </summary>
            public string NameUID { get; set; }

            /// <summary>
            /// Gets or sets 16用画像キー
            /// </summary>
            public string Image16Key { get; set; }

            /// <summary>
            /// Gets or sets 32用画像キー
            /// </summary>
            public string Image32Key { get; set; }

            #endregion

            #region [ConstructMethods]

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtHeaderFooterPresetData()
            {
                // Every string starts out empty rather than null. Instances built here and by the
                // loader can therefore be compared by Equals and by the matching loop without null
                // checks.
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    this.LeftText = string.Empty;
                    this.LeftTextUID = string.Empty;
                    this.LeftDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text;
                    this.CenterText = string.Empty;
                    this.CenterTextUID = string.Empty;
                    this.CenterDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text;
                    this.RightText = string.Empty;
                    this.RightTextUID = string.Empty;
                    this.RightDrawingType = CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text;
                    this.Name = string.Empty;
                    this.NameUID = string.Empty;
                    this.Image16Key = string.Empty;
                    this.Image32Key = string.Empty;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            #endregion

            /// <summary>
            /// 文字列化します。
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                string retVal = string.Empty;
                try
                {
                    System.Text.StringBuilder str = new System.Text.StringBuilder();
                    // The output begins with a separator and with the type name from the base
                    // ToString. It reads like a fragment meant to be joined into a larger log
                    // text.
                    str.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
                    str.AppendFormat(CultureInfo.CurrentCulture, ", LeftText: {0}", this.LeftText);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", LeftTextUID: {0}", this.LeftTextUID);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "LeftDrawingType", this.LeftDrawingType);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", CenterText: {0}", this.CenterText);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", CenterTextUID: {0}", this.CenterTextUID);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "CenterDrawingType", this.CenterDrawingType);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", RightText: {0}", this.RightText);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", RightTextUID: {0}", this.RightTextUID);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "RightDrawingType", this.RightDrawingType);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", Name: {0}", this.Name);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", NameUID: {0}", this.NameUID);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", Image16Key: {0}", this.Image16Key);
                    str.AppendFormat(CultureInfo.CurrentCulture, ", Image32Key: {0}", this.Image32Key);
                    retVal = str.ToString();
                }
                catch (Exception)
                {
                    retVal = string.Empty;
                    throw;
                }
                return retVal;
            }

            #region [Methods]

            /// <summary>
            /// 指定したオブジェクトが現在のオブジェクトと等しいかどうかを判断します。
            /// </summary>
            /// <param name="obj">現在のオブジェクトと比較するオブジェクト</param>
            /// <returns>指定したオブジェクトが現在のオブジェクトと等しい場合は true を返し、それ以外の場合は false を返す</returns>
            public override bool Equals(object obj)
            {
                // retVal starts true and each step runs only while it stays true, so the
                // comparison stops at the first field that differs.
                bool retVal = true;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", obj);
                    // The exact type check means an instance of a derived class is never equal to
                    // a base instance, even when all fields match.
                    if (obj == null || this.GetType() != obj.GetType())
                    {
                        retVal = false;
                    }
                    else
                    {
                        CDtHeaderFooterPresetData data = (CDtHeaderFooterPresetData)obj;

                        // Unlike the preset matching, equality covers all thirteen fields,
                        // including Name, the UIDs and both image keys. Strings are compared
                        // ordinally and with case.
                        if (retVal) { retVal = this.LeftText.Equals(data.LeftText); }
                        if (retVal) { retVal = this.LeftTextUID.Equals(data.LeftTextUID); }
                        if (retVal) { retVal = this.LeftDrawingType.Equals(data.LeftDrawingType); }
                        if (retVal) { retVal = this.CenterText.Equals(data.CenterText); }
                        if (retVal) { retVal = this.CenterTextUID.Equals(data.CenterTextUID); }
                        if (retVal) { retVal = this.CenterDrawingType.Equals(data.CenterDrawingType); }
                        if (retVal) { retVal = this.RightText.Equals(data.RightText); }
                        if (retVal) { retVal = this.RightTextUID.Equals(data.RightTextUID); }
                        if (retVal) { retVal = this.RightDrawingType.Equals(data.RightDrawingType); }
                        if (retVal) { retVal = this.Name.Equals(data.Name); }
                        if (retVal) { retVal = this.NameUID.Equals(data.NameUID); }
                        if (retVal) { retVal = this.Image16Key.Equals(data.Image16Key); }
                        if (retVal) { retVal = this.Image32Key.Equals(data.Image32Key); }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retVal);
                }
                return retVal;
            }

            /// <summary>
            /// 既定のハッシュ関数として機能します。
            /// </summary>
            /// <returns>現在の Object のハッシュ コード。</returns>
            public override int GetHashCode()
            {
                // The hash is the XOR of the field hashes, with null strings skipped. Equal
                // objects get equal hashes, but identical values in two fields cancel out. For
                // example, LeftText and RightText both "A" add nothing. String hashes can also
                // differ between process runs, so they should not be stored.
                int retValue = 0;
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                    if (this.LeftText != null)
                    {
                        retValue ^= this.LeftText.GetHashCode();
                    }
                    if (this.LeftTextUID != null)
                    {
                        retValue ^= this.LeftTextUID.GetHashCode();
                    }
                    retValue ^= this.LeftDrawingType.GetHashCode();
                    if (this.CenterText != null)
                    {
                        retValue ^= this.CenterText.GetHashCode();
                    }
                    if (this.CenterTextUID != null)
                    {
                        retValue ^= this.CenterTextUID.GetHashCode();
                    }
                    retValue ^= this.CenterDrawingType.GetHashCode();
                    if (this.RightText != null)
                    {
                        retValue ^= this.RightText.GetHashCode();
                    }
                    if (this.RightTextUID != null)
                    {
                        retValue ^= this.RightTextUID.GetHashCode();
                    }
                    retValue ^= this.RightDrawingType.GetHashCode();
                    if (this.Name != null)
                    {
                        retValue ^= this.Name.GetHashCode();
                    }
                    if (this.NameUID != null)
                    {
                        retValue ^= this.NameUID.GetHashCode();
                    }
                    if (this.Image16Key != null)
                    {
                        retValue ^= this.Image16Key.GetHashCode();
                    }
                    if (this.Image32Key != null)
                    {
                        retValue ^= this.Image32Key.GetHashCode();
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", retValue);
                }
                return retValue;
            }

            #endregion
        }
    }
}
