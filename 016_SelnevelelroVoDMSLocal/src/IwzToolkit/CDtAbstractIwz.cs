#region File-Header
///-------------------------------------------------------------------------------------
/// <summary>
///   Model of abstract to handle measurement property composition of item as XML file.
/// </summary>
///-------------------------------------------------------------------------------------
#endregion

#region Import Namespace
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
#endregion

namespace Selnevel.elroVo.DMS.Local.IwzToolkit
{
    ///=====================================================================
    /// <summary>
    /// Model of abstract to handle measurement property composition of item as XML file.
    /// </summary>
    /// <since>1.0.0.0</since>
    ///=====================================================================
    internal abstract class CDtAbstractIwz : CDtItemPropertyXmlConverter
    {
        #region ConstantVariables
        /// <summary>Maximum length needed in order to record in database XML of DTM file data.</summary>
        protected const int STRING_MAX_LENGTH = 0;

        /// <summary>Logger</summary>
        protected static readonly CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
        #endregion

        #region AbstractMethod
        /// <summary>
        /// It loads in memory.
        /// </summary>
        /// <since>1.0.0.0</since>
        public abstract void LoadToMemory();

        /// <summary>
        /// It creates iwz file for new.
        /// </summary>
        /// <since>1.0.0.0</since>
        public abstract void CreateNewIwz();

        /// <summary>
        /// It returns template resource name.
        /// </summary>
        /// <value>The 'template resource name' to get.</value>
        /// <since>1.0.0.0</since>
        protected abstract string TemplateResource { get; }

        /// <summary>
        /// It returns template file path.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <returns>It string and the string collection (it assumes that there is a margin of collection). In the case of being the empty string and
        /// being the string collection (it assumes that there is a margin of collection) cannot define the file the letter of concern.</returns>
        protected abstract IList<string> getTemplateFilePath();
        #endregion

        #region Properties
        /// <summary>
        /// It returns value whether iwz is hidden attribute.
        /// </summary>
        /// <since>1.0.0.0</since>
        internal bool IsHidden
        {
            get;
            private set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// It opens iwz file.
        /// Required object is undertaken.
        /// </summary>
        /// <param name="i_iwzFileOpenMode">iwz file of open mode.</param>
        /// <since>1.0.0.0</since>
        public virtual void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            // Any stream still open from an earlier call is closed first, so reopening never keeps
            // two handles on the file.
            CloseFile();
            // Read mode shares the file for reading. Every other mode creates it through
            // Win32FileCreate as a hidden file opened with no sharing.
            if (i_iwzFileOpenMode == DtIwzFileOpenMode.Read)
            {
                // read mode
                this.Stream = OpenFileStream(this.FilePath, i_iwzFileOpenMode);
            }
            else
            {
                // write mode
                if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write)
                {
                    // Write removes the old file before creating it; Create goes straight to
                    // Win32FileCreate with FileMode.Create.
                    CDtCommonItemOperation.DotnetFileDeleteWrapper(this.FilePath);
                }
                this.Stream = Win32FileCreate(this.FilePath);
            }
            // Set only after the stream exists, so a failed open leaves IsFileOpened false and a
            // later CloseFile does nothing.
            this.IsFileOpened = true;
        }

        /// <summary>
        /// It closes iwz file.
        /// Object already closed is not treated as error.
        /// </summary>
        /// <since>1.0.0.0</since>
        public void CloseFile()
        {
            // Repeat calls do nothing. Stream is not reset to null, so IsFileOpened, not Stream,
            // tells whether a usable stream exists.
            if (this.IsFileOpened)
            {
                this.Stream.Close();
                this.Stream.Dispose();
                this.IsFileOpened = false;
            }
        }

        /// <summary>
        /// It saves content to file.
        /// </summary>
        /// <since>1.0.0.0</since>
        public void SaveToFile()
        {
            // Needs a stream opened for writing. It writes XmlDoc at the stream's current position
            // and flushes, but leaves the stream open.
            this.XmlDoc.Save(this.Stream);
            this.Stream.Flush();
        }

        /// <summary>
        /// It returns current FileStream.
        /// </summary>
        /// <value> If it is file open, 'the current FileStream' to get. If it is file not open, null.</value>
        /// <since>2.2.0.0</since>
        protected FileStream Stream
        {
            get;
            set;
        }

        /// <summary>
        /// It returns current FileStream.
        /// </summary>
        /// <value> When it is processing, it is true, when it is not processing it is false.</value>
        /// <since>2.2.0.0</since>
        public bool IsFileOpened
        {
            get;
            set;
        }

        /// <summary>
        /// It sets file path of processing subject. It appropriately cuts open iwz file if different.
        /// </summary>
        /// <value>The 'file path of processing subject' to set.</value>
        /// <since>1.0.0.0</since>
        internal string FilePath
        {
            get;
            set;
        }

        /// <summary>
        /// It returns XML document.
        /// </summary>
        /// <value> 'XML document' to get.</value>
        /// <since>1.0.0.0</since>
        internal XmlDocument XmlDoc
        {
            get;
            set;
        }
        #endregion

        #region PrivateMethod
        /// <summary>
        /// It opens a file.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_filePath">File path to be opened.</param>
        /// <param name="i_fileMode">Value of enumeration of FileMode.</param>
        /// <param name="i_fileAccess">Value of enumeration of FileAccess.</param>
        /// <param name="i_fileShare">Value of enumeration of FileShare.</param>
        /// <returns>Opened file object.</returns>
        private FileStream dotnetFileOpenWrapper(string i_filePath, FileMode i_fileMode
                                          , FileAccess i_fileAccess, FileShare i_fileShare)
        {
            try
            {
                FileInfo fInfo = new FileInfo(i_filePath);
                // IsHidden is recorded before the open, so it changes even when File.Open then
                // fails.
                this.IsHidden = ((fInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden);
                return File.Open(i_filePath, i_fileMode, i_fileAccess, i_fileShare);
            }
            catch (ArgumentNullException ex)
            {
                // ArgumentNullException and ArgumentOutOfRangeException derive from
                // ArgumentException, and PathTooLongException, DirectoryNotFoundException and
                // FileNotFoundException derive from IOException. They must stay ahead of those
                // broader catches to keep their own mapping.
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
                throw CDtAccessDeniedException.NewInstance("File not founded. Path=" + i_filePath, ex);
            }
            catch (IOException ex)
            {
                // A disk-full IOException is rethrown unchanged; any other I/O failure at open is
                // reported as the item being locked.
                if (!CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    throw CDtItemLockedException.NewInstance("File open failed. Path=" + i_filePath, ex);
                }
                throw;
            }
            catch (UnauthorizedAccessException ex)
            {
                // The entry count of the parent folder goes with the exception, or -1 when it
                // cannot be read.
                throw CDtLocalUnauthorizedAccessException.NewInstance("File open failed. Path=" + i_filePath, ex,
                                                                      getDestItemCount(i_filePath));
            }
            catch (NotSupportedException ex)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, ex);
            }
        }

        /// <summary>
        /// Return FileStream of specified file path to the caller.
        /// Make case where call is permitted if,
        /// Open only when necessary.
        /// </summary>
        /// <since>v1.0.0.0</since>
        /// <param name="i_filePath">File path.</param>
        /// <param name="i_iwzFileOpenMode">iwz file of open mode.</param>
        /// <returns>Object representing file stream.</returns>
        protected FileStream OpenFileStream(string i_filePath, DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            // Read opens an existing file for reading and lets others read it too. Write deletes
            // the file, then creates it with no sharing. Create does the same without the delete,
            // and FileMode.Create truncates any file already there.
            FileMode fileMode = FileMode.Open;
            FileAccess fileAccess = FileAccess.Read;
            FileShare fileShare = FileShare.Read;
            if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write)
            {
                CDtCommonItemOperation.DotnetFileDeleteWrapper(i_filePath);
                fileMode = FileMode.Create;
                fileAccess = FileAccess.ReadWrite;
                fileShare = FileShare.None;
            }
            else if (i_iwzFileOpenMode == DtIwzFileOpenMode.Create)
            {
                fileMode = FileMode.Create;
                fileAccess = FileAccess.ReadWrite;
                fileShare = FileShare.None;
            }
            return dotnetFileOpenWrapper(i_filePath, fileMode, fileAccess, fileShare);
        }

        /// <summary>
        /// It loads template.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <returns>It returns XML for item property.</returns>
        /// <exception cref="CDtArgumentException">
        /// An exception occurred when Basic property template acquisition failed.
        /// </exception>
        /// <exception cref="CDtLocalGeneralException">
        /// General-purpose exception occurs in the case of not being an exception to report at the time of acquisition failure.
        /// </exception>
        protected string loadTemplate()
        {
            string template = null;
            Stream stream = null;
            try
            {
                stream = getTemplateFileStream();
                // Encoding.Unicode is UTF-16 little-endian; a byte-order mark in the template
                // still takes precedence. If getTemplateFileStream returns null, the StreamReader
                // constructor throws ArgumentNullException.
                using (TextReader templateReader = new StreamReader(stream, Encoding.Unicode))
                {
                    // The reader now owns the stream and disposes it, so clearing the local keeps
                    // finally from closing it a second time. If the reader constructor throws, the
                    // local is still set and finally closes the stream.
                    stream = null;
                    template = templateReader.ReadToEnd();
                    templateReader.Close();
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
            return template;
        }

        /// <summary>
        /// It returns template file streams.
        /// - The file which the 'template file path to specialize and to be returned by abstract method'' to return shows
        /// and to return template file streams of existence
        /// - In the case of there being no the corresponding file, template file streams are returned by the resource in the assembly.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <returns>template file streams.</returns>
        private Stream getTemplateFileStream()
        {
            Stream stream = null;

            // Search whether there is something in the file where the priority order shows in return and the file of existence.
            // Null is ignored.
            foreach (string f in getTemplateFilePath())
            {
                // Paths are tried in the order returned and the first existing file wins. Null or
                // empty entries are skipped.
                if (!string.IsNullOrEmpty(f) && File.Exists(f))
                {
                    stream = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.Read);
                    if (stream != null)
                    {
                        break;
                    }
                }
            }

            // In the case of being file no files of existence, template file streams are returned by the resource in the assembly.
            if (stream == null)
            {
                // GetType() is the concrete subclass, so the resource is looked up in that
                // subclass's assembly. The result is null when no resource has that name.
                stream = GetType().Assembly.GetManifestResourceStream(TemplateResource);
            }

            return stream;
        }

        /// <summary>
        /// It returns the index value of the item property node agreeing in id.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_targetNode">target node.</param>
        /// <param name="i_targetId">'Item values' of Item tags.</param>
        /// <returns>In the case of corresponding item property element not being, -1.</returns>
        internal static int getPropertyIndex(XmlNode i_targetNode, string i_targetId)
        {
            // A null id is an error, but a null node or a node without children simply gives -1.
            if (i_targetId == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_targetId is null.");
            }
            int index = -1;

            // After i_targetNode==null, method call also returns value 'by.
            if (i_targetNode == null)
            {
                return index;
            }

            // node.Name indicates tag name.
            XmlNodeList itemList = i_targetNode.ChildNodes;
            int len = itemList.Count;
            if (len < 1)
            {
                return index;
            }
            // The scan runs from the last child, so with duplicate ids the last one wins. Every
            // child is cast to XmlElement, so the node must hold only elements; a text or comment
            // child makes the cast throw.
            for (int i = len - 1; 0 <= i; i--)
            {
                //item
                XmlElement element = (XmlElement) itemList[i];
                if (i_targetId.Equals(element.GetAttribute(AttributeNameItemName)))
                {
                    return i;
                }
            }
            return index;
        }

        /// <summary>
        /// It deletes the item property corresponding to the property of argument i_property from node.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_targetNode">node to delete node.</param>
        /// <param name="i_property">Measurement property information to delete.</param>
        internal static bool removeItemPropertyElementFromXmlNode(XmlNode i_targetNode, CDtItemProperty i_property)
        {

            if (i_property == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }
            return removeItemPropertyElementFromXmlNode(i_targetNode, i_property.Item);
        }

        /// <summary>
        /// It deletes the item property corresponding to the property of argument i_propertyName from node.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_targetNode">node to delete node.</param>
        /// <param name="i_propertyName">Measurement property name to delete.</param>
        internal static bool removeItemPropertyElementFromXmlNode(XmlNode i_targetNode, string i_propertyName)
        {
            if (i_targetNode == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_targetNode is null.");
            }

            bool removed = false;
            // Item name is specified.
            int index = getPropertyIndex(i_targetNode, i_propertyName);
            if (0 <= index)
            {
                // Only one element is removed, the last one with that name; earlier duplicates
                // stay in place.
                i_targetNode.RemoveChild(i_targetNode.ChildNodes[index]);
                removed = true;
            }
            return removed;
        }

        /// <summary>
        /// It answers number of elements to move object directory.
        /// If individual faults occur, -1 is responded.
        /// </summary>
        /// <since>2.2.0.0</since>
        /// <param name="i_destPath">Destination Directory path.</param>
        protected static int getDestItemCount(string i_destPath)
        {
            int count = -1;
            try
            {
                // Counts files plus subfolders of the parent of i_destPath. Any failure, including
                // a path whose Parent is null, gives -1.
                CDtDirectoryInfo di = new CDtDirectoryInfo(i_destPath);
                CDtFileInfo[] files = di.Parent.GetFiles();
                CDtDirectoryInfo[] folders = di.Parent.GetDirectories();
                count = files.Length + folders.Length;
            }
            catch (global::System.Exception)
            {

            }

            return count;
        }

        #region Write XML
        /// <summary>
        /// It converts the value of measurement property to string (it assumes that there is a margin of string).
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_Value">Value of measurement property.</param>
        /// <returns>string (it assumes that there is a margin of 'string').</returns>
        private static string ConvertItemPropertyValueToString(object i_Value)
        {
            if (i_Value == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_Value is null.");
            }

            // It is out of ISO8601's 'zone field' specification, and a difference comes (case of the measurement property of item property type 7) if the
            // time part between, the point (.) is lost for, false is it because U is used.
            string valueString = "";
            // Colour is written as #AARRGGBB in upper-case hex with alpha first. For example,
            // opaque red (A=255, R=255, G=0, B=0) gives #FFFF0000.
            if (i_Value is Color)
            {
                Color wkColor = (Color) i_Value;
                valueString = //Instruction of "X2" is in the one who has not teen written in the old source read.
                  String.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}",
                  wkColor.A, wkColor.R, wkColor.G, wkColor.B);
            }
            else if (i_Value is double)
            {
                // The R format round-trips, so the value read back equals the value stored.
                // Invariant culture keeps '.' as the decimal point.
                valueString = ((double) i_Value).ToString("R", CultureInfo.InvariantCulture);
            }
            else if (i_Value is DateTime)
            {
                DateTime dateTime = (DateTime) i_Value;
                // Dates are stored in UTC as yyyy-MM-dd HH:mm:ss.fff with no zone suffix, so
                // anything finer than a millisecond is lost. ToUniversalTime treats a value of
                // unspecified kind as local time.
                dateTime = dateTime.ToUniversalTime();
                valueString = String.Format(CultureInfo.InvariantCulture,
                  "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
                  dateTime.Year, dateTime.Month, dateTime.Day,
                  dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond);
            }
            else if (i_Value is bool)
            {
                // bool.ToString gives True or False.
                valueString = i_Value.ToString();
            }
            else if (i_Value is long)
            {
                valueString = ((long) i_Value).ToString("D", CultureInfo.InvariantCulture);
            }
            else
            {
                // Only string, Color, double, DateTime, bool and long are accepted; any other
                // type, int included, throws.
                valueString = i_Value as string;
                if (valueString == null)
                {
                    throw CDtArgumentException.NewInstance("Argument i_Value isn't supported type.");
                }
            }
            return valueString;
        }

        /// <summary>
        /// It converts measurement property to XmlElement.
        /// Elements and values different from XmlElement by this method specification (2.0) are created.
        /// It is definite whether it is each elementary attribute.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_property">Transform subject item property.</param>
        /// <param name="i_xmlDocument">XmlDocument which created XmlElement.</param>
        /// <returns>Post-Transformation XmlElement.</returns>
        internal static XmlElement ConvertItemPropertyToXmlElementWithoutValue(
                                                       CDtItemProperty i_property, XmlDocument i_xmlDocument)
        {
            if (i_property == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }
            if (i_xmlDocument == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_xmlDocument is null.");
            }

            XmlElement xmlElement = i_xmlDocument.CreateElement(NodeNameItemPropertyElement, string.Empty);
            if (i_property.Format.FullName.Equals("System.String"))
            {
                // xml:space=preserve keeps leading and trailing white space of string values when
                // the file is read back.
                xmlElement.SetAttribute("xml:space", "preserve");
            }

            xmlElement.SetAttribute(AttributeNameItemName, i_property.Item);

            xmlElement.SetAttribute(AttributeNameTypeName, i_property.Format.FullName);

            xmlElement.SetAttribute(AttributeNameCanonicalName, i_property.CanonicalName);

            xmlElement.SetAttribute(AttributeNameDisplayName, i_property.DisplayName);

            xmlElement.SetAttribute(AttributeNameIsRequired, i_property.IsRequired.ToString());

            xmlElement.SetAttribute(AttributeNameIsVisible, i_property.IsVisible.ToString());

            xmlElement.SetAttribute(AttributeNameSearchable, i_property.IsSearchable.ToString());
            // Every type other than Basic is written as Extension.
            if (i_property.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
            {
                xmlElement.SetAttribute(AttributeNameElrovoImplType, "Basic");
            }
            else
            {
                xmlElement.SetAttribute(AttributeNameElrovoImplType, "Extension");
            }

            xmlElement.SetAttribute(AttributeNameUserEditable, i_property.IsUserEditable.ToString());

            xmlElement.SetAttribute(AttributeNameSystemEditable, i_property.IsSystemEditable.ToString());

            xmlElement.SetAttribute(AttributeNameDateOnly, i_property.DateOnly.ToString());

            // Owner is written as the integer value of its enum, not its name.
            xmlElement.SetAttribute(AttributeNameOwner, ((int) i_property.Owner).ToString(
                                                                          CultureInfo.InvariantCulture));

            return xmlElement;
        }

        /// <summary>
        /// It converts measurement property to XmlElement.
        /// Elements and values different from XmlElement by this method specification (2.0) are created.
        /// It is definite whether it is each elementary attribute.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_property">Transform subject item property.</param>
        /// <param name="i_xmlDocument">XmlDocument which created XmlElement.</param>
        /// <returns>Post-Transformation XmlElement.</returns>
        /// <remarks>Implementation of ConvertItemPropertyToXmlElement method in the older source replaced this method.</remarks>
        internal static XmlElement ConvertItemPropertyToXmlElement(
                                                       CDtItemProperty i_property, XmlDocument i_xmlDocument)
        {
            XmlElement xmlElement = ConvertItemPropertyToXmlElementWithoutValue(i_property, i_xmlDocument);
            if (i_property == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }
            if (i_xmlDocument == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_xmlDocument is null.");
            }
            // A null value gives an element with no text child; reading such an element back
            // leaves Value untouched.
            if (i_property.Value != null)
            {
                string valueString = ConvertItemPropertyValueToString(i_property.Value);
                xmlElement.AppendChild(i_xmlDocument.CreateTextNode(valueString));
            }
            return xmlElement;
        }
        #endregion

        #region Read XML
        /// <summary>
        /// It converts the XmlElement element to the measurement property.
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_navigable">XmlElement and element groups which is XPath dramatization enabled.</param>
        /// <returns>Measurement property converting processing subject XmlElement.</returns>
        protected static CDtItemProperty ConvertXmlElementToItemProperty(IXPathNavigable i_navigable)
        {
            XPathNavigator propertyElementNode = i_navigable.CreateNavigator();
            CDtItemProperty data = ConvertXmlElementToItemPropertyWithoutValue(propertyElementNode);
            if ("System.String".Equals(data.Format.FullName))
            {
                data.MaxLength = STRING_MAX_LENGTH; // It defines LENGTH, and not regulates by class DtItemProperty.
                // An Annotation prefix, ignoring case, marks long text, and the name Memo,
                // ignoring case, marks a memo. Any other string is plain text.
                if (data.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
                {
                    data.TextType = DtTextType.Annotation;
                }
                else if (data.Item.Equals("Selnevel.elroVo.Memo", StringComparison.OrdinalIgnoreCase))
                {
                    data.TextType = DtTextType.Note;
                }
                else
                {
                    data.TextType = DtTextType.Text;
                }
            }

            if (propertyElementNode == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_element is null.");
            }
            // The first child is the text node written with the value. An empty element has none,
            // and Value is left as the conversion set it.
            if (propertyElementNode.MoveToFirstChild())
            {
                data.Value = ConvertStringToItemPropertyValue(
                                             propertyElementNode.Value, data.Format);
            }

            return data;
        }
        #endregion


        /// <summary>
        /// Open the file for the DT.
        /// Object unique to system is used.
        /// See #Win32FileOpen
        /// </summary>
        /// <since>1.0.0.0</since>
        /// <param name="i_filePath">File path.</param>
        /// <exception cref="System.Security.SecurityException">Process does not have security privilege to file open.</exception>
        /// <exception cref="IwDomainException">An exception occurred in callee.</exception>
        /// <returns>Object representing WIN32 file handle.</returns>
        protected static FileStream Win32FileCreate(string i_filePath)
        {
            if (String.IsNullOrEmpty(i_filePath))
            {
                throw CDtArgumentException.NewInstance("Argument is null or empty");
            }
            FileStream fileStream = null;
            try
            {
                // For elroVo-Local.
                // We have no shared access for now.
                try
                {
                    // The file is created hidden, for reading and writing, with no sharing.
                    fileStream = CIwFile.CreateHiddenFile(i_filePath, FileAccess.ReadWrite, FileShare.None,
                                                          FileMode.Create);
                }
                catch (CIwHiddenFileCreateFailedException ex)
                {
                    // Path not found
                    if (ex.LastError == 3)
                    {
                        // The Win32 error code of the failed create decides the exception type, so
                        // callers can tell a missing path, denied access and a lock apart. Any
                        // other code is reported as an argument error.
                        throw CDtItemNotFoundException.NewInstance(
                          string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                    // Access denied: Error of access right or folder existence doubtful
                    else if (ex.LastError == 5)
                    {
                        // The inner exception is a new UnauthorizedAccessException rather than ex.
                        // The parent folder's entry count is passed along, as in
                        // dotnetFileOpenWrapper.
                        UnauthorizedAccessException uae = new UnauthorizedAccessException();
                        throw CDtLocalUnauthorizedAccessException.NewInstance(
                          string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath), uae,
                                                getDestItemCount(i_filePath));
                    }
                    // The process cannot access the file because it is being used by another process. ERROR_SHARING_VIOLATION.
                    // The process cannot access the file because another process has locked a portion of the file. ERROR_LOCK_VIOLATION
                    else if (ex.LastError == 32
                      || ex.LastError == 33)
                    {
                        throw CDtItemLockedException.NewInstance(
                          string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                    else
                    {
                        throw CDtArgumentException.NewInstance(
                          string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                }

                return fileStream;
            }
            catch (SecurityException ex)
            {
                s_logger.LogErrorException(ex);
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
                throw CDtUnauthorizedAccessException.NewInstance("SecurityException", ex);
            }
            catch (global::System.Exception ex)
            {
                // This also catches the exceptions thrown for the error codes above; they are
                // logged here and rethrown unchanged.
                s_logger.LogErrorException(ex);
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
                throw;
            }
        }
        #endregion
    }
}
