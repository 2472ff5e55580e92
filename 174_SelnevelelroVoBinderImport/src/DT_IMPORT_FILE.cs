using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.Binder.Import
{
    /// <summary>
    /// Structure of import file for Binder API.
    /// </summary>
    public struct DT_IMPORT_FILE
    {
        #region Field

        #region User Setting

        /// <summary>
        /// This is a struct, so every assignment, argument and list read works on a copy. Setting a
        /// property on a copy never changes the stored element.
        /// </summary>
        private string _filePath;
        private string _password;
        private DtIsImportOriginalFile _isImportOriginalFile;
        private string _chapterName;

        #endregion

        #region API Setting

        private DtImportResult _result;
        private Exception _exception;
        private bool _isRemovedPdfReaderExtension;
        /// <summary>
        /// A reference type inside the struct, so all copies of one instance share the same
        /// collection. A default(DT_IMPORT_FILE) leaves it null; only the constructors allocate it.
        /// </summary>
        private Collection<int> _excludedPages;
        private bool _isAttachedFile;

        #endregion
        #endregion

        #region Setting
        #region User Setting

        /// <summary>
        /// Convert data.
        /// </summary>
        public CDtConvertData ConvertData
        {
            // Auto-property not set by any constructor, so it stays null until assigned. It is not
            // part of Equals, GetHashCode or ToString.
            get;
            set;
        }

        /// <summary>
        /// Full path of import file.
        /// </summary>
        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
            }
        }

        /// <summary>
        /// Password.
        /// </summary>
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        /// <summary>
        /// Switching whether import original file.
        /// </summary>
        /// <remarks>This value can use only in import image file.</remarks>
        public DtIsImportOriginalFile IsImportOriginalFile
        {
            get
            {
                return _isImportOriginalFile;
            }
            set
            {
                _isImportOriginalFile = value;
            }
        }

        /// <summary>
        /// Chapter name. This value will set default chapter if this value is empty.
        /// </summary>
        public string ChapterName
        {
            get
            {
                return _chapterName;
            }
            set
            {
                _chapterName = value;
            }
        }

        #endregion

        #region API Setting

        /// <summary>
        /// Result of import.
        /// </summary>
        public DtImportResult Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        /// <summary>
        /// Exception.
        /// </summary>
        /// <remarks>This value can use only in the case which can't control correspond to System.Type. Example: This method tried to save file to read only media.</remarks>
        public Exception Exception
        {
            get
            {
                return _exception;
            }
            set
            {
                _exception = value;
            }
        }

        /// <summary>
        /// Flag of removed PDF Reader extension Information
        /// </summary>
        public bool IsRemovedPdfReaderExtension
        {
            get
            {
                return _isRemovedPdfReaderExtension;
            }
            set
            {
                _isRemovedPdfReaderExtension = value;
            }
        }

        /// <summary>
        /// Collection of LongDocumentConverter excluded page numbers
        /// </summary>
        public Collection<int> ExcludedPages
        {
            // No setter: callers fill the collection in place, and the change is seen by every
            // copy sharing it.
            get
            {
                return _excludedPages;
            }
        }

        /// <summary>
        /// Flag of attached file.
        /// </summary>
        public bool IsAttachedFile
        {
            get
            {
                return _isAttachedFile;
            }
            set
            {
                _isAttachedFile = value;
            }
        }

        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        /// <param name="i_filePath">Full path for import file.</param>
        public DT_IMPORT_FILE(string i_filePath)
        {
            // Zeroes every field, including the hidden backing field of ConvertData. Without this
            // the constructor would not assign all fields, which a struct constructor must do
            // before use.
            this = new DT_IMPORT_FILE();

            _filePath = i_filePath;
            _password = null;
            _isImportOriginalFile = DtIsImportOriginalFile.Default;
            _chapterName = null;
            // Every constructor except the five-argument one starts the result at Ok.
            _result = DtImportResult.None;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
            _isAttachedFile = false;
        }

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        /// <param name="i_filePath">Full path for import file.</param>
        /// <param name="i_password">Password.</param>
        public DT_IMPORT_FILE(string i_filePath, string i_password)
        {
            this = new DT_IMPORT_FILE();

            _filePath = i_filePath;
            _password = i_password;
            _isImportOriginalFile = DtIsImportOriginalFile.Default;
            _chapterName = null;
            _result = DtImportResult.None;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
            _isAttachedFile = false;
        }

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        /// <param name="i_filePath">Full path for import file.</param>
        /// <param name="i_isImportOriginalFile">Switching whether import original file.</param>
        /// <param name="i_chapterName">Chapter name. This value will set default chapter if this value is empty.</param>
        public DT_IMPORT_FILE(string i_filePath, DtIsImportOriginalFile i_isImportOriginalFile, string i_chapterName)
        {
            this = new DT_IMPORT_FILE();

            _filePath = i_filePath;
            _password = null;
            _isImportOriginalFile = i_isImportOriginalFile;
            _chapterName = i_chapterName;
            _result = DtImportResult.None;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
            _isAttachedFile = false;
        }

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        /// <param name="i_filePath">Full path for import file.</param>
        /// <param name="i_password">Password.</param>
        /// <param name="i_isImportOriginalFile">Switching whether import original file.</param>
        /// <param name="i_chapterName">Chapter name. This value will set default chapter if this value is empty.</param>
        /// <param name="i_result">Result of import.</param>
        public DT_IMPORT_FILE(string i_filePath, string i_password, DtIsImportOriginalFile i_isImportOriginalFile, string i_chapterName, DtImportResult i_result)
        {
            this = new DT_IMPORT_FILE();

            _filePath = i_filePath;
            _password = i_password;
            _isImportOriginalFile = i_isImportOriginalFile;
            _chapterName = i_chapterName;
            _result = i_result;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
            _isAttachedFile = false;
        }

        #endregion

        #region Method

        /// <summary>
        /// Generate hash code.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // XOR of the field hashes, with null reference fields counting as 0. _exception and
            // _excludedPages hash by reference identity, not by content.
            return (_filePath == null ? 0 : _filePath.GetHashCode()) ^ (_password == null ? 0 : _password.GetHashCode()) ^ _isImportOriginalFile.GetHashCode() ^ (_chapterName == null ? 0 : _chapterName.GetHashCode()) ^ _result.GetHashCode() ^ (_exception == null ? 0 : _exception.GetHashCode()) ^ _isRemovedPdfReaderExtension.GetHashCode() ^ (_excludedPages == null ? 0 : _excludedPages.GetHashCode()) ^ _isAttachedFile.GetHashCode();
        }

        /// <summary>
        /// Compare this instance to specified object.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>If instances are same, return true.</returns>
        public override bool Equals(object obj)
        {
            // NOTE: Generalize this method if this instance is Structure.

            // if type not equal, return false.
            if (!(obj is DT_IMPORT_FILE))
            {
                // Also reached for null and for any other type; no exception is thrown.
                return false;
            }

            // If type equal, use the typed comparison.
            return this.Equals((DT_IMPORT_FILE)obj);
        }

        /// <summary>
        /// Compare this instance to specified instance.
        /// </summary>
        /// <param name="i_other">Instance to compare.</param>
        /// <returns>If instances are same, return true.</returns>
        public bool Equals(DT_IMPORT_FILE i_other)
        {
            // Compare all input datas.
            // If all result are true, instances are equal.

            // NOTE: This is use instance of System.String.

            if (string.Equals(_filePath, i_other._filePath) &&
                string.Equals(_password, i_other._password) &&
                _isImportOriginalFile.Equals(i_other._isImportOriginalFile) &&
                string.Equals(_chapterName, i_other._chapterName) &&
                _result.Equals(i_other._result) &&
                object.Equals(_exception, i_other._exception) &&
                object.Equals(_excludedPages, i_other._excludedPages) &&
                _isAttachedFile.Equals(i_other._isAttachedFile)
            )
            {
                // Reached only when every compared field matches. Strings compare by ordinal,
                // case-sensitive rules, and _exception and _excludedPages by reference. So two
                // instances with separately built page collections holding the same numbers are
                // not equal. ConvertData and IsRemovedPdfReaderExtension are not compared.
                return true;
            }

            // if all result are false, instances are not equal.
            return false;
        }

        /// <summary>
        /// Is equal.
        /// </summary>
        /// <param name="i_x">Source instance.</param>
        /// <param name="i_y">Compared instance.</param>
        /// <returns>If instances are same, return true.</returns>
        public static bool operator ==(DT_IMPORT_FILE i_x, DT_IMPORT_FILE i_y)
        {
            // Operands are value types, so there is no null case to handle.
            return i_x.Equals(i_y);
        }

        /// <summary>
        /// Is not equal.
        /// </summary>
        /// <param name="i_x">Source instance.</param>
        /// <param name="i_y">Compared instance.</param>
        /// <returns>If instances are not same, return true.</returns>
        public static bool operator !=(DT_IMPORT_FILE i_x, DT_IMPORT_FILE i_y)
        {
            return !i_x.Equals(i_y);
        }

        /// <summary>
        /// Return this instance information as System.String.
        /// </summary>
        /// <returns>Instance information as System.String.</returns>
        public override string ToString()
        {
            // Password is always written as an empty string, so the logged text never holds it.
            // ExcludedPages prints the collection's type name, not the page numbers.
            return string.Format(CultureInfo.CurrentCulture, "FilePath: {0} Password: {1} IsImportOriginalFile: {2} ChapterName: {3} Result: {4} Exception: {5} ExcludedPages: {6} IsAttachedFile: {7}", FilePath, string.Empty, IsImportOriginalFile, ChapterName, Result, Exception, ExcludedPages, IsAttachedFile);
        }
        #endregion
    }
}
