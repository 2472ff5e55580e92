/*
 * Holds a full PDF compression setup: save flags, the color mode of output page images, and one
 * CDtPdfCompressionSetting each for color, gray and mono. It also offers two shared presets,
 * FavorFileSize and FavorImageQuality. The presets are read once, in the static constructor, from
 * PdfCompressionSettings.xml in the common application-data folder. Every instance property has a
 * private setter, so an instance built with new keeps null settings and default flags, and values
 * come only through DeserializeXml. The versioned XML format mirrors CDtPdfCompressionSetting's,
 * with the three per-mode settings nested as elements.
 */
using System;
using System.Globalization;
using Selnevel.iW.Common.Library.Data;
using System.Xml;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// PDF圧縮設定クラス
    /// </summary>
    public class CDtPdfCompressionSettings : IDtXmlSerializable
    {
        #region 定数
        /// <summary>
        /// Written by SerializeXml and used as the upper bound when reading, so data with major
        /// version 1 or 2 loads.
        /// </summary>
        private const string VERSION = "2.0";

        /// <summary>
        /// Joined to the common app-data path by the static constructor.
        /// </summary>
        private const string PRESET_FILENAME = "PdfCompressionSettings.xml";

        /// <summary>
        /// Root element of the preset file, followed by the element names of its two presets.
        /// </summary>
        private const string XML_ELEMENTNAME_ROOT = "Presets";
        private const string XML_ELEMENTNAME_FAVORFILESIZE = "FavorFileSize";
        private const string XML_ELEMENTNAME_FAVORIMAGEQUALITY = "FavorImageQuality";

        /// <summary>
        /// Element names shared by SerializeXml and DeserializeXml. Existing XML only loads while
        /// these stay unchanged.
        /// </summary>
        private const string XML_ELEMENTNAME_VERSION = "Version";
        private const string XML_ELEMENTNAME_SAVEFLAG = "SaveFlag";
        private const string XML_ELEMENTNAME_COLORMODEFLAG = "ColorModeFlag";
        private const string XML_ELEMENTNAME_COLORCOMPRESSIONSETTING = "ColorCompressionSetting";
        private const string XML_ELEMENTNAME_GRAYCOMPRESSIONSETTING = "GrayCompressionSetting";
        private const string XML_ELEMENTNAME_MONOCOMPRESSIONSETTING = "MonoCompressionSetting";

        #endregion

        #region 静的メンバ変数
        /// <summary>
        /// ファイルサイズ重視設定
        /// </summary>
        private static CDtPdfCompressionSettings s_favorFileSize;

        /// <summary>
        /// 画質重視設定
        /// </summary>
        private static CDtPdfCompressionSettings s_favorImageQuality;
        #endregion 静的メンバ変数

        #region プロパティ
        /// <summary>
        /// ファイルサイズ重視設定を取得します
        /// </summary>
        public static CDtPdfCompressionSettings FavorFileSize
        {
            get
            {
                // Null if the preset file had no FavorFileSize element or it did not yield a
                // CDtPdfCompressionSettings.
                return s_favorFileSize;
            }
        }

        /// <summary>
        /// 画質重視設定を取得します
        /// </summary>
        public static CDtPdfCompressionSettings FavorImageQuality
        {
            get
            {
                // Null under the same conditions as FavorFileSize, for the FavorImageQuality
                // element.
                return s_favorImageQuality;
            }
        }

        /// <summary>
        /// PDFの保存属性を取得します
        /// </summary>
        public IwSaveFlags SaveSettings { get; private set; }

        /// <summary>
        /// 出力するページ画像のカラーモードを取得します
        /// </summary>
        public IwColorModeFlag ColorModeFlag { get; private set; }

        /// <summary>
        /// カラー圧縮設定を取得します
        /// </summary>
        public CDtPdfCompressionSetting ColorCompressionSetting { get; private set; }

        /// <summary>
        /// グレー圧縮設定を取得します
        /// </summary>
        public CDtPdfCompressionSetting GrayCompressionSetting { get; private set; }

        /// <summary>
        /// モノクロ圧縮設定を取得します
        /// </summary>
        public CDtPdfCompressionSetting MonoCompressionSetting { get; private set; }
        #endregion プロパティ

        #region コンストラクタ
        /// <summary>
        /// PDF圧縮設定クラスのインスタンスを初期化します
        /// </summary>
        public CDtPdfCompressionSettings()
        {

        }
        #endregion コンストラクタ

        #region 静的メソッド
        /// <summary>
        /// 静的メンバを初期化します
        /// </summary>
        static CDtPdfCompressionSettings()
        {
            // Runs once, before the first use of the type. The path is the DocumentModel folder of
            // the common app-data path, a backslash, then PRESET_FILENAME.
            string l_path = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetCommonAppDataPath("DocumentModel", LocaleType.Current), PRESET_FILENAME);
            XmlDocument l_document = new XmlDocument();
            // With no resolver, external resources the file refers to, such as a DTD or external
            // entities, are not fetched.
            l_document.XmlResolver = null;
            // Throws if the file is missing or is not well-formed XML. Because this is a static
            // constructor, the type then fails to initialize, and every later use of it throws
            // TypeInitializationException.
            l_document.Load(l_path);
            if (l_document != null)
            {
                // The name is an XPath relative to the document, so it matches only a root element
                // named Presets. If the root has another name, both presets stay null.
                XmlNode l_presetNode = l_document.SelectSingleNode(XML_ELEMENTNAME_ROOT);
                if (l_presetNode != null)
                {
                    object l_obj = CDtXmlSerializer.ToObject(l_presetNode, XML_ELEMENTNAME_FAVORFILESIZE);
                    if (l_obj != null)
                    {
                        // as yields null instead of throwing when the object has another type, so
                        // a wrong entry leaves the preset null.
                        s_favorFileSize = l_obj as CDtPdfCompressionSettings;
                    }

                    l_obj = CDtXmlSerializer.ToObject(l_presetNode, XML_ELEMENTNAME_FAVORIMAGEQUALITY);
                    if (l_obj != null)
                    {
                        s_favorImageQuality = l_obj as CDtPdfCompressionSettings;
                    }
                }
            }
        }
        #endregion 静的メソッド

        #region IDtXmlSerializableメンバ

        /// <summary>
        /// このオブジェクトの情報をXML文字列に変換します
        /// </summary>
        /// <returns>このオブジェクトのXML文字列</returns>
        public string SerializeXml()
        {
            // Version first, then save flags, color mode and the three per-mode settings, each
            // passed to CDtXmlSerializer.ToXml.
            string ret = string.Empty;
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_SAVEFLAG, this.SaveSettings);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_COLORMODEFLAG, this.ColorModeFlag);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_COLORCOMPRESSIONSETTING, this.ColorCompressionSetting);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_GRAYCOMPRESSIONSETTING, this.GrayCompressionSetting);
            ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_MONOCOMPRESSIONSETTING, this.MonoCompressionSetting);
            return ret;
        }

        /// <summary>
        /// XML要素から自身のメンバを初期化する
        /// </summary>
        /// <param name="i_element">XML要素</param>
        public void DeserializeXml(XmlNode i_element)
        {
            // With no Version element nothing is read, and the instance keeps its defaults.
            object l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);
            if (l_obj != null)
            {
                System.Version l_version = new System.Version((string)l_obj);
                System.Version l_versionSelf = new System.Version(VERSION);
                // Only the major part counts: "1.0" and "2.3" pass, while "3.0" is skipped
                // entirely.
                if (l_version.Major <= l_versionSelf.Major)
                {
                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_SAVEFLAG);
                    if (l_obj != null)
                    {
                        // Unboxing to the enum needs a boxed IwSaveFlags or a boxed value of its
                        // underlying type; anything else throws InvalidCastException.
                        this.SaveSettings = (IwSaveFlags)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_COLORMODEFLAG);
                    if (l_obj != null)
                    {
                        this.ColorModeFlag = (IwColorModeFlag)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_COLORCOMPRESSIONSETTING);
                    if (l_obj != null)
                    {
                        // This is a direct cast, unlike the as in the static constructor, so an
                        // object of another type throws InvalidCastException here.
                        this.ColorCompressionSetting = (CDtPdfCompressionSetting)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_GRAYCOMPRESSIONSETTING);
                    if (l_obj != null)
                    {
                        this.GrayCompressionSetting = (CDtPdfCompressionSetting)l_obj;
                    }

                    l_obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_MONOCOMPRESSIONSETTING);
                    if (l_obj != null)
                    {
                        this.MonoCompressionSetting = (CDtPdfCompressionSetting)l_obj;
                    }
                }
            }
        }
        #endregion IDtXmlSerializableメンバ

        #region Objectメソッド

        /// <summary>
        /// 固有の書式設定を実行します
        /// </summary>
        /// <returns>固有の書式設定</returns>
        public override string ToString()
        {
            // Nested settings print through their own ToString, and a null one prints as nothing
            // after its label.
            return string.Format(CultureInfo.CurrentCulture, "SaveSettings: {0} ColorModeFlag: {1} ColorCompressionSetting: {2} GrayCompressionSetting: {3} MonoCompressionSetting: {4}",
                SaveSettings, ColorModeFlag, ColorCompressionSetting, GrayCompressionSetting, MonoCompressionSetting);
        }
        #endregion Objectメソッド
    }
}
