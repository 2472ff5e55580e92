/*
 * Keeps scan settings (TWAIN driver name, image order, rotation and import compression) in an XML
 * file under the local app-data folder, and exposes them as properties. The constructor loads the
 * file. If the file is absent, it builds a root with a Version child, writes default values and
 * saves the file at once. Each property maps to an element under the ScanSetting root, named by a
 * relative XPath. Reads go through the shared utility with a per-property default. Writes store
 * the value's ToString text. Changes made through the setters stay in memory until SaveSetting
 * writes them.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Configuration
{
    /// <summary>
    /// 環境設定の取得、保存を行います。
    /// </summary>
    internal class CDtScanSettingConfigurator
    {
        #region 非公開メンバフィールド

        private const string LOG_CLASS_NAME = "CDtScanSettingConfigurator.";

        #endregion
        #region 非公開クラスフィールド

        /// <summary>
        /// スキャン設定ルート要素名
        /// </summary>
        private const string SCAN_ROOT = "ScanSetting";

        /// <summary>
        /// 設定構造バージョン
        /// </summary>
        private const string SETTING_VERSION = "1.0.0";

        /// <summary>
        /// 画像取得順序の標準値。
        /// </summary>
        private const DtScanImageOrder DEFAULT_IMAGE_ORDER = DtScanImageOrder.FromFirst;

        /// <summary>
        /// 画像回転の標準値。
        /// </summary>
        private const DtScanImageRotate DEFAULT_IMAGE_ROTATE = DtScanImageRotate.NoRotate;

        /// <summary>
        /// インポート画像圧縮方法の標準値。
        /// </summary>
        private const DtImportImageCompression DEFAULT_IMPORT_IMAGE_COMPRESSION = DtImportImageCompression.Lossless;

        #endregion
        #region 非公開メンバフィールド

        /// <summary>
        /// スキャン設定ファイルパス
        /// </summary>
        private static readonly string SCAN_SETTING_PATH = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral), "ScanSetting.xml");

        /// <summary>
        /// スキャン設定のXMLドキュメント
        /// </summary>
        private XmlDocument _scanSettingDocument;
        #endregion
        #region 非公開プロパティ
        /// <summary>
        /// スキャン設定のXMLドキュメント
        /// </summary>
        private XmlDocument ScanSettingDocument
        {
            // Loads lazily when the field is null; after construction the field is normally
            // already set.
            get { if (null == _scanSettingDocument) { loadScanSetting(); } return _scanSettingDocument; }
        }
        #endregion
        #region 公開プロパティ

        /// <summary>
        /// TWAINドライバ名を取得・設定します。
        /// </summary>
        public string TwainDriverName
        {
            // No default is passed, so a missing element yields null, and a stored empty text
            // yields an empty string.
            get { return getScanValue<string>("TwainDriverName"); }
            set { setScanValue("TwainDriverName", value); }
        }

        /// <summary>
        /// 画像取得順序を取得・設定します。
        /// </summary>
        public DtScanImageOrder ImageOrder
        {
            // A missing element yields FromFirst. Text that is not a member name makes Enum.Parse
            // throw.
            get { return getScanValue("ImageOrder", DEFAULT_IMAGE_ORDER); }
            set { setScanValue("ImageOrder", value); }
        }

        /// <summary>
        /// 画像回転を取得・設定します。
        /// </summary>
        public DtScanImageRotate ImageRotate
        {
            // A missing element yields NoRotate; unparseable text throws, as with ImageOrder.
            get { return getScanValue("ImageRotate", DEFAULT_IMAGE_ROTATE); }
            set { setScanValue("ImageRotate", value); }
        }

        /// <summary>
        /// インポート画像圧縮方法を取得・設定します。
        /// </summary>
        public DtImportImageCompression ImportImageCompression
        {
            // A missing element yields Lossless.
            get { return getScanValue("ImportImageCompression", DEFAULT_IMPORT_IMAGE_COMPRESSION); }
            set { setScanValue("ImportImageCompression", value); }
        }
        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtScanSettingConfigurator()
        {
            loadScanSetting();
        }

        #endregion


        /// <summary>
        /// インスタンス文字列情報を取得します。
        /// </summary>
        /// <returns>インスタンス情報を含んだ文字列。</returns>
        public override string ToString()
        {
            // Reading the four properties here goes through the XML document, so the text reflects
            // the in-memory values rather than the saved file.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "ScanSettingDocument", "_scanSettingDocument",
                "TwainDriverName", TwainDriverName,
                "ImageOrder", ImageOrder,
                "ImageRotate", ImageRotate,
                "ImportImageCompression", ImportImageCompression);
        }

        /// <summary>
        /// 設定値を保存する。
        /// </summary>
        public void SaveSetting()
        {
            //保存
            CIwFile.Save(_scanSettingDocument, SCAN_SETTING_PATH);
        }

        /// <summary>
        /// 設定した値が存在するか確認する様にする
        /// </summary>
        /// <returns>設定が存在する場合はtrue。</returns>
        public bool IsSetting()
        {
            bool isState = false;

            // True only when the driver name element has non-empty text. A freshly created file
            // stores the null name as empty text, so it yields false.
            isState = !string.IsNullOrEmpty(TwainDriverName);

            return isState;
        }

        #region 非公開関数

        /// <summary>
        /// スキャン設定XMLの読み込みを行います。
        /// </summary>
        private void loadScanSetting()
        {
            // The field is assigned before any setter runs, so the lazy ScanSettingDocument getter
            // sees a non-null document and does not re-enter this method.
            _scanSettingDocument = new XmlDocument();

            // An existing file is loaded as is; no version check or default filling is done for
            // missing elements.
            if (File.Exists(SCAN_SETTING_PATH))
            {
                CIwFile.Load(ref _scanSettingDocument, SCAN_SETTING_PATH);
            }
            else
            {
                //スキーマの基本構造を組み立てる。
                CDtSettingConfiguratorUtility.CreateBaseXmlDocument(_scanSettingDocument, SCAN_ROOT, SETTING_VERSION);

                // No child elements exist yet, so each setter creates its own element under the
                // root. For example, the null name becomes an empty TwainDriver element.
                TwainDriverName = null;
                ImageOrder = DtScanImageOrder.FromFirst;
                ImageRotate = DtScanImageRotate.NoRotate;
                ImportImageCompression = DtImportImageCompression.Lossless;

                //設定を保存する。
                this.SaveSetting();
            }
        }

        /// <summary>
        /// XML中のスキャン設定の1つの値を取得します。
        /// </summary>
        /// <typeparam name="T">要素の値の型。</typeparam>
        /// <param name="i_relativeXpath">スキャン設定のXPath。</param>
        /// <returns>スキャン設定の値。</returns>
        private T getScanValue<T>(string i_relativeXpath)
        {
            // For string, default(T) is null, so absence is reported as null.
            return getScanValue(i_relativeXpath, default(T));
        }

        /// <summary>
        /// XML中のスキャン設定の1つの値を取得します。
        /// </summary>
        /// <typeparam name="T">要素の値の型。</typeparam>
        /// <param name="i_relativeXpath">スキャン設定のXPath。</param>
        /// <param name="i_defaultValue">デフォルト値。</param>
        /// <returns>スキャン設定の値。</returns>
        private T getScanValue<T>(string i_relativeXpath, T i_defaultValue)
        {
            // Example: "ImageOrder" becomes "ScanSetting/ImageOrder", which SelectSingleNode
            // resolves from the document node through the root element.
            string xpath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", SCAN_ROOT, i_relativeXpath);

            // The lazy property is used, so a call before loading still triggers a load.
            return CDtSettingConfiguratorUtility.GetElementValue(ScanSettingDocument, xpath, i_defaultValue);
        }

        /// <summary>
        /// スキャン設定のXML中のスキャン設定の1つの値を設定します。
        /// </summary>
        /// <typeparam name="T">要素の値の型。</typeparam>
        /// <param name="i_relativeXpath">スキャン設定のXPath。</param>
        /// <param name="i_setValue">設定値。</param>
        private void setScanValue<T>(string i_relativeXpath, T i_setValue)
        {
            string xpath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", SCAN_ROOT, i_relativeXpath);

            //要素の取得。
            XmlNode xmlNode = ScanSettingDocument.SelectSingleNode(xpath);

            // Only a missing element is created; an existing one is reused and overwritten.
            if (null == xmlNode)
            {
                // The relative path without the root is passed, because CreateElement starts from
                // the document element itself.
                xmlNode = CDtSettingConfiguratorUtility.CreateElement(ScanSettingDocument, i_relativeXpath);
            }

            //文字列に変換。
            string innerText = string.Empty;
            // A null value is stored as empty text. Enums are stored by member name, which
            // Enum.Parse in the getter reads back.
            if (null != i_setValue) { innerText = i_setValue.ToString(); }

            //要素に値を設定。
            xmlNode.InnerText = innerText;
        }
        #endregion


    }

}
