/*
 * Edits a document made of chapters and pages by holding a CDtDocumentStructure, which inherited
 * composition code reaches through the overridden EditDocument property. Print settings live at
 * three levels: document, chapter and page. Each level can be set one attribute at a time,
 * replaced whole or cleared, and is read back through CDtInvalidAttributeValueConverter using a
 * cloned set of defaults and the print mode from CDtPrintInfo. SetPrintInfo must run before any
 * getter that converts, or checkInvalidPrintInfo throws. Each page also keeps variable field IDs,
 * which are copied, pasted or duplicated through the CDtVDPManager given to SetVariableManager.
 * Most members lock m_lockObject.
 */
namespace Selnevel.elroVo.Binder
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.Serialization.Formatters.Binary;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.Editor.Variable;

    /// <summary>
    /// 目次、章、ページから構成されるドキュメントを表します.
    /// </summary>
    public class CDtDocumentStructureEditor : CDtDocumentCompositionEditor, IDisposable
    {
        /// <summary>
        /// ログ用のクラス名を表す定数です.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentStructureEditor";

        #region Fields

        /// <summary>
        /// 編集中のドキュメント構造を表す変数です.
        /// </summary>
        private CDtDocumentStructure m_documentStructure = null;

        /// <summary>
        /// Disposeメソッドが呼ばれたか否かのフラグです.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// 標準値として使用される印刷設定を表す変数です.
        /// </summary>
        private CDtPrintSettings _defaultPrintSettings = null;

        /// <summary>
        /// 印刷情報
        /// </summary>
        private CDtPrintInfo m_printInfo = null;

        /// <summary>
        /// 可変データマネージャー
        /// </summary>
        private CDtVDPManager m_variableManager = null;
        #endregion // Fields

        #region Properties

        /// <summary>
        /// 編集中のドキュメントを取得します.
        /// </summary>
        protected override CDtDocumentComposition EditDocument
        {
            // Overriding the base property lets inherited code that reads EditDocument work on
            // m_documentStructure instead of on any document the base class keeps itself.
            get
            {
                return this.m_documentStructure;
            }
        }

        /// <summary>
        /// 標準値として使用される印刷設定の複製を取得します.
        /// </summary>
        public CDtPrintSettings DefaultPrintSettings
        {
            // Clone is called on every read, so callers get a new object rather than the reference
            // held in _defaultPrintSettings. When the editor was built from a file path or by the
            // private constructor, this field was never assigned and keeps its null initializer.
            get
            {
                return this._defaultPrintSettings.Clone() as CDtPrintSettings;
            }
        }

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// CDtDocumentStructureEditorの新しいインスタンスを初期化します.
        /// </summary>
        private CDtDocumentStructureEditor()
        {
            // Only the static GetVariableFieldIDList(string) uses this constructor. It starts with
            // an empty CDtDocumentStructure that Deserialize then replaces, and it leaves the
            // defaults and the print info null, because that caller only reads variable field IDs
            // afterwards.
            try
            {
                // Start and end logging sit in try and finally, so the end entry is written even
                // when an exception leaves the method; the same pairing wraps almost every member
                // of this class.
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.CDtDocumentStructureEditor");

                this.m_documentStructure = new CDtDocumentStructure();
                this.m_disposed = false;
                this._defaultPrintSettings = null;
                this.m_printInfo = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.CDtDocumentStructureEditor");
            }
        }

        /// <summary>
        /// CDtDocumentStructureEditorの新しいインスタンスを初期化します.
        /// </summary>
        /// <param name="i_defaultPrintSettings">標準値として使用される印刷設定を指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_defaultPrintSettingsの参照が不正です</para>
        /// </exception>
        public CDtDocumentStructureEditor(CDtPrintSettings i_defaultPrintSettings)
        {
            // Builds an editor over a new, empty structure with no chapters of its own yet; the
            // caller's defaults are kept only as a clone, and print info and the variable manager
            // must be supplied later.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.CDtDocumentStructureEditor",
                    @"Argument1 = {0}", "CDtPrintSettings");

                if (i_defaultPrintSettings == null)
                {
                    throw new ArgumentNullException("i_defaultPrintSettings");
                }

                this.m_documentStructure = new CDtDocumentStructure();
                this.m_disposed = false;
                // The field receives the clone, not the caller's reference, and
                // DefaultPrintSettings clones once more on the way out, so the converters never
                // work on an object the caller passed in or received.
                this._defaultPrintSettings = i_defaultPrintSettings.Clone() as CDtPrintSettings;
                // m_printInfo stays null until SetPrintInfo is called; until then
                // GetDocumentValue, GetChapterValue, GetPageValue and the Get…PrintSettings
                // methods all throw InvalidOperationException through checkInvalidPrintInfo.
                this.m_printInfo = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.CDtDocumentStructureEditor");
            }
        }

        /// <summary>
        /// CDtDocumentStructureEditorの新しいインスタンスを初期化します.
        /// </summary>
        /// <param name="i_defaultPrintSettings">標準値として使用される印刷設定を指定します</param>
        /// <param name="io_documentStructure">初期値となるドキュメントを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_defaultPrintSettingsの参照が不正です</para>
        /// <para>io_documentStructureの参照が不正です</para>
        /// </exception>
        private CDtDocumentStructureEditor(CDtPrintSettings i_defaultPrintSettings, CDtDocumentComposition io_documentStructure)
        {
            // Copy calls this with a structure it has just copied; being private, only code inside
            // this class can hand a raw composition to it. Both arguments are checked before any
            // field is written.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.CDtDocumentStructureEditor",
                    @"Argument1 = {0} : Argument2 = {1}", "CDtPrintSettings", "CDtDocumentComposition");

                if (i_defaultPrintSettings == null)
                {
                    throw new ArgumentNullException("i_defaultPrintSettings");
                }

                if (io_documentStructure == null)
                {
                    throw new ArgumentNullException("io_documentStructure");
                }

                this._defaultPrintSettings = i_defaultPrintSettings.Clone() as CDtPrintSettings;
                this.m_printInfo = null;
                // The composition is passed to the CDtDocumentStructure constructor, so the field
                // always holds a new object, distinct from io_documentStructure even when the
                // argument already is a CDtDocumentStructure.
                this.m_documentStructure = new CDtDocumentStructure(io_documentStructure);
                this.m_disposed = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.CDtDocumentStructureEditor");
            }
        }
        
        /// <summary>
        /// CDtDocumentStructureEditorの新しいインスタンスを初期化します.
        /// </summary>
        /// <param name="i_defaultPrintSettings">標準値として使用される印刷設定を指定します</param>
        /// <param name="i_editDocument">初期値となるドキュメントを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_defaultPrintSettingsの参照が不正です</para>
        /// <para>i_editDocumentの参照が不正です</para>
        /// </exception>
        public CDtDocumentStructureEditor(CDtPrintSettings i_defaultPrintSettings, CDtDocumentCompositionEditor i_editDocument) : base(i_editDocument)
        {
            // The base constructor receives i_editDocument before this body runs, so the null
            // check below only runs after the base has already been given the argument. The
            // structure is then built from what the base class exposes as its document.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor()",
                    @"Argument1 = {0} : Argument2 = {1}", "CDtPrintSettings", "CDtDocumentCompositionEditor");
                if (i_defaultPrintSettings == null)
                {
                    throw new ArgumentNullException("i_defaultPrintSettings");
                }

                if (i_editDocument == null)
                {
                    throw new ArgumentNullException("i_editDocument");
                }

                this._defaultPrintSettings = i_defaultPrintSettings.Clone() as CDtPrintSettings;
                this.m_printInfo = null;
                // base.EditDocument is used explicitly because this.EditDocument is overridden to
                // return m_documentStructure, which is still null at this point in construction.
                this.m_documentStructure = new CDtDocumentStructure(base.EditDocument);
                this.m_disposed = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor()");
            }
        }

        /// <summary>
        /// CDtDocumentStructureEditorの新しいインスタンスを初期化します.
        /// </summary>
        /// <param name="i_documentStructureFilePath">初期値となるドキュメントのバイナリファイルのパスを指定します</param>
        /// <exception cref="System.ArgumentException">
        /// <para>i_documentStructureFilePathがnullである</para>
        /// <para>i_documentStructureFilePathが空文字である</para>
        /// </exception>
        public CDtDocumentStructureEditor(string i_documentStructureFilePath)
        {
            // Builds the editor entirely from a serialized file: Deserialize assigns
            // m_documentStructure, while _defaultPrintSettings, m_printInfo and m_variableManager
            // keep their null initializers.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.CDtDocumentStructureEditor",
                    @"Argument1 = {0}", i_documentStructureFilePath);

                // The same null-or-empty test is repeated inside Deserialize; here it rejects the
                // argument before any logging of file access or any lock is taken.
                if (string.IsNullOrEmpty(i_documentStructureFilePath) == true)
                {
                    throw new ArgumentException("nullまたは空文字を指定できない。", "i_documentStructureFilePath");
                }

                // When the file holds neither a CDtDocumentComposition nor a CDtDocumentStructure,
                // Deserialize assigns nothing and m_documentStructure keeps its null initializer.
                this.Deserialize(i_documentStructureFilePath);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.CDtDocumentStructureEditor");
            }
        }

        #endregion // Constructor

        #region Methods

        /// <summary>
        /// 印刷情報を設定する.
        /// </summary>
        /// <param name="i_printInfo">印刷情報を保持したオブジェクト</param>
        public void SetPrintInfo(CDtPrintInfo i_printInfo)
        {
            // There is no null check: null is stored as is, and the converting getters then throw
            // through checkInvalidPrintInfo. The reference is kept rather than copied, so later
            // changes to the caller's CDtPrintInfo, including its PrintMode, are seen by the next
            // getter call.
            lock (m_lockObject)
            {
                this.m_printInfo = i_printInfo;
            }
        }
        #region ProtectedMethods

        /// <summary>
        /// ドキュメント構造の複製を作成します.
        /// </summary>
        /// <returns>ドキュメント構造の複製を返します</returns>
        public CDtDocumentStructureEditor Copy()
        {
            // Produces a second editor over a copy of the structure; the defaults are cloned by
            // the private constructor, while the print info and the variable manager are handed
            // over as the same references, so both editors share them afterwards.
            CDtDocumentStructureEditor ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.Copy");

                lock (m_lockObject)
                {
                    CDtDocumentStructure documentStructure = this.m_documentStructure.Copy();

                    // The copied structure is passed as a CDtDocumentComposition and wrapped once
                    // more by the constructor, so the new editor holds a structure built from the
                    // copy rather than the copy object itself.
                    ret = new CDtDocumentStructureEditor(this._defaultPrintSettings, documentStructure);

                    // Both references are optional here. SetVariableManager throws on null, so
                    // these tests let an editor without print info or manager be copied without an
                    // exception.
                    if (this.m_printInfo != null)
                    {
                        ret.SetPrintInfo(this.m_printInfo);
                    }

                    if (this.m_variableManager != null)
                    {
                        ret.SetVariableManager(this.m_variableManager);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.Copy", @"Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 可変データマネージャを設定する.
        /// </summary>
        /// <param name="i_variableManager">可変データマネージャ</param>
        public void SetVariableManager(CDtVDPManager i_variableManager)
        {
            // Unlike SetPrintInfo, this rejects null and does not take m_lockObject. The manager
            // is needed by CopyVariableFields and cloneVariableFieldOnPage only when the pages
            // involved actually hold variable field IDs.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetVariableManager", @"Argument1 = {0}", i_variableManager);
                if (i_variableManager == null)
                {
                    throw new ArgumentNullException("i_variableManager");
                }
                this.m_variableManager = i_variableManager;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetVariableManager");
            }
        }

        /// <summary>
        /// 可変フィールドのID一覧を取得する.
        /// </summary>
        /// <returns>可変フィールドのID一覧</returns>
        public IList<string> GetVariableFieldIDList()
        {
            // Collects the IDs of every page in chapter order into one list; duplicates across
            // pages are kept. pageIndex is a flat counter running across chapters, the numbering
            // GetPositionFromPageIndex takes: with chapters of 2 and 3 pages, pages are visited as
            // indices 0 to 4, and chapter 1's first page is index 2.
            List<string> ret = new List<string>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    int pageIndex = 0;
                    for (int chapterCount = this.EditDocument.GetChapterCount(), chapterIndex = 0; chapterIndex < chapterCount; chapterIndex++)
                    {
                        for (int pageInChapterCount = this.GetPageCountInChapter(chapterIndex), pageInChapterIndex = 0; pageInChapterIndex < pageInChapterCount; pageInChapterIndex++)
                        {
                            // Each call returns new string copies, so the combined list shares no
                            // string instances with the pages; an empty document gives an empty
                            // list.
                            IList<string> fieldList = this.GetVariableFieldIDList(pageIndex);
                            ret.AddRange(fieldList);
                            pageIndex++;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, @"Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 可変フィールドのID一覧を取得する.
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <returns>可変フィールドのID一覧</returns>
        public IList<string> GetVariableFieldIDList(int i_pageIndex)
        {
            // Maps the flat index to a chapter and page position, then copies each ID with
            // string.Copy into a new list. A page whose list is null or empty yields an empty
            // list. Unlike most members here, this overload does not take m_lockObject.
            List<string> ret = new List<string>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetVariableFieldIDList",
                      @"Argument1 = {0}", i_pageIndex);

                CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);
                CDtPage page = this.GetPage(position) as CDtPage;
                if(page.VariableFieldIDList != null && page.VariableFieldIDList.Count > 0)
                {
                    IList<string> list = page.VariableFieldIDList;
                    foreach(string id in list)
                    {
                        ret.Add(string.Copy(id));
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetVariableFieldIDList");
            }
            return ret;
        }

        /// <summary>
        /// 可変フィールドIDのリストを更新する.
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <param name="i_variableFieldIDList">可変フィールドID一覧</param>
        public void UpdateVariableFieldIDList(int i_pageIndex, IList<string> i_variableFieldIDList)
        {
            // A null list is ignored and leaves the page's IDs as they were; to empty a page, pass
            // an empty list, as ResetVariableField does. How the page stores the list is left to
            // CDtPage.UpdateVariableFieldIDList.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.UpdateVariableFieldIDList",
                    "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_variableFieldIDList);

                if (i_variableFieldIDList != null)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);
                    CDtPage page = this.GetPage(position) as CDtPage;
                    page.UpdateVariableFieldIDList(i_variableFieldIDList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.UpdateVariableFieldIDList");
            }
        }

        #endregion // ProtectedMethods

        /// <summary>
        /// ドキュメントの印刷設定情報を設定します.
        /// </summary>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します</param>
        /// <param name="i_value">i_keyに関連する印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_valueがnullである</para>
        /// </exception>
        public void SetDocumentValue(DtAttribute i_key, object i_value)
        {
            // Null values are refused. To drop an attribute, chapters and pages have
            // RemoveChapterValue and RemovePageValue; the document level only has
            // ClearDocumentPrintSettings in this class, which removes all attributes at once.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetDocumentValue ",
                    @"Argument1 = {0} : Argument2 = {1}", i_key, i_value);

                if (i_value == null)
                {
                    throw new ArgumentNullException("i_value");
                }

                lock (m_lockObject)
                {
                    // 印刷設定の存在を確認する
                    if (this.m_documentStructure.PrintSettings == null)
                    {
                        // Creating the settings here lets a value be stored on a document that had
                        // none. After that, GetDocumentValue and GetDocumentPrintSettings no
                        // longer throw for missing document settings.
                        this.m_documentStructure.PrintSettings = new CDtPrintSettings();
                    }

                    // 印刷設定に必要なデータを字書
                    this.m_documentStructure.PrintSettings.SetValue(i_key, i_value);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetDocumentValue ");
            }
        }

        /// <summary>
        /// 指定した章の印刷設定情報を設定します
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定情報を取得する章のインデックスを指定します</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します.</param>
        /// <param name="i_value">i_keyに関連する印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>nullが指定された場合</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public void SetChapterValue(int i_chapterIndex, DtAttribute i_key, object i_value)
        {
            // Looks up the chapter under the lock, creates its settings object on first use and
            // stores the value. A KeyNotFoundException from the lookup is rethrown with a message
            // naming the chapter index, with the original kept as inner exception.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetChapterValue ",
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterIndex, i_key, i_value);

                if (i_value == null)
                {
                    throw new ArgumentNullException("i_value");
                }

                lock (m_lockObject)
                {
                    CDtChapter chapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    if (chapter.PrintSettings == null)
                    {
                        chapter.PrintSettings = new CDtPrintSettings();
                    }

                    chapter.PrintSettings.SetValue(i_key, i_value);
                }
            }
            catch (KeyNotFoundException ex)
            {
                // string.Format with the invariant culture formats the index the same way whatever
                // the current thread culture is, so log and error text stays comparable across
                // machines.
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetChapterValue ");
            }
        }

        /// <summary>
        /// 印刷設定情報を設定します
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します.</param>
        /// <param name="i_value">i_keyに関連する印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_valueがnullである</para>
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_chapterIndexが、0未満である</para>
        /// <para>i_chapterIndexが、章の数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pageIndexと一致するページが見つからない</para>
        /// </exception>
        public void SetPageValue(int i_pageIndex, DtAttribute i_key, object i_value)
        {
            // Resolves the flat page index to a position and delegates to the position overload
            // inside the same lock. The overload locks m_lockObject again, which a Monitor allows
            // for the thread that already holds it.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetPageValue ",
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_key, i_value);

                if (i_value == null)
                {
                    throw new ArgumentNullException("i_value");
                }

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);

                    this.SetPageValue(position, i_key, i_value);
                }
            }
            catch (KeyNotFoundException ex)
            {
                // The position overload may already have wrapped the error with the chapter and
                // page numbers; this wraps it once more with the flat index, so the outer message
                // names the index the caller passed and the inner one names the resolved position.
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetPageValue ");
            }
        }

        /// <summary>
        /// 指定したページの印刷設定情報を設定します
        /// </summary>
        /// <param name="i_pagePosition">ページの位置を指定します</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します.</param>
        /// <param name="i_value">i_keyに関連する印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// <para>i_valueがnullである</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pagePositionと一致するページが見つからない</para>
        /// </exception>
        public void SetPageValue(CDtCompositionPlace i_pagePosition, DtAttribute i_key, object i_value)
        {
            // Both arguments are checked before the lock is taken, so null input never reaches
            // GetPage. The settings object is created on first use, as in SetChapterValue.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetPageValue ",
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pagePosition, i_key, i_value);

                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                if (i_value == null)
                {
                    throw new ArgumentNullException("i_value");
                }

                // The inner try covers only the lookup and the write, so its catch can read
                // i_pagePosition, which is known to be non-null by then.
                try
                {
                    lock (m_lockObject)
                    {
                        CDtPage page = this.GetPage(i_pagePosition) as CDtPage;
                        if (page.PrintSettings == null)
                        {
                            page.PrintSettings = new CDtPrintSettings();
                        }

                        page.PrintSettings.SetValue(i_key, i_value);
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetPageValue ");
            }
        }

        /// <summary>
        /// 指定した章の印刷設定情報を削除する
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定情報を取得する章のインデックスを指定します</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します</param>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public void RemoveChapterValue(int i_chapterIndex, DtAttribute i_key)
        {
            // A chapter without a settings object is left without one, instead of receiving an
            // empty object, so removing from an untouched chapter changes nothing and an unknown
            // chapter index still surfaces as KeyNotFoundException.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.RemoveChapterValue ",
                    @"Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_key);

                lock (m_lockObject)
                {
                    CDtChapter chapter = this.GetChapter(i_chapterIndex) as CDtChapter;

                    if (chapter.PrintSettings != null)
                    {
                        chapter.PrintSettings.RemoveAttribute(i_key);
                    }
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetChapterValue ");
            }
        }

        /// <summary>
        /// 印刷設定情報を削除する
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_valueがnullである</para>
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_chapterIndexが、0未満である</para>
        /// <para>i_chapterIndexが、章の数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pageIndexと一致するページが見つからない</para>
        /// </exception>
        public void RemovePageValue(int i_pageIndex, DtAttribute i_key)
        {
            // Same flat-index resolution and double wrapping of KeyNotFoundException as
            // SetPageValue(int); the work is done by the position overload under the re-entered
            // lock.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.RemovePageValue ",
                    @"Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_key);

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);

                    this.RemovePageValue(position, i_key);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.RemovePageValue ");
            }
        }

        /// <summary>
        /// 指定したページの印刷設定情報を削除する
        /// </summary>
        /// <param name="i_pagePosition">ページの位置を指定します</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pagePositionと一致するページが見つからない</para>
        /// </exception>
        public void RemovePageValue(CDtCompositionPlace i_pagePosition, DtAttribute i_key)
        {
            // Removes one attribute from the page's own settings only; the chapter and document
            // settings are not touched, and a page without a settings object is left as it is.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.RemovePageValue ",
                    @"Argument1 = {0} : Argument2 = {1}", i_pagePosition, i_key);
                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                try
                {
                    lock (m_lockObject)
                    {
                        CDtPage page = this.GetPage(i_pagePosition) as CDtPage;

                        if (page.PrintSettings != null)
                        {
                            page.PrintSettings.RemoveAttribute(i_key);
                        }
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.RemovePageValue ");
            }
        }

        /// <summary>
        /// 印刷設定情報のみ設定します.
        /// </summary>
        /// <param name="i_editDocument">印刷設定のドキュメントを指定する</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_editDocumentがnullである</para>
        /// </exception>
        public void SetPrintSettingsOnly(CDtDocumentStructureEditor i_editDocument)
        {
            // Copies print settings from i_editDocument onto this editor without changing its
            // structure. For each level it walks only the attributes CDtAttributeInformation lists
            // as usable there, and it writes an attribute only when the two values differ by
            // object.Equals. Chapters and pages are matched by position, using i_editDocument's
            // counts to index both documents, so this document needs chapters and pages at every
            // position the source has. No lock is taken.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetPrintSettingsOnly",
                    @"Argument1 = {0}", LOG_CLASS_NAME);
                if (i_editDocument == null)
                {
                    throw new ArgumentNullException("i_editDocument");
                }

                IList<DtAttribute> usableDocumentAttributeList = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Document);
                IList<DtAttribute> usableChapterAttributeList = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Chapter);
                IList<DtAttribute> usablePageAttributeList = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Page);

                // The document-level settings of both editors are used as they are; unlike the
                // chapter and page settings below, neither is created here when missing.
                CDtPrintSettings printSettings = i_editDocument.m_documentStructure.PrintSettings;
                CDtPrintSettings currentPrintSettings = this.m_documentStructure.PrintSettings;

                foreach (DtAttribute attribute in usableDocumentAttributeList)
                {
                    object wantValue = printSettings.GetValue(attribute);
                    object currentValue = currentPrintSettings.GetValue(attribute);
                    // At document level a differing value is always written with SetValue, even
                    // when the wanted value is null; the chapter and page branches below remove
                    // the attribute instead.
                    if (object.Equals(wantValue, currentValue) == false)
                    {
                        currentPrintSettings.SetValue(attribute, wantValue);
                    }
                }

                int chapterIndex = 0;
                int chapterCount = i_editDocument.GetChapterCount();
                for (; chapterIndex < chapterCount; chapterIndex++)
                {
                    CDtChapter wantChapter = i_editDocument.m_documentStructure.GetChapterComposition(chapterIndex) as CDtChapter;
                    CDtChapter currentChapter = this.m_documentStructure.GetChapterComposition(chapterIndex) as CDtChapter;

                    // Missing settings objects are created on both sides, including on the source
                    // editor, so after this call every chapter and page of i_editDocument that was
                    // visited has a settings object too.
                    if (wantChapter.PrintSettings == null)
                    {
                        wantChapter.PrintSettings = new CDtPrintSettings();
                    }

                    if (currentChapter.PrintSettings == null)
                    {
                        currentChapter.PrintSettings = new CDtPrintSettings();
                    }

                    // The attribute comparison runs only when at least one side holds any
                    // attribute. When both counts are zero there is nothing to copy or remove, and
                    // the loop over the usable chapter attributes is skipped.
                    if (wantChapter.PrintSettings.GetAttributeCount() > 0 || currentChapter.PrintSettings.GetAttributeCount() > 0)
                    {
                        foreach (DtAttribute attribute in usableChapterAttributeList)
                        {
                            object wantValue = wantChapter.PrintSettings.GetValue(attribute);
                            object currentValue = currentChapter.PrintSettings.GetValue(attribute);
                            if (object.Equals(wantValue, currentValue) == false)
                            {
                                // A null wanted value removes the attribute from the target
                                // instead of storing null in it, so the target ends without the
                                // key, as the source appears to have.
                                if (wantValue == null)
                                {
                                    currentChapter.PrintSettings.RemoveAttribute(attribute);
                                }
                                else
                                {
                                    currentChapter.PrintSettings.SetValue(attribute, wantValue);
                                }
                            }
                        }
                    }

                    int pageIndex = 0;
                    int pageCount = i_editDocument.GetPageCountInChapter(chapterIndex);
                    for (; pageIndex < pageCount; pageIndex++)
                    {
                        // Pages are read straight from the chapters' Pages collections by
                        // in-chapter index, not through the flat page index and GetPage used
                        // elsewhere in this class.
                        CDtPage wantPage = wantChapter.Pages[pageIndex];
                        CDtPage currentPage = currentChapter.Pages[pageIndex];

                        if (wantPage.PrintSettings == null)
                        {
                            wantPage.PrintSettings = new CDtPrintSettings();
                        }

                        if (currentPage.PrintSettings == null)
                        {
                            currentPage.PrintSettings = new CDtPrintSettings();
                        }

                        if (wantPage.PrintSettings.GetAttributeCount() > 0 || currentPage.PrintSettings.GetAttributeCount() > 0)
                        {
                            foreach (DtAttribute attribute in usablePageAttributeList)
                            {
                                object wantValue = wantPage.PrintSettings.GetValue(attribute);
                                object currentValue = currentPage.PrintSettings.GetValue(attribute);
                                if (object.Equals(wantValue, currentValue) == false)
                                {
                                    if (wantValue == null)
                                    {
                                        currentPage.PrintSettings.RemoveAttribute(attribute);
                                    }
                                    else
                                    {
                                        currentPage.PrintSettings.SetValue(attribute, wantValue);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetPrintSettingsOnly");
            }
        }

        /// <summary>
        /// ドキュメントの印刷設定情報を設定します.
        /// </summary>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_settingsの参照が不正です</para>
        /// </exception>
        public void SetDocumentPrintSettings(CDtPrintSettings i_settings)
        {
            // Replaces the document settings as a whole with a clone, so any attribute missing
            // from i_settings is gone afterwards; the caller's object is not kept.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetDocumentPrintSettings ",
                    @"Argument1 = {0}", "i_settings");

                // The start entry only records a fixed label, so the settings object itself is
                // written to the log through this separate information entry.
                CDtDefines.LOGGER.LogInformation("CDtDocumentStructureEditor.SetDocumentPrintSettings : Argument1 = {0}", i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                lock (m_lockObject)
                {
                    this.m_documentStructure.PrintSettings = i_settings.Clone() as CDtPrintSettings;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetDocumentPrintSettings ");
            }
        }

        /// <summary>
        /// 指定した章の印刷設定情報を設定する
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定情報を取得する章のインデックスを指定します</param>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>nullが指定された場合</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public void SetChapterPrintSettings(int i_chapterIndex, CDtPrintSettings i_settings)
        {
            // Replaces the chapter's settings with a clone of i_settings; compare SetChapterValue,
            // which changes one attribute and keeps the rest of the chapter's settings.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetChapterPrintSettings ",
                    @"Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                lock (m_lockObject)
                {
                    CDtChapter targetChapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    targetChapter.PrintSettings = i_settings.Clone() as CDtPrintSettings;
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetChapterPrintSettings ");
            }
        }

        /// <summary>
        /// 印刷設定情報を設定する
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_settingsの参照が不正です</para>
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_pageIndexが、0未満である</para>
        /// <para>i_pageIndexが、ページの数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pageIndexと一致するページが見つからない</para>
        /// </exception>
        public void SetPagePrintSettings(int i_pageIndex, CDtPrintSettings i_settings)
        {
            // Flat-index form of the page replacement: the position is resolved under the lock,
            // and the position overload clones and stores the settings.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetPagePrintSettings ",
                    @"Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);

                    this.SetPagePrintSettings(position, i_settings);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetPagePrintSettings ");
            }
        }

        /// <summary>
        /// 指定したページの印刷設定情報を設定する
        /// </summary>
        /// <param name="i_pagePosition">ページの位置を指定します</param>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// <para>i_settingsの参照が不正です</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pagePositionと一致するページが見つからない</para>
        /// </exception>
        public void SetPagePrintSettings(CDtCompositionPlace i_pagePosition, CDtPrintSettings i_settings)
        {
            // Replaces the page's own settings with a clone; the chapter and document settings are
            // unchanged. Both arguments are validated before the lock is taken.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetPagePrintSettings ",
                    @"Argument1 = {0} : Argument2 = {1}", i_pagePosition, i_settings);

                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                try
                {
                    lock (m_lockObject)
                    {
                        CDtPage page = this.GetPage(i_pagePosition) as CDtPage;
                        page.PrintSettings = i_settings.Clone() as CDtPrintSettings;
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetPagePrintSettings ");
            }
        }

        /// <summary>
        /// 目次設定情報を設定します.
        /// </summary>
        /// <param name="i_contents">目次設定情報を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_contentsの参照が不正です</para>
        /// </exception>
        public void SetContentsSettings(CDtContentsSettings i_contents)
        {
            // The stored object is the one returned by i_contents.Copy(), and GetContentsSettings
            // also returns a Copy, so neither the caller's object nor the stored reference is
            // handed out.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetContentsSettings ",
                    @"Argument1 = {0}", i_contents);

                if( i_contents == null )
                {
                    throw new ArgumentNullException("i_contents");
                }

                lock (m_lockObject)
                {
                    this.m_documentStructure.ContentsSettings
                        = i_contents.Copy();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetContentsSettings ");
            }
        }

        /// <summary>
        /// ドキュメント差分印刷設定情報を設定します.
        /// </summary>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定する</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_settingsの参照が不正です</para>
        /// </exception>
        public void SetDocumentDifferencePrintSettings(string i_settings)
        {
            // The string is stored as a string.Copy without being parsed or checked. An empty
            // string is accepted, and GetDocumentDifferencePrintSettings later returns
            // string.Empty for it, just as for a value that was never set.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetDocumentDifferencePrintSettings ",
                    @"Argument1 = {0}", i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                lock (m_lockObject)
                {
                    this.m_documentStructure.DifferencePrintSettings = string.Copy(i_settings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetDocumentDifferencePrintSettings ");
            }
        }

        /// <summary>
        /// MX5.1以降のドキュメント印刷設定情報を設定します.
        /// </summary>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定する</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_settingsの参照が不正です</para>
        /// </exception>
        public void SetDocumentPrintSettingsV5_1Later(string i_settings)
        {
            // Handled like the difference settings: the opaque string is stored as a string.Copy,
            // null is refused and an empty string is accepted.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDocumentStructureEditor.SetDocumentPrintSettingsV5_1Later ",
                    @"Argument1 = {0}", i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                lock (m_lockObject)
                {
                    this.m_documentStructure.PrintSettingsV5_1Later = string.Copy(i_settings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtDocumentStructureEditor.SetDocumentPrintSettingsV5_1Later ");
            }
        }

        /// <summary>
        /// 指定した章の差分印刷設定情報を設定します.
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定情報を取得する章のインデックスを指定します</param>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定する</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>nullが指定された場合</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public void SetChapterDifferencePrintSettings(int i_chapterIndex, string i_settings)
        {
            // Stores the chapter's difference string as a copy once the chapter is found; a
            // missing chapter surfaces as KeyNotFoundException with the chapter index in the
            // message.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetChapterDifferencePrintSettings ",
                    @"Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                lock (m_lockObject)
                {
                    CDtChapter targetChapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    targetChapter.DifferencePrintSettings = string.Copy(i_settings);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetChapterDifferencePrintSettings ");
            }
        }

        /// <summary>
        /// 指定した章のMX5.1以降の印刷設定情報を設定します.
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定情報を取得する章のインデックスを指定します</param>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定する</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>nullが指定された場合</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public void SetChapterPrintSettingsV5_1Later(int i_chapterIndex, string i_settings)
        {
            // Same pattern for the chapter's PrintSettingsV5_1Later string: null refused, copy
            // stored, and a missing chapter reported with its index.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetChapterPrintSettingsV5_1Later ",
                    @"Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                lock (m_lockObject)
                {
                    CDtChapter targetChapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    targetChapter.PrintSettingsV5_1Later = string.Copy(i_settings);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetChapterPrintSettingsV5_1Later ");
            }
        }

        /// <summary>
        /// MX5.1以降のページ印刷設定情報を設定する.
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_settingsの参照が不正です</para>
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_pageIndexが、0未満である</para>
        /// <para>i_pageIndexが、ページの数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pageIndexと一致するページが見つからない</para>
        /// </exception>
        public void SetPagePrintSettingsV5_3Later(int i_pageIndex, string i_settings)
        {
            // Writes the page's PrintSettingsV5_3Later property by resolving the flat index and
            // delegating to the position overload; this class has no page-level setter for a
            // V5_1Later string.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetPagePrintSettingsV5_3Later ",
                    @"Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);
                    this.SetPagePrintSettingsV5_3Later(position, i_settings);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetPagePrintSettingsV5_3Later ");
            }
        }

        /// <summary>
        /// 指定したページのMX5.1以降の印刷設定情報を設定する.
        /// </summary>
        /// <param name="i_pagePosition">ページの位置を指定します</param>
        /// <param name="i_settings">印刷設定を保持したオブジェクトを指定します</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// <para>i_settingsの参照が不正です</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pagePositionと一致するページが見つからない</para>
        /// </exception>
        public void SetPagePrintSettingsV5_3Later(CDtCompositionPlace i_pagePosition, string i_settings)
        {
            // Stores a copy of the string in the page's PrintSettingsV5_3Later after both
            // arguments are validated; a missing page is reported with its chapter and page
            // numbers.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.SetPagePrintSettingsV5_3Later ",
                    @"Argument1 = {0} : Argument2 = {1}", i_pagePosition, i_settings);

                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }

                try
                {
                    lock (m_lockObject)
                    {
                        CDtPage page = this.GetPage(i_pagePosition) as CDtPage;
                        page.PrintSettingsV5_3Later = string.Copy(i_settings);
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.SetPagePrintSettingsV5_3Later ");
            }
        }

        /// <summary>
        /// ドキュメントの印刷設定情報を取得します.
        /// </summary>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します</param>
        /// <returns>印刷設定を保持したオブジェクトを返します</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>印刷設定が保持していないキーを指定した</para>
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// <para>ドキュメント印刷設定がnull</para>
        /// </exception>
        public object GetDocumentValue(DtAttribute i_key)
        {
            // Returns null when the attribute is absent instead of throwing. When it is present,
            // the raw value is passed by ref to TryConvertDocumentAttributeValue with the
            // defaults, the document settings and the print mode, and whatever the converter
            // leaves in ret is returned.
            object ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetDocumentValue ",
                    @"Argument1 = {0}", i_key);

                // 印刷設定の存在を確認する
                if (this.m_documentStructure.PrintSettings == null)
                {
                    // GetChapterPrintSettings and GetPagePrintSettings call this method to get the
                    // paper orientation, so a document without settings makes those calls throw
                    // this exception too.
                    throw new InvalidOperationException("ドキュメントの印刷設定がnull");
                }

                lock (m_lockObject)
                {
                    // The check runs inside the lock and before any attribute is read, so missing
                    // print info fails the call even when the attribute itself is absent.
                    checkInvalidPrintInfo();

                    if (this.m_documentStructure.PrintSettings.IsExistAttribute(i_key))
                    {
                        ret = this.m_documentStructure.PrintSettings.GetValue(i_key);

                        CDtInvalidAttributeValueConverter.TryConvertDocumentAttributeValue(
                            this._defaultPrintSettings, this.m_documentStructure.PrintSettings, this.m_printInfo.PrintMode, i_key, ref ret);
                    }
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(
                    CultureInfo.InvariantCulture, @"ドキュメント印刷設定の(キー：{0})が見つかりません:", i_key);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetDocumentValue ", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 指定した章の印刷設定情報を取得します.見つからなかった場合は、KeyNotFoundExceptionを送出します。
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定を保持したオブジェクトを保持する章のインデックスを指定する</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定する</param>
        /// <returns>印刷設定を保持したオブジェクトを返す</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public object GetChapterValue(int i_chapterIndex, DtAttribute i_key)
        {
            // Looks only at the chapter's own settings: when the chapter has no settings object or
            // lacks the attribute, it returns null and does not fall back to the document value.
            // When present, the converter receives the defaults, the document settings, the
            // chapter settings and the print mode.
            object ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetChapterValue ",
                    @"Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_key);

                lock (m_lockObject)
                {
                    checkInvalidPrintInfo();

                    CDtChapter chapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    if (chapter.PrintSettings != null)
                    {
                        if (chapter.PrintSettings.IsExistAttribute(i_key))
                        {
                            ret = chapter.PrintSettings.GetValue(i_key);

                            CDtInvalidAttributeValueConverter.TryConvertChapterAttributeValue(
                                this._defaultPrintSettings, this.m_documentStructure.PrintSettings, chapter.PrintSettings,
                                this.m_printInfo.PrintMode, i_key, ref ret);
                        }
                    }
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetChapterValue ", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 印刷設定情報を取得します
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定します</param>
        /// <returns>印刷設定を返します</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_valueがnullである</para>
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_pageIndexが、0未満である</para>
        /// <para>i_pageIndexが、ページの数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pageIndexと一致するページが見つからない</para>
        /// </exception>
        public object GetPageValue(int i_pageIndex, DtAttribute i_key)
        {
            // Flat-index form; the print info check happens in the position overload, and
            // KeyNotFoundException is wrapped again with the flat index.
            object ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetPageValue ",
                    @"Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_key);

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);

                    ret = this.GetPageValue(position, i_key);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetPageValue ", @"Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 指定したページの印刷設定情報を取得する.
        /// </summary>
        /// <param name="i_pagePosition">ページ位置を指定する</param>
        /// <param name="i_key">印刷設定を一意に識別するキーを表すDtAttribute列挙型の定数を指定する</param>
        /// <returns>印刷設定を保持したオブジェクトを返す</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pagePositionと一致したページが見つからない場合</para>
        /// </exception>
        public object GetPageValue(CDtCompositionPlace i_pagePosition, DtAttribute i_key)
        {
            // Reads only the page's own attribute and returns null when the page has no settings
            // or no such attribute. The converter gets the defaults and the document settings, not
            // the chapter settings, so chapter-level values take no part in converting a page
            // value.
            object ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetPageValue ",
                    @"Argument1 = {0} : Argument2 = {1}", i_pagePosition, i_key);

                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                try
                {
                    lock (m_lockObject)
                    {
                        checkInvalidPrintInfo();

                        CDtPage page = this.GetPage(i_pagePosition) as CDtPage;
                        if (page.PrintSettings != null)
                        {
                            if (page.PrintSettings.IsExistAttribute(i_key))
                            {
                                ret = page.PrintSettings.GetValue(i_key);

                                CDtInvalidAttributeValueConverter.TryConvertPageAttributeValue(
                                    this._defaultPrintSettings, this.m_documentStructure.PrintSettings, this.m_printInfo.PrintMode, i_key, ref ret);
                            }
                        }
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetPageValue ", @"Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// ドキュメントの全印刷設定キー一覧を取得します.
        /// </summary>
        /// <returns>取得したキー一覧を返します</returns>
        public IList<DtAttribute> GetDocumentAttributeList()
        {
            // Returns the keys straight from the document settings, with no conversion and no
            // print info check, so it can be called before SetPrintInfo.
            IList<DtAttribute> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetDocumentAttributeList ");

                lock (m_lockObject)
                {
                    ret = this.m_documentStructure.PrintSettings.GetAttributeList();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetDocumentAttributeList ", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 指定した章に含まれる印刷設定情報のキー一覧を取得します.見つからなかった場合は、KeyNotFoundExceptionを送出します.
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定を保持したオブジェクトを保持する章のインデックスを指定する</param>
        /// <returns>取得したキー一覧を返す</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章({0})が見つかりません:</para>
        /// </exception>
        public IList<DtAttribute> GetChapterAttributeList(int i_chapterIndex)
        {
            // Goes through GetChapterPrintSettings, so unlike GetDocumentAttributeList it needs
            // print info and reports the keys of the converted settings; a null result becomes an
            // empty list.
            IList<DtAttribute> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetChapterAttributeList ",
                    @"Argument1 = {0}", i_chapterIndex);

                lock (m_lockObject)
                {
                    CDtPrintSettings printSettings = this.GetChapterPrintSettings(i_chapterIndex);
                    if (printSettings != null)
                    {
                        ret = printSettings.GetAttributeList();
                    }
                    else
                    {
                        ret = new List<DtAttribute>();
                    }
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetChapterAttributeList ", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 印刷設定情報のキー一覧を返します.
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <returns>取得したキー一覧を返します</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_pageIndexが、0未満である</para>
        /// <para>i_pageIndexが、ページの数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>ページ({0})が見つかりません:</para>
        /// </exception>
        public IList<DtAttribute> GetPageAttributeList(int i_pageIndex)
        {
            // Flat-index form: the position overload does the work through GetPagePrintSettings,
            // so print info is needed here as well.
            IList<DtAttribute> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetPageAttributeList ",
                    @"Argument1 = {0}", i_pageIndex);

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);

                    ret = this.GetPageAttributeList(position);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetPageAttributeList ", @"Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 印刷設定情報のキー一覧を返します.
        /// </summary>
        /// <param name="i_pagePosition">ページ位置を指定する</param>
        /// <returns>取得したキー一覧を返す</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>ページ({0},{1})が見つかりません:, i_pagePosition.ChapterIndex, i_pagePosition.PageIndex</para>
        /// </exception>
        public IList<DtAttribute> GetPageAttributeList(CDtCompositionPlace i_pagePosition)
        {
            // Reports the keys of the converted page settings produced by GetPagePrintSettings; a
            // null result becomes an empty list, never null.
            IList<DtAttribute> ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetPageAttributeList ",
                    @"Argument1 = {0}", i_pagePosition);

                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                try
                {
                    lock (m_lockObject)
                    {
                        CDtPrintSettings printSettings = this.GetPagePrintSettings(i_pagePosition);
                        if (printSettings != null)
                        {
                            ret = printSettings.GetAttributeList();
                        }
                        else
                        {
                            ret = new List<DtAttribute>();
                        }
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetPageAttributeList ", @"Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// ドキュメント印刷設定情報を取得します
        /// </summary>
        /// <returns>印刷設定を返します</returns>
        /// <exception cref="System.InvalidOperationException">
        /// <para>ドキュメント印刷設定がnull</para>
        /// </exception>
        public CDtPrintSettings GetDocumentPrintSettings()
        {
            // ret starts as the document's own settings reference, not a clone. The converter
            // receives it by ref with the defaults and the print mode and may leave it or put
            // another object in its place; the caller gets whichever object results.
            CDtPrintSettings ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetDocumentPrintSettings ");

                // 印刷設定の存在を確認する
                if (this.m_documentStructure.PrintSettings == null)
                {
                    throw new InvalidOperationException("ドキュメントの印刷設定がnull");
                }

                lock (m_lockObject)
                {
                    checkInvalidPrintInfo();

                    ret = this.m_documentStructure.PrintSettings;

                    CDtInvalidAttributeValueConverter.TryConvertDocumentAttributeValue(
                        this._defaultPrintSettings, this.m_printInfo.PrintMode, ref ret);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetDocumentPrintSettings ", @"Return = {0}", "CDtPrintSettings");
            }

            return ret;
        }

        /// <summary>
        /// 指定した章の印刷設定情報を取得します.見つからなかった場合は、KeyNotFoundExceptionを送出します
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定を保持したオブジェクトを保持する章のインデックスを指定する</param>
        /// <returns>印刷設定を保持したオブジェクトを返す</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public CDtPrintSettings GetChapterPrintSettings(int i_chapterIndex)
        {
            // Returns the chapter's own settings object, or a new empty one when the chapter has
            // none, after passing it by ref to the chapter converter together with a paper
            // orientation and the print mode.
            CDtPrintSettings ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetChapterPrintSettings ",
                    @"Argument1 = {0}", i_chapterIndex);

                lock (m_lockObject)
                {
                    checkInvalidPrintInfo();

                    CDtChapter chapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    if (chapter.PrintSettings != null)
                    {
                        ret = chapter.PrintSettings;
                    }
                    else
                    {
                        // The empty object exists only for the converter and the caller; it is not
                        // stored on the chapter, so the chapter still has no settings afterwards.
                        ret = new CDtPrintSettings();
                    }

                    // The orientation comes from the chapter when it sets PaperOrient, otherwise
                    // from GetDocumentValue. The casts unbox, so the stored value must be a
                    // DtPaperOrient, and the document must hold PaperOrient whenever the chapter
                    // does not.
                    DtPaperOrient orient;
                    if (ret.IsExistAttribute(DtAttribute.PaperOrient))
                    {
                        orient = (DtPaperOrient)ret.GetValue(DtAttribute.PaperOrient);
                    }
                    else
                    {
                        orient = (DtPaperOrient)this.GetDocumentValue(DtAttribute.PaperOrient);
                    }

                    CDtInvalidAttributeValueConverter.TryConvertChapterAttributeValue(
                        this._defaultPrintSettings, orient, this.m_printInfo.PrintMode, ref ret);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetChapterPrintSettings ", @"Return = {0}", "CDtPrintSettings");
            }

            return ret;
        }

        /// <summary>
        /// 印刷設定情報を返します
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <returns>印刷設定を返します</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_pageIndexが、0未満である</para>
        /// <para>i_pageIndexが、ページの数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>ページが見つからない場合</para>
        /// </exception>
        public CDtPrintSettings GetPagePrintSettings(int i_pageIndex)
        {
            // Flat-index form; the position overload does the conversion, and KeyNotFoundException
            // is wrapped once more with the flat index.
            CDtPrintSettings ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetPagePrintSettings ",
                    @"Argument1 = {0}", i_pageIndex);

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);

                    ret = this.GetPagePrintSettings(position);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetPagePrintSettings ", @"Return = {0}", "CDtPrintSettings");
            }
            return ret;
        }

        /// <summary>
        /// 指定したページの印刷設定情報を取得する.
        /// </summary>
        /// <param name="i_pagePosition">ページ位置を指定する</param>
        /// <returns>印刷設定を保持したオブジェクトを返す</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pagePositionと一致したページが見つからない場合</para>
        /// </exception>
        public CDtPrintSettings GetPagePrintSettings(CDtCompositionPlace i_pagePosition)
        {
            // Returns the page's own settings object, or a new empty one, after conversion. Unlike
            // the chapter version, the orientation passed to the converter always comes from the
            // document, even when the page's own settings hold PaperOrient.
            CDtPrintSettings ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetPagePrintSettings ",
                    @"Argument1 = {0}", i_pagePosition);

                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                try
                {
                    lock (m_lockObject)
                    {
                        checkInvalidPrintInfo();

                        CDtPage page = this.GetPage(i_pagePosition) as CDtPage;
                        if (page.PrintSettings != null)
                        {
                            ret = page.PrintSettings;
                        }
                        else
                        {
                            // As with chapters, this empty object is not stored back on the page,
                            // which keeps having no settings object.
                            ret = new CDtPrintSettings();
                        }
                        // GetDocumentValue re-enters the lock already held here and performs the
                        // print info check again; the unboxing cast needs the document to hold a
                        // DtPaperOrient.
                        DtPaperOrient orient = (DtPaperOrient)this.GetDocumentValue(DtAttribute.PaperOrient);

                        CDtInvalidAttributeValueConverter.TryConvertPageAttributeValue(
                            this._defaultPrintSettings, orient, this.m_printInfo.PrintMode, ref ret);
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetPagePrintSettings ", @"Return = {0}", "CDtPrintSettings");
            }
            return ret;
        }

        /// <summary>
        /// 目次設定情報を返します.
        /// </summary>
        /// <returns>印刷設定を返します</returns>
        public CDtContentsSettings GetContentsSettings()
        {
            // When nothing was stored, this returns a Copy of what
            // CDtContentsSettings.CreateInstance() yields; otherwise a Copy of the stored
            // settings, never the stored reference itself.
            CDtContentsSettings ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetContentsSettings ");

                lock (m_lockObject)
                {
                    if (this.m_documentStructure.ContentsSettings == null)
                    {
                    	ret = CDtContentsSettings.CreateInstance().Copy();
                    }
                    else
                    {
	                    ret = this.m_documentStructure.ContentsSettings.Copy();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetContentsSettings ", @"Return = {0}", "CDtContentsSettings");
            }

            return ret;
        }

        /// <summary>
        /// ドキュメントの印刷設定情報を削除します.
        /// </summary>
        public void ClearDocumentPrintSettings()
        {
            // Empties the attributes but keeps the settings object, so GetDocumentValue afterwards
            // finds no attributes and returns null rather than throwing for missing settings.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.ClearDocumentPrintSettings ");

                lock (m_lockObject)
                {
                    if (this.m_documentStructure.PrintSettings != null)
                    {
                        this.m_documentStructure.PrintSettings.ClearAttributes();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.ClearDocumentPrintSettings ");
            }
        }

        /// <summary>
        /// 指定した章の印刷設定情報を削除します.見つからなかった場合は、KeyNotFoundExceptionを送出します
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定情報を取得する章のインデックスを指定します</param>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public void ClearChapterPrintSettings(int i_chapterIndex)
        {
            // Keeps the chapter's settings object and empties it; ClearIndividualSettings instead
            // sets chapter settings to null. A missing chapter is reported with its index.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.ClearChapterPrintSettings ",
                    @"Argument1 = {0}", i_chapterIndex);

                lock (m_lockObject)
                {
                    CDtChapter chapter = this.GetChapter(i_chapterIndex) as CDtChapter;

                    if (chapter.PrintSettings != null)
                    {
                        chapter.PrintSettings.ClearAttributes();
                    }
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.ClearChapterPrintSettings ");
            }
        }

        /// <summary>
        /// ページの印刷設定情報を初期化する.
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_pageIndexが、0未満である</para>
        /// <para>i_pageIndexが、ページの数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>ページが見つからない場合</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>ページ({0})が見つかりません:</para>
        /// </exception>
        public void ClearPagePrintSettings(int i_pageIndex)
        {
            // Flat-index form of emptying a page's settings; the position overload does the work
            // under the re-entered lock.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.ClearPagePrintSettings ",
                    @"Argument1 = {0}", i_pageIndex);

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);

                    this.ClearPagePrintSettings(position);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.ClearPagePrintSettings ");
            }
        }

        /// <summary>
        /// 指定したページの印刷設定情報を初期化する
        /// </summary>
        /// <param name="i_pagePosition">更新対象のページ位置</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pagePositionと一致した場合が見つからない場合</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>ページ({0},{1})が見つかりません:, i_pagePosition.ChapterIndex, i_pagePosition.PageIndex</para>
        /// </exception>
        public void ClearPagePrintSettings(CDtCompositionPlace i_pagePosition)
        {
            // Empties the page's settings object while keeping it; a page without one is left
            // unchanged, and the chapter and document settings are not touched.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.ClearPagePrintSettings ",
                    @"Argument1 = {0}", i_pagePosition);

                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                try
                {
                    lock (m_lockObject)
                    {
                        CDtPage page = this.GetPage(i_pagePosition) as CDtPage;
                        if (page.PrintSettings != null)
                        {
                            page.PrintSettings.ClearAttributes();
                        }
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.ClearPagePrintSettings ");
            }
        }

        /// <summary>
        /// ドキュメント差分印刷設定情報を返します.
        /// </summary>
        /// <returns>印刷設定を返す</returns>
        public string GetDocumentDifferencePrintSettings()
        {
            // Null and empty are both returned as string.Empty, so callers always get a non-null
            // string; a stored value is returned as a fresh copy.
            string ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetDocumentDifferencePrintSettings ");

                lock (m_lockObject)
                {
                    if (!string.IsNullOrEmpty(this.m_documentStructure.DifferencePrintSettings))
                    {
                        ret = string.Copy(this.m_documentStructure.DifferencePrintSettings);
                    }
                    else
                    {
                        ret = string.Empty;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetDocumentDifferencePrintSettings ", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// ドキュメントMX5.1以降の印刷設定情報を返します.
        /// </summary>
        /// <returns>印刷設定を返す</returns>
        public string GetDocumentPrintSettingsV5_1Later()
        {
            // Same null-to-empty rule and copying as the difference settings, applied to the
            // document's PrintSettingsV5_1Later string.
            string ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetDocumentPrintSettingsV5_1Later ");

                lock (m_lockObject)
                {
                    if (!string.IsNullOrEmpty(this.m_documentStructure.PrintSettingsV5_1Later))
                    {
                        ret = string.Copy(this.m_documentStructure.PrintSettingsV5_1Later);
                    }
                    else
                    {
                        ret = string.Empty;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetDocumentPrintSettingsV5_1Later ", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 指定した章の差分印刷設定情報を返します.
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定情報を取得する章のインデックスを指定します</param>
        /// <returns>印刷設定を返します</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public string GetChapterDifferencePrintSettings(int i_chapterIndex)
        {
            // Finds the chapter, then returns a copy of its difference string, or string.Empty
            // when it is null or empty; a missing chapter is reported with its index.
            string ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetChapterDifferencePrintSettings ",
                    @"Argument1 = {0}", i_chapterIndex);

                lock (m_lockObject)
                {
                    CDtChapter chapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    if (!string.IsNullOrEmpty(chapter.DifferencePrintSettings))
                    {
                        ret = string.Copy(chapter.DifferencePrintSettings);
                    }
                    else
                    {
                        ret = string.Empty;
                    }
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetChapterDifferencePrintSettings ", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 指定した章のMX5.1以降の印刷設定情報を返します.
        /// </summary>
        /// <param name="i_chapterIndex">印刷設定情報を取得する章のインデックスを指定します</param>
        /// <returns>印刷設定を返します</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>章が見つからない場合</para>
        /// </exception>
        public string GetChapterPrintSettingsV5_1Later(int i_chapterIndex)
        {
            // Same pattern for the chapter's PrintSettingsV5_1Later string.
            string ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetChapterPrintSettingsV5_1Later ",
                    @"Argument1 = {0}", i_chapterIndex);

                lock (m_lockObject)
                {
                    CDtChapter chapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    if (!string.IsNullOrEmpty(chapter.PrintSettingsV5_1Later))
                    {
                        ret = string.Copy(chapter.PrintSettingsV5_1Later);
                    }
                    else
                    {
                        ret = string.Empty;
                    }
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"章({0})が見つかりません:", i_chapterIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetChapterPrintSettingsV5_1Later ", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// MX5.1以降のページ印刷設定情報を返します.
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <returns>印刷設定を返します</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>i_pageIndexが、0未満である</para>
        /// <para>i_pageIndexが、ページの数以下である</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>ページが見つからない場合</para>
        /// </exception>
        public string GetPagePrintSettingsV5_3Later(int i_pageIndex)
        {
            // Flat-index form for reading the page's PrintSettingsV5_3Later string through the
            // position overload.
            string ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetPagePrintSettingsV5_3Later ",
                    @"Argument1 = {0}", i_pageIndex);

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);

                    ret = this.GetPagePrintSettingsV5_3Later(position);
                }
            }
            catch (KeyNotFoundException ex)
            {
                string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0})が見つかりません:", i_pageIndex);

                throw new KeyNotFoundException(message, ex);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetPagePrintSettingsV5_3Later ", @"Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 指定したページのMX5.1以降の印刷設定情報を返します.
        /// </summary>
        /// <param name="i_pagePosition">ページ位置を指定する</param>
        /// <returns>印刷設定を保持したオブジェクトを返す</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para>i_pagePositionがnullである</para>
        /// </exception>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// <para>i_pagePositionと一致したページが見つからない場合</para>
        /// </exception>
        public string GetPagePrintSettingsV5_3Later(CDtCompositionPlace i_pagePosition)
        {
            // Returns a copy of the page's PrintSettingsV5_3Later, or string.Empty when it is null
            // or empty; a missing page is reported with its chapter and page numbers.
            string ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.GetPagePrintSettingsV5_3Later ",
                    @"Argument1 = {0}", i_pagePosition);

                if (i_pagePosition == null)
                {
                    throw new ArgumentNullException("i_pagePosition");
                }

                try
                {
                    lock (m_lockObject)
                    {
                        CDtPage page = this.GetPage(i_pagePosition) as CDtPage;
                        if (!string.IsNullOrEmpty(page.PrintSettingsV5_3Later))
                        {
                            ret = string.Copy(page.PrintSettingsV5_3Later);
                        }
                        else
                        {
                            ret = string.Empty;
                        }
                    }
                }
                catch (KeyNotFoundException ex)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, @"ページ({0},{1})が見つかりません:",
                        i_pagePosition.ChapterIndex, i_pagePosition.PageIndex);

                    throw new KeyNotFoundException(message, ex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetPagePrintSettingsV5_3Later ", @"Return = {0}", ret);
            }
            return ret;
        }


        /// <summary>
        /// ドキュメント構造内の可変フィールドを初期化します.
        /// </summary>
        internal void ResetVariableField()
        {
            // Empties the variable field list of every page by handing each one an empty list. The
            // IDs are not passed to m_variableManager here, and print settings are left as they
            // are.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    // 2次元ループで全ページを走査する
                    int chapterCount = this.GetChapterCount();

                    for (int i = 0; i < chapterCount; i++)
                    {
                        int pageInChapterCount = this.GetPageCountInChapter(i);
                        for (int j = 0; j < pageInChapterCount; j++)
                        {
                            // A CDtTreePosition built from the chapter index and the in-chapter
                            // page index serves as the page position, so the flat page index is
                            // not needed in this loop.
                            CDtPage page = this.GetPage(new CDtTreePosition(i, j)) as CDtPage;
                            page.UpdateVariableFieldIDList(new List<string>());
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Inherit

        /// <summary>
        /// 指定した章が目次かどうかを調べます.
        /// </summary>
        /// <param name="i_chapterIndex">目次かどうかを確認する章のインデックスを指定します</param>
        /// <returns>指定した章が目次かどうかを返します</returns>
        public override bool IsContentsChapter(int i_chapterIndex)
        {
            // Any contents type other than None counts, so StandardContents and every other
            // non-None value report true.
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDocumentStructureEditor.IsContentsChapter", @"Argument1 = {0}", i_chapterIndex);

                lock (m_lockObject)
                {
                    CDtChapter chapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    if (chapter.ChapterContentsType != DtChapterContentsType.None)
                    {
                        ret = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentStructureEditor.IsContentsChapter", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// ページのインデックスから、ページが目次かどうかを取得します.
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <returns>ページが目次かどうかを返します</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>指定されたインデックスが、0より小さい</para>
        /// <para>指定されたインデックスが、ページの数より大きい</para>
        /// </exception>
        public override bool IsContentsPage(int i_pageIndex)
        {
            // A page is a contents page exactly when its chapter is one; the flat index is
            // resolved to a position and only its ChapterIndex is used.
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.IsContentsPage", @"Argument1 = {0}", i_pageIndex);

                lock (m_lockObject)
                {
                    CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);
                    ret = this.IsContentsChapter(position.ChapterIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentStructureEditor.IsContentsPage", @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 指定した章を目次にするかどうかを更新します.
        /// 目次の章は1 つまでしか存在できないため、他に目次の章が存在する場合は、
        /// 以前目次の章だったほうが目次の章の指定はなくなります.
        /// </summary>
        /// <param name="i_chapterIndex">更新する対象の章にする章のインデックスを指定します</param>
        /// <param name="i_isContents">目次に設定するかどうかを指定します</param>
        public override void UpdateContentsType(int i_chapterIndex, bool i_isContents)
        {
            // Keeps at most one contents chapter. The first chapter found as contents is reset to
            // None, then the target is set to StandardContents or None. Example: chapter 1 is
            // contents and the call is (3, true): chapter 1 becomes None and chapter 3
            // StandardContents. With (1, false), chapter 1 ends as None and no chapter is
            // contents.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.UpdateContentsType",
                                                   @"Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_isContents);

                lock (m_lockObject)
                {
                    // もともと目次だった章は目次設定をはずす
                    int chapterCount = this.GetChapterCount();
                    for (int i = 0; i < chapterCount; i++)
                    {
                        if (this.IsContentsChapter(i))
                        {
                            CDtChapter targetChapter = this.GetChapter(i) as CDtChapter;
                            targetChapter.ChapterContentsType = DtChapterContentsType.None;
                            // The loop stops at the first match because this method is what keeps
                            // the number of contents chapters at one or zero.
                            break;
                        }
                    }

                    // 新しい目次の章を設定する
                    CDtChapter newContentsChapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    // Setting the target after the reset means a call on the chapter that already
                    // was contents with true leaves it as StandardContents.
                    if (i_isContents)
                    {
                        newContentsChapter.ChapterContentsType = DtChapterContentsType.StandardContents;
                    }
                    else
                    {
                        newContentsChapter.ChapterContentsType = DtChapterContentsType.None;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.UpdateContentsType");
            }
        }

        /// <summary>
        /// 指定した章を目次にした場合の表示設定を更新する
        /// </summary>
        /// <param name="i_chapterIndex">表示設定を更新する目次の章のインデックスを指定する</param>
        /// <param name="i_isVisibility">true :  表示　　false : 非表示</param>
        public override void UpdateContentsVisibility(int i_chapterIndex, bool i_isVisibility)
        {
            // Sets only the visibility flag of the chapter. The call does not test whether the
            // chapter is a contents chapter, and its contents type is left unchanged.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.UpdateContentsVisibility",
                                                   @"Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_isVisibility);

                lock (m_lockObject)
                {
                    CDtChapter targetChapter = this.GetChapter(i_chapterIndex) as CDtChapter;
                    if (i_isVisibility)
                    {
                        targetChapter.ContentsVisibility = DtContentsVisibility.Visible;
                    }
                    else
                    {
                        targetChapter.ContentsVisibility = DtContentsVisibility.Hidden;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.UpdateContentsVisibility");
            }
        }

        /// <summary>
        /// ドキュメントをデシリアライズする.
        /// </summary>
        /// <param name="i_documentStructureFilePath">ドキュメントのバイナリファイルのパスを指定する</param>
        public void Deserialize(string i_documentStructureFilePath)
        {
            // Replaces m_documentStructure with the object read by BinaryFormatter from the file.
            // The exact runtime type is compared, so only an object whose type is
            // CDtDocumentComposition or CDtDocumentStructure itself is taken, not a subclass of
            // either; any other content leaves the current structure in place. Either accepted
            // type is wrapped in a new CDtDocumentStructure.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   @"Argument1 = {0}", i_documentStructureFilePath);

                if (string.IsNullOrEmpty(i_documentStructureFilePath) == true)
                {
                    throw new ArgumentException("nullまたは空文字を指定できない。", "i_documentStructureFilePath");
                }

                lock (m_lockObject)
                {
                    // 存在チェック
                    if (System.IO.File.Exists(i_documentStructureFilePath) == false)
                    {
                        // The existence test raises FileNotFoundException before any stream is
                        // opened.
                        throw new System.IO.FileNotFoundException("ファイルが存在しません。");
                    }

                    // m_lockObject is already held at this point; locking it again on the same
                    // thread just re-enters the monitor.
                    lock (m_lockObject)
                    {
                        using (System.IO.FileStream fileStream = new System.IO.FileStream(i_documentStructureFilePath, System.IO.FileMode.OpenOrCreate))
                        {
                            BinaryFormatter binaryFormatter = new BinaryFormatter();
                            object structureHead = binaryFormatter.Deserialize(fileStream);
                            Type type = structureHead.GetType();

                            // Both branches build the field through the CDtDocumentStructure
                            // constructor, so a file holding only a composition is turned into a
                            // structure in the same way the public constructors do it.
                            if (type == typeof(CDtDocumentComposition))
                            {
                                CDtDocumentComposition documentStructure = structureHead as CDtDocumentComposition;
                                this.m_documentStructure = new CDtDocumentStructure(documentStructure);
                            }
                            else if (type == typeof(CDtDocumentStructure))
                            {
                                CDtDocumentStructure documentStructure = structureHead as CDtDocumentStructure;
                                this.m_documentStructure = new CDtDocumentStructure(documentStructure);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドキュメント構造内の個別設定を初期化します.
        /// </summary>
        public override void ClearIndividualSettings()
        {
            // Drops every chapter and page print settings object by setting it to null and empties
            // each page's variable field list. The document-level settings, the contents settings
            // and the string settings are left untouched. It walks the Chapters and Pages
            // collections directly rather than going through positions.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.ClearIndividualSettings");

                lock (m_lockObject)
                {
                    foreach (CDtChapter chapter in m_documentStructure.Chapters)
                    {
                        chapter.PrintSettings = null;

                        foreach (CDtPage page in chapter.Pages)
                        {
                            page.PrintSettings = null;
                            page.UpdateVariableFieldIDList(new List<string>());
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.ClearIndividualSettings");
            }
        }

        /// <summary>
        /// 可変文字の有無のチェック用メソッド.
        /// </summary>
        /// <returns>
        /// trueだったら、可変文字存在する。
        /// falseだったら、可変文字存在しない。
        /// </returns>
        public override bool IsExistVariableField()
        {
            // Scans pages chapter by chapter and stops at the first page whose list is non-null
            // and non-empty. An empty document, or one whose pages hold no IDs, returns false.
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                lock (m_lockObject)
                {
                    int chapterCount = this.GetChapterCount();
                    for (int i = 0; i < chapterCount; i++)
                    {
                        int pageCount = this.GetPageCountInChapter(i);
                        for (int j = 0; j < pageCount; j++)
                        {
                            CDtPage page = this.GetPage(new CDtTreePosition(i, j)) as CDtPage;
                            if (page.VariableFieldIDList != null && page.VariableFieldIDList.Count > 0)
                            {
                                ret = true;
                                break;
                            }
                        }
                        // The inner break only leaves the page loop; this test on ret then leaves
                        // the chapter loop, so the scan ends at the first hit.
                        if (ret)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, @"Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 指定したページに可変文字が存在するかどうかを調べます.
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        /// <returns>
        /// trueだったら、可変文字存在する。
        /// falseだったら、可変文字存在しない。
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>指定されたインデックスが、0よりだったら</para>
        /// <para>指定されたインデックスが、ページの数よりだったら</para>
        /// </exception>
        public override bool IsExistVariableField(int i_pageIndex)
        {
            // Checks one page found by flat index; a null list and an empty list both count as no
            // variable fields. This override does not take m_lockObject.
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.IsExistVariableField",
                    @"Argument1 = {0}", i_pageIndex);
                CDtCompositionPlace position = this.GetPositionFromPageIndex(i_pageIndex);
                CDtPage page = this.GetPage(position) as CDtPage;
                if(page.VariableFieldIDList != null && page.VariableFieldIDList.Count > 0)
                {
                    ret = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.IsExistVariableField", @"Return = {0}", ret);
            }
            return ret;
        }
        
        /// <summary>
        /// 指定した章のページが持つ可変フィールドをまとめて複製を作成します.
        /// </summary>
        /// <param name="i_kind">範囲を指定します</param>
        /// <param name="i_compositionIndexList">描く似たの種類に対するページインデックスのリストまたは、章のページインデックスのリストを指定します</param>
        public override void CopyVariableFields(DtCompositionKind i_kind, IList<int> i_compositionIndexList)
        {
            // Gathers the variable field IDs of the selected pages into one list and hands it to
            // m_variableManager.Copy. For Chapter, each chapter index is expanded to that
            // chapter's page indices; for Page, the indices are used as given; any other kind
            // throws ArgumentOutOfRangeException. Repeated indices are not removed, so a page
            // listed twice contributes its IDs twice.
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.CopyVariableFields",
                    @"Argument1 = {0} : Argument2 = {1}", i_kind, i_compositionIndexList);
                if(i_compositionIndexList == null)
                {
                    throw new ArgumentNullException("i_compositionIndexList");
                }

                List<int> pageIndexList = new List<int>();
                // 範囲ごとにページのインデックスのリストを作る
                if (i_kind == DtCompositionKind.Chapter)
                {
                    // Chapter indices are expanded one by one in list order, so the page order
                    // follows the order of i_compositionIndexList rather than the document order.
                    foreach (int chapterIndex in i_compositionIndexList)
                    {
                        pageIndexList.AddRange(this.GetPageIndexListInChapter(chapterIndex));
                    }
                }
                else if (i_kind == DtCompositionKind.Page)
                {
                    pageIndexList.AddRange(i_compositionIndexList);
                }
                else
                {
                    throw new ArgumentOutOfRangeException("i_kind");
                }

                // ページのインデックスから、可変フィールドのデータを取得する
                List<string> fieldDataList = new List<string>();
                // Each flat page index is resolved to a position and its page's IDs are appended
                // in order; no copies of the strings are made here.
                foreach(int pageIndex in pageIndexList)
                {
                    CDtPage page = this.GetPage(GetPositionFromPageIndex(pageIndex)) as CDtPage;
                    fieldDataList.AddRange(page.VariableFieldIDList);
                }

                // When no IDs were found the manager is not consulted at all, so a missing manager
                // only matters when something has to be copied.
                if (fieldDataList.Count > 0)
                {
                    // 対象のリストに対して、可変フィールドデータの複製を作る
                    if(m_variableManager == null)
                    {
                        throw new InvalidOperationException("m_variableManager==null");
                    }
                    m_variableManager.Copy(new Collection<string>(fieldDataList));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.CopyVariableFields", @"Return = {0}", ret);
            }
        }

        /// <summary>
        /// ドキュメント構造内の無効なスタンプデータを削除します.
        /// </summary>
        public void DeleteInvalidStampData()
        {
            // Reads the stamp settings through GetDocumentValue, so it needs print info and
            // document settings. The CDtStampManager removes its invalid entries and is then
            // written back under StampSetting with SetDocumentValue. When the attribute is absent
            // or is not a CDtStampManager, the as cast gives null and nothing is written.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDocumentStructureEditor.DeleteInvalidStampData");

                lock (m_lockObject)
                {
                    CDtStampManager stampManager = this.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
                    if (stampManager != null)
                    {
                        stampManager.DeleteInvalidStampData();

                        this.SetDocumentValue(DtAttribute.StampSetting, stampManager);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.DeleteInvalidStampData");
            }
        }

        /// <summary>
        /// 章のインスタンスを生成する.
        /// ※書類構造で利用しないメソッド
        /// </summary>
        /// <param name="i_chapterName">生成する章の名前.</param>
        /// <returns>生成した章.</returns>
        [CLSCompliant(false)]
        protected override CDtChapterComposition createNewChapterInstance(string i_chapterName)
        {
            // Returns a CDtChapter; the as CDtChapter casts throughout this class work on chapters
            // of this type, and createInheritedChapter builds its new chapter through this method.
            CDtChapter ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0}", i_chapterName);

                ret = new CDtChapter(i_chapterName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            return ret;
        }

        /// <summary>
        /// ページのインスタンスを生成する.
        /// ※書類構造で利用しないメソッド
        /// </summary>
        /// <returns>生成したページ</returns>
        [CLSCompliant(false)]
        protected override CDtPageComposition createNewPageInstance()
        {
            // Returns a CDtPage, the type the as CDtPage casts in this class work on;
            // createInheritedPage builds its new page through this method.
            CDtPage ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                ret = new CDtPage();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, @"Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 指定したページに含まれる可変文字データリストを複製する
        /// </summary>
        /// <param name="i_pagePosition">ページ位置を指定する</param>
        /// <param name="i_useCopiedVariableField">可変文字を複製して貼り付けたかどうかのフラグ</param>
        protected override void cloneVariableFieldOnPage(CDtCompositionPlace i_pagePosition, bool i_useCopiedVariableField)
        {
            // Gives a copied page new variable field IDs. With i_useCopiedVariableField true the
            // IDs go through m_variableManager.PastePage, otherwise through DuplicatePage, and the
            // page's list is replaced by the collection returned. A page with no IDs is left alone
            // and needs no manager.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDocumentStructureEditor.cloneVariableFieldOnPage",
                    @"Argument1 = {0} : Argument2 = {1}", i_pagePosition, i_useCopiedVariableField);

                CDtPage page = this.GetPage(i_pagePosition) as CDtPage;
                if (page.VariableFieldIDList.Count > 0)
                {
                    if(m_variableManager == null)
                    {
                        throw new InvalidOperationException("m_variableManager==null");
                    }

                    Collection<string> fieldDataList = null;
                    // The current IDs are wrapped in a new Collection before being passed on, so
                    // the manager receives a collection separate from the page's own list object.
                    if (i_useCopiedVariableField)
                    {
                        fieldDataList = m_variableManager.PastePage(new Collection<string>(page.VariableFieldIDList));
                    }
                    else
                    {
                        fieldDataList = m_variableManager.DuplicatePage(new Collection<string>(page.VariableFieldIDList));
                    }

                    page.UpdateVariableFieldIDList(fieldDataList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDocumentStructureEditor.cloneVariableFieldOnPage");
            }
        }

        /// <summary>
        /// 指定した章を引き継いだ新規章を作成します.
        /// </summary>
        /// <param name="i_sourceChapterIndex">引き継ぎ元の章のインデックスを指定します.</param>
        /// <param name="i_insertChapterName">挿入予定の章の名前を指定します.</param>
        /// <returns>新規の章を返します.</returns>
        /// <exception cref="ArgumentException">
        /// <para>指定された章がなかったら</para>
        /// </exception>
        protected override CDtChapterComposition createInheritedChapter(int i_sourceChapterIndex, string i_insertChapterName)
        {
            // Creates a chapter named i_insertChapterName that carries over only the source
            // chapter's print settings, copied with the CDtPrintSettings copy constructor.
            // Contents type, visibility, string settings and pages are not taken over. A null
            // result from the source lookup gives ArgumentException.
            CDtChapterComposition sourceChapter = this.GetChapter(i_sourceChapterIndex);
            if (sourceChapter == null)
            {
                throw new ArgumentException("元になる章が存在しません.", "i_sourceChapterIndex");
            }

            CDtChapterComposition insertChapter = null;
            insertChapter = this.createNewChapterInstance(i_insertChapterName);

            // CDtChapter固有の情報を引き継ぐ
            CDtChapter sourceChapterPropaty = sourceChapter as CDtChapter;
            if (sourceChapterPropaty != null)
            {
                if (sourceChapterPropaty.PrintSettings != null)
                {
                    CDtChapter insertChapterPropaty = insertChapter as CDtChapter;
                    insertChapterPropaty.PrintSettings = new CDtPrintSettings(sourceChapterPropaty.PrintSettings);
                }
            }

            return insertChapter;
        }

        /// <summary>
        /// 指定したページを引き継いだ新規ページを作成します.
        /// </summary>
        /// <param name="i_sourcePagePosition">引き継ぎ元のページのページ位置を指定します.</param>
        /// <returns>新規のページを返します.</returns>
        protected override CDtPageComposition createInheritedPage(CDtCompositionPlace i_sourcePagePosition)
        {
            // Returns null when GetPage finds no source page. Otherwise it returns a new CDtPage
            // that carries over only a copy of the source page's print settings, with no variable
            // field IDs and no string settings.
            CDtPageComposition insertPage = null;

            // 引数から該当するページを見つける
            CDtPageComposition sourcePage = this.GetPage(i_sourcePagePosition);
            if (sourcePage != null)
            {
                //該当するページがあったら、新規ページを作る。
                insertPage = createNewPageInstance();

                CDtPage sourcePagePropaty = sourcePage as CDtPage;
                if (sourcePagePropaty != null)
                {
                    if (sourcePagePropaty.PrintSettings != null)
                    {
                        CDtPage insertPagePropaty = insertPage as CDtPage;
                        insertPagePropaty.PrintSettings = new CDtPrintSettings(sourcePagePropaty.PrintSettings);
                    }
                }
            }

            return insertPage;
        }

        /// <summary>
        /// 指定したページのページから、可変文字リストを取得する.
        /// </summary>
        /// <param name="i_pageCompositionPlace">ページ位置</param>
        /// <returns>可変文字リスト</returns>
        protected override IList<string> getVariableFieldList(CDtCompositionPlace i_pageCompositionPlace)
        {
            // Returns whatever the page's VariableFieldIDList property yields, without the per-ID
            // string.Copy that GetVariableFieldIDList(int) applies.
            CDtPage page = this.GetPage(i_pageCompositionPlace) as CDtPage;
            return page.VariableFieldIDList;
        }

        /// <summary>
        /// 指定したページの可変文字リストをクリアする.
        /// </summary>
        /// <param name="i_pageCompositionPlace">ページ位置</param>
        protected override void clearVariableFieldList(CDtCompositionPlace i_pageCompositionPlace)
        {
            // Clearing is done by passing an empty list, the same way ResetVariableField and
            // ClearIndividualSettings empty pages.
            CDtPage page = this.GetPage(i_pageCompositionPlace) as CDtPage;
            page.UpdateVariableFieldIDList(new List<string>());
        }

        /// <summary>
        /// 指定したページに可変文字リストを更新する.
        /// </summary>
        /// <param name="i_pageCompositionPlace">ページ位置</param>
        /// <param name="i_variableFields">更新する可変文字リスト</param>
        protected override void updateVariableFieldList(CDtCompositionPlace i_pageCompositionPlace, IList<string> i_variableFields)
        {
            // Takes a position instead of a flat index and passes i_variableFields on to the page
            // as given, with no lock of its own.
            CDtPage page = this.GetPage(i_pageCompositionPlace) as CDtPage;
            page.UpdateVariableFieldIDList(i_variableFields);
        }

        /// <summary>
        /// ページのインスタンスを生成する.
        /// ※書類構造で利用しないメソッド
        /// </summary>
        /// <param name="i_basePage">元となるページ</param>
        /// <returns>生成したページ</returns>
        protected override CDtPageComposition createInsertPageInstance(CDtPageComposition i_basePage)
        {
            // A null base page gives null; otherwise a CDtPage is built from the base page through
            // the CDtPage constructor that takes a CDtPageComposition.
            CDtPageComposition page = null;
            if (i_basePage != null)
            {
                page = new CDtPage(i_basePage);
            }
            return page;
        }

        #endregion // Inherit

        /// <summary>
        /// PrintInfoが設定されていない場合は、例外を送出する.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// PrintInfoが設定されていない場合
        /// </exception>
        private void checkInvalidPrintInfo()
        {
            // Guards every getter that reads m_printInfo.PrintMode. It runs inside the lock, so
            // SetPrintInfo, which takes the same lock, cannot change m_printInfo between this
            // check and its use.
            if (this.m_printInfo == null)
            {
                throw new InvalidOperationException("SetPrintInfoメソッドで印刷情報を設定して下さい.");
            }
        }

        #endregion // Methods

        #region IDisposable メンバ
        /// <summary>
        /// リソースの破棄とGCから除外を行う.
        /// </summary>
        public void Dispose()
        {
            // Runs the disposing path, then tells the garbage collector not to call a finalizer
            // for this object.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リソースを解放する.
        /// </summary>
        /// <param name="i_disposing">
        /// <para>Disposeメソッドが直接呼ばれたか否かを指定する</para>
        /// <para>trueはアプリケーションのコードから直接呼ばれた場合に使う</para>
        /// <para>falseはファイナライザから呼ばれた場合に使う</para>
        /// </param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0}", i_disposing);

                // m_disposed makes repeated calls a no-op: only the first call disposes
                // m_documentStructure.
                if (!m_disposed)
                {
                    // The structure is disposed only on the disposing path; with false only the
                    // flag is set.
                    if (i_disposing)
                    {
                        this.m_documentStructure.Dispose();
                    }

                    // Disposeメソッドが呼ばれた.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region static Method

        /// <summary>
        /// 指定したドキュメント構造から可変フィールドIDのリストを返します.
        /// </summary>
        /// <param name="i_documentStructureFilePath">ドキュメント構造ファイルのパスを指定します</param>
        /// <returns><br/>可変文字の設定がなかった場合は空のリストを返す<br/>指定された値が不正の場合はCDtDocumentStructureEditor.Deserializeを確認する
        /// </returns>
        public static IList<string> GetVariableFieldIDList(string i_documentStructureFilePath)
        {
            // Reads a document file with a throwaway editor built by the private constructor,
            // deserializes into it and returns all variable field IDs in chapter and page order. A
            // null or empty path raises ArgumentNullException here, while the instance constructor
            // raises ArgumentException; file errors from Deserialize pass through unchanged.
            IList<string> ret = new List<string>();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtDocumentStructureEditor.GetVariableFieldIDList", @"Argument1 = {0}", i_documentStructureFilePath);
                if (string.IsNullOrEmpty(i_documentStructureFilePath))
                {
                    throw new ArgumentNullException("i_documentStructureFilePath");
                }
                CDtDocumentStructureEditor editor = new CDtDocumentStructureEditor();
                editor.Deserialize(i_documentStructureFilePath);
                ret = editor.GetVariableFieldIDList();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDocumentStructureEditor.GetVariableFieldIDList", @"Return = {0}", ret);
            }
            return ret;
        }
        #endregion
    }
}
