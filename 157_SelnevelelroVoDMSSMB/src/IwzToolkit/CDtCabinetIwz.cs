/*
 * Reads and writes an iwu cabinet file whose CabinetProperties element holds one child element per
 * cabinet property. A caller gives FilePath to a constructor and calls OpenFile, which needs the
 * file to exist. LoadToMemory then parses Stream and caches the first CabinetProperties element,
 * which GetCabinetProperty and SetCabinetProperty work on. Changes reach disk through SaveToFile.
 * CreateNewIwz writes a fresh file from a template without going through OpenFile.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnevel.elroVo.DMS.Exception;
using System.Xml;
using System.Text.RegularExpressions;
using Selnevel.elroVo.Common.Data;
using System.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
namespace Selnevel.elroVo.DMS.SMB.IwzToolkit
{
    class CDtCabinetIwz : CDtAbstractIwz
    {
        protected const string XMLNODE_PROPERTY_DESCRIPTIONS = "PropertyDescriptions";
        protected const string XMLNODENAME_CABINET_PROPERTIES = "CabinetProperties";
        protected const string FILE_EXTENSION_WITHOUT_COMMA = "iwu";

        protected XmlNode m_cabinetPropertiesNode = null;

        public CDtCabinetIwz(string filePath)
        {
            this.FilePath = filePath;
        }

        public CDtCabinetIwz(string filePath, bool i_isUsedCrawl)
        {
            this.FilePath = filePath;
            this.m_isUsedCrawl = i_isUsedCrawl;
        }

        /// <summary>
        /// The existence check runs in every mode, so Write and Create also fail with
        /// CDtDMSIwuNotFoundException when the file is missing.
        /// </summary>
        public override void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            //  FileOpenする前に、ファイルが存在するかチェック  iwuファイル
            IsIwzFileExist();
            base.OpenFile(i_iwzFileOpenMode);
        }

        public override void LoadToMemory()
        {
            this.XmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities that the file references are not
            // fetched during Load.
            this.XmlDoc.XmlResolver = null;
            try
            {
                this.XmlDoc.Load(this.Stream);
            }
            catch (XmlException ex)
            {
                CDtLogging.LogErrorException(ex);
                throw;
            }
            // The indexer gives null when no such element exists; getPropertyIndex then returns
            // -1, and GetCabinetProperty returns null.
            this.m_cabinetPropertiesNode = this.XmlDoc.GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
        }


        /// <summary>
        /// Returns nothing: it creates the parent directory if that is missing, then throws if the
        /// file itself is absent.
        /// </summary>
        public void IsIwzFileExist()
        {
            //  iwu
            string parentPath = Path.GetDirectoryName(this.FilePath);
            if (!Directory.Exists(parentPath))
            {
                Directory.CreateDirectory(parentPath);
            }

            if (!File.Exists(this.FilePath))
            {
                throw CDtDMSIwuNotFoundException.NewInstance("iwu file not found. path=" + this.FilePath);
            }
        }

        /// <summary>
        /// For each property, removes the last element with the same Item and appends a new one, so
        /// an updated property moves to the end. If a name repeats in the list, the last occurrence
        /// wins. Needs LoadToMemory first, and changes stay in memory until SaveToFile.
        /// </summary>
        public void SetCabinetProperty(IList<CDtItemProperty> i_cabinetProperties)
        {
            XmlElement propertyElement;
            foreach (CDtItemProperty property in i_cabinetProperties)
            {
                // 古い属性がある場合は先に削除して、新しい属性を設定する
                CDtCabinetIwz.removeItemPropertyElementFromXmlNode(m_cabinetPropertiesNode, property);

                // プロパティをXMLのElementに変換
                propertyElement = ConvertItemPropertyToXmlElement(property, this.XmlDoc);

                // PropertyDescriptionsノードのchildNodes(ItemProperty要素)に追加
                m_cabinetPropertiesNode.AppendChild(propertyElement);
            }
        }

        /// <summary>
        /// Returns null when no child has that Item; otherwise it parses the last matching child.
        /// </summary>
        public CDtItemProperty GetCabinetProperty(String i_propertyKey)
        {
            int targetIndex = getPropertyIndex(m_cabinetPropertiesNode, i_propertyKey);
            if (targetIndex < 0)
            {
                return null;
            }

            return ConvertXmlElementToItemProperty(
                (XmlElement)m_cabinetPropertiesNode.ChildNodes[targetIndex]);
        }

        #region CDtAbstractIwz virtual メソッド
        protected override string TemplateResource
        {
            get { return "Selnevel.elroVo.DMS.SMB.Template.iwu.xml"; }
        }

        protected override string NonCrawlTemplateResource
        {
            get { return "Selnevel.elroVo.DMS.SMB.Template.iwu2.xml"; }
        }

        /// <summary>
        /// The per-user local copy is listed before the all-users common copy, so a local iwu.xml
        /// takes precedence.
        /// </summary>
        protected override IList<string> getTemplateFilePath()
        {
            // ローカルのアプリケーションデータフォルダ
            StringBuilder typePathLocal = new StringBuilder(CIwAppEnvironment.GetLocalAppDataPath("Plugin\\SMB", LocaleType.Neutral));
            typePathLocal.Append(Path.DirectorySeparatorChar).Append("iwu.xml");
            // 環境依存しないドキュメント=ALLUserフォルダに設定
            StringBuilder typePathCommon = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath("Plugin\\SMB", LocaleType.Neutral));
            typePathCommon.Append(Path.DirectorySeparatorChar).Append("iwu.xml");
            return new List<string>()
            {
                typePathLocal.ToString(),
                typePathCommon.ToString(),
            };
        }

        public override void CreateNewIwz()
        {
            FileStream fsIwz = null;
            try
            {
                string sourceText = loadTemplate();
                // Counts placeholders made of braces around digits, including {}; writer.Write
                // later fills them from replaceElements through String.Format.
                MatchCollection regexMatchCollection = Regex.Matches(sourceText, @"\{[0-9]*\}",
                    RegexOptions.IgnoreCase);
                int replaceHoldCount = 0;
                System.Collections.Generic.List<object> replaceElements = new System.Collections.Generic.List<object>();
                // {0}～{3} are the four element of the minimal case then needs over its.
                if ((regexMatchCollection != null) && (regexMatchCollection.Count >= 4))
                {
                    replaceHoldCount = regexMatchCollection.Count;
                }
                else
                {
                    throw CDtDMSException.NewInstance("iwz template file was wrong."
                        + " Expected template file has 4 or over than 4's replace holde, but has "
                        + (regexMatchCollection != null ? regexMatchCollection.Count : 0) + ".");
                }

                // {0} to {3} are filled with empty strings. A template with {0} to {5} has six
                // matches, so getDisplayNames must return at least two values for {4} and {5}, or
                // writer.Write throws FormatException.
                replaceElements.AddRange(new object[] { "", "", "", "" });
                // 16字の n+ 箇所のReplace 場所に追加すべきNameが埋め込まれるように設定
                if (4 < replaceHoldCount)
                {
                    replaceElements.AddRange(getDisplayNames());
                }

                string parentPath = Path.GetDirectoryName(this.FilePath);
                if (!Directory.Exists(parentPath))
                {
                    Directory.CreateDirectory(parentPath);
                }

                fsIwz = OpenFileStream(this.FilePath, DtIwzFileOpenMode.Create);
                using (StreamWriter writer = new StreamWriter(fsIwz, Encoding.UTF8))
                {
                    // The writer now owns the stream; clearing the local stops the finally block
                    // from closing it again.
                    fsIwz = null;
                    writer.Write(sourceText, replaceElements.ToArray());
                    writer.Close();
                }
            }
            finally
            {
                if (fsIwz != null)
                {
                    fsIwz.Close();
                    fsIwz.Dispose();
                    fsIwz = null;
                }
            }
        }

        /// <summary>
        /// Returns no names here; a subclass overrides it to supply the values for placeholders
        /// from {4} on.
        /// </summary>
        protected virtual object[] getDisplayNames()
        {
            return new object[] { };
        }

        #endregion
    }
}
