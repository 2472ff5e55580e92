/*
 * Keeps a shared registry of document-model wrappers keyed by document file path, library path and
 * document ID, so callers asking for the same document get the same wrapper instance. GetWrapper
 * looks a key up, creates a wrapper on the WPF UI thread when it is absent, registers it, and
 * opens it unless the stored or the requested mode is Editor. The Delete overloads, RemoveFromList
 * and ChangeAfterSaveAs unregister or re-key entries, and closing and disposing a wrapper is
 * handed to the UI thread. Every access to the dictionary runs under one static lock, so all
 * manager instances serialize against each other. The page, size, image and sticky-note accessors
 * forward only to a registered wrapper whose stored usage mode matches the caller's.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Integrate.DocumentModel
{
    /// <summary>
    /// 文書モデルラッパー 管理
    /// </summary>
    public class CDtDesktopDocumentModelWrapperManager : IDisposable
    {
        #region 変数定義

        /// <summary> スレッド同期オブジェクト </summary>
        static private Object s_wrapperListLock = new Object();

        /// <summary> 文書モデルラッパーリスト </summary>
        private IDictionary<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper> m_wrapperList;

        /// <summary> 廃棄済みチェックフラグ </summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDesktopDocumentModelWrapperManager()
        {
            // リスト生成
            this.m_wrapperList = new Dictionary<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper>();

            // Lets Dispose run its cleanup once; Dispose(bool) sets it to true at the end whether
            // or not managed cleanup ran.
            this.m_disposed = false;
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 文書モデルラッパー取得
        /// </summary>
        /// <param name="i_documentFilePath">ファイルパス</param>
        /// <param name="i_saveFilePath">保存先ファイルパス</param>
        /// <param name="i_libraryFilePath">ライブラリファイルパス</param>
        /// <param name="i_t4DocumentID">文書ID</param>
        /// <param name="i_documentUsageMode">文書利用モード</param>
        /// <param name="i_previewWindow">プレビューウインドウ</param>
        /// <returns>文書モデルラッパー</returns>
        public CDtDesktopDocumentModelWrapper GetWrapper(
            string i_documentFilePath,
            string i_saveFilePath,
            string i_libraryFilePath,
            int i_t4DocumentID,
            DtDocumentUsageMode i_documentUsageMode,
            DtPreviewWindow i_previewWindow
            )
        {
            // Delegates with creation enabled, so this overload returns a wrapper for any key and
            // builds one if none is registered.
            return this.GetWrapper(
                i_documentFilePath,
                i_saveFilePath,
                i_libraryFilePath,
                i_t4DocumentID,
                i_documentUsageMode,
                i_previewWindow,
                true
                );
        }

        /// <summary>
        /// 文書モデルラッパー取得
        /// </summary>
        /// <param name="i_documentFilePath">ファイルパス</param>
        /// <param name="i_saveFilePath">保存先ファイルパス</param>
        /// <param name="i_libraryFilePath">ライブラリファイルパス</param>
        /// <param name="i_t4DocumentID">文書ID</param>
        /// <param name="i_documentUsageMode">文書利用モード</param>
        /// <param name="i_previewWindow">プレビューウインドウ</param>
        /// <param name="i_isCreate">新規作成の有無</param>
        /// <returns>文書モデルラッパー</returns>
        public CDtDesktopDocumentModelWrapper GetWrapper(
            string i_documentFilePath,
            string i_saveFilePath,
            string i_libraryFilePath,
            int i_t4DocumentID,
            DtDocumentUsageMode i_documentUsageMode,
            DtPreviewWindow i_previewWindow,
            bool i_isCreate
            )
        {
            // Declared outside the try so the finally block can log whatever wrapper is returned,
            // including null when creation is disabled.
            CDtDesktopDocumentModelWrapper o_wrapper = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_documentFilePath,
                    i_saveFilePath,
                    i_libraryFilePath,
                    i_documentUsageMode,
                    i_previewWindow
                    );

                // The document ID goes into the key, but the key's Equals compares it only when
                // the two keys don't both carry a library path.
                CDtWrapperKeyData keyData = new CDtWrapperKeyData(i_documentFilePath, i_libraryFilePath, i_t4DocumentID);

                // リストから取得
                lock (CDtDesktopDocumentModelWrapperManager.s_wrapperListLock)
                {
                    // Scans the pairs with the key's Equals instead of using the dictionary's hash
                    // lookup, because the key hash comes from the object reference and a freshly
                    // built key never hashes like a stored one. SingleOrDefault returns a default
                    // pair with a null Value when nothing matches and throws if more than one
                    // entry matches.
                    KeyValuePair<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper> foundKey = this.m_wrapperList.SingleOrDefault(x => x.Key.Equals(keyData));
                    o_wrapper = foundKey.Value;
                }

                // リストになければ、新規作成
                if (o_wrapper == null)
                {
                    // With creation disabled, a missing entry returns null and nothing is opened.
                    if (!i_isCreate)
                    {
                        return o_wrapper;
                    }

                    // Wrapper construction needs the UI thread. On that thread the constructor
                    // runs directly. Otherwise Invoke blocks this thread until the dispatcher has
                    // built the wrapper, so o_wrapper is set by the next step either way.
                    if (Application.Current.Dispatcher.CheckAccess())
                    {
                        o_wrapper = new CDtDesktopDocumentModelWrapper(i_previewWindow);
                    }
                    else
                    {
                        // 画面部品を使用するために「UIスレッド」で実行する
                        Application.Current.Dispatcher.Invoke((Action)delegate
                        {
                            o_wrapper = new CDtDesktopDocumentModelWrapper(i_previewWindow);
                        });
                    }

                    // These properties are set before the wrapper is added to the list, so no
                    // other thread can find an entry whose properties are not yet set.
                    o_wrapper.DocumentFilePath = i_documentFilePath;
                    o_wrapper.SaveFilePath = i_saveFilePath;
                    o_wrapper.DocumentUsageMode = i_documentUsageMode;

                    KeyValuePair<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper> foundKey;
                    lock (CDtDesktopDocumentModelWrapperManager.s_wrapperListLock)
                    {
                        // Searches the list again under the lock because another thread may have
                        // registered an equal key since the first lookup; the new wrapper is added
                        // only if no entry appeared.
                        foundKey = this.m_wrapperList.SingleOrDefault(x => x.Key.Equals(keyData));
                        if (foundKey.Value == null)
                        {
                            // The key instance built for this call becomes the stored key.
                            m_wrapperList.Add(keyData, o_wrapper);
                        }
                    }

                    // 複数起動 で ロードした場合 DictionaryのKey ( keyData = ファイルパス,ライブラリパス,文書ID )にぶつかるので
                    // 既存のラッパーを使用する
                    if (foundKey.Value != null)
                    {
                        // When another thread registered first, the wrapper just built is closed
                        // and disposed through closeWrapper and the registered one is returned
                        // instead. The registered wrapper keeps its own paths and usage mode; this
                        // call's arguments are not applied to it.
                        closeWrapper(o_wrapper);
                        o_wrapper = null;

                        o_wrapper = foundKey.Value;
                    }

                    CDtDefines.Logger.LogComment(15, "CreateWrapper={0}", o_wrapper);
                }
                else
                {
                    // 名前を付けて保存されていたら、更新
                    if (!string.IsNullOrEmpty(i_saveFilePath))
                    {
                        // For an existing entry only a non-empty save path is applied; its
                        // document path and usage mode stay as stored.
                        o_wrapper.SaveFilePath = i_saveFilePath;
                        CDtDefines.Logger.LogComment(15, "UpdateWrapper={0}", o_wrapper);
                    }
                }

                // 文書モード=「エディター」の場合、オープンしない
                if (!DtDocumentUsageMode.Editor.Equals(o_wrapper.DocumentUsageMode) && !DtDocumentUsageMode.Editor.Equals(i_documentUsageMode))
                {
                    // Opens only when neither the stored mode nor the requested mode is Editor,
                    // and only if the wrapper is not already open. Example: stored Preview and
                    // requested Editor returns the wrapper unopened.
                    if (!o_wrapper.IsOpen)
                    {
                        o_wrapper.Open();
                    }
                }

                return o_wrapper;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Errors are logged and rethrown unchanged; the finally still logs the wrapper
                // reached so far.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    o_wrapper
                    );
            }
        }

        /// <summary>
        /// 文書モデルラッパー削除
        /// </summary>
        /// <param name="io_wrapper">文書モデルクラス</param>
        /// <param name="i_documentUsageMode">文書利用モード</param>
        public void Delete(CDtDesktopDocumentModelWrapper io_wrapper, DtDocumentUsageMode i_documentUsageMode)
        {
            // Stays false when the wrapper is null, not registered, or its mode doesn't qualify;
            // it is only logged, never returned.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    io_wrapper,
                    i_documentUsageMode
                    );

                if (io_wrapper == null)
                    return;

                // 指定された文書利用モードと同一の物のみを削除する
                if (DtDocumentUsageMode.None.Equals(io_wrapper.DocumentUsageMode) || i_documentUsageMode.Equals(io_wrapper.DocumentUsageMode))
                {
                    // A wrapper whose stored mode is None qualifies for any requested mode;
                    // otherwise the two modes must be equal. Example: stored Preview and requested
                    // Thumbnail only logs a warning, and the wrapper stays registered and open.
                    try
                    {
                        // リストから削除
                        lock (CDtDesktopDocumentModelWrapperManager.s_wrapperListLock)
                        {
                            // Finds the entry by the wrapper's Equals; a default pair with a null
                            // Key means the wrapper is not registered.
                            KeyValuePair<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper> foundKey = this.m_wrapperList.SingleOrDefault(x => x.Value.Equals(io_wrapper));
                            if (foundKey.Key != null)
                            {
                                // Removes the exact key/value pair through the collection
                                // interface; foundKey.Key is the stored instance, so its reference
                                // hash matches.
                                result = this.m_wrapperList.Remove(foundKey);
                            }
                        }
                    }
                    finally
                    {
                        // The wrapper is closed and disposed even when it was not registered or
                        // removal threw. Off the UI thread the close is only queued, so it may
                        // finish after Delete returns.
                        closeWrapper(io_wrapper);
                    }
                }
                else
                {
                    CDtDefines.Logger.LogWarning("Don't deleted. DocumentUsageMode Current={0} Args={1}", io_wrapper.DocumentUsageMode, i_documentUsageMode);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0}",
                    result);
            }
        }

        /// <summary>
        /// 文書モデルラッパー削除
        /// </summary>
        /// <param name="i_documentUsageMode">文書利用モード</param>
        /// <param name="i_previewWindow">プレビューウインドウ</param>
        public void Delete(DtDocumentUsageMode i_documentUsageMode, DtPreviewWindow i_previewWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_documentUsageMode,
                    i_previewWindow
                    );

                // Quick exit when nothing is registered; the count is read before the lock is
                // taken.
                if (this.m_wrapperList == null || this.m_wrapperList.Count == 0)
                {
                    return;
                }

                lock (CDtDesktopDocumentModelWrapperManager.s_wrapperListLock)
                {
                    // Selects wrappers whose mode is None or equals the requested mode and whose
                    // preview window type matches.
                    IEnumerable<KeyValuePair<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper>> wrapperList =
                        this.m_wrapperList.Where(x => (x.Value.DocumentUsageMode == DtDocumentUsageMode.None || x.Value.DocumentUsageMode == i_documentUsageMode) && x.Value.PreviewWindowType == i_previewWindow);

                    if (wrapperList == null)
                        return;

                    // Takes a snapshot because Delete removes entries from the same dictionary,
                    // and enumerating the lazy query while the dictionary changes would throw.
                    // Delete takes the same lock again, which the lock allows for the thread that
                    // already holds it.
                    List<KeyValuePair<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper>> wlist = wrapperList.ToList();
                    foreach (KeyValuePair<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper> wrapper in wlist)
                    {
                        try
                        {
                            CDtDefines.Logger.LogComment(15, "ModelWrapper delete.:[{0}]", wrapper.Value);
                            // Passing the requested mode makes Delete apply the same None-or-equal
                            // check again before it removes and closes the wrapper.
                            this.Delete(wrapper.Value, i_documentUsageMode);
                        }
                        catch (Exception ex)
                        {
                            // A failure on one wrapper is logged and the loop continues with the
                            // rest; this overload never rethrows such failures.
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    );
            }
        }
        
        /// <summary>
        /// リストからのみ削除
        /// </summary>
        /// <param name="i_wrapper">文書モデルラッパー</param>
        public bool RemoveFromList(CDtDesktopDocumentModelWrapper i_wrapper)
        {
            // Unlike Delete, this only unregisters the wrapper and neither closes nor disposes it,
            // so the caller stays responsible for it. Returns true only when an entry was found
            // and removed.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_wrapper);

                //リストから削除
                lock (s_wrapperListLock)
                {
                    // Matches by the wrapper's Equals; no usage-mode check applies here.
                    KeyValuePair<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper> foundKey = m_wrapperList.SingleOrDefault(x => x.Value.Equals(i_wrapper));
                    if (foundKey.Key != null)
                    {
                        // Removing by the stored key instance succeeds because that instance's
                        // reference hash matches itself.
                        result = m_wrapperList.Remove(foundKey.Key);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// ライブラリファイルパスが同じラッパーが存在するかチェックする
        /// </summary>
        /// <param name="i_documentFilePath">ファイルパス</param>
        /// <param name="i_libraryFilePath">ライブラリファイルパス</param>
        /// <param name="i_documentUsageMode">文書利用モード</param>
        /// <returns>処理結果</returns>
        public bool CheckSameLibraryFilePath(string i_documentFilePath, string i_libraryFilePath, DtDocumentUsageMode i_documentUsageMode)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                i_documentFilePath,
                i_libraryFilePath,
                i_documentUsageMode);

                // The ID is 0, so the ID rule in the key's Equals never applies. An entry matches
                // on library path when both paths are non-empty, and otherwise on document file
                // path. Example: searching ("a.dat", "") finds an entry keyed ("A.DAT", "", 12),
                // because the file paths compare case-insensitively.
                CDtWrapperKeyData keyData = new CDtWrapperKeyData(i_documentFilePath, i_libraryFilePath, 0);

                // リストから取得
                lock (CDtDesktopDocumentModelWrapperManager.s_wrapperListLock)
                {
                    // リストにあるか
                    result = this.m_wrapperList.SingleOrDefault(x => x.Key.Equals(keyData) && x.Value.DocumentUsageMode == i_documentUsageMode).Key != null;

                    // Returning inside the lock still runs the finally, which logs the result
                    // after the lock is released.
                    return result;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // If several entries match, SingleOrDefault throws; the exception is logged and
                // rethrown to the caller.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// 文書モデルラッパーがリスト内に存在するか判断する
        /// </summary>
        /// <param name="io_wrapper">文書モデルラッパー</param>
        /// <returns>存在する場合true</returns>
        public bool Contains(CDtDesktopDocumentModelWrapper io_wrapper)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    io_wrapper);

                // A null wrapper returns false without touching the list.
                if (io_wrapper == null)
                    return result;

                CDtDefines.Logger.LogComment(15, "io_wrapper:[{0}]", io_wrapper);
                
                // リストから取得
                lock (CDtDesktopDocumentModelWrapperManager.s_wrapperListLock)
                {
                    // Matches by the wrapper's Equals alone; usage mode plays no part here.
                    result = this.m_wrapperList.SingleOrDefault(x => x.Value.Equals(io_wrapper)).Key != null;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Unlike the other lookups, any exception here, including one for several matching
                // entries, is logged and reported as false instead of rethrown.
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }

            return result;
        }

        /// <summary>
        /// 文書名、WrapperのDictionaryからのKey情報を変更する
        /// </summary>
        /// <param name="io_wrapper">文書モデルラッパー</param>
        /// <param name="i_saveLibraryPath">保存先ライブラリパス</param>
        /// <param name="i_t4DocumentID">文書ID</param>
        /// <param name="i_saveFilePath">保存先ファイルパス</param>
        public void ChangeAfterSaveAs(CDtDesktopDocumentModelWrapper io_wrapper, string i_saveLibraryPath, int i_t4DocumentID, string i_saveFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    io_wrapper,
                    i_saveLibraryPath,
                    i_saveFilePath);

                // リストから取得
                lock (CDtDesktopDocumentModelWrapperManager.s_wrapperListLock)
                {
                    // First looks up the entry that already holds this wrapper.
                    KeyValuePair<CDtWrapperKeyData, CDtDesktopDocumentModelWrapper> foundKey = this.m_wrapperList.SingleOrDefault(x => x.Value.Equals(io_wrapper));

                    CDtWrapperKeyData newKeyData = null;
                    // 対象が見つからない場合は、保存先ファイルパスで検索し、なければ新規に追加する
                    if(foundKey.Key == null && ! string.IsNullOrEmpty(i_saveFilePath))
                    {
                        // Only when the wrapper is unregistered and a save path is given, a key
                        // for the saved document is built and the list is searched by key instead.
                        newKeyData = new CDtWrapperKeyData(i_saveFilePath, i_saveLibraryPath, i_t4DocumentID);
                        foundKey = this.m_wrapperList.SingleOrDefault(x => x.Key.Equals(newKeyData));
                    }

                    if (foundKey.Key != null)
                    {
                        // The entry is taken out before its key instance is changed; the same
                        // instance is then updated in place and added back.
                        m_wrapperList.Remove(foundKey.Key);

                        // Only the wrapper's save path changes here; its DocumentFilePath keeps
                        // its old value while the key now carries the saved path.
                        io_wrapper.SaveFilePath = i_saveFilePath;
                        foundKey.Key.DocumentFilePath = i_saveFilePath;
                        foundKey.Key.LibraryPath = i_saveLibraryPath;
                        foundKey.Key.T4DocumentID = i_t4DocumentID;
                        // After the change the key may equal other registered keys, for example
                        // one with the same library path. Those entries are removed so later
                        // SingleOrDefault scans see a single match; their wrappers are not closed.
                        foreach (CDtWrapperKeyData otherKey in this.m_wrapperList.Keys.Where(x => x.Equals(foundKey.Key)).ToList())
                        {
                            this.m_wrapperList.Remove(otherKey);
                        }
                        // When the entry was found through the saved-path key, it now maps to
                        // io_wrapper in place of the wrapper it held.
                        this.m_wrapperList.Add(foundKey.Key, io_wrapper);
                    }
                    else if(newKeyData != null)
                    {
                        // Nothing matched either way, so the wrapper is registered fresh under the
                        // saved-path key, with both its document and save paths set to the saved
                        // path.
                        io_wrapper.DocumentFilePath = i_saveFilePath;
                        io_wrapper.SaveFilePath = i_saveFilePath;
                        this.m_wrapperList.Add(newKeyData, io_wrapper);
                    }
                    else
                    {
                        // Reached when the wrapper is not registered and no save path was given;
                        // the list is left unchanged.
                        CDtDefines.Logger.LogError("Not update model wrapper.");
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// システムにインストールされている各PrinterのPageDescription情報を クリア
        /// </summary>
        public static void ClearInstalledPrintersInformation()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Forwards to the wrapper type's static method; no registered wrapper is touched.
                CDtDesktopDocumentModelWrapper.ClearInstalledPrintersInformation();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 総ページ数を取得する
        /// </summary>
        /// <param name="i_wrapper">文書モデルラッパー</param>
        /// <param name="i_documentUsageMode">文書利用モード</param>
        /// <param name="i_cancelRequest">キャンセル要求</param>
        /// <returns>ページ枚数</returns>
        public int GetTotalPage(CDtDesktopDocumentModelWrapper i_wrapper, DtDocumentUsageMode i_documentUsageMode, bool i_cancelRequest)
        {
            int page = 0;

            // A cancel request returns 0 before any other check.
            if (i_cancelRequest)
                return page;

            // All accessors below use the same guard: the wrapper must be non-null, its stored
            // usage mode must equal the caller's, and Contains must find it. Otherwise the default
            // result is returned. Contains takes the static lock and scans the list on every call.
            if(i_wrapper != null && i_wrapper.DocumentUsageMode == i_documentUsageMode && Contains(i_wrapper))
            {
                // 総ページ数を取得する
                page = i_wrapper.GetTotalPage();
            }

            return page;
        }

        /// <summary>
        /// 文書内のすべてのページのページサイズを取得する。
        /// </summary>
        /// <param name="i_wrapper">文書モデルラッパー</param>
        /// <param name="i_documentUsageMode">文書利用モード</param>
        /// <param name="i_cancelRequest">キャンセル要求</param>
        /// <returns>ページサイズ リスト</returns>
        public IList<Size> GetAllPageSize(CDtDesktopDocumentModelWrapper i_wrapper, DtDocumentUsageMode i_documentUsageMode, bool i_cancelRequest)
        {
            // Starts as an empty collection, so a cancelled or rejected call returns an empty
            // list, never null.
            IList<Size> sizes = new Collection<Size>();

            if (i_cancelRequest)
                return sizes;

            if (i_wrapper != null && i_wrapper.DocumentUsageMode == i_documentUsageMode && Contains(i_wrapper))
            {
                // ページサイズ取得
                sizes = i_wrapper.GetAllPageSize(100);  // 縮小率を 100% で取得
            }

            return sizes;
        }

        /// <summary>
        /// ページイメージの取得
        /// </summary>
        /// <param name="i_wrapper">文書モデルラッパー</param>
        /// <param name="i_documentUsageMode">文書利用モード</param>
        /// <param name="i_createPageNo">生成対象ページ番号</param>
        /// <param name="i_zoom">ズーム率</param>
        /// <param name="o_imageWarning">ページイメージワーリング情報</param>
        /// <param name="i_cancelRequest">キャンセル要求</param>
        /// <returns>ページイメージ</returns>
        public BitmapSource GetPageImage(
            CDtDesktopDocumentModelWrapper i_wrapper,
            DtDocumentUsageMode i_documentUsageMode,
            int i_createPageNo,
            int i_zoom,
            ref DtPageImageWarning o_imageWarning,
            bool i_cancelRequest
            )
        {
            BitmapSource img = null;

            if (i_cancelRequest)
                return img;

            // On cancel or a failed guard the result is null, and o_imageWarning is left as the
            // caller passed it.
            if (i_wrapper != null && i_wrapper.DocumentUsageMode == i_documentUsageMode && Contains(i_wrapper))
            {
                img = i_wrapper.GetPageImage(i_createPageNo, i_zoom, ref o_imageWarning);
            }

            return img;
        }
        #endregion


        /// <summary>
        /// Returns the wrapper's sticky-note preview image for one page at the given zoom, or null
        /// when the guard fails. This method takes no cancel flag.
        /// </summary>
        public CDtStickyNotePagePreviewImageData GetPreviewPageImage(
            CDtDesktopDocumentModelWrapper i_wrapper, DtDocumentUsageMode i_documentUsageMode,
            int i_pageNumber, int i_zoom
            )
        {
            CDtStickyNotePagePreviewImageData o_data = null;

            if (i_wrapper != null && i_wrapper.DocumentUsageMode == i_documentUsageMode && Contains(i_wrapper))
            {
                o_data = i_wrapper.GetStickyNotePreviewPageImage(i_pageNumber, i_zoom);
            }

            return o_data;
        }

        /// <summary>
        /// Uses the same guard, but asks the wrapper for the page's sticky-note preview data
        /// without a zoom.
        /// </summary>
        public CDtStickyNotePagePreviewImageData GetPreviewPageData(
CDtDesktopDocumentModelWrapper i_wrapper, DtDocumentUsageMode i_documentUsageMode,
            int i_pageNumber
            )
        {
            CDtStickyNotePagePreviewImageData o_data = null;

            if (i_wrapper != null && i_wrapper.DocumentUsageMode == i_documentUsageMode && Contains(i_wrapper))
            {
                o_data = i_wrapper.GetStickyNotePreviewPageData(i_pageNumber);
            }

            return o_data;
        }

        /// <summary>
        /// Returns false unless the guard passes; otherwise the result comes straight from the
        /// wrapper's method of the same name.
        /// </summary>
        public bool ExistOutsideStickyNoteInDocument(
CDtDesktopDocumentModelWrapper i_wrapper, DtDocumentUsageMode i_documentUsageMode
            )
        {
            bool result = false;

            if (i_wrapper != null && i_wrapper.DocumentUsageMode == i_documentUsageMode && Contains(i_wrapper))
            {
                result = i_wrapper.ExistOutsideStickyNoteInDocument();
            }

            return result;
        }


        /// <summary>
        /// プレビューウィンドウを閉じる
        /// </summary>
        /// <param name="io_wrapper">文書モデルラッパー</param>
        private static void closeWrapper(CDtDesktopDocumentModelWrapper io_wrapper)
        {
            // A null wrapper is ignored, so callers can pass one without checking.
            if (io_wrapper == null)
            {
                return;
            }

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    io_wrapper);

                // On the UI thread the wrapper is closed and disposed before this returns. From
                // any other thread, BeginInvoke only queues the work, so the call returns at once
                // and the close runs later on the dispatcher.
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    closeWrapperCore(io_wrapper);
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)delegate
                    {
                        closeWrapperCore(io_wrapper);
                    });
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プレビューウインドウを閉じる
        /// </summary>
        /// <param name="io_wrapper">文書モデルラッパー</param>
        private static void closeWrapperCore(CDtDesktopDocumentModelWrapper io_wrapper)
        {
            // A Close failure is logged and swallowed, and Dispose still runs in the finally. A
            // Dispose failure is also only logged, so this method never throws.
            try
            {
                // プレビューウィンドウを閉じる
                io_wrapper.Close();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                try
                {
                    io_wrapper.Dispose();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            // Follows the dispose pattern: managed cleanup runs through Dispose(true), and
            // finalization is then suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        /// <param name="i_disposing">Disposeフラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Calls after the first do nothing.
            if (!this.m_disposed)
            {
                // マネージリソースを開放する
                if (i_disposing)
                {
                    try
                    {
                        // 文書モデルラッパーの解放
                        if (this.m_wrapperList != null && this.m_wrapperList.Count != 0)
                        {
                            lock (CDtDesktopDocumentModelWrapperManager.s_wrapperListLock)
                            {
                                // Values are copied to an array first because Delete removes
                                // entries from the dictionary while the loop runs.
                                CDtDesktopDocumentModelWrapper[] list = new CDtDesktopDocumentModelWrapper[this.m_wrapperList.Count];
                                this.m_wrapperList.Values.CopyTo(list, 0);

                                foreach (CDtDesktopDocumentModelWrapper wrapper in list)
                                {
                                    try
                                    {
                                        // Setting the mode to None makes Delete's mode check pass,
                                        // so each wrapper is unregistered, closed and disposed
                                        // whatever mode it had.
                                        wrapper.DocumentUsageMode = DtDocumentUsageMode.None;
                                        this.Delete(wrapper, DtDocumentUsageMode.None);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDefines.Logger.LogErrorException(ex);
                                    }
                                }

                                // Clears any entries left behind, such as those whose Delete
                                // threw.
                                this.m_wrapperList.Clear();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Cleanup errors are logged and not rethrown, so Dispose doesn't fail.
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }

                // Marked as disposed even when called with i_disposing false.
                this.m_disposed = true;
            }
        }

        /// <summary>
        /// Mutable key for the wrapper dictionary; ChangeAfterSaveAs rewrites its properties in
        /// place.
        /// </summary>
        class CDtWrapperKeyData // ValueObject
        {
            public string DocumentFilePath { get; set; }
            public string LibraryPath { get; set; }

            public int T4DocumentID { get; set; }

            public CDtWrapperKeyData(string i_documentFilePath, string i_libraryPath, int t4DocumentID)
            {
                this.DocumentFilePath = i_documentFilePath;
                this.LibraryPath = i_libraryPath;
                this.T4DocumentID = t4DocumentID;
            }

            /// <summary>
            /// Compares one field, chosen by precedence: library paths when both are non-empty
            /// (case-insensitive), else document IDs when both are positive, else document paths
            /// when both are non-empty (case-insensitive). If none of these applies, the keys are
            /// unequal. Example: ("a.dat","Lib",1) equals ("b.dat","LIB",2) by library path, and
            /// ("a.dat","",5) equals ("b.dat","",5) by ID.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj != null)
                {
                    CDtWrapperKeyData key = obj as CDtWrapperKeyData;
                    if (key != null)
                    {
                        if (! string.IsNullOrEmpty(key.LibraryPath) && ! string.IsNullOrEmpty(this.LibraryPath))
                        {
                            return this.LibraryPath.Equals(key.LibraryPath, StringComparison.OrdinalIgnoreCase);
                        }
                        else if (0 < key.T4DocumentID && 0 < this.T4DocumentID)
                        {
                            return this.T4DocumentID.Equals(key.T4DocumentID);
                        }
                        else if (! string.IsNullOrEmpty(this.DocumentFilePath) && ! string.IsNullOrEmpty(key.DocumentFilePath))
                        {
                            return this.DocumentFilePath.Equals(key.DocumentFilePath, StringComparison.OrdinalIgnoreCase);
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Returns the reference-based hash, so two separately built keys that Equals treats as
            /// equal still hash differently; the manager therefore finds keys by scanning with
            /// Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }

    /// <summary>
    /// 文書利用モード
    /// </summary>
    public enum DtDocumentUsageMode
    {
        /// <summary>
        /// デフォルト値
        /// </summary>
        None,

        /// <summary>
        /// プレビューモード
        /// </summary>
        Preview,

        /// <summary>
        /// 編集モード
        /// </summary>
        PreviewEdit,

        /// <summary>
        /// エディターモード
        /// </summary>
        Editor,

        /// <summary>
        /// 分割・抽出などのファイル操作用
        /// </summary>
        Separate,

        /// <summary>
        /// サムネイル作成用
        /// </summary>
        Thumbnail
    }
}
