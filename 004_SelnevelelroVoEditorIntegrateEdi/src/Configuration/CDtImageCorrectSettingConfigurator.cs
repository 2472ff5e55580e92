/*
 * Keeps the image-correction options in an XML file under the user's local application data, and
 * builds correction parameters from them. Loading a missing file writes the defaults and saves
 * them at once. The getters read element text or attributes under the ImageCorrectSetting root
 * through the shared configurator utility, with a fallback value. The setters change only the
 * in-memory document until SaveSetting writes it. CreateDefaultImageCorrectParameter merges these
 * flags with OCR languages taken from a shared area-function list, which is read only when it is
 * first needed. ReloadSetting replaces the document and drops any unsaved changes.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
    using Selnevel.elroVo.DocumentModel.ImageModel;

    /// <summary>
    /// 画像補正設定用のコンフィグレータです。
    /// </summary>
    internal class CDtImageCorrectSettingConfigurator
    {
        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtImageCorrectSettingConfigurator.";

        /// <summary>Deskew設定のデフォルト値</summary>
        private const bool DEFAULT_DESKEW = true;

        /// <summary>AutoRotate設定のデフォルト値</summary>
        private const bool DEFAULT_AUTO_ROTATE = true;

        /// <summary>Depskle設定のデフォルト値</summary>
        private const bool DEFAULT_DEPSKLE = false;

        /// <summary>BlackBorder設定のデフォルト値</summary>
        private const bool DEFAULT_BLACK_BORDEF = false;

        /// <summary>Depskle.Range設定のデフォルト値</summary>
        private const int DEFAULT_DEPSKLE_RANGE = 8;

        /// <summary>Depskle.Size設定のデフォルト値</summary>
        private const int DEFAULT_DEPSKLE_SIZE = 4;

        /// <summary>
        /// ImageCompressionFormat設定のデフォルト値をTIFFに指定する
        /// </summary>
        private const DtImageCompressionFormat DEFAULT_IMAGE_COMPRESSION_FORMAT = DtImageCompressionFormat.Lossless;

        /// <summary>画像補正設定の保存先を表します。</summary>
        private static readonly string IMAGE_CORRECT_SETTING_PATH = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Current), "ImageCorrectSetting.xml");

        /// <summary>領域別機能のリストの保存先を表します。</summary>
        private static readonly string AREA_FUNCTION_LIST_PATH = Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("Common"), "AreaFunctionList.xml");

        /// <summary>画像補正設定のルート要素に定義する文字列</summary>
        private const string IMAGECORRECT_ROOT = "ImageCorrectSetting";

        /// <summary>設定ファイルのバージョン</summary>
        private const string SETTING_VERSION = "1.0.0";   // バージョンアップ時は適時書き換え

        /// <summary>消し込み最小値</summary>
        private const int MINIMUM_DEPSKLE_RANGE = 1;

        /// <summary>消し込み最大値</summary>
        private const int MAXIMUM_DEPSKLE_RANGE = 20;

        /// <summary>消し込み最小値</summary>
        private const int MINIMUM_DEPSKLE_SIZE = 1;

        /// <summary>消し込み最大値</summary>
        private const int MAXIMUM_DEPSKLE_SIZE = 20;

        /// <summary>画像補正設定ファイル</summary>
        private XmlDocument _imageCorrectSettingDocument;

        /// <summary>領域別機能のリスト</summary>
        private XmlDocument _areaFunctionListDocument;

        #region プロパティ

        /// <summary>
        /// 画像補正設定ファイルのXMLドキュメントを取得します。
        /// </summary>
        private XmlDocument ImageCorrectSettingDocument
        {
            get
            {
                // Guards against a null document. The constructor has already loaded one, so the
                // load here only runs if the field was never set.
                if (this._imageCorrectSettingDocument == null)
                {
                    this.loadImageCorrectSetting();
                }

                return this._imageCorrectSettingDocument;
            }
        }

        /// <summary>
        /// 領域別機能のリストのXMLドキュメントを取得します。
        /// </summary>
        private XmlDocument AreaFunctionListDocument
        {
            get
            {
                // The area-function list is not read by the constructor; the first OCR-language
                // lookup triggers this load.
                if (this._areaFunctionListDocument == null)
                {
                    this.loadAreaFunctionList();
                }

                return this._areaFunctionListDocument;
            }
        }

        /// <summary>
        /// 傾き補正を行うかを取得または設定します。
        /// </summary>
        public bool Deskew
        {
            get
            {
                // DEFAULT_DESKEW is the fallback handed to the helper; the same value is written
                // when the file is first created.
                return this.getImageCorrectValue<bool>("Deskew", DEFAULT_DESKEW);
            }

            set
            {
                this.setImageCorrectValue<bool>("Deskew", value);
            }
        }

        /// <summary>
        /// 原稿向き補正を行うかを取得または設定します。
        /// </summary>
        public bool AutoRotate
        {
            get
            {
                return this.getImageCorrectValue<bool>("AutoRotate", DEFAULT_AUTO_ROTATE);
            }

            set
            {
                this.setImageCorrectValue<bool>("AutoRotate", value);
            }
        }

        /// <summary>
        /// 孤立点の除去を行うかを取得または設定します。
        /// </summary>
        public bool Depskle
        {
            get
            {
                return this.getImageCorrectValue<bool>("Depskle", DEFAULT_DEPSKLE);
            }

            set
            {
                this.setImageCorrectValue<bool>("Depskle", value);
            }
        }

        /// <summary>
        /// Depskleの範囲の下限値を取得します。
        /// </summary>
        public static int DepskleRangeMinimum
        {
            // The bounds are static so that callers can check input against them without creating
            // an instance or reading the file.
            get { return MINIMUM_DEPSKLE_RANGE; }
        }

        /// <summary>
        /// Depskleの範囲の上限値を取得します。
        /// </summary>
        public static int DepskleRangeMaximum
        {
            get { return MAXIMUM_DEPSKLE_RANGE; }
        }

        /// <summary>
        /// Depskle時の除去対象範囲を取得または設定します。
        /// </summary>
        public int DepskleRange
        {
            get
            {
                // The range is an attribute on the same Depskle element whose text holds the
                // on/off flag, so the Depskle, DepskleRange and DepskleSize accessors all address
                // one element.
                return this.getImageCorrectAttributeValue<int>("Depskle", "Range", DEFAULT_DEPSKLE_RANGE);
            }

            set
            {
                // The value is written as given; checking against DepskleRangeMinimum and
                // DepskleRangeMaximum is left to the caller.
                this.setImageCorrectAttributeValue<int>("Depskle", "Range", value);
            }
        }

        /// <summary>
        /// Depskle時の除去サイズの下限値を取得します。
        /// </summary>
        public static int DepskleSizeMinimum
        {
            get { return MINIMUM_DEPSKLE_SIZE; }
        }

        /// <summary>
        /// Depskle時の除去サイズの上限値を取得します。
        /// </summary>
        public static int DepskleSizeMaximum
        {
            get { return MAXIMUM_DEPSKLE_SIZE; }
        }

        /// <summary>
        /// Depskle時の除去サイズを取得または設定します。
        /// </summary>
        public int DepskleSize
        {
            get
            {
                return this.getImageCorrectAttributeValue<int>("Depskle", "Size", DEFAULT_DEPSKLE_SIZE);
            }

            set
            {
                // As with the range, the value is not held to DepskleSizeMinimum and
                // DepskleSizeMaximum here.
                this.setImageCorrectAttributeValue<int>("Depskle", "Size", value);
            }
        }

        /// <summary>
        /// 枠削除を行うかを取得または設定します。
        /// </summary>
        public bool BlackBorder
        {
            get
            {
                return this.getImageCorrectValue<bool>("BlackBorder", DEFAULT_BLACK_BORDEF);
            }

            set
            {
                this.setImageCorrectValue<bool>("BlackBorder", value);
            }
        }

        /// <summary>
        /// 画像圧縮形式を取得または設定します。
        /// </summary>
        public DtImageCompressionFormat ImageCompressionFormat
        {
            get
            {
                return this.getImageCorrectValue<DtImageCompressionFormat>("ImageCompressionFormat", DEFAULT_IMAGE_COMPRESSION_FORMAT);
            }

            set
            {
                // setImageCorrectValue stores the enum through ToString, so the file holds the
                // member name rather than its number.
                this.setImageCorrectValue<DtImageCompressionFormat>("ImageCompressionFormat", value);
            }
        }

        #endregion

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public CDtImageCorrectSettingConfigurator()
        {
            // The settings are loaded eagerly, so merely constructing the class creates and saves
            // the defaults file if it is missing.
            this.loadImageCorrectSetting();
        }

        /// <summary>
        /// 保持しているメンバの一覧を出力します。
        /// </summary>
        /// <returns>保持しているメンバの一覧。</returns>
        public override string ToString()
        {
            // Each listed property goes through the XML document, so formatting reflects the
            // current in-memory values, including unsaved ones.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture, new object[]
            {
                "Base", base.ToString(),
                "ImageCorrectSettingDocument", "_imageCorrectSettingDocument",
                "AreaFunctionListDocument", "_areaFunctionListDocument",
                "Deskew", this.Deskew,
                "AutoRotate", this.AutoRotate,
                "Depskle", this.Depskle,
                "DepskleRange", this.DepskleRange,
                "DepskleSize", this.DepskleSize,
                "BlackBorder", this.BlackBorder,
                "ImageCompressionFormat", this.ImageCompressionFormat
            });
        }

        /// <summary>
        /// 初期設定の画像補正設定パラメータを作成します。
        /// </summary>
        /// <param name="i_correctProcess">処理対象の機能</param>
        /// <returns>初期設定の画像補正設定パラメータ。</returns>
        public CDtImageCorrectParameter CreateDefaultImageCorrectParameter(DtCorrectProcess i_correctProcess)
        {
            CDtImageCorrectParameter option = new CDtImageCorrectParameter();
            // A single process turns on only its own flag and ignores the user's settings. For
            // example, Depskle sets only IsExecuteEraseDust, and the other flags stay as the new
            // parameter object has them. All, or any other value, copies all four user flags.
            switch (i_correctProcess)
            {
                case DtCorrectProcess.AutoRotate:
                    option.IsExecuteOrientationCorrection = true;
                    break;
                case DtCorrectProcess.BlackBorder:
                    option.IsExecuteRemoveFrame = true;
                    break;
                case DtCorrectProcess.Depskle:
                    option.IsExecuteEraseDust = true;
                    break;
                case DtCorrectProcess.Deskew:
                    option.IsExecuteSkewCorrection = true;
                    break;
                case DtCorrectProcess.All:
                default:
                    option.IsExecuteOrientationCorrection = this.AutoRotate;
                    option.IsExecuteRemoveFrame = this.BlackBorder;
                    option.IsExecuteEraseDust = this.Depskle;
                    option.IsExecuteSkewCorrection = this.Deskew;
                    break;
            }

            // Range and size are copied whenever dust erasing ends up enabled. With
            // DtCorrectProcess.Depskle this happens even when the user's own Depskle flag is
            // false.
            if (option.IsExecuteEraseDust)
            {
                // 孤立点除去を行う場合は、孤立点の除去の設定値を設定する
                option.EraseDustRange = this.DepskleRange;
                option.EraseDustSize = this.DepskleSize;
            }

            // OCR languages are attached for every process value; the list is empty when the
            // area-function file is absent.
            IList<DtOCRLanguage> ocrLanguageList = this.getOCRLanguage();
            option.SetOCRLanguageList(ocrLanguageList);

            return option;
        }

        /// <summary>
        /// 設定情報を保存します。
        /// </summary>
        public void SaveSetting()
        {
            // Writes whatever is in memory, including changes made through the setters since the
            // last load.
            CIwFile.Save(this._imageCorrectSettingDocument, IMAGE_CORRECT_SETTING_PATH);
        }

        /// <summary>
        /// 設定情報を再読込します。
        /// </summary>
        public void ReloadSetting()
        {
            // Discards unsaved setter changes. If the file has been deleted meanwhile, the
            // defaults are written and saved again.
            this.loadImageCorrectSetting();
        }

        /// <summary>
        /// 何らかの画像補正が行われる場合に<c>true</c>を返します。
        /// </summary>
        /// <returns>
        /// その画像補正がなんであろうと1つでも行われる場合に<c>true</c>。それ以外は<c>false</c>
        /// </returns>
        public bool ExistExecutableCorrect()
        {
            // The result is true if any of the four flags is on; ImageCompressionFormat and the
            // Depskle range and size do not count. Using |= evaluates every getter.
            bool ret = false;
            ret |= this.AutoRotate;
            ret |= this.BlackBorder;
            ret |= this.Depskle;
            ret |= this.Deskew;

            return ret;
        }

        /// <summary>
        /// 画像補正設定ファイルを読み込みます。
        /// </summary>
        private void loadImageCorrectSetting()
        {
            // The field is assigned before anything else, so the setters used below see a non-null
            // document and do not re-enter this method through the lazy property.
            this._imageCorrectSettingDocument = new XmlDocument();

            if (File.Exists(IMAGE_CORRECT_SETTING_PATH))
            {
                // An existing file is used as is; elements missing from it fall back to the
                // defaults passed by the getters.
                CIwFile.Load(ref this._imageCorrectSettingDocument, IMAGE_CORRECT_SETTING_PATH);

                return;
            }

            // 初期情報設定
            CDtSettingConfiguratorUtility.CreateBaseXmlDocument(this._imageCorrectSettingDocument, IMAGECORRECT_ROOT, SETTING_VERSION);
            // The base document, with its root, has to exist first, because each setter builds its
            // XPath from the root and creates any missing element beneath it.
            this.Deskew = DEFAULT_DESKEW;
            this.AutoRotate = DEFAULT_AUTO_ROTATE;
            this.Depskle = DEFAULT_DEPSKLE;
            this.DepskleRange = DEFAULT_DEPSKLE_RANGE;
            this.DepskleSize = DEFAULT_DEPSKLE_SIZE;
            this.BlackBorder = DEFAULT_BLACK_BORDEF;
            this.ImageCompressionFormat = DEFAULT_IMAGE_COMPRESSION_FORMAT;
            // Saving right away means the next start takes the File.Exists branch instead of
            // rebuilding the defaults.
            this.SaveSetting();
        }

        /// <summary>
        /// 領域別機能のリストファイルを読み込みます。
        /// </summary>
        private void loadAreaFunctionList()
        {
            // If the file is absent the document stays empty, so SelectNodes finds nothing and no
            // languages are returned.
            this._areaFunctionListDocument = new XmlDocument();

            if (File.Exists(AREA_FUNCTION_LIST_PATH))
            {
                CIwFile.Load(ref this._areaFunctionListDocument, AREA_FUNCTION_LIST_PATH);
            }
        }

        /// <summary>
        /// 画像補正設定の指定XPathの値を返します。
        /// </summary>
        /// <param name="i_relativeXpath">相対XPath。(ImageCorrectSettingがルート。)</param>
        /// <typeparam name="T">要素の値となる型。</typeparam>
        /// <returns>取得に成功した場合は、指定XPathの値。失敗した場合は、型デフォルトの値。</returns>
        private T getImageCorrectValue<T>(string i_relativeXpath)
        {
            // The fallback is default(T): false for the bool flags and 0 for int values.
            return this.getImageCorrectValue<T>(i_relativeXpath, default(T));
        }

        /// <summary>
        /// 画像補正設定の指定XPathの値を返します。
        /// </summary>
        /// <param name="i_relativeXpath">相対XPath。(ImageCorrectSettingがルート。)</param>
        /// <param name="i_defaultValue">取得に失敗した場合は、デフォルト値となる値。</param>
        /// <typeparam name="T">要素の値となる型。</typeparam>
        /// <returns>取得に成功した場合は、指定XPathの値。失敗した場合は、引数で与えられた値。</returns>
        private T getImageCorrectValue<T>(string i_relativeXpath, T i_defaultValue)
        {
            // Example: "Deskew" becomes "ImageCorrectSetting/Deskew". This is evaluated from the
            // document node, so it matches only when the root element has that name.
            string xpath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", IMAGECORRECT_ROOT, i_relativeXpath);

            return CDtSettingConfiguratorUtility.GetElementValue<T>(this.ImageCorrectSettingDocument, xpath, i_defaultValue);
        }

        /// <summary>
        /// 画像補正設定の指定XPathの値を返します。
        /// </summary>
        /// <param name="i_relativeXpath">相対XPath。(ImageCorrectSettingがルート。)</param>
        /// <param name="i_attributeName">属性名。</param>
        /// <typeparam name="T">要素の値となる型。</typeparam>
        /// <returns>取得に成功した場合は、指定属性の値。失敗した場合は、型デフォルトの値。</returns>
        private T getImageCorrectAttributeValue<T>(string i_relativeXpath, string i_attributeName)
        {
            return this.getImageCorrectAttributeValue<T>(i_relativeXpath, i_attributeName, default(T));
        }

        /// <summary>
        /// 画像補正設定の指定XPathの値を返します。
        /// </summary>
        /// <param name="i_relativeXpath">相対XPath。(ImageCorrectSettingがルート。)</param>
        /// <param name="i_attributeName">属性名。</param>
        /// <param name="i_defaultValue">取得に失敗した場合は、デフォルト値となる値。</param>
        /// <typeparam name="T">要素の値となる型。</typeparam>
        /// <returns>取得に成功した場合は、指定属性の値。失敗した場合は、引数で与えられた値。</returns>
        private T getImageCorrectAttributeValue<T>(string i_relativeXpath, string i_attributeName, T i_defaultValue)
        {
            // The attribute name is not part of the XPath; the helper receives it separately, for
            // example "ImageCorrectSetting/Depskle" with "Range".
            string xpath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", IMAGECORRECT_ROOT, i_relativeXpath);

            return CDtSettingConfiguratorUtility.GetAttributeValue<T>(this.ImageCorrectSettingDocument, xpath, i_attributeName, i_defaultValue);
        }

        /// <summary>
        /// OCRの言語を取得します。
        /// </summary>
        /// <returns>OCR言語のリスト</returns>
        private IList<DtOCRLanguage> getOCRLanguage()
        {
            List<DtOCRLanguage> ret = new List<DtOCRLanguage>();

            // The path is evaluated from the document node, so the list file's root element must
            // be named Area.
            XmlNodeList list = this.AreaFunctionListDocument.SelectNodes("Area/OCR/ImageCorrect/Value");

            if (list != null)
            {
                foreach (XmlNode node in list)
                {
                    // The initial value is overwritten by TryParse. Entries that fail to parse are
                    // skipped, and duplicates are kept in file order.
                    DtOCRLanguage language = DtOCRLanguage.Japanese;
                    if (Enum.TryParse<DtOCRLanguage>(node.InnerText, out language))
                    {
                        ret.Add(language);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 画像補正設定の要素へ設定を行います。
        /// </summary>
        /// <param name="i_relativeXpath">相対XPath。(ImageCorrectSettingがルート。)</param>
        /// <param name="i_setValue">設定値。</param>
        /// <typeparam name="T">要素の値となる型。</typeparam>
        /// <remarks>起こりうるXML操作の例外はそのままスローします。</remarks>
        private void setImageCorrectValue<T>(string i_relativeXpath, T i_setValue)
        {
            string xpath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", IMAGECORRECT_ROOT, i_relativeXpath);
            // Only the first matching node is updated; if none exists, the helper creates the
            // element from the path relative to the root.
            XmlNode node = this.ImageCorrectSettingDocument.SelectSingleNode(xpath);
            if (node == null)
            {
                // 要素が無い場合は新規作成する。
                node = CDtSettingConfiguratorUtility.CreateElement(this.ImageCorrectSettingDocument, i_relativeXpath);
            }

            string newVal = string.Empty;
            // A null value is stored as empty text; a bool is stored as "True" or "False".
            if (i_setValue != null)
            {
                newVal = i_setValue.ToString();
            }

            // Setting InnerText replaces the element's child nodes but keeps its attributes, so
            // writing the Depskle flag leaves Range and Size in place.
            node.InnerText = newVal;
        }

        /// <summary>
        /// 画像補正設定の属性へ設定を行います。
        /// </summary>
        /// <param name="i_relativeXpath">相対XPath。(ImageCorrectSettingがルート。)</param>
        /// <param name="i_attributeName">属性名。</param>
        /// <param name="i_setValue">設定値。</param>
        /// <typeparam name="T">設定される値の型。</typeparam>
        /// <remarks>起こりうるXML操作の例外はそのままスローします。</remarks>
        private void setImageCorrectAttributeValue<T>(string i_relativeXpath, string i_attributeName, T i_setValue)
        {
            // 指定要素の属性を取得する
            XmlAttribute attr = null;
            // The [@name] predicate matches only an element that already carries the attribute,
            // for example "ImageCorrectSetting/Depskle[@Range]".
            string xpathWithAttribute = string.Format(CultureInfo.InvariantCulture, "{0}/{1}[@{2}]", IMAGECORRECT_ROOT, i_relativeXpath, i_attributeName);
            XmlNode node = this.ImageCorrectSettingDocument.SelectSingleNode(xpathWithAttribute);
            if (node != null)
            {
                // 属性付きのノードが見つかった場合は、属性ノードを取得する
                attr = node.Attributes[i_attributeName];
            }
            else
            {
                // 属性付きのノードが見つからない場合は、要素および属性を新規作成する
                string xpathWithoutAttribute = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", IMAGECORRECT_ROOT, i_relativeXpath);
                // This branch covers both a missing element and an element that exists without the
                // attribute. The helper receives the path without the predicate.
                attr = CDtSettingConfiguratorUtility.CreateAttribute(this.ImageCorrectSettingDocument, xpathWithoutAttribute, i_attributeName);
            }

            // 設定値をを設定する
            string newVal = string.Empty;
            if (i_setValue != null)
            {
                newVal = i_setValue.ToString();
            }

            // The value's ToString output is stored as the attribute text; for the int range and
            // size this is the plain number, such as "8".
            attr.Value = newVal;
        }
    }
}
