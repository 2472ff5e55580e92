/*
 * Loads, holds and saves preview settings for two windows: the main preview pane and the search
 * preview pane. SetInitialNodeData reads a settings XML file. Each Item element under a window's
 * item list is passed through itemNodeData, which writes the private fields directly. Most
 * property setters call CDtUserSettings.SavePreviewPaneSettingFile when their value changes.
 * SavePreviewPaneXmlDocument rebuilds both item lists from the current property values. It then
 * puts back the Item elements that loading did not recognise. CDtPreviewSettingData reads and
 * writes these properties through CDtUserSettings.PreviewPaneXmlDocument to pass the settings
 * around as one snapshot per window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Media;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.Utility;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>プレビューペインXMLファイル</summary>
    public class CDtPreviewPaneXmlDocument
    {
        /// <summary>
        /// The constructor sets only the two wait times (150 ms and 500 ms); the other defaults
        /// come from the field initializers. Both zoom fields start at 0 and only enter the 5 to
        /// 200 range once they are loaded or set.
        /// </summary>
        public CDtPreviewPaneXmlDocument()
        {
            m_previewPaneWaitTime = DEFAULT_PREVIEW_WAIT_TIME;
            m_previewHandlerWaitTime = DEFAULT_PREVIEW_HANDLER_WAIT_TIME;
        }

        #region プロパティ

        /// <summary>表示倍率タイプ(％で表示した時の表示倍率のタイプ  100/150/200/自動(倍率値はなし)フィット(幅/高さ/と枠合わせ))</summary>
        public int PreviewPaneZoomType
        {
            get { return m_previewZoomType; }
            set
            {
                // Shared by the plain setters here: a save is requested only when the value really
                // changes, so assigning the current value writes nothing. The zoom type is stored
                // with no range check.
                if (m_previewZoomType != value)
                {
                    m_previewZoomType = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>表示倍率(％で表示した時の表示倍率 %比率は、5～200の範囲内とする)</summary>
        public int PreviewPaneZoom
        {
            get { return m_previewPaneZoom; }
            set
            {
                // Clamps to the 5 to 200 range before comparing. For example, 250 becomes 200 and
                // 3 becomes 5.
                if (value < PREVIEW_PANE_ZOOM_MINIMUM)
                {
                    value = PREVIEW_PANE_ZOOM_MINIMUM;
                }
                else if (PREVIEW_PANE_ZOOM_MAXIMUM < value)
                {
                    value = PREVIEW_PANE_ZOOM_MAXIMUM;
                }

                // The comparison uses the clamped value. Setting 250 when the zoom is already 200
                // therefore neither saves nor logs.
                if (m_previewPaneZoom != value)
                {
                    m_previewPaneZoom = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                    // The log line also shows the current zoom type. CDtPreviewSettingData sets
                    // the type before the zoom so that this line shows the new type.
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "Update Zoom={0} (ZoomType={1})", m_previewPaneZoom,
                        m_previewZoomType);
                }
            }
        }

        /// <summary>プレビューペインの描画遅延時間(ミリ秒)</summary>
        public int PreviewPaneWaitTime
        {
            get { return m_previewPaneWaitTime; }
            set
            {
                // No range check here: a negative wait time set through this property is kept and
                // saved. Only loading replaces negative values with the default.
                if (m_previewPaneWaitTime != value)
                {
                    m_previewPaneWaitTime = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>プレビュー表示ハンドラを動かすウェイト時間(ミリ秒)</summary>
        public int PreviewHandlerWaitTime
        {
            get { return m_previewHandlerWaitTime; }
            set
            {
                if (m_previewHandlerWaitTime != value)
                {
                    m_previewHandlerWaitTime = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>プレビューペイン 掴み手/指差し手カーソル有無flag</summary>
        public bool PreviewPaneIsGrabMode
        {
            get { return m_isGrabMode; }
            set
            {
                if (m_isGrabMode != value)
                {
                    m_isGrabMode = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>
        /// 画像のスケール方式
        /// </summary>
        public BitmapScalingMode PreviewPaneBitmapScalingMode
        {
            get
            {
                // Each read replaces the stored field with the value from CDtBrowserUtility. A
                // value given to the setter is therefore replaced on the next read, and it is
                // never saved because the setter calls no save.
                m_bitmapScalingMode = CDtBrowserUtility.GetPreviewImageScalingMode();
                return m_bitmapScalingMode;
            }
            set
            {
                if (m_bitmapScalingMode != value)
                {
                    m_bitmapScalingMode = value;
                }
            }
        }

        /// <summary>サムネイルの表示倍率(％で表示した時の表示倍率のタイプ  100/150/200/自動(倍率値はなし)フィット(幅/高さ/と枠合わせ))</summary>
        /// <remarks>単位:%</remarks>
        public int ThumbnailZoom
        {
            get { return m_thumbnailZoom; }
            set
            {
                if (value < PREVIEW_PANE_ZOOM_MINIMUM)
                {
                    value = PREVIEW_PANE_ZOOM_MINIMUM;
                }
                else if (PREVIEW_PANE_ZOOM_MAXIMUM < value)
                {
                    value = PREVIEW_PANE_ZOOM_MAXIMUM;
                }

                if (m_thumbnailZoom != value)
                {
                    m_thumbnailZoom = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>プレビュー表示タイプ</summary>
        public DtPreviewViewerType PreviewViewerType
        {
            get { return m_previewViewerType; }
            set
            {
                // Unknown is ignored, so the last valid viewer type stays in effect and is what
                // gets saved.
                if (m_previewViewerType != value && value != DtPreviewViewerType.Unknown)
                {
                    m_previewViewerType = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>プレビュー設定管理クラス</summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "FxCop対応で、VMのクラスに設定を追加するように変更したことで、プロパティがセットされなくなったため。")]
        public CDtPreviewSettingData PreviewSettingData
        {
            get
            {
                // Refreshes the cached snapshot from CDtUserSettings.PreviewPaneXmlDocument and
                // returns the same instance every time. A caller holding an earlier result sees
                // its values overwritten by the next read.
                m_previewSettingData.GetPreviewSettingData(DtPreviewWindow.MainWindow);
                return m_previewSettingData;
            }

            set
            {
                // Null is ignored. The field is never replaced: the values are copied into the
                // settings through the properties, so clamping and saving apply. A snapshot whose
                // IsDefault is still true is skipped entirely.
                if (value != null)
                {
                    m_previewSettingData.SetPreviewSettingData(value, DtPreviewWindow.MainWindow);
                }
            }
        }

        /// <summary>表示倍率タイプ(％で表示した時の表示倍率のタイプ  100/150/200/自動(倍率値はなし)フィット(幅/高さ/と枠合わせ))</summary>
        public int SearchPreviewPaneZoomType
        {
            get { return m_searchPreviewZoomType; }
            set
            {
                // Same change-only save as PreviewPaneZoomType, but for the search window. The
                // main window's type is not affected.
                if (m_searchPreviewZoomType != value)
                {
                    m_searchPreviewZoomType = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>表示倍率(％で表示した時の表示倍率 %比率は、5～200の範囲内とする)</summary>
        public int SearchPreviewPaneZoom
        {
            get { return m_searchPreviewPaneZoom; }
            set
            {
                // Same 5 to 200 clamp as PreviewPaneZoom. The search and main zoom values are
                // stored and saved apart.
                if (value < PREVIEW_PANE_ZOOM_MINIMUM)
                {
                    value = PREVIEW_PANE_ZOOM_MINIMUM;
                }
                else if (PREVIEW_PANE_ZOOM_MAXIMUM < value)
                {
                    value = PREVIEW_PANE_ZOOM_MAXIMUM;
                }

                if (m_searchPreviewPaneZoom != value)
                {
                    m_searchPreviewPaneZoom = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.Low, "Update(Search) Zoom={0} (ZoomType={1})", m_searchPreviewPaneZoom,
                        m_searchPreviewZoomType);
                }
            }
        }

        /// <summary>プレビューペイン 掴み手/指差し手カーソル有無flag</summary>
        public bool SearchPreviewPaneIsGrabMode
        {
            get { return m_searchIsGrabMode; }
            set
            {
                if (m_searchIsGrabMode != value)
                {
                    m_searchIsGrabMode = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>サムネイルの表示倍率(％で表示した時の表示倍率のタイプ  100/150/200/自動(倍率値はなし)フィット(幅/高さ/と枠合わせ))</summary>
        /// <remarks>100=100%</remarks>
        public int SearchThumbnailZoom
        {
            get { return m_searchThumbnailZoom; }
            set
            {
                // Uses the same 5 to 200 clamp as the zoom. At load time the field starts at 10,
                // which is already inside the range.
                if (value < PREVIEW_PANE_ZOOM_MINIMUM)
                {
                    value = PREVIEW_PANE_ZOOM_MINIMUM;
                }
                else if (PREVIEW_PANE_ZOOM_MAXIMUM < value)
                {
                    value = PREVIEW_PANE_ZOOM_MAXIMUM;
                }

                if (m_searchThumbnailZoom != value)
                {
                    m_searchThumbnailZoom = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>プレビュー表示タイプ</summary>
        public DtPreviewViewerType SearchPreviewViewerType
        {
            get { return m_searchPreviewViewerType; }
            set
            {
                // As with the main viewer type, Unknown is rejected and leaves the search viewer
                // type unchanged.
                if (m_searchPreviewViewerType != value && value != DtPreviewViewerType.Unknown)
                {
                    m_searchPreviewViewerType = value;
                    CDtUserSettings.SavePreviewPaneSettingFile();
                }
            }
        }

        /// <summary>検索プレビュー設定管理クラス</summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "FxCop対応で、VMのクラスに設定を追加するように変更したことで、プロパティがセットされなくなったため。")]
        public CDtPreviewSettingData SearchPreviewSettingData
        {
            get
            {
                // Fills the search snapshot from the search properties. It shares the wait times
                // and scaling mode with the main window, because there is only one value of each.
                m_searchPreviewSettingData.GetPreviewSettingData(DtPreviewWindow.SearchWindow);
                return m_searchPreviewSettingData;
            }

            set
            {
                if (value != null)
                {
                    m_searchPreviewSettingData.SetPreviewSettingData(value, DtPreviewWindow.SearchWindow);
                }
            }
        }

        #endregion

        #region データメンバ

        /// <summary>%表示時の倍率値</summary>
        private int m_previewPaneZoom;

        /// <summary>表示倍率タイプ(％で表示した時の表示倍率のタイプ  100/150/200/自動(倍率値はなし)フィット(幅/高さ/と枠合わせ))</summary>
        /// <remarks>100=100%</remarks>
        private int m_previewZoomType = 100;

        /// <summary>プレビューペインの描画遅延時間(ミリ秒)</summary>
        private int m_previewPaneWaitTime;

        /// <summary>プレビュー表示ハンドラを動かすウェイト時間(ミリ秒)</summary>
        private int m_previewHandlerWaitTime;

        /// <summary>プレビューペイン 掴み手/指差し手カーソル有無flag</summary>
        private bool m_isGrabMode;

        /// <summary>画像のスケール方式</summary>
        private BitmapScalingMode m_bitmapScalingMode = BitmapScalingMode.HighQuality;

        /// <summary>サムネイルの表示倍率(％で表示した時の表示倍率のタイプ  100/150/200/自動(倍率値はなし)フィット(幅/高さ/と枠合わせ))</summary>
        /// <remarks>単位:%</remarks>
        private int m_thumbnailZoom = 10;

        /// <summary>プレビュー表示タイプ</summary>
        private DtPreviewViewerType m_previewViewerType = DtPreviewViewerType.PagePreview;

        /// <summary>検索時の倍率値</summary>
        private int m_searchPreviewPaneZoom;

        /// <summary>表示倍率タイプ(％で表示した時の表示倍率のタイプ  100/150/200/自動(倍率値はなし)フィット(幅/高さ/と枠合わせ))</summary>
        /// <remarks>100=100%</remarks>
        private int m_searchPreviewZoomType = 100;

        /// <summary>プレビューペイン 掴み手/指差し手カーソル有無flag</summary>
        private bool m_searchIsGrabMode;

        /// <summary>サムネイルの表示倍率(％で表示した時の表示倍率のタイプ  100/150/200/自動(倍率値はなし)フィット(幅/高さ/と枠合わせ))</summary>
        /// <remarks>100=100%</remarks>
        private int m_searchThumbnailZoom = 10;

        /// <summary>プレビュー表示タイプ</summary>
        private DtPreviewViewerType m_searchPreviewViewerType = DtPreviewViewerType.PagePreview;

        /// <summary>save時にルート直下にある本クラスでハンドルしないタグ</summary>
        private IList<XmlElement> m_otherElementList = new List<XmlElement>();

        /// <summary>プレビュー設定クラス</summary>
        private CDtPreviewSettingData m_previewSettingData = new CDtPreviewSettingData();

        /// <summary>検索プレビュー設定クラス</summary>
        private CDtPreviewSettingData m_searchPreviewSettingData = new CDtPreviewSettingData();

        #endregion

        #region 定数

        /// <summary>プレビューペインの描画遅延時間の初期値(150msec)</summary>
        private const int DEFAULT_PREVIEW_WAIT_TIME = 150;

        /// <summary>プレビュー表示ハンドラを動かすウェイト時間の初期値(500msec)</summary>
        private const int DEFAULT_PREVIEW_HANDLER_WAIT_TIME = 500;

        /// <summary>iWDTプレビューペインのXMLファイルルート直下のタグ名</summary>
        private const string PREVIEW_PANE_XMLNODE_PREVIEWPANEITEMLIST = @"PreviewPaneItemList";

        /// <summary>iWDT検索プレビューペインのXMLファイルルート直下のタグ名</summary>
        private const string SEARCH_PREVIEW_PANE_XMLNODE_PREVIEWPANEITEMLIST = @"SearchPreviewPaneItemList";

        /// <summary>iWDTプレビューペインのXMLファイル該当パラメータ部タグ名</summary>
        private const string PREVIEW_PANE_XMLNODE_ITEM = @"Item";

        /// <summary>iWDTプレビューペインのXMLファイル該当パラメータ部(表示倍率)</summary>
        private const string PREVIEW_PANE_XMLATTRIBUTE_ZOOMTYPE = @"ZoomType";

        /// <summary>iWDTプレビューペインのXMLファイル該当パラメータ部(表示倍率タイプ)</summary>
        private const string PREVIEW_PANE_XMLATTRIBUTE_ZOOMSETTINGTYPE = @"ZoomSettingType";

        /// <summary>iWDTプレビューペインのXMLファイル該当パラメータ部(ウェイト時間)</summary>
        private const string PREVIEW_PANE_XMLATTRIBUTE_PREVIEWWAITTIME = @"PreviewWaitTime";

        /// <summary>iWDTプレビューペインのXMLファイル該当パラメータ部(ウェイト時間)</summary>
        private const string PREVIEW_PANE_XMLATTRIBUTE_PREVIEWHANDLERWAITTIME = @"PreviewHandlerWaitTime";

        /// <summary>iWDTプレビューペインのXMLファイル該当パラメータ部(掴み手/指差し手カーソル有無flag)</summary>
        private const string PREVIEW_PANE_XMLATTRIBUTE_ISGRABMODE = @"IsGrabMode";

        /// <summary>iWDTプレビューペインのXMLファイル該当パラメータ部(倍率値)</summary>
        private const string PREVIEW_PANE_XMLATTRIBUTE_THUMBNAILZOOMMAGNIFICATION = @"ThumbnailZoomMagnification";

        /// <summary>iWDTプレビューペインのXMLファイル該当パラメータ部(表示倍率)</summary>
        private const string PREVIEW_PANE_XMLATTRIBUTE_PREVIEWVIEWERTYPE = @"PreviewViewerType";

        /// <summary>プレビュー表示倍率に最大値</summary>
        private const int PREVIEW_PANE_ZOOM_MAXIMUM = 200;

        /// <summary>プレビュー表示倍率に最小値</summary>
        private const int PREVIEW_PANE_ZOOM_MINIMUM = 5;

        #endregion

        #region メソッド

        /// <summary>
        /// iWDTプレビューペインのXMLファイルから必要なデータを設定
        /// </summary>
        /// <param name="i_path">定義ファイルのパス</param>
        public void SetInitialNodeData(string i_path)
        {
            // Any failure in this block, including the FormatExceptions thrown below, is logged
            // and rethrown as CDtBrowserXmlLoadException. Callers see only that one exception
            // type, with the cause kept as the inner exception.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                XmlDocument settingFileDoc = new XmlDocument();
                // The XmlDocument is passed by ref, so LoadXmlFile may replace the instance. The
                // root is read from it only after the call returns.
                xmlFileAccess.LoadXmlFile(ref settingFileDoc, i_path);

                XmlNode rootNode = settingFileDoc.DocumentElement;
                // A file with no document element cannot hold the item lists, so it is rejected
                // before any field changes.
                if (rootNode == null)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                                            "PreviewPaneItemList data don't exist."));
                }

                // プレビュー
                XmlNodeList previewPaneItemListNodeList = rootNode.SelectNodes(PREVIEW_PANE_XMLNODE_PREVIEWPANEITEMLIST);
                // The main item list must appear exactly once as a direct child of the root. Zero
                // or two copies are both a format error, and the search list is then not read at
                // all.
                if (previewPaneItemListNodeList.Count.Equals(1))
                {
                    XmlNode previewPaneItemListNode = previewPaneItemListNodeList[0];
                    if (previewPaneItemListNode.ChildNodes == null)
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                            "ChildNodes of PreviewPaneItemList don't exist. "));
                    }
                    // Fills the main-window fields. Loading writes the fields directly rather than
                    // using the setters, so it triggers no saves and no zoom log lines.
                    itemNodeData(previewPaneItemListNode, DtPreviewWindow.MainWindow);
                }
                else
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                                            "PreviewPaneItemList count is not equal to 1."));
                }

                // 検索プレビュー
                XmlNodeList searchPreviewPaneItemListNodeList = rootNode.SelectNodes(SEARCH_PREVIEW_PANE_XMLNODE_PREVIEWPANEITEMLIST);
                // Unlike the main list, a missing or duplicated search list is not an error. Both
                // cases fall back to the search list in the shipped DefaultPreviewPane.xml.
                if (searchPreviewPaneItemListNodeList.Count.Equals(1))
                {
                    XmlNode searchPreviewPaneItemListNode = searchPreviewPaneItemListNodeList[0];
                    if (searchPreviewPaneItemListNode.ChildNodes == null)
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                            "ChildNodes of SearchPreviewPaneItemList don't exist. "));
                    }
                    itemNodeData(searchPreviewPaneItemListNode, DtPreviewWindow.SearchWindow);
                }
                else
                {
                    // The default file path is the neutral data folder followed by the file name.
                    // The default file must itself have a root with exactly one search item list,
                    // or loading fails.
                    string defaultSearchPreviewInformationFile = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH
                                                                 +
                                                                 "DefaultPreviewPane.xml";
                    XmlDocument defaultSearchPreviewPaneXmlDocument = new XmlDocument();
                    xmlFileAccess.LoadXmlFile(ref defaultSearchPreviewPaneXmlDocument,
                                              defaultSearchPreviewInformationFile);
                    XmlElement root = defaultSearchPreviewPaneXmlDocument.DocumentElement;
                    if (root == null)
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                                                "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                                                "PreviewPaneItemList data don't exist."));
                    }
                    // Only the search list is taken from the default file. The main values already
                    // loaded from the user's file are kept.
                    searchPreviewPaneItemListNodeList = root.SelectNodes(SEARCH_PREVIEW_PANE_XMLNODE_PREVIEWPANEITEMLIST);
                    if (searchPreviewPaneItemListNodeList.Count.Equals(1))
                    {
                        XmlNode searchPreviewPaneItemListNode = searchPreviewPaneItemListNodeList[0];
                        if (searchPreviewPaneItemListNode.ChildNodes == null)
                        {
                            throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                "ChildNodes of SearchPreviewPaneItemList don't exist. "));
                        }
                        // Any Item elements in the default search list that are not recognised are
                        // also added to m_otherElementList. On save they are written under the
                        // main list.
                        itemNodeData(searchPreviewPaneItemListNode, DtPreviewWindow.SearchWindow);

                        // Adds an empty search item list element to the user document loaded
                        // above. It is created through settingFileDoc because AppendChild accepts
                        // only nodes owned by the same document.
                        searchPreviewPaneItemListNode = settingFileDoc.CreateNode(XmlNodeType.Element, SEARCH_PREVIEW_PANE_XMLNODE_PREVIEWPANEITEMLIST, null);
                        rootNode.AppendChild(searchPreviewPaneItemListNode);
                    }
                    else
                    {
                        throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                                                "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                                                "PreviewPaneItemList count is not equal to 1."));
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged here before it is wrapped, and the function-end log
                // entry in finally still follows.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビューペインXMLファイルに対して、現在のXML、プロパティ情報を反映して出力する
        /// </summary>
        /// <param name="i_xmlFilePath">XMLファイルパス</param>
        public void SavePreviewPaneXmlDocument(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
                XmlDocument previewPaneXmlDocument = new XmlDocument();
                // A missing target file is not an error. The default file supplies the layout
                // instead, and the result is written to the target path, which creates the user's
                // file.
                if(System.IO.File.Exists(i_xmlFilePath))
                {
                    xmlFileAccess.LoadXmlFile(ref previewPaneXmlDocument, i_xmlFilePath);
                }
                else
                {
                    string defaultPreviewInformationFile = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH
                                                           + "DefaultPreviewPane.xml";
                    xmlFileAccess.LoadXmlFile(ref previewPaneXmlDocument, defaultPreviewInformationFile);
                }

                XmlElement root = previewPaneXmlDocument.DocumentElement;
                if (root == null)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                                                            "指定されたXMLファイルの内容が不正です。詳細：{0}",
                                                            "PreviewPaneItemList data don't exist."));
                }
                // Each list is rewritten only if it appears exactly once under the root. A missing
                // or duplicated list is left as it is and gets no values.
                XmlNodeList previewPaneItemListNodeList = root.SelectNodes(PREVIEW_PANE_XMLNODE_PREVIEWPANEITEMLIST);
                XmlNode mainItemListNode = null;
                if (previewPaneItemListNodeList.Count.Equals(1))
                {
                    mainItemListNode = previewPaneItemListNodeList[0];
                }

                // 検索プレビュー
                XmlNodeList searchItemListNodeList = root.SelectNodes(SEARCH_PREVIEW_PANE_XMLNODE_PREVIEWPANEITEMLIST);
                XmlNode searchItemListNode = null;
                if (searchItemListNodeList.Count.Equals(1))
                {
                    searchItemListNode = searchItemListNodeList[0];
                }

                // ※項目追加時は、ここに追加項目を付け足してください※
                if (mainItemListNode != null)
                {
                    // RemoveAll clears both the child Item elements and any attributes on the list
                    // element. The list is then rebuilt from the current properties, not from what
                    // was on disk.
                    mainItemListNode.RemoveAll();
                    // Each setting becomes its own Item element with one attribute, for example
                    // ZoomType="150" followed by ZoomSettingType="100". The ZoomType attribute
                    // holds the zoom percentage, and ZoomSettingType holds the zoom type.
                    appendXmlNode(previewPaneXmlDocument, mainItemListNode, PREVIEW_PANE_XMLATTRIBUTE_ZOOMTYPE,
                                  PreviewPaneZoom.ToString(CultureInfo.InvariantCulture));
                    appendXmlNode(previewPaneXmlDocument, mainItemListNode, PREVIEW_PANE_XMLATTRIBUTE_ZOOMSETTINGTYPE,
                                  PreviewPaneZoomType.ToString(CultureInfo.InvariantCulture));
                    // The wait times are written only under the main list. itemNodeData stores
                    // them without regard to window, so this single copy serves both windows on
                    // load.
                    appendXmlNode(previewPaneXmlDocument, mainItemListNode,
                                  PREVIEW_PANE_XMLATTRIBUTE_PREVIEWWAITTIME,
                                  PreviewPaneWaitTime.ToString(CultureInfo.InvariantCulture));
                    appendXmlNode(previewPaneXmlDocument, mainItemListNode,
                                  PREVIEW_PANE_XMLATTRIBUTE_PREVIEWHANDLERWAITTIME,
                                  PreviewHandlerWaitTime.ToString(CultureInfo.InvariantCulture));
                    appendXmlNode(previewPaneXmlDocument, mainItemListNode,
                                  PREVIEW_PANE_XMLATTRIBUTE_ISGRABMODE,
                                  PreviewPaneIsGrabMode.ToString(CultureInfo.InvariantCulture));
                    appendXmlNode(previewPaneXmlDocument, mainItemListNode,
                                  PREVIEW_PANE_XMLATTRIBUTE_THUMBNAILZOOMMAGNIFICATION,
                                  ThumbnailZoom.ToString(CultureInfo.InvariantCulture));
                    // The enum is written by name. itemNodeData reads it back with Enum.Parse, so
                    // renaming an enum member would break files that are already saved.
                    appendXmlNode(previewPaneXmlDocument, mainItemListNode,
                                  PREVIEW_PANE_XMLATTRIBUTE_PREVIEWVIEWERTYPE,
                                  PreviewViewerType.ToString());
                }

                // The search list gets five settings: zoom, zoom type, grab mode, thumbnail zoom
                // and viewer type. It gets no wait times.
                if (searchItemListNode != null)
                {
                    searchItemListNode.RemoveAll();
                    appendXmlNode(previewPaneXmlDocument, searchItemListNode, PREVIEW_PANE_XMLATTRIBUTE_ZOOMTYPE,
                                  SearchPreviewPaneZoom.ToString(CultureInfo.InvariantCulture));
                    appendXmlNode(previewPaneXmlDocument, searchItemListNode, PREVIEW_PANE_XMLATTRIBUTE_ZOOMSETTINGTYPE,
                                  SearchPreviewPaneZoomType.ToString(CultureInfo.InvariantCulture));
                    appendXmlNode(previewPaneXmlDocument, searchItemListNode,
                                  PREVIEW_PANE_XMLATTRIBUTE_ISGRABMODE,
                                  SearchPreviewPaneIsGrabMode.ToString(CultureInfo.InvariantCulture));
                    appendXmlNode(previewPaneXmlDocument, searchItemListNode,
                                  PREVIEW_PANE_XMLATTRIBUTE_THUMBNAILZOOMMAGNIFICATION,
                                  SearchThumbnailZoom.ToString(CultureInfo.InvariantCulture));
                    appendXmlNode(previewPaneXmlDocument, searchItemListNode,
                                  PREVIEW_PANE_XMLATTRIBUTE_PREVIEWVIEWERTYPE, SearchPreviewViewerType.ToString());
                }

                // 大本のTagでドキュメントに保存されていなかったタグを再度ドキュメントに保存
                if (mainItemListNode != null)
                {
                    // This runs whether or not the search list exists. ImportNode is needed
                    // because the elements belong to the document read at load time, and
                    // AppendChild rejects a node from another document.
                    foreach (XmlElement element in m_otherElementList)
                    {
                        // Imported deep copies are appended after the rebuilt Items. Elements
                        // collected from the search list during load therefore end up under the
                        // main list.
                        mainItemListNode.AppendChild(previewPaneXmlDocument.ImportNode(element, true));
                    }
                }

                // Unlike loading, this method has no catch, so load and save errors reach the
                // caller unwrapped after the function-end log entry.
                xmlFileAccess.SaveXmlFile(previewPaneXmlDocument, i_xmlFilePath, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// XMLファイルにパラメータノードを追加する
        /// </summary>
        /// <param name="i_previewPaneXmlDocument">プレビューペインのXmlDocument</param>
        /// <param name="i_appendNode">パラメータノードの親になるノード</param>
        /// <param name="i_attributeName">パラメータノードの属性名</param>
        /// <param name="i_value">ノードに持たせる値</param>
        private void appendXmlNode(XmlDocument i_previewPaneXmlDocument, XmlNode i_appendNode, string i_attributeName, string i_value)
        {
            // Builds one Item element with no namespace, holding a single attribute. Both are
            // created from i_previewPaneXmlDocument, so the parent passed in must belong to that
            // same document.
            XmlNode itemNode = i_previewPaneXmlDocument.CreateNode(XmlNodeType.Element, PREVIEW_PANE_XMLNODE_ITEM, null);
            XmlAttribute itemNodeZoomTypeAttribute = i_previewPaneXmlDocument.CreateAttribute(i_attributeName);
            itemNodeZoomTypeAttribute.Value = i_value;
            itemNode.Attributes.Append(itemNodeZoomTypeAttribute);
            i_appendNode.AppendChild(itemNode);
        }

        /// <summary>
        /// 内容を設定する
        /// </summary>
        /// <param name="i_itemListNode">ルート</param>
        /// <param name="i_previewWindow">プレビューウインドウ種別</param>
        private void itemNodeData(XmlNode i_itemListNode, DtPreviewWindow i_previewWindow)
        {
            foreach (XmlElement element in i_itemListNode.ChildNodes)
            {
                // Children named anything other than Item are skipped. They are neither stored nor
                // kept for saving, so the next save drops them.
                if (element.Name.Equals(PREVIEW_PANE_XMLNODE_ITEM))
                {
                    // All seven attribute lookups happen up front. The else-if chain below applies
                    // only the first one found in this fixed order: zoom, zoom type, wait time,
                    // handler wait time, grab mode, thumbnail zoom, viewer type. An Item holding
                    // both ZoomType and IsGrabMode sets only the zoom.
                    XmlNode zoomNode = element.Attributes.GetNamedItem(PREVIEW_PANE_XMLATTRIBUTE_ZOOMTYPE);
                    XmlNode zoomTypeNode = element.Attributes.GetNamedItem(PREVIEW_PANE_XMLATTRIBUTE_ZOOMSETTINGTYPE);
                    XmlNode previewWaitTimeNode = element.Attributes.GetNamedItem(PREVIEW_PANE_XMLATTRIBUTE_PREVIEWWAITTIME);
                    XmlNode previewHandlerWaitTimeNode = element.Attributes.GetNamedItem(PREVIEW_PANE_XMLATTRIBUTE_PREVIEWHANDLERWAITTIME);
                    XmlNode isGrabModeNode = element.Attributes.GetNamedItem(PREVIEW_PANE_XMLATTRIBUTE_ISGRABMODE);
                    XmlNode thumbnailZoomNode = element.Attributes.GetNamedItem(PREVIEW_PANE_XMLATTRIBUTE_THUMBNAILZOOMMAGNIFICATION);
                    XmlNode previewViewerTypeNode = element.Attributes.GetNamedItem(PREVIEW_PANE_XMLATTRIBUTE_PREVIEWVIEWERTYPE);

                    //表示倍率をセット  該当パラメータタグ属性が無ければ初期値
                    if (zoomNode != null)
                    {
                        // Parsed with the current culture. A value that is not a number throws
                        // here and fails the whole load. An out-of-range value is clamped in the
                        // same way as the property setter, for example 500 becomes 200.
                        int zoom = Convert.ToInt32(zoomNode.Value, CultureInfo.CurrentCulture);
                        if (zoom < PREVIEW_PANE_ZOOM_MINIMUM)
                        {
                            zoom = PREVIEW_PANE_ZOOM_MINIMUM;
                        }
                        else if (PREVIEW_PANE_ZOOM_MAXIMUM < zoom)
                        {
                            zoom = PREVIEW_PANE_ZOOM_MAXIMUM;
                        }

                        // Values in the shared fields go to the main or the search field depending
                        // on which list is being read. Any other window value parses the attribute
                        // but stores nothing.
                        if (i_previewWindow == DtPreviewWindow.MainWindow)
                        {
                            m_previewPaneZoom = zoom;
                        }
                        else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                        {
                            m_searchPreviewPaneZoom = zoom;
                        }
                    }
                    else if (zoomTypeNode != null)
                    {
                        if (i_previewWindow == DtPreviewWindow.MainWindow)
                        {
                            m_previewZoomType = Convert.ToInt32(zoomTypeNode.Value, CultureInfo.CurrentCulture);
                        }
                        else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                        {
                            m_searchPreviewZoomType = Convert.ToInt32(zoomTypeNode.Value, CultureInfo.CurrentCulture);
                        }
                    }
                    else if (previewWaitTimeNode != null)
                    {
                        // Stored with no window check: the search list's value, read after the
                        // main list's, would overwrite it. A negative value is logged and replaced
                        // by the 150 ms default.
                        m_previewPaneWaitTime = Convert.ToInt32(previewWaitTimeNode.Value, CultureInfo.CurrentCulture);
                        if (m_previewPaneWaitTime < 0)
                        {
                            CDtDefines.Logger.LogError("PreviewWaitTime is smaller than 0.");
                            m_previewPaneWaitTime = DEFAULT_PREVIEW_WAIT_TIME;
                        }
                    }
                    else if (previewHandlerWaitTimeNode != null)
                    {
                        // Shared in the same way as the pane wait time. A negative value is logged
                        // and reset to the 500 ms default.
                        m_previewHandlerWaitTime = Convert.ToInt32(previewHandlerWaitTimeNode.Value,
                                                                   CultureInfo.CurrentCulture);
                        if (m_previewHandlerWaitTime < 0)
                        {
                            CDtDefines.Logger.LogError("PreviewHandlerWaitTime is smaller than 0.");
                            m_previewHandlerWaitTime = DEFAULT_PREVIEW_HANDLER_WAIT_TIME;
                        }
                    }
                    else if (isGrabModeNode != null)
                    {
                        if (i_previewWindow == DtPreviewWindow.MainWindow)
                        {
                            // bool.Parse accepts only "True" or "False", in any case and with
                            // surrounding spaces. The save writes bool values in that form, so
                            // they load again unchanged.
                            m_isGrabMode = bool.Parse(isGrabModeNode.Value);
                        }
                        else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                        {
                            m_searchIsGrabMode = bool.Parse(isGrabModeNode.Value);
                        }
                    }
                    else if (thumbnailZoomNode != null)
                    {
                        // Clamped to 5 to 200 in the same way as the zoom, so the field default of
                        // 10 survives only while no thumbnail attribute is present.
                        int thumbnailZoom = Convert.ToInt32(thumbnailZoomNode.Value, CultureInfo.CurrentCulture);
                        if (thumbnailZoom < PREVIEW_PANE_ZOOM_MINIMUM)
                        {
                            thumbnailZoom = PREVIEW_PANE_ZOOM_MINIMUM;
                        }
                        else if (PREVIEW_PANE_ZOOM_MAXIMUM < thumbnailZoom)
                        {
                            thumbnailZoom = PREVIEW_PANE_ZOOM_MAXIMUM;
                        }

                        if (i_previewWindow == DtPreviewWindow.MainWindow)
                        {
                            m_thumbnailZoom = thumbnailZoom;
                        }
                        else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                        {
                            m_searchThumbnailZoom = thumbnailZoom;
                        }
                    }
                    else if (previewViewerTypeNode != null)
                    {
                        if (i_previewWindow == DtPreviewWindow.MainWindow)
                        {
                            // Enum.Parse is case-sensitive and throws on a name it does not know.
                            // Unlike the property setter, it would accept Unknown.
                            m_previewViewerType =
                                (DtPreviewViewerType)Enum.Parse(typeof(DtPreviewViewerType), previewViewerTypeNode.Value);
                        }
                        else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                        {
                            m_searchPreviewViewerType =
                                (DtPreviewViewerType)Enum.Parse(typeof(DtPreviewViewerType), previewViewerTypeNode.Value);
                        }
                    }
                    else
                    {
                        // An Item with none of the known attributes is kept as is so that the save
                        // can write it back under the main list. The list is never cleared here,
                        // so each further load adds to it.
                        m_otherElementList.Add(element);
                    }
                }
            }
        }

        #endregion

    }
}
