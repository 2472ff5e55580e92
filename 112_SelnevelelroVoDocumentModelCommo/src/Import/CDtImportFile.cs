/*
 * Describes one document to import and, after the attempt, its outcome. It holds the path,
 * password, chapter name, original-file mode, result, exception, pages to exclude, attachment flag
 * and the per-format ConvertData. Every constructor first runs the parameterless one for defaults,
 * then overwrites the fields it covers. Value equality and the == and != operators compare the
 * plain fields and the excluded-page sequence. DeepClone gives a copy whose page list and
 * ConvertData are duplicated. Excluded pages can be edited in place or replaced through
 * SetExcludedPages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取り込み対象の文書の情報保持を行うクラスです
    /// </summary>
    public class CDtImportFile
    {
        #region fields

        /// <summary>
        /// The parameterless constructor sets string.Empty. The other constructors store whatever
        /// path they are given, null included.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// Null until a constructor or the setter supplies one. ToString never prints it.
        /// </summary>
        private string _password;
        private DtIsImportOriginalFile _isImportOriginalFile;
        private string _chapterName;
        private DtImportResult _result;
        private Exception _exception;
        private bool _isRemovedPdfReaderExtension;
        /// <summary>
        /// Each constructor allocates an empty collection, and SetExcludedPages rejects null and
        /// wraps a new one, so this field is not null after construction.
        /// </summary>
        private Collection<int> _excludedPages;
        /// <summary>
        /// Only the setter and the parameterless constructor write it. The other constructors keep
        /// the false that this() assigned.
        /// </summary>
        private bool _isAttachedFile;

        #endregion fields


        #region properties


        /// <summary>
        /// ファイルパスを取得または設定します。
        /// </summary>
        public string FilePath
        {
            get
            {
                return this._filePath;
            }
            set
            {
                this._filePath = value;
            }
        }

        /// <summary>
        /// 取込対象ファイル情報
        /// </summary>
        public CDtConvertData ConvertData
        {
            // An auto property with no initial value, so it is null until assigned. DeepClone then
            // leaves the clone's ConvertData null too.
            get;
            set;
        }

        /// <summary>
        /// パスワードを取得または設定します。
        /// </summary>
        public string Password
        {
            get
            {
                return this._password;
            }
            set
            {
                this._password = value;
            }
        }

        /// <summary>
        /// 取り込まれたファイルをオリジナルのアプリケーションファイルにするのかどうか
        /// を取得または設定します。
        /// 復号済みのアプリケーションファイルの場合にプロパティがtrueで、復号できないアプリケ
        /// ーションファイルの場合にプロパティがfalseです。
        /// </summary>
        public DtIsImportOriginalFile IsImportOriginalFile
        {
            get
            {
                return this._isImportOriginalFile;
            }
            set
            {
                this._isImportOriginalFile = value;
            }
        }

        /// <summary>
        /// 章名を取得または設定します。
        /// </summary>
        public string Name
        {
            get
            {
                return this._chapterName;
            }

            set
            {
                this._chapterName = value;
            }
        }

        /// <summary>
        /// 処理結果を取得または設定します。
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
        /// 発生した例外情報を取得または設定します。
        /// </summary>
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
        /// etDocumeの未使用PDF Reader拡張情報を復旧されたか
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
        /// 除外対象ページを取得します。
        /// </summary>
        public Collection<int> ExcludedPages
        {
            // Returns the live collection, so callers can add or remove pages in place.
            // SetExcludedPages swaps in a different collection instead of editing this one.
            get
            {
                return _excludedPages;
            }
        }

        /// <summary>
        /// 添付ファイルかどうかを取得または設定します。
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
        #endregion properties

        #region constructors

        /// <summary>
        /// A new instance with no parameters
        /// </summary>
        public CDtImportFile() 
        {
            // Defaults: empty path, no password, Default original-file mode, no chapter name,
            // result None, no exception, both flags false and an empty page list.
            _filePath = string.Empty;
            _password = null;
            _isImportOriginalFile = DtIsImportOriginalFile.Default;
            _chapterName = null;
            _result = DtImportResult.None;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
            _isAttachedFile = false;
        }

        /// <summary>
        /// A new instance
        /// 取り込みファイルパスのみを指定した場合に使用します。
        /// </summary>
        /// <param name="i_filePath"> 取り込むファイルのパス </param>
        public CDtImportFile(string i_filePath) :
            this()
        {
            // this() has already run, so only the path differs from its defaults, and
            // _isAttachedFile keeps false.
            _filePath = i_filePath;
            _password = null;
            _isImportOriginalFile = DtIsImportOriginalFile.Default;
            _chapterName = null;
            _result = DtImportResult.None;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
        }

        /// <summary>
        /// A new instance
        /// 取り込みファイルパスとパスワードのみを指定した場合に使用します。
        /// </summary>
        /// <param name="i_filePath"> 取り込むファイルのパス </param>
        /// <param name="i_password"> ファイルに設定されているパスワード </param>
        public CDtImportFile(string i_filePath, string i_password) :
            this()
        {
            _filePath = i_filePath;
            // Password as given. Null is allowed and is what the one-argument constructor leaves.
            _password = i_password;
            _isImportOriginalFile = DtIsImportOriginalFile.Default;
            _chapterName = null;
            _result = DtImportResult.None;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
        }

        /// <summary>
        /// 取り込みファイルパスと章名のみを指定した場合に使用します。
        /// </summary>
        /// <param name="i_filePath"> 取り込むファイルのパス </param>
        /// <param name="i_isImportOriginalFile"></param>
        /// <param name="i_chapterName"> 章名 </param>
        public CDtImportFile(
            string i_filePath,
            DtIsImportOriginalFile i_isImportOriginalFile,
            string i_chapterName) :
            this()
        {
            _filePath = i_filePath;
            _password = null;
            _isImportOriginalFile = i_isImportOriginalFile;
            _chapterName = i_chapterName;
            _result = DtImportResult.None;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
        }

        /// <summary>
        /// C'tor
        /// すべてのコンストラクタの引数を指定した場合に使用します。
        /// </summary>
        /// <param name="i_filePath"> 取り込むファイルのパス </param>
        /// <param name="i_password"> ファイルに設定されているパスワード </param>
        /// <param name="i_isImportOriginalFile"></param>
        /// <param name="i_chapterName"> 章名 </param>
        /// <param name="i_result"></param>
        public CDtImportFile(
            string i_filePath,
            string i_password,
            DtIsImportOriginalFile i_isImportOriginalFile,
            string i_chapterName,
            DtImportResult i_result) :
            this()
        {
            _filePath = i_filePath;
            _password = i_password;
            _isImportOriginalFile = i_isImportOriginalFile;
            _chapterName = i_chapterName;
            // The only constructor that sets the result from an argument. All others start with
            // DtImportResult.None.
            _result = i_result;
            _exception = null;
            _isRemovedPdfReaderExtension = false;
            _excludedPages = new Collection<int>();
        }
        #endregion constructors

        #region methods


        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"></see>.</returns>
        public override int GetHashCode()
        {
            // XORs the field hashes, using 0 for null reference fields. The page list contributes
            // only its count, so page lists {1,2} and {3,4} add the same value.
            return
                (this._filePath == null ? 0 : this._filePath.GetHashCode()) ^
                (this._password == null ? 0 : this._password.GetHashCode()) ^
                this._isImportOriginalFile.GetHashCode() ^
                (this._chapterName == null ? 0 : this._chapterName.GetHashCode()) ^
                this._result.GetHashCode() ^
                (this._exception == null ? 0 : this._exception.GetHashCode()) ^
                this._isRemovedPdfReaderExtension.GetHashCode() ^
                this._excludedPages.Count.GetHashCode() ^
                this._isAttachedFile.GetHashCode();
        }


        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals(Object obj)
        {
            // Casts with as, so a null or a differently typed object yields null and the method
            // returns false instead of throwing.
            CDtImportFile file = obj as CDtImportFile;
            // Casting to object makes this a plain reference test, so the overloaded == below is
            // not invoked and cannot recurse.
            if ((object)file == null)
            {
                return false;
            }

            return Equals(file);
        }

        /// <summary>
        /// CDtImportFile クラスのインスタンスが等しいかどうかを返します。
        /// </summary>
        /// <param name="i_other"> 他の CDtImportFile クラスのインスタンス </param>
        /// <returns> 2つの値が等しいかどうかを表します。1つ目の値と2つ目の値が同じである場合は true。それ以外の場合は false </returns>
        public bool Equals(CDtImportFile i_other)
        {
            bool ret = false;

            if ((object)i_other != null)
            {
                // string.Equals compares ordinally and treats two nulls as equal. The exception
                // matches only by reference, since Exception does not override Equals. Page lists
                // must hold the same numbers in the same order, so {2,5} differs from {5,2}.
                // ConvertData and IsRemovedPdfReaderExtension are not compared.
                if (string.Equals(_filePath, i_other._filePath) &&
                    string.Equals(_password, i_other._password) &&
                    object.Equals(_isImportOriginalFile, i_other._isImportOriginalFile) &&
                    string.Equals(_chapterName, i_other._chapterName) &&
                    object.Equals(_result, i_other._result) &&
                    object.Equals(_exception, i_other._exception) &&
                    _excludedPages.SequenceEqual(i_other._excludedPages) &&
                    object.Equals(_isAttachedFile, i_other._isAttachedFile))
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }

            // Stays false when i_other is null.
            return ret;
        }

        /// <summary>
        /// 2 つの値が等しいかどうかを返します。
        /// </summary>
        /// <param name="i_x"> CDtImportFile クラスのインスタンス </param>
        /// <param name="i_y"> 別の CDtImportFile クラスのインスタンス </param>
        /// <returns> 2つの値が等しいかどうかを表します。i_X パラメータと i_Y パラメータが等しい場合は true。それ以外の場合は false </returns>
        public static bool operator ==(CDtImportFile i_x, CDtImportFile i_y)
        {
            bool ret = false;

            // With a non-null left side, the instance Equals decides, and it returns false for a
            // null right side.
            if ((object)i_x != null)
            {
                ret = i_x.Equals(i_y);
            }
            else
            {
                // Two nulls are equal; a null and a non-null are not.
                ret = (object)i_y == null;
            }

            return ret;
        }

        /// <summary>
        /// 2 つの値が等しくないかどうかを返します。
        /// </summary>
        /// <param name="i_x"> CDtImportFile クラスのインスタンス </param>
        /// <param name="i_y"> 別の CDtImportFile クラスのインスタンス </param>
        /// <returns> 2つの値が等しくないかどうかを表します。i_X パラメータと i_Y パラメータが等しくない場合は true。それ以外の場合は false </returns>
        public static bool operator !=(CDtImportFile i_x, CDtImportFile i_y)
        {
            bool ret = true;

            if ((object)i_x != null)
            {
                // The exact negation of ==, with the same null handling.
                ret = !i_x.Equals(i_y);
            }
            else
            {
                ret = (object)i_y != null;
            }

            return ret;
        }


        /// <summary>
        /// 現在の CDtImportFile オブジェクトを表す文字列を返します。
        /// </summary>
        /// <returns> 現在の CDtImportFile オブジェクトを表す文字列 </returns>
        public override string ToString()
        {
            // The password slot is always filled with string.Empty, so the output never contains
            // the password.
            return string.Format(
                        CultureInfo.CurrentCulture,
                        "FilePath: {0} Password: {1} IsImportOriginalFile: {2} Name: {3} Result: {4} Exception: {5} ExcludedPages: {6} IsAttachedFile: {7}",
                         this.FilePath,
                         string.Empty,
                         this.IsImportOriginalFile,
                         this.Name,
                         this.Result,
                         this.Exception,
                         this.ExcludedPages,
                         this.IsAttachedFile);
        }

        /// <summary>
        /// Data & data(deep) copy(cloning) method
        /// </summary>
        /// <returns></returns>
        public CDtImportFile DeepClone()
        {
            // Starts from the parameterless constructor and then overwrites every field, so a
            // field added to the class must also be copied here.
            CDtImportFile clonedFile = new CDtImportFile();
            clonedFile._chapterName = _chapterName;
            // The exception object is shared with the source, not duplicated.
            clonedFile._exception = _exception;
            // A new collection over a new List<int>, so adding a page to the clone does not change
            // the source.
            clonedFile._excludedPages = new Collection<int>(new List<int>(_excludedPages));
            clonedFile._filePath = _filePath;
            clonedFile._isAttachedFile = _isAttachedFile;
            clonedFile._isImportOriginalFile = _isImportOriginalFile;
            clonedFile._isRemovedPdfReaderExtension = _isRemovedPdfReaderExtension;
            clonedFile._password = _password;
            clonedFile._result = _result;

            // ConvertData is cloned through its own DeepClone, which returns the matching
            // subclass.
            if (ConvertData != null)
            {
                clonedFile.ConvertData = ConvertData.DeepClone();
            }

            return clonedFile;
        }

        // P2.5-X

        /// <summary>
        /// set excluded pages
        /// </summary>
        /// <param name="i_excludedPages"></param>
        public void SetExcludedPages(IList<int> i_excludedPages)
        {
            // Rejecting null keeps _excludedPages from becoming null.
            if (i_excludedPages == null)
            {
                throw new ArgumentNullException("i_excludedPages");
            }

            // Collection<int>(IList<int>) wraps the given list instead of copying it, so later
            // changes the caller makes to i_excludedPages show through ExcludedPages. If the list
            // is read-only, such as an array, adding through ExcludedPages throws
            // NotSupportedException.
            this._excludedPages = new Collection<int>(i_excludedPages);
        }

        #endregion methods
    }
}
