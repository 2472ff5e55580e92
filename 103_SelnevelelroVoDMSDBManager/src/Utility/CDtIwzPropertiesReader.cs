/*
 * Reads only the document header properties of an IWZ property file into a dictionary keyed by
 * property name. ReadFileProperties looks for the given path plus ".iwx", ReadFolderProperties for
 * "dt.iwn" inside the folder, and both return null when that file is absent. readProperties then
 * opens the file through the base class, parses it with LoadToMemory, collects name, type and
 * value triples with GetProperties, and closes it again. The creation and template members throw
 * InvalidOperationException, so this reader supports reading only.
 */
namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Selnevel.elroVo.DMS.Exception;
    using Selnevel.elroVo.DMS.Utility.IwzToolkit;

    /// <summary>
    /// IWZファイルのプロパティを読込するリーダー
    /// </summary>
    internal class CDtIwzPropertiesReader : CDtAbstractIwz
    {
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        private const string FOLDER_IWZ_FILE = "dt.iwn";

        private const string FILE_IWZ_EXTENSION = ".iwx";

        /// <summary>
        /// ドキュメントプロパティが格納された XML ノード名
        /// </summary>
        protected const string XMLNODENAME_DOCUMENT_HEADER_PROPERTIES =
            "DocumentHeaderProperties";

        /// <summary>
        /// IWZ ファイルの Iwz ノードの XPath
        /// </summary>
        protected const string XPATH_IWZNODE = "/Root/Iwz";

        /// <summary>
        /// IWZ ファイルの属性命 (Version)
        /// </summary>
        protected const string XMLATTRIBUTE_VERSION = "Version";

        /// <summary>
        /// IWZファイルについてプロパティ情報のみメモリに読込する。
        /// </summary>
        /// <param name="i_filePath">IWZ ファイルパス</param>
        /// <returns>プロパティ</returns>
        public static Dictionary<string, CDtIwzProperty> ReadFileProperties(string i_filePath)
        {
            // The extension is appended, not substituted: C:\a\doc.iwe is looked up as
            // C:\a\doc.iwe.iwx.
            string path = i_filePath + FILE_IWZ_EXTENSION;
            if (!File.Exists(path))
            {
                return null;
            }

            return readProperties(path);
        }

        /// <summary>
        /// フォルダーのIWZファイルについてプロパティ情報のみメモリに読込する。
        /// </summary>
        /// <param name="i_folderPath">IWZ フォルダーパス</param>
        /// <returns>プロパティ</returns>
        public static Dictionary<string, CDtIwzProperty> ReadFolderProperties(string i_folderPath)
        {
            // The folder's properties live in a fixed file name inside the folder, e.g. C:\a\sub
            // gives C:\a\sub\dt.iwn.
            string path = Path.Combine(i_folderPath, FOLDER_IWZ_FILE);
            if (!File.Exists(path))
            {
                return null;
            }

            return readProperties(path);
        }

        private static Dictionary<string, CDtIwzProperty> readProperties(string i_path)
        {
            CDtIwzPropertiesReader reader = new CDtIwzPropertiesReader(i_path);
            // OpenFile sits before the try, so CloseFile runs only once the open has succeeded; a
            // parse failure after that still closes the file.
            reader.OpenFile(DtIwzFileOpenMode.Read);
            try
            {
                // LoadToMemory has to run before GetProperties, which walks the node it stores.
                reader.LoadToMemory();
                return reader.GetProperties();
            }
            finally
            {
                reader.CloseFile();
            }
        }

        /// <summary>
        /// コンストラクタ。テストコード用
        /// </summary>
        protected CDtIwzPropertiesReader()
        {
        }

        internal CDtIwzPropertiesReader(string i_filePath)
            : base()
        {
            this.FilePath = i_filePath;
        }

        /// <summary>
        /// IWZファイルの前準備動作をする。
        /// <para>IWZファイルの dt_idx.xml情報をメモリ上に読込する。</para>
        /// </summary>
        public override void LoadToMemory()
        {
            // ヘッダープロパティーはAPIから返すドキュメントオブジェクトなのでXML形式読込固定
            base.XmlDoc = new XmlDocument();
            XmlDocument xmldoc = (XmlDocument)base.XmlDoc;

            try
            {
                xmldoc.Load(this.Stream);
            }
            catch (XmlException e)
            {
                s_logger.LogErrorException(e);
                // ここから上位へ例外処理させる。
                throw;
            }

            // Only the first DocumentHeaderProperties element anywhere in the document is kept;
            // GetProperties walks its children.
            this.DocumentHeaderPropertiesNode =
                xmldoc.GetElementsByTagName(XMLNODENAME_DOCUMENT_HEADER_PROPERTIES)[0];

            XmlNode iwzNode = xmldoc.SelectSingleNode(XPATH_IWZNODE);
            if (iwzNode != null)
            {
                // IWZ タグ内に Version 属性が存在するかを調べます。
                XmlAttribute verAttr = iwzNode.Attributes[XMLATTRIBUTE_VERSION];
                // An Iwz node without a Version attribute yields an empty string, while a file
                // with no /Root/Iwz node leaves IwzVersion unchanged.
                this.IwzVersion = verAttr != null ? verAttr.Value : string.Empty;
            }
        }

        /// <summary>
        /// IWZ ファイルのドキュメントプロパティを取得する。
        /// </summary>
        /// <returns>IWZ ドキュメントプロパティのコレクション</returns>
        public Dictionary<string, CDtIwzProperty> GetProperties()
        {
            Dictionary<string, CDtIwzProperty> props = new Dictionary<string, CDtIwzProperty>();

            string valueString = null;
            // valueString is reused across elements but read only when the helper returns true, so
            // a value never carries over to an element that has none.
            foreach (XmlElement element in this.DocumentHeaderPropertiesNode)
            {
                if (GetItemPropertyValueString(element, ref valueString))
                {
                    // GetAttribute returns an empty string for a missing attribute, so an element
                    // without Name is stored under the empty key.
                    string name = element.GetAttribute("Name");
                    string type = element.GetAttribute("Type");
                    CDtIwzProperty prop = new CDtIwzProperty(name, type, valueString);
                    // Dictionary.Add throws on a repeated key, so two properties with the same
                    // Name make the whole read fail.
                    props.Add(name, prop);
                }
            }

            return props;
        }

        /// <summary>
        /// IWZ テンプレートファイルのリソース名を取得する。
        /// </summary>
        /// <remarks>
        /// .NET リソースへのアクセス手段を提供する
        ///  ｢Resources.Designer.cs｣ に定義された名前であるため、
        /// 本プロパティで返却された値はそのまま利用できる。
        /// </remarks>
        protected override string TemplateResource
        {
            get
            {
                throw new InvalidOperationException("TemplateResource");
            }
        }

        /// <summary>
        /// IWZ ファイル新規作成時に参照する、テンプレート用
        /// XML ファイルのディスク上のパスを取得する。
        /// </summary>
        /// <returns>
        /// 新規作成のテンプレートとなる IWZ ファイルへのパスの一覧。
        /// 戻り値となる具体的なパスは小スレッドの起動場所に依存し、
        /// 事前に決めることは出来ない。
        /// </returns>
        protected override IList<string> GetTemplateFilePath()
        {
            throw new InvalidOperationException("GetTemplateFilePath");
        }

        /// <summary>
        /// IWZファイルの新規作成動作をする。
        /// </summary>
        public override void CreateNewIwz()
        {
            throw new InvalidOperationException("CreateNewIwz");
        }

        /// <summary>
        /// ドキュメントプロパティのノード
        /// </summary>
        private XmlNode DocumentHeaderPropertiesNode { get; set; }

        /// <summary>
        /// IWZ ファイルのバージョン情報
        /// </summary>
        public string IwzVersion { get; set; }

        /// <summary>
        /// プロパティ要素の値を文字列型で取得する。
        /// </summary>
        /// <param name="i_element">プロパティ要素</param>
        /// <param name="o_valueString">文字列型のプロパティ値を出力するオブジェクト</param>
        /// <returns>プロパティ値があれば真、無ければ偽</returns>
        internal static bool GetItemPropertyValueString(XmlElement i_element, ref string o_valueString)
        {
            if (i_element == null)
            {
                throw Selnevel.elroVo.DMS.Exception.CDtArgumentException.NewInstance("Argument i_element is null.");
            }

            bool result = false;

            // FirstChild は空ノードにはならないが、Value は NULL になる場合がある。
            if (i_element.FirstChild != null && i_element.FirstChild.Value != null)
            {
                // For <Item>5</Item> the first child is a text node and the value is "5"; an empty
                // element has no child and leaves o_valueString as it was, and an element child
                // has a null Value and is skipped.
                o_valueString = i_element.FirstChild.Value;
                result = true;
            }

            return result;
        }
    }
}
