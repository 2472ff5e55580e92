/*
 * Holds the record of one annotation copy or cut as string name/value pairs, for a later paste.
 * Initialize first stores a per-thread storage path. SetCopyResult or SetCutResult then builds a
 * fresh collection holding the page number and height, the IDs, the grouping data, a new GUID,
 * that path and the editor ID. ClipData hands out or takes in copies of that collection, and
 * IsExistsActuallyStore checks whether a file exists at the stored path. The Set methods and
 * IsExistsActuallyStore throw InvalidOperationException when the calling thread has no path set,
 * so Initialize must run on that thread before them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Reflection;

#endregion

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// 注釈コピー情報クラス
    /// </summary>
    public sealed class CDtAnnotationCopyInfo
    {
        #region static メンバ変数
        /// <summary>
        /// スレッドごとに保持するデータ用ドキュメントパス。
        /// </summary>
        /// <remarks>スレッドごとに固有に持つ領域の指定にThreadStaticを使用します。</remarks>
        [ThreadStatic]
        private static string s_temporaryDocumentPath = string.Empty;
        #endregion

        #region const変数
        /// <summary>コピー元ページ番号</summary>
        internal const string CLIPDATA_NAMEVALUE_PAGE_NUMBER = "PageNumber";
        /// <summary>コピー元ページ高さ</summary>
        internal const string CLIPDATA_NAMEVALUE_PAGE_HEIGHT = "PageHeight";
        /// <summary>注釈数</summary>
        internal const string CLIPDATA_NAMEVALUE_ANNOTATION_COUNT = "AnnotationCount";
        /// <summary>注釈ID列</summary>
        internal const string CLIPDATA_NAMEVALUE_ANNOTATION_LIST = "AnnotationList";
        /// <summary>カット操作</summary>
        internal const string CLIPDATA_NAMEVALUE_CUT_OPERATION = "CutOperation";
        /// <summary>グループ化注釈貼付け情報</summary>
        internal const string CLIPDATA_NAMEVALUE_GROUP_PASTE = "GroupPaste";
        /// <summary>GUID</summary>
        internal const string CLIPDATA_NAMEVALUE_GUID = "GUID";
        /// <summary>注釈情報保存ファイルパス</summary>
        internal const string CLIPDATA_NAMEVALUE_ACTUALLY_STORE = "ActuallyStore";
        /// <summary>コピー元の編集画面ID</summary>
        internal const string CLIPDATA_NAMEVALUE_EDITOR_ID = "EditorID";
        #endregion

        #region private メンバ変数
        /// <summary> コピー情報クリップデータ </summary>
        private NameValueCollection m_clipData;
        #endregion

        #region internal プロパティ
        /// <summary>
        /// 保存先ディレクトリ名
        /// </summary>
        internal static string TemporaryDocumentPath { get { return s_temporaryDocumentPath; } }
        #endregion

        #region public プロパティ
        /// <summary>注釈コピー情報を取得・設定します。</summary>
        /// <remarks>キーは PageNumber, PageHeight, AnnotationCount, AnnotationList, GroupPaste, CutOperation, GUID, ActuallyStore, EditorID です。</remarks>
        public object ClipData
        {
            // The getter returns a new collection copied from m_clipData, so callers can change
            // what they receive without touching the stored data; before any Set call or
            // assignment it returns null.
            get
            {
                NameValueCollection strageData = null;
                if (this.m_clipData != null)
                {
                    strageData = new NameValueCollection(this.m_clipData);
                }
                return strageData;
            }
            set
            {
                // Only a NameValueCollection is accepted; null or a value of any other type leaves
                // the current data as it was and raises no exception.
                NameValueCollection storageData = value as NameValueCollection;
                if (storageData != null)
                {
                    // The accepted value is copied, so later edits by the caller to their own
                    // collection do not reach m_clipData.
                    this.m_clipData = new NameValueCollection(storageData);
                }
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Selnevel.elroVo.Editor.Annotation.Editor.Common.CDtAnnotationCopyInfoのインスタンスを初期化します。
        /// </summary>
        public CDtAnnotationCopyInfo()
        {

        }
        #endregion

        #region publicメソッド

        /// <summary>
        /// 現在のオブジェクトを表すテキスト形式の文字列を取得します。
        /// </summary>
        /// <returns>現在のオブジェクトを表すテキスト。</returns>
        public override string ToString()
        {
            // When no data has been set, the null argument formats as empty text, giving
            // "ClipData: ".
            return string.Format(CultureInfo.CurrentCulture, "ClipData: {0}", this.m_clipData);
        }

        #endregion

        #region メソッド
        /// <summary>
        /// 注釈の保存先ディレクトリパスを初期化します。
        /// </summary>
        /// <param name="i_temporaryDocumentPath">保存先ディレクトリ</param>
        internal static void Initialize(string i_temporaryDocumentPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_temporaryDocumentPath);

                // The field is ThreadStatic, so the path is visible only to the thread that calls
                // Initialize; every other thread must call it too before using the Set methods or
                // IsExistsActuallyStore. A null or empty argument is stored as given and later
                // counts as not initialized.
                s_temporaryDocumentPath = i_temporaryDocumentPath;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 保存された注釈情報が存在するかどうかを判定します
        /// </summary>
        /// <returns>結果</returns>
        internal bool IsExistsActuallyStore()
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // A ThreadStatic field starts as null rather than string.Empty on threads other
                // than the one that ran the static initializer, so IsNullOrEmpty is needed to
                // cover both cases.
                if (string.IsNullOrEmpty(s_temporaryDocumentPath))
                {
                    InvalidOperationException ex = new InvalidOperationException("not initialized.");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    // The error is logged before the throw, and the finally block still writes the
                    // function-end log with a false result.
                    throw ex;
                }

                // With no clip data, or with no ActuallyStore entry or an empty one, the result
                // stays false.
                if (this.m_clipData != null)
                {
                    string actuallyStore = m_clipData[CLIPDATA_NAMEVALUE_ACTUALLY_STORE];
                    if (!string.IsNullOrEmpty(actuallyStore))
                    {
                        // True only if a file exists at the recorded path right now. That path was
                        // captured when the data was built or assigned, so it can differ from this
                        // thread's current path if Initialize has been called again since.
                        result = File.Exists(actuallyStore);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 注釈情報をコピー情報にセットします
        /// </summary>
        /// <param name="i_pageNumber">論理ページ番号</param>
        /// <param name="i_pageHeight">ページの高さ</param>
        /// <param name="i_copyIDs">コピーした注釈IDリスト</param>
        /// <param name="i_groupIndexesList">グループ化貼り付け用のグループ化情報一覧</param>
        /// <param name="i_editorID">編集画面ID</param>
        internal void SetCopyResult(int i_pageNumber, double i_pageHeight, IList<uint> i_copyIDs, string i_groupIndexesList, string i_editorID)
        {
            // Each call replaces the whole clip data with a new collection, so nothing from an
            // earlier copy or cut survives, including a CutOperation key. The GUID is new on every
            // call, so two copies of the same IDs still differ. Numbers are written with
            // InvariantCulture: a height of 841.5 is stored as "841.5" even where the current
            // culture uses a comma.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_pageNumber, i_pageHeight, i_copyIDs, i_groupIndexesList, i_editorID);

                //保存用ディレクトリパスがセットされていない場合はエラー
                if (string.IsNullOrEmpty(s_temporaryDocumentPath))
                {
                    InvalidOperationException ex = new InvalidOperationException("not initialized.");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                //コピーした注釈の注釈IDスペース区切りリスト
                string annotationList = string.Empty;
                // Each ID is followed by a space and the result is trimmed below: [3, 17, 42]
                // becomes "3 17 42 " and then "3 17 42". An empty list gives "" with a count of
                // "0", duplicate IDs are kept as they are, and i_copyIDs must not be null because
                // it is enumerated here.
                foreach (uint id in i_copyIDs)
                {
                    // InvariantCulture keeps the digits free of culture-specific formatting.
                    annotationList += string.Format(CultureInfo.InvariantCulture, "{0} ", id);
                }

                //コピーの値格納
                this.m_clipData = new NameValueCollection()
                {
                    {CLIPDATA_NAMEVALUE_PAGE_NUMBER, i_pageNumber.ToString(CultureInfo.InvariantCulture)}
                    ,{CLIPDATA_NAMEVALUE_PAGE_HEIGHT, i_pageHeight.ToString(CultureInfo.InvariantCulture)}
                    ,{CLIPDATA_NAMEVALUE_ANNOTATION_COUNT, i_copyIDs.Count.ToString(CultureInfo.InvariantCulture)}
                    ,{CLIPDATA_NAMEVALUE_ANNOTATION_LIST, annotationList.Trim()}
                    ,{CLIPDATA_NAMEVALUE_GROUP_PASTE, i_groupIndexesList}
                    ,{CLIPDATA_NAMEVALUE_GUID, Guid.NewGuid().ToString()}
                    ,{CLIPDATA_NAMEVALUE_ACTUALLY_STORE, s_temporaryDocumentPath}
                    ,{CLIPDATA_NAMEVALUE_EDITOR_ID, i_editorID}
                };
            }
            finally
            {
                // Runs even when the not-initialized exception is thrown, so every start log has a
                // matching end log.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 注釈情報をカット情報にセットします
        /// </summary>
        /// <param name="i_pageNumber">論理ページ番号</param>
        /// <param name="i_pageHeight">ページの高さ</param>
        /// <param name="i_cutIDs">カットした注釈IDリスト</param>
        /// <param name="i_groupIndexesList">グループ化貼り付け用のグループ化情報一覧</param>
        /// <param name="i_editorID">編集画面ID</param>
        internal void SetCutResult(int i_pageNumber, double i_pageHeight, IList<uint> i_cutIDs, string i_groupIndexesList, string i_editorID)
        {
            // Works the same as SetCopyResult, except for one extra CutOperation entry whose value
            // is its own key name. A cut record therefore differs from a copy record only by that
            // entry, besides the GUID.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_pageNumber, i_pageHeight, i_cutIDs, i_groupIndexesList, i_editorID);

                //保存用ディレクトリパスがセットされていない場合はエラー
                if (string.IsNullOrEmpty(s_temporaryDocumentPath))
                {
                    InvalidOperationException ex = new InvalidOperationException("not initialized.");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                //カットした注釈の注釈IDスペース区切りリスト
                string annotationList = string.Empty;
                // Same joining as for a copy: [5] gives "5", and an empty list gives "" with a
                // count of "0".
                foreach (uint id in i_cutIDs)
                {
                    annotationList += string.Format(CultureInfo.InvariantCulture, "{0} ", id);
                }

                //カット情報の値格納
                this.m_clipData = new NameValueCollection()
                {
                    {CLIPDATA_NAMEVALUE_PAGE_NUMBER, i_pageNumber.ToString(CultureInfo.InvariantCulture)}
                    ,{CLIPDATA_NAMEVALUE_PAGE_HEIGHT, i_pageHeight.ToString(CultureInfo.InvariantCulture)}
                    ,{CLIPDATA_NAMEVALUE_ANNOTATION_COUNT, i_cutIDs.Count.ToString(CultureInfo.InvariantCulture)}
                    ,{CLIPDATA_NAMEVALUE_ANNOTATION_LIST, annotationList.Trim()}
                    ,{CLIPDATA_NAMEVALUE_GROUP_PASTE, i_groupIndexesList}
                    ,{CLIPDATA_NAMEVALUE_CUT_OPERATION, CLIPDATA_NAMEVALUE_CUT_OPERATION}
                    ,{CLIPDATA_NAMEVALUE_GUID, Guid.NewGuid().ToString()}
                    ,{CLIPDATA_NAMEVALUE_ACTUALLY_STORE, s_temporaryDocumentPath}
                    ,{CLIPDATA_NAMEVALUE_EDITOR_ID, i_editorID}
                };
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
