/*
 * Manages a cabinet properties file: an XML document whose first CabinetProperties element holds
 * one child element per item property. OpenFile first confirms that the file is listed in its
 * folder and then opens it through the base class. LoadToMemory parses the stream and caches that
 * element, which SetCabinetProperty and GetCabinetProperty edit and read in memory until
 * SaveToFile. CreateNewIwz instead builds a new file from a template, filling numbered
 * placeholders with four empty strings followed by the values from getDisplayNames, which
 * subclasses override.
 */
using System.IO;

using System.Xml;
using System.Collections.Generic;
using System;

using System.Text;
using System.Text.RegularExpressions;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;

namespace Selnevel.elroVo.DMS.SampleLibrary.IwzToolkit
{
    internal class CDtCabinetIwz : CDtAbstractIwz
    {
        protected const string XMLNODE_PROPERTY_DESCRIPTIONS = "PropertyDescriptions";
        protected const string XMLNODENAME_CABINET_PROPERTIES = "CabinetProperties";
        public const string IWZC_FILE_NAME = "dt.iwu";
        protected const string FILE_EXTENSION_WITHOUT_COMMA = "iwu";
        
        /// <summary>
        /// First CabinetProperties element in document order, cached by LoadToMemory; the property
        /// methods need it set.
        /// </summary>
        protected XmlNode m_cabinetPropertiesNode;

        public CDtCabinetIwz(string filePath)
        {
            this.FilePath = filePath;
        }

        #region method for iwz file

        /// <summary>
        /// The existence check runs for every mode, so even Create needs the file already present;
        /// CreateNewIwz writes a new file without this check.
        /// </summary>
        public override void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            IsIwzFileExist();
            base.OpenFile(i_iwzFileOpenMode);
        }

        #endregion


        #region xml operation method

        public override void LoadToMemory()
        {
            XmlDoc = new XmlDocument();
            try
            {
                XmlDoc.Load(Stream);
            }
            catch (XmlException e)
            {
                s_logger.LogErrorException(e);
                throw;
            }

            m_cabinetPropertiesNode = XmlDoc.GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
        }
        
        /// <summary>
        /// 指定したファイルを含んでいるフォルダに指定したファイルが含まれているか判定する。
        /// </summary>
        /// <exception cref="DtDMSException">指定したファイルが見つからない時</exception>
        [System.Security.Permissions.SecurityPermissionAttribute(
        System.Security.Permissions.SecurityAction.Demand, 
        UnmanagedCode = true)]
        public void IsIwzFileExist()
        {
            try
            {

                // Compares FilePath, normalized with ReplaceEnFromSlash, case-insensitively
                // against the folder's actual entries, returning on a match and throwing
                // CDtDMSIwuNotFoundException otherwise. An IOException, including a missing
                // folder, ends the check without an exception and leaves the failure to the open
                // that follows.
                string[] checkFilePaths = System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(FilePath));

                string iwuFilePath = CDtCommonFunctions.ReplaceEnFromSlash(FilePath);

                foreach ( string checkFilePath in checkFilePaths )
                {
                    if (checkFilePath.Equals(iwuFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }
                }
                throw CDtDMSIwuNotFoundException.NewInstance("iwu file not found. path=" + FilePath);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw CDtUnauthorizedAccessException.NewInstance(ex.Message, ex);
            }
            catch (IOException) { }
        }


        #region CabinetProperties

        /// <summary>
        /// Upserts each property: any existing child with the same name is removed and the new
        /// element appended at the end, so the node keeps one element per name. Changes stay in
        /// XmlDoc until SaveToFile.
        /// </summary>
        public void SetCabinetProperty(IList<CDtItemProperty> i_cabinetProperties)
        {
            foreach (CDtItemProperty cabinetProperty in i_cabinetProperties)
            {
                removeItemPropertyElementFromXmlNode(m_cabinetPropertiesNode, cabinetProperty);
                XmlElement xe_cabinetProperty = ConvertItemPropertyToXmlElement(cabinetProperty, XmlDoc);
                m_cabinetPropertiesNode.AppendChild(xe_cabinetProperty);
            }
        }

        /// <summary>
        /// Returns null when no child carries the key; a null key throws.
        /// </summary>
        public CDtItemProperty GetCabinetProperty(string i_propertyKey)
        {
            int index = getPropertyIndex(m_cabinetPropertiesNode, i_propertyKey);
            if (index < 0)
            {
                return null;
            }

            return ConvertXmlElementToItemProperty((XmlElement)m_cabinetPropertiesNode.ChildNodes[index]);
        }

        #endregion


        #endregion


        #region new
        
        protected override string TemplateResource
        {
            get { return "Selnevel.elroVo.DMS.SampleLibrary.Template.iwu.xml"; }
        }

        /// <summary>
        /// The per-user local application data path comes first and the shared common one second,
        /// so a per-user iwu.xml overrides the shared file, and either overrides the embedded
        /// resource.
        /// </summary>
        protected override IList<string> getTemplateFilePath()
        {
            //{応用実行環境}\Plugin\Local\iwu.xml
            string localFile = new StringBuilder(CIwAppEnvironment.GetLocalAppDataPath(@"Plugin\Local", LocaleType.Neutral))
                                            .Append(Path.DirectorySeparatorChar)
                                            .Append("iwu.xml")
                                            .ToString();
            //{応用固有環境}\Plugin\Local\iwu.xml
            string commonFile = new StringBuilder(CIwAppEnvironment.GetCommonAppDataPath(@"Plugin\Local", LocaleType.Neutral))
                                            .Append(Path.DirectorySeparatorChar)
                                            .Append("iwu.xml")
                                            .ToString();
            return new List<string> { localFile, commonFile };

        }

        public override void CreateNewIwz()
        {
            FileStream fs = null;

            try
            {
                string template = loadTemplate();
                // Counts every {n} occurrence, repeats included; because the digits are optional,
                // it also matches {}.
                MatchCollection matches = Regex.Matches(template,
                                                        @"\{[0-9]*\}",
                                                        RegexOptions.IgnoreCase);

                int count = 0;
                // At least four placeholders must exist, since the first four are always filled.
                if (matches != null && matches.Count >= 4)
                {
                    count = matches.Count;
                }
                else
                {
                    throw CDtDMSException.NewInstance("iwz template file was wrong. Expected template file has 4 or over than 4's replace holde, but has " + count + ".");
                }

                //XMLファイルの文字列生成（プレイスホルダの定義順序に注意
                List<object> args = new List<object>();
                // {0} to {3} always receive empty strings; values from getDisplayNames fill {4}
                // onward in order.
                args.AddRange(new[] { string.Empty, string.Empty, string.Empty, string.Empty });
                if (count > 4)
                {
                    // These values are only added when more than four placeholders were matched;
                    // with the base getDisplayNames nothing is added, and any index of 4 or more
                    // makes the format call throw FormatException.
                    args.AddRange(getDisplayNames());
                }

                // FileMode.Create with no sharing overwrites any existing file; Stream and
                // IsFileOpened are left untouched.
                fs = OpenFileStream(FilePath, DtIwzFileOpenMode.Create);
                using (TextWriter writer = new StreamWriter(fs, Encoding.Unicode))
                {
                    // The writer now owns the file stream; clearing fs stops the finally block
                    // from closing it again.
                    fs = null;
                    // Write(format, args) applies composite formatting, so literal braces in the
                    // template must be doubled; the text is encoded as UTF-16.
                    writer.Write(template, args.ToArray());
                    writer.Close();
                }
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }
        }

        /// <summary>
        /// Values for placeholders {4} and later; the base supplies none.
        /// </summary>
        protected virtual object[] getDisplayNames()
        {
            return new object[0];
        }
        #endregion
    }
}
