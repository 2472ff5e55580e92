/*
 * Holds one XML document file open through a FileStream and converts item properties between
 * CDtItemProperty objects and child elements of an XML node. OpenFile closes any earlier stream
 * and then either opens the file for shared reading or deletes and recreates it as a hidden file
 * with exclusive access. SaveToFile writes XmlDoc back through that stream, and CloseFile releases
 * it. Subclasses set FilePath, parse Stream into XmlDoc in LoadToMemory, and write a fresh file in
 * CreateNewIwz from the text loadTemplate returns, which comes from the first existing path
 * getTemplateFilePath lists or else from an embedded resource. Framework and Win32 failures are
 * translated into the Dt exception types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;

namespace Selnevel.elroVo.DMS.SampleLibrary.IwzToolkit
{
    /// <summary>
    /// Instances are stateful: Stream, IsFileOpened, FilePath and XmlDoc are shared by the instance
    /// methods, so the expected order is set FilePath, OpenFile, LoadToMemory, edit, SaveToFile,
    /// CloseFile.
    /// </summary>
    internal abstract class CDtAbstractIwz : CDtItemPropertyXmlConverter
    {
        /// <summary>
        /// Assigned as MaxLength to each string-typed property that ConvertXmlElementToItemProperty
        /// reads back.
        /// </summary>
        protected const int STRING_MAX_LENGTH = 0;

        /// <summary>
        /// Win32 error codes read from CIwHiddenFileCreateFailedException.LastError in
        /// win32FileCreate to choose which Dt exception to throw; any other code becomes a
        /// CDtArgumentException.
        /// </summary>
        private const int ERROR_PATH_NOT_FOUND = 3;
        private const int ERROR_ACCESS_DENIED = 5;
        private const int ERROR_SHARING_VIOLATION = 32;
        private const int ERROR_LOCK_VIOLATION = 33;

        /// <summary>
        /// One logger shared by every instance and subclass; win32FileCreate logs each failure here
        /// before rethrowing.
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        /// <summary>
        /// Assigned by OpenFile and closed by CloseFile; LoadToMemory and SaveToFile go through it,
        /// so the file must be opened first.
        /// </summary>
        protected System.IO.FileStream Stream { get; set; }

        /// <summary>
        /// Guards CloseFile, so a second close, or a close before any open, does nothing.
        /// </summary>
        public bool IsFileOpened { get; set;}
        /// <summary>
        /// Path used by OpenFile; subclasses assign it in their constructors.
        /// </summary>
        internal string FilePath { get; set;}
        /// <summary>
        /// Parsed document; null until a subclass's LoadToMemory assigns it, and SaveToFile
        /// requires it.
        /// </summary>
        internal XmlDocument XmlDoc { get; set; }

        /// <summary>
        /// Parses the open Stream into XmlDoc; call after OpenFile.
        /// </summary>
        public abstract void LoadToMemory();
        /// <summary>
        /// Writes a new file at FilePath from the text loadTemplate returns.
        /// </summary>
        public abstract void CreateNewIwz();
        /// <summary>
        /// Name of the manifest resource, looked up in the runtime type's assembly, used when no
        /// template file path exists.
        /// </summary>
        protected abstract string TemplateResource { get; }
        /// <summary>
        /// Candidate template file paths, tried in list order; the first existing one wins.
        /// </summary>
        protected abstract IList<string> getTemplateFilePath();


        #region method for iwz file
        /// <summary>
        /// Open iwz file.
        /// Specified io mode DtIwzFileOpenMode.Write or DtIwzFileOpenMode.Create, if the file exists, deletes the old file, create a new file.
        /// </summary>
        /// <param name="i_iwzFileOpenMode">File open mode.</param>
        /// <exception cref="DtAccessDeniedException">Not found a file.</exception>
        /// <exception cref="DtItemLockedException">Failed to exclusive lock, because the file is opened by other user.
        /// </exception>
        /// <exception cref="DtUnauthorizedAccessException">Desktop app is not permissions for file access.</exception>
        /// <exception cref="DtArgumentException">The value of argument was invaild.</exception>
        public virtual void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            // Releases any stream from an earlier open, so calling OpenFile twice does not leak a
            // handle.
            CloseFile();
            
            if (DtIwzFileOpenMode.Read == i_iwzFileOpenMode)
            {
                // Read goes through File.Open with FileMode.Open, read access and FileShare.Read,
                // so other readers are allowed but the file must already exist.
                Stream = OpenFileStream(FilePath, i_iwzFileOpenMode);
            }
            else if (DtIwzFileOpenMode.Write == i_iwzFileOpenMode)
            {
                // Write removes the existing file before creating it, so the result is a new,
                // empty hidden file with exclusive access.
                CDtCommonItemOperation.DotnetFileDeleteWrapper(FilePath);
                Stream = win32FileCreate(FilePath);
            }
            else // DtIwzFileOpenMode.Create
            {
                // Create relies on FileMode.Create to truncate an existing file, without the
                // separate delete step.
                Stream = win32FileCreate(FilePath);
            }
            
            // Set only after the stream was obtained; any exception above leaves the object
            // closed, since CloseFile ran first.
            IsFileOpened = true;
        }

        /// <summary>
        /// Wraps File.Open and maps each framework exception to a Dt exception. The specific types
        /// must stay before their bases: ArgumentNullException and ArgumentOutOfRangeException
        /// before ArgumentException, and PathTooLong, DirectoryNotFound and FileNotFound before
        /// IOException; otherwise the broader clause would catch them.
        /// </summary>
        private static FileStream dotnetFileOpenWrapper(string i_filePath, FileMode i_fileMode, FileAccess i_fileAccess, FileShare i_fileShare)
        {
            try
            {
                return System.IO.File.Open(i_filePath, i_fileMode, i_fileAccess, i_fileShare);
            }
            catch (System.ArgumentNullException e)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=null", e);
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
            }
            catch (System.ArgumentException e)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
            }
            catch (System.IO.PathTooLongException e)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
            }
            catch (System.IO.DirectoryNotFoundException e)
            {
                // A missing directory becomes an item-not-found error.
                throw CDtItemNotFoundException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
            }
            catch (System.IO.FileNotFoundException e)
            {
                // A missing file is reported as access denied, matching the
                // DtAccessDeniedException documented on OpenFile.
                throw CDtAccessDeniedException.NewInstance("File not founded. Path=" + i_filePath, e);
            }
            catch (System.IO.IOException e)
            {
                // Any other IOException, such as a sharing violation from another open handle, is
                // reported as a lock.
                throw CDtItemLockedException.NewInstance("File open failed. Path=" + i_filePath, e);
            }
            catch (System.UnauthorizedAccessException e)
            {
                throw CDtUnauthorizedAccessException.NewInstance("File open failed. Path=" + i_filePath, e);
            }
            catch (System.NotSupportedException e)
            {
                throw CDtArgumentException.NewInstance("Argument is illegal. Path=" + i_filePath, e);
            }
        }

        /// <summary>
        /// Translates a DtIwzFileOpenMode into File.Open arguments. Read opens an existing file
        /// read-only with shared reading, while Write and Create both use FileMode.Create with
        /// read-write access and no sharing; Write also deletes the file first.
        /// </summary>
        protected static FileStream OpenFileStream(string i_filePath, DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            // These defaults describe Read mode; the branches below overwrite them for the other
            // two modes.
            System.IO.FileMode fileMode = System.IO.FileMode.Open;
            System.IO.FileAccess fileAccess = System.IO.FileAccess.Read;
            System.IO.FileShare fileShare = System.IO.FileShare.Read;

            if (DtIwzFileOpenMode.Write == i_iwzFileOpenMode)
            {
                CDtCommonItemOperation.DotnetFileDeleteWrapper(i_filePath);
                fileMode = System.IO.FileMode.Create;
                fileAccess = System.IO.FileAccess.ReadWrite;
                fileShare = System.IO.FileShare.None;
            }
            else if (DtIwzFileOpenMode.Create == i_iwzFileOpenMode)
            {
                fileMode = System.IO.FileMode.Create;
                fileAccess = System.IO.FileAccess.ReadWrite;
                fileShare = System.IO.FileShare.None;
            }

            return dotnetFileOpenWrapper(i_filePath, fileMode, fileAccess, fileShare);
        }

        /// <summary>
        /// Creates the file as a hidden file through CIwFile with read-write access, no sharing and
        /// FileMode.Create, and translates the native error code of a failure into a Dt exception.
        /// </summary>
        private static FileStream win32FileCreate(string i_filePath)
        {
            // Null or empty paths are rejected before any native call.
            if (string.IsNullOrEmpty(i_filePath))
            {
                throw CDtArgumentException.NewInstance("Argument is null or empty");
            }

            FileStream fileStream = null;

            try
            {
                try
                {
                    fileStream = CIwFile.CreateHiddenFile(i_filePath, FileAccess.ReadWrite, FileShare.None, FileMode.Create);
                }
                catch (CIwHiddenFileCreateFailedException e)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath);

                    // Example: a path whose folder does not exist yields LastError 3 and a
                    // CDtItemNotFoundException; a file held open by another process yields 32 and
                    // a CDtItemLockedException.
                    if (e.LastError == ERROR_PATH_NOT_FOUND)
                    {
                        throw CDtItemNotFoundException.NewInstance(message);
                    }
                    if (e.LastError == ERROR_ACCESS_DENIED)
                    {
                        throw CDtUnauthorizedAccessException.NewInstance(message);
                    }
                    if (e.LastError == ERROR_SHARING_VIOLATION || e.LastError == ERROR_LOCK_VIOLATION)
                    {
                        throw CDtItemLockedException.NewInstance(message);
                    }
                    throw CDtArgumentException.NewInstance(message);
                }
            }
            catch (System.Security.SecurityException e)
            {
                // A SecurityException is logged and turned into an unauthorized-access error.
                s_logger.LogErrorException(e);
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
                throw CDtUnauthorizedAccessException.NewInstance("SecurityException", e);
            }
            catch (System.Exception e)
            {
                // Every other exception, including the Dt exceptions thrown by the inner catch, is
                // logged here and rethrown unchanged.
                s_logger.LogErrorException(e);
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
                throw;
            }

            return fileStream;
        }

        /// <summary>
        /// Save xml data on memory to file.
        /// </summary>
        public void SaveToFile()
        {
            // Needs XmlDoc loaded and Stream opened with write access (Write or Create mode).
            // OpenFile does not touch XmlDoc, so a document loaded under Read mode can still be
            // saved after reopening in Write mode, which starts from an empty file.
            XmlDoc.Save(Stream);
            Stream.Flush();
        }

        /// <summary>
        /// Close iwz file.
        /// If not opened, do nothing.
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
        /// Returns the whole template as a string, decoding it as UTF-16 (Encoding.Unicode), the
        /// same encoding CreateNewIwz writes with.
        /// </summary>
        protected string loadTemplate()
        {
            string template = null;
            Stream stream = null;

            try
            {
                stream = getTemplateFileStream();
                using (TextReader reader = new StreamReader(stream, Encoding.Unicode))
                {
                    // The reader now owns the stream and closes it on disposal; clearing the local
                    // keeps the finally block from closing it again, so that block only acts if
                    // the StreamReader could not be built.
                    stream = null;
                    template = reader.ReadToEnd();
                    reader.Close();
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
        /// Opens, with shared reading, the first listed path that is non-empty and exists. If none
        /// exists, it falls back to the manifest resource named by TemplateResource in the assembly
        /// of the runtime type, so a subclass in another assembly looks in its own;
        /// GetManifestResourceStream yields null when no such resource exists.
        /// </summary>
        private Stream getTemplateFileStream()
        {
            Stream templateStream = null;

            foreach (string templateFile in getTemplateFilePath())
            {
                if (!string.IsNullOrEmpty(templateFile) && File.Exists(templateFile))
                {
                    templateStream = new FileStream(templateFile, FileMode.Open, FileAccess.Read, FileShare.Read);
                    if (templateStream != null)
                    {
                        break;
                    }
                }
            }

            if (templateStream == null)
            {
                templateStream = GetType().Assembly.GetManifestResourceStream(TemplateResource);
            }

            return templateStream;
        }

        #endregion


        #region xml operation method

        /// <summary>
        /// Returns the position, among i_targetNode's children, of the child whose item-name
        /// attribute equals i_targetId, or -1 when the node is null, has no children or has no
        /// match; a null id throws. Every child is cast to XmlElement, so the node must hold only
        /// elements.
        /// </summary>
        internal static int getPropertyIndex(XmlNode i_targetNode, string i_targetId)
        {
            if (i_targetId == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_targetId is null.");
            }

            int index = -1;

            if (i_targetNode == null)
            {
                return index;
            }

            XmlNodeList childNodes = i_targetNode.ChildNodes;
            int count = childNodes.Count;
            if (count < 1)
            {
                return index;
            }

            // Scanning from the last child means the last duplicate wins: for children named A, B,
            // A and id A, i starts at 2 and 2 is returned.
            for (int i = count - 1; 0 <= i; i--)
            {
                XmlElement element = (XmlElement) childNodes[i];
                if (i_targetId.Equals(element.GetAttribute(AttributeNameItemName)))
                {
                    return i;
                }
            }

            return index;
        }


        /// <summary>
        /// Removes the element named by the property's Item value; a null property throws.
        /// </summary>
        internal static bool removeItemPropertyElementFromXmlNode(XmlNode i_targetNode, CDtItemProperty i_property)
        {
            if (i_property == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }

            return removeItemPropertyElementFromXmlNode(i_targetNode, i_property.Item);
        }

        /// <summary>
        /// Removes at most one child, the last whose name attribute matches, and reports whether
        /// one was removed; unlike getPropertyIndex, it rejects a null node instead of reporting no
        /// match.
        /// </summary>
        internal static bool removeItemPropertyElementFromXmlNode(XmlNode i_targetNode, string i_propertyName)
        {
            if (i_targetNode == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_targetNode is null.");
            }

            bool retVal = false;

            int index = getPropertyIndex(i_targetNode, i_propertyName);
            if (0 <= index)
            {
                i_targetNode.RemoveChild(i_targetNode.ChildNodes[index]);
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Serializes a property value with culture-independent formats; Color, double, DateTime,
        /// bool and string are supported, and any other type or null throws.
        /// </summary>
        private static string ConvertItemPropertyValueToString(Object i_Value)
        {
            if (i_Value == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_Value is null.");
            }

            string retVal = "";
            if (i_Value is Color)
            {
                Color colValue = (Color)i_Value;
                // Alpha comes first, with two uppercase hex digits per channel: A=255, R=16, G=32,
                // B=48 gives "#FF102030".
                retVal = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", colValue.A, colValue.R, colValue.G, colValue.B);
            }
            else if (i_Value is double)
            {
                double realValue = (double)i_Value;
                // The "R" round-trip format keeps every digit needed to parse the same double
                // back, with '.' as the decimal separator.
                retVal = realValue.ToString("R", CultureInfo.InvariantCulture);
            }
            else if (i_Value is DateTime)
            {
                DateTime timeValue = (DateTime)i_Value;
                // Values are stored in UTC; ToUniversalTime treats a value of Kind Unspecified as
                // local time.
                timeValue = timeValue.ToUniversalTime();

                // Fixed widths of 4-2-2 for the date and 2:2:2.3 for the time; for example, 9 h 5
                // min 7 s 42 ms prints as 09:05:07.042.
                retVal = string.Format(CultureInfo.InvariantCulture, "{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}", timeValue.Year, timeValue.Month, timeValue.Day, timeValue.Hour, timeValue.Minute, timeValue.Second, timeValue.Millisecond);
            }
            else if (i_Value is bool)
            {
                // bool.ToString gives "True" or "False".
                retVal = i_Value.ToString();
            }
            else
            {
                // Strings pass through unchanged; the as-cast yields null for every remaining
                // type, which is then rejected.
                retVal = i_Value as string;
                if (retVal == null)
                {
                    throw CDtArgumentException.NewInstance("Argument i_Value isn't supported type.");
                }
            }
            return retVal;
        }


        /// <summary>
        /// Builds an empty property element that carries the property's metadata as attributes;
        /// ConvertItemPropertyToXmlElement adds the value, if any.
        /// </summary>
        internal static XmlElement ConvertItemPropertyToXmlElementWithoutValue(CDtItemProperty i_property, XmlDocument i_xmlDocument)
        {
            if (i_property == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }
            if (i_xmlDocument == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_xmlDocument is null.");
            }


            XmlElement retVal = i_xmlDocument.CreateElement(NodeNameItemPropertyElement, "");
            if (i_property.Format.FullName.Equals("System.String"))
            {
                // Marks string elements with xml:space="preserve" so a whitespace-only value is
                // not discarded as insignificant whitespace when the document is loaded again.
                retVal.SetAttribute("xml:space", "preserve");
            }
            retVal.SetAttribute(AttributeNameItemName, i_property.Item);
            retVal.SetAttribute(AttributeNameTypeName, i_property.Format.FullName);
            retVal.SetAttribute(AttributeNameCanonicalName, i_property.CanonicalName);
            retVal.SetAttribute(AttributeNameDisplayName, i_property.DisplayName);
            // Booleans are written with bool.ToString, so as "True" or "False".
            retVal.SetAttribute(AttributeNameIsRequired, i_property.IsRequired.ToString());
            retVal.SetAttribute(AttributeNameIsVisible, i_property.IsVisible.ToString());
            retVal.SetAttribute(AttributeNameSearchable, i_property.IsSearchable.ToString());
            // Only BASIC_ITEM_PROPERTY maps to "Basic"; every other type is written as
            // "Extension".
            if (i_property.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
            {
                retVal.SetAttribute(AttributeNameElrovoImplType, "Basic");
            }
            else
            {
                retVal.SetAttribute(AttributeNameElrovoImplType, "Extension");
            }
            retVal.SetAttribute(AttributeNameUserEditable, i_property.IsUserEditable.ToString());
            retVal.SetAttribute(AttributeNameSystemEditable, i_property.IsSystemEditable.ToString());
            retVal.SetAttribute(AttributeNameDateOnly, i_property.DateOnly.ToString());
            // Owner is stored as its numeric enum value, formatted with the invariant culture.
            retVal.SetAttribute(AttributeNameOwner, ((int)i_property.Owner).ToString(CultureInfo.InvariantCulture));

            return retVal;
        }

        /// <summary>
        /// Adds the serialized value as a text child; a null value leaves the element without
        /// children, which ConvertXmlElementToItemProperty reads back with no value assigned.
        /// </summary>
        internal static XmlElement ConvertItemPropertyToXmlElement(CDtItemProperty i_property, XmlDocument i_xmlDocument)
        {
            XmlElement retVal = ConvertItemPropertyToXmlElementWithoutValue(i_property, i_xmlDocument);

            if (i_property == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_property is null.");
            }
            if (i_xmlDocument == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_xmlDocument is null.");
            }

            if (i_property.Value != null)
            {
                string valueString = ConvertItemPropertyValueToString(i_property.Value);
                retVal.AppendChild(i_xmlDocument.CreateTextNode(valueString));
            }
            return retVal;
        }

        /// <summary>
        /// Reads the metadata attributes through the base converter and fills string-type defaults.
        /// It then parses the first child's text, if any, with ConvertStringToItemPropertyValue
        /// using the property's Format.
        /// </summary>
        protected static CDtItemProperty ConvertXmlElementToItemProperty(IXPathNavigable i_navigable)
        {
            XPathNavigator navigator = i_navigable.CreateNavigator();
            CDtItemProperty retVal = ConvertXmlElementToItemPropertyWithoutValue(navigator);

            //DefaultIWZの項目プロパティの情報が空の時にデフォルト値を入れる
            if ("System.String".Equals(retVal.Format.FullName))
            {
                retVal.MaxLength = STRING_MAX_LENGTH;

                // Items whose name begins with the annotation prefix, compared case-insensitively,
                // become annotation text; all other strings are plain text.
                if (retVal.Item.StartsWith("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase))
                {
                    retVal.TextType = DtTextType.Annotation;
                }
                else
                {
                    retVal.TextType = DtTextType.Text;
                }
            }

            if (navigator == null)
            {
                throw CDtArgumentException.NewInstance("Argument i_element is null.");
            }

            // An element without a child node keeps whatever Value the attribute conversion set.
            if (navigator.MoveToFirstChild())
            {
                retVal.Value = ConvertStringToItemPropertyValue(navigator.Value, retVal.Format);
            }

            return retVal;
        }

        #endregion
    }
}
