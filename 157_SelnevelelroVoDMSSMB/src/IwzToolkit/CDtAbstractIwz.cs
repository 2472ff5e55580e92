/*
 * Base for the iwz XML file types: it holds the FileStream and the in-memory XmlDocument of one
 * file, and it converts item properties to and from XML elements. A subclass supplies template
 * paths and embedded resource names and implements LoadToMemory and CreateNewIwz. Typical use is
 * OpenFile, then LoadToMemory to fill XmlDoc from Stream, edits through the static element
 * helpers, then SaveToFile and CloseFile. File opening goes through OpenFileStream or
 * win32FileCreate, which turn .NET and Win32 failures into CDt exception types.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Selnevel.elroVo.DMS.Exception;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Data;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.iW.Common.Library.IO;
using System.Security;

namespace Selnevel.elroVo.DMS.SMB.IwzToolkit
{
    abstract class CDtAbstractIwz : CDtItemPropertyXmlConverter
    {
        /// <summary>
        /// Shared logger that win32FileCreate uses to record failures before rethrowing them.
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        /// <summary>
        /// Assigned to MaxLength of every System.String property that
        /// ConvertXmlElementToItemProperty reads back.
        /// </summary>
        protected const int STRING_MAX_LENGTH = 0;
        /// <summary>
        /// Chooses the embedded template that getTemplateFileStream falls back to: TemplateResource
        /// when true, NonCrawlTemplateResource when false.
        /// </summary>
        protected bool m_isUsedCrawl = true;

        protected CDtAbstractIwz()
        {
        }

        public abstract void LoadToMemory();

        public abstract void CreateNewIwz();

        protected abstract string TemplateResource { get; }

        protected abstract string NonCrawlTemplateResource { get; }

        /// <summary>
        /// Candidate template paths, tried in list order by getTemplateFileStream; null, empty or
        /// nonexistent entries are skipped.
        /// </summary>
        protected abstract IList<string> getTemplateFilePath();

        /// <summary>
        /// Any stream that is already open is closed first, so reopening replaces it. Read gets a
        /// shared read-only stream through OpenFileStream. Write deletes the existing file and
        /// Create does not, but both then create a hidden file for exclusive read/write, which
        /// truncates any file that is left. If opening throws, IsFileOpened stays false.
        /// </summary>
        public virtual void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            CloseFile();

            if (i_iwzFileOpenMode == DtIwzFileOpenMode.Read)
            {
                this.Stream = OpenFileStream(this.FilePath, i_iwzFileOpenMode);
            }
            else
            {
                if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write)
                {
                    // 最新のファイルにするためにiwz file はDeleteしておく
                    CDtCommonItemOperation.DotnetFileDeleteWrapper(this.FilePath);
                }

                this.Stream = win32FileCreate(this.FilePath);
            }
            IsFileOpened = true;
        }

        /// <summary>
        /// Does nothing unless a stream is open, so a second call has no effect.
        /// </summary>
        public void CloseFile()
        {
            if (IsFileOpened)
            {
                Stream.Close();
                Stream.Dispose();

                IsFileOpened = false;
            }
        }

        /// <summary>
        /// Writes XmlDoc into Stream at its current position and flushes it. This needs XmlDoc to
        /// be set and a writable stream, which Write or Create mode gives and Read mode does not.
        /// </summary>
        public void SaveToFile()
        {
            XmlDoc.Save(Stream);
            Stream.Flush();
        }

        protected FileStream Stream
        {
            get;
            set;
        }

        /// <summary>
        /// Set by OpenFile and cleared by CloseFile; CloseFile checks it to decide whether Stream
        /// must be closed.
        /// </summary>
        public bool IsFileOpened
        {
            get;
            set;
        }

        internal string FilePath
        {
            get;
            set;
        }

        internal XmlDocument XmlDoc
        {
            get;
            set;
        }

        #region File create or open

        /// <summary>
        /// Catch order matters here. ArgumentNullException and ArgumentOutOfRangeException derive
        /// from ArgumentException, and PathTooLongException, DirectoryNotFoundException and
        /// FileNotFoundException derive from IOException. If these were listed after their base
        /// types, a missing file, for example, would be reported as locked.
        /// </summary>
        private static FileStream dotnetFileOpenWrapper(string i_filePath, FileMode i_fileMode, FileAccess i_fileAccess, FileShare i_fileShare)
        {
            try
            {
                return File.Open(i_filePath, i_fileMode, i_fileAccess, i_fileShare);
            }
            catch (ArgumentNullException ex)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=null", ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, ex);
            }
            catch (ArgumentException ex)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, ex);
            }
            catch (PathTooLongException ex)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw CDtItemNotFoundException.NewInstance("Argument is illegal. Path=" + i_filePath, ex);
            }
            catch (FileNotFoundException ex)
            {
                // A missing file is reported as CDtItemNotFoundException, like a missing
                // directory.
                throw CDtItemNotFoundException.NewInstance("File not founded. Path=" + i_filePath, ex);
            }
            catch (IOException ex)
            {
                //既に同じファイル名が存在している、他で開かれてる場合はこのExceptoinになる
                throw CDtItemLockedException.NewInstance("File open failed. Path=" + i_filePath, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw CDtUnauthorizedAccessException.NewInstance("File open failed. Path=" + i_filePath, ex);
            }
            catch (NotSupportedException ex)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, ex);
            }
        }

        /// <summary>
        /// Read opens an existing file read-only and lets others read it. Write and Create both use
        /// FileMode.Create with ReadWrite and no sharing, so an existing file is truncated and no
        /// other handle can open it meanwhile; only Write deletes the file first.
        /// </summary>
        protected static FileStream OpenFileStream(string i_filePath, DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            FileMode mode = FileMode.Open;
            FileAccess access = FileAccess.Read;
            FileShare share = FileShare.Read;
            if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write)
            {
                // 最新のファイルにするためにiwz file はDeleteしておく
                CDtCommonItemOperation.DotnetFileDeleteWrapper(i_filePath);

                mode = FileMode.Create;
                access = FileAccess.ReadWrite;
                share = FileShare.None;
            }
            else if (i_iwzFileOpenMode == DtIwzFileOpenMode.Create)
            {
                mode = FileMode.Create;
                access = FileAccess.ReadWrite;
                share = FileShare.None;
            }

            return dotnetFileOpenWrapper(i_filePath, mode, access, share);
        }

        #endregion

        /// <summary>
        /// Returns the whole template text, decoded as UTF-8. If getTemplateFileStream returns
        /// null, the StreamReader constructor throws ArgumentNullException.
        /// </summary>
        protected String loadTemplate()
        {
            string xmlTemplate = null;
            Stream streamTemplate = null;
            try
            {
                streamTemplate = getTemplateFileStream();
                using (TextReader tr = new StreamReader(streamTemplate, Encoding.UTF8))
                {
                    // The reader now owns the stream and disposes it at the end of the using
                    // block. Clearing the local stops the finally block from closing it again,
                    // while the finally block still closes it if the reader constructor threw.
                    streamTemplate = null;
                    xmlTemplate = tr.ReadToEnd();
                    tr.Close();
                }
            }
            finally
            {
                if (streamTemplate != null)
                {
                    streamTemplate.Close();
                    streamTemplate.Dispose();
                }
            }
            return xmlTemplate;
        }

        /// <summary>
        /// Opens the first non-empty template path that exists, in the order getTemplateFilePath
        /// returns. Only when none exists does it fall back to a resource in the runtime type's
        /// assembly; that stream is null if the resource name is not found.
        /// </summary>
        private Stream getTemplateFileStream()
        {
            Stream stream = null;
            foreach (string templatePath in this.getTemplateFilePath())
            {
                if (string.IsNullOrEmpty(templatePath) == false
                    && File.Exists(templatePath))
                {
                    stream = new FileStream(templatePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    if (stream != null)
                    {
                        break;
                    }
                }
            }

            if (stream == null)
            {
                // template のパスから読み込めなければ Resource ファイル使用
                if (this.m_isUsedCrawl)
                {
                    stream = this.GetType().Assembly.GetManifestResourceStream(this.TemplateResource);
                }
                else
                {
                    stream = this.GetType().Assembly.GetManifestResourceStream(this.NonCrawlTemplateResource);
                }
            }
            return stream;
        }

        #region Utility メソッド

        /// <summary>
        /// Scans the children from the end and returns the index of the last child whose Item
        /// attribute equals i_targetId, or -1 when the node is null, has no children or nothing
        /// matches. For example, children with Item values A, B, A and target A give 2. A null id
        /// throws even when the node is null, and each child is cast to XmlElement, so the children
        /// are expected to be elements.
        /// </summary>
        internal static int getPropertyIndex(XmlNode i_targetNode, string i_targetId)
        {
            if (i_targetId == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_targetId is null.");
            }

            int restultIndex = -1;
            if (null == i_targetNode)
            {
                return restultIndex;
            }
            XmlElement propertyElement;

            XmlNodeList childNodes = i_targetNode.ChildNodes;
            int childNodesCount = childNodes.Count;
            // 末尾から比較を行う
            if (childNodesCount < 1)
            {
                return restultIndex;
            }

            for (int index = childNodesCount - 1; 0 <= index; index--)
            {
                propertyElement = (XmlElement)childNodes[index];
                if (i_targetId.Equals(propertyElement.GetAttribute(CDtAbstractIwz.AttributeNameItemName)))
                {
                    return index;
                }
            }
            return restultIndex;
        }

        /// <summary>
        /// Removes by i_property.Item; a null property throws before the node is checked.
        /// </summary>
        internal static bool removeItemPropertyElementFromXmlNode(XmlNode i_targetNode, CDtItemProperty i_property)
        {
            if (null == i_property)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }

            return removeItemPropertyElementFromXmlNode(i_targetNode, i_property.Item);
        }

        /// <summary>
        /// Removes only the last child with a matching Item, so earlier duplicates stay, and
        /// returns true when one was removed. A null node throws here, whereas getPropertyIndex
        /// returns -1 for it.
        /// </summary>
        internal static bool removeItemPropertyElementFromXmlNode(XmlNode i_targetNode, string i_propertyName)
        {
            if (null == i_targetNode)
            {
                throw CDtArgumentException.NewInstance("Argument i_targetNode is null.");
            }
            bool result = false;

            int targetIndex = getPropertyIndex(i_targetNode, i_propertyName);
            //1.指定したプロパティ情報が存在する場合
            if (0 <= targetIndex)
            {
                //1)ノードを削除する
                i_targetNode.RemoveChild(i_targetNode.ChildNodes[targetIndex]);
                result = true;
            }
            //2.なしの場合
            //1)古い値がないので、何もしない
            return result;
        }
        #endregion

        /// <summary>
        /// Color becomes #AARRGGBB in hex, so opaque red (A=255, R=255, G=0, B=0) gives #FFFF0000.
        /// Double uses the round-trip R format, Boolean gives True or False, and a string is
        /// returned unchanged. Null or any other type throws.
        /// </summary>
        private static String ConvertItemPropertyValueToString(Object i_Value)
        {
            if (null == i_Value)
            {
                throw CDtArgumentException.NewInstance("Argument i_Value is null.");
            }
            //1. String文字列に変換する
            String valueString = "";
            if (i_Value is System.Drawing.Color)
            {
                System.Drawing.Color color = (System.Drawing.Color)i_Value;

                valueString = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}"
                    , color.A, color.R, color.G, color.B);
            }
            else if (i_Value is Double)
            {
                // Round-trip formatを使って"R"の場合は、数値を文字列に変換したとき、文字列に変換された数値を文字列から数値に変換で戻すと元の値と同じになります
                valueString = ((Double)(i_Value)).ToString("R", CultureInfo.InvariantCulture);
            }
            else if (i_Value is DateTime)
            {
                DateTime dateTime = (DateTime)(i_Value);
                // Local and Unspecified values are converted to UTC, so the stored text carries no
                // offset; a value whose Kind is already Utc is left as it is.
                dateTime = dateTime.ToUniversalTime();
                // Zero-pads to 4, 2 and 3 digits, and uses the invariant culture so the separators
                // do not vary by culture.
                valueString = string.Format(CultureInfo.InvariantCulture
                    , "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}", dateTime.Year, dateTime.Month
                    , dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
            }
            else if (i_Value is Boolean)
            {
                valueString = i_Value.ToString();
            }
            else
            {
                valueString = i_Value as String;
                if (null == valueString)
                {
                    throw CDtArgumentException.NewInstance("Argument i_Value isn't supported type.");
                }
            }
            return valueString;
        }

        #region パブリック メソッド

        /// <summary>
        /// Builds the element with attributes only. Boolean attributes are written as "True" or
        /// "False". Any ItemProprtyTypeELROVO other than BasicImpl is written as "Extension".
        /// </summary>
        internal static XmlElement ConvertItemPropertyToXmlElementWithoutValue(CDtItemProperty i_property,
            XmlDocument i_xmlDocument)
        {
            if (i_property == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }
            if (i_xmlDocument == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_xmlDocument is null.");
            }

            XmlElement propertyElement = i_xmlDocument.CreateElement(NodeNameItemPropertyElement, "");

            // Keeps leading, trailing and repeated whitespace of the string value when the element
            // is read back.
            if (i_property.Format.FullName.Equals("System.String"))
            {
                propertyElement.SetAttribute("xml:space", "preserve");
            }
            // 属性設定 Item = "PropertyName"
            propertyElement.SetAttribute(AttributeNameItemName, i_property.Item);

            // 型名 Type = "System.String"
            propertyElement.SetAttribute(AttributeNameTypeName, i_property.Format.FullName);

            // 属性 CanonicalName = "Selnevel.elroVo.String"
            propertyElement.SetAttribute(AttributeNameCanonicalName, i_property.CanonicalName);

            // 属性 DisplayName = ""
            propertyElement.SetAttribute(AttributeNameDisplayName, i_property.DisplayName);

            // 属性 IsRequired
            propertyElement.SetAttribute(AttributeNameIsRequired, i_property.IsRequired.ToString());

            // 属性 IsVisible
            propertyElement.SetAttribute(AttributeNameIsVisible, i_property.IsVisible.ToString());

            // 属性 Searchable
            propertyElement.SetAttribute(AttributeNameSearchable, i_property.IsSearchable.ToString());

            // 属性　ItemProperty_type = "Basic"
            if (DtItemProprtyType.BASIC_ITEM_PROPERTY == (i_property.ItemProprtyTypeELROVO))
            {
                propertyElement.SetAttribute(AttributeNameElrovoImplType, "Basic");
            }
            else
            {
                propertyElement.SetAttribute(AttributeNameElrovoImplType, "Extension");
            }

            // 属性　IsUserEditable = "String"
            propertyElement.SetAttribute(AttributeNameUserEditable, i_property.IsUserEditable.ToString());

            // 属性　IsSystemEditable = "String"
            propertyElement.SetAttribute(AttributeNameSystemEditable, i_property.IsSystemEditable.ToString());

            // 属性　DateOnly = "String"
            propertyElement.SetAttribute(AttributeNameDateOnly, i_property.DateOnly.ToString());

            return propertyElement;
        }

        /// <summary>
        /// Appends the converted value as the element's only text child. A null Value leaves the
        /// element empty, and ConvertXmlElementToItemProperty reads that back as no value.
        /// </summary>
        internal static XmlElement ConvertItemPropertyToXmlElement(CDtItemProperty i_property, XmlDocument i_xmlDocument)
        {
            XmlElement propertyElement = ConvertItemPropertyToXmlElementWithoutValue(i_property, i_xmlDocument);

            if (i_property == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }
            if (i_xmlDocument == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_xmlDocument is null.");
            }

            // 値 <Value>Test_Selnevel.elroVo.String_Value</Value>
            if (i_property.Value != null)
            {
                String valueString = ConvertItemPropertyValueToString(i_property.Value);

                XmlNode valueNode = i_xmlDocument.CreateTextNode(valueString);

                propertyElement.AppendChild(valueNode);
            }

            return propertyElement;
        }

        /// <summary>
        /// For string properties it sets MaxLength and chooses TextType. Annotate is used when Item
        /// starts with "Selnevel.elroVo.Annotation", ignoring case. Value is set only when the
        /// element has a child node.
        /// </summary>
        protected static CDtItemProperty ConvertXmlElementToItemProperty(IXPathNavigable i_navigable)
        {
            XPathNavigator navigator = i_navigable.CreateNavigator();
            // The base converter reads the attributes while the navigator is still on the element.
            var property = CDtItemPropertyXmlConverter.ConvertXmlElementToItemPropertyWithoutValue(navigator);

            if ("System.String".Equals(property.Format.FullName))
            {
                property.MaxLength = STRING_MAX_LENGTH;
                if (property.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
                {
                    property.TextType = DtTextType.Annotation;
                }
                else
                {
                    property.TextType = DtTextType.Text;
                }
            }

            if (navigator == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_element is null.");
            }
            // 値(value)属性ならば、value属性のOjectを作って Valueにセットします。
            if (navigator.MoveToFirstChild())
            {
                // After the move, Value is the child's text, which is parsed back into
                // property.Format's type.
                property.Value = CDtItemPropertyXmlConverter.ConvertStringToItemPropertyValue(navigator.Value, property.Format);
            }

            return property;
        }

        /// <summary>
        /// Creates the file, or truncates an existing one, as a hidden file for exclusive
        /// read/write. On failure, LastError picks the exception: 3 gives CDtItemNotFoundException,
        /// 5 gives CDtUnauthorizedAccessException, 32 or 33 give CDtItemLockedException, and any
        /// other value gives CDtArgumentException. These pass through the outer handlers, so a
        /// failure inside the try is logged before it leaves. A SecurityException is rethrown as
        /// CDtUnauthorizedAccessException.
        /// </summary>
        private static FileStream win32FileCreate(string i_filePath)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                throw CDtArgumentException.NewInstance("Argument is null or empty");
            }
            FileStream fs = null;
            try
            {
                try
                {
                    fs = CIwFile.CreateHiddenFile(i_filePath, FileAccess.ReadWrite, FileShare.None, FileMode.Create);
                }
                catch (CIwHiddenFileCreateFailedException i_hidfileEx)
                {
                    if (i_hidfileEx.LastError == 3)
                    {
                        throw CDtItemNotFoundException.NewInstance(
                            string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                    else if (i_hidfileEx.LastError == 5)
                    {
                        throw CDtUnauthorizedAccessException.NewInstance(
                            string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                    else if (i_hidfileEx.LastError == 32 || i_hidfileEx.LastError == 33)
                    {
                        throw CDtItemLockedException.NewInstance(
                            string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                    else
                    {
                        // desktopを作るフォルダのpermissionがない、存在しない場合はこれになる
                        throw CDtArgumentException.NewInstance(
                            string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                }
            }
            catch (SecurityException se)
            {
                s_logger.LogErrorException(se);
                if (null != fs)
                {
                    fs.Close();
                    fs = null;
                }
                throw CDtUnauthorizedAccessException.NewInstance("SecurityException", se);
            }
            catch (System.Exception ex)
            {
                s_logger.LogErrorException(ex);
                if (null != fs)
                {
                    fs.Close();
                    fs = null;
                }
                throw;
            }
            return fs;
        }

        #endregion
    }
}
