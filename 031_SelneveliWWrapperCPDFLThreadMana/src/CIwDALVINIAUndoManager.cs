/*
 * Thread-managed facade over a managed undo manager. Every public operation first checks that a
 * thread is set, then passes a delegate to CIwSynchronousThread.Run that calls the managed
 * manager. Inside the delegate, any exception is logged and stored in a local instead of escaping.
 * After Run returns, CIwCommon.verifyWrapperException rethrows it to the caller as a
 * CIwAPIException. Results and ref values travel back through locals captured by the delegate, and
 * managed pages, history entries and copy info are wrapped with the same thread before they are
 * returned. The managed manager is bound once by Attach, which the public constructor calls, and
 * is handed back by Detach.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Undo管理クラス
    /// </summary>
    public class CIwDALVINIAUndoManager
    {
        #region メンバ

        /// <summary>
        /// Undo管理クラス(マネージ側)
        /// </summary>
        private Managed.CIwDALVINIAUndoManager m_managedUndoManager = null;

        /// <summary>
        /// スレッド
        /// </summary>
        private CIwSynchronousThread m_thread;

        #endregion メンバ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CIwDALVINIAUndoManager()
        {
            //nothing
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_attachUndoManager">Undo管理クラス(マネージ側)</param>
        /// <param name="i_attachThread">スレッド</param>
        public CIwDALVINIAUndoManager(Managed.CIwDALVINIAUndoManager i_attachUndoManager, CIwSynchronousThread i_attachThread)
        {
            // The argument checks run before Attach so each ArgumentNullException names the
            // parameter that was null. Without them, a null thread would only surface later, as an
            // InvalidOperationException from verifyAccessThreadManaged on the first operation.
            try
            {
                if (i_attachUndoManager == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachUndoManager");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
                if (i_attachThread == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }

                // Attach runs on a fresh instance whose field is still null, so its
                // already-attached check cannot fire here.
                this.Attach(i_attachUndoManager);
                m_thread = i_attachThread;
            }
            finally
            {
                //nothing
            }
        }
        #endregion コンストラクタ
        #region startregion publicメゾット

        /// <summary>
        /// 文字列
        /// </summary>
        /// <returns>クラス名</returns>
        public override String ToString()
        {
            // Returns only the full type name; it shows nothing about the attached manager or the
            // thread.
            return this.GetType().FullName;
        }

        #region Attach
        /// <summary>
        /// マネージオブジェクトを関連付ける
        /// </summary>
        /// <param name="i_attachUndoManager">Undo管理クラス(マネージ側)</param>
        public void Attach(Managed.CIwDALVINIAUndoManager i_attachUndoManager)
        {
            try
            {
                if (i_attachUndoManager != null)
                {
                    // Only one manager can be attached at a time. Attaching over an existing one
                    // throws InvalidOperationException and keeps the current manager, so to swap
                    // managers, call Detach first.
                    if (m_managedUndoManager != null)
                    {
                        InvalidOperationException exception = new InvalidOperationException();
                        CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                        throw exception;
                    }
                    else
                    {
                        m_managedUndoManager = i_attachUndoManager;
                    }
                }
                else
                {
                    // A null argument is rejected rather than treated as a detach; use Detach to
                    // clear the field.
                    ArgumentNullException exception = new ArgumentNullException("i_attachUndoManager");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
            }
            finally
            {
                //nothing
            }
        }

        #endregion

        #region Detach

        /// <summary>
        /// マネージオブジェクト解放
        /// </summary>
        /// <returns>Undo管理クラス(マネージ側)</returns>
        public Managed.CIwDALVINIAUndoManager Detach()
        {
            Managed.CIwDALVINIAUndoManager tempManager = null;
            try
            {
                // Detach hands back the manager and clears the field, so a second Detach without
                // an Attach in between throws InvalidOperationException.
                if (m_managedUndoManager != null)
                {

                    tempManager = m_managedUndoManager;
                    // After this, operations still pass verifyAccessThreadManaged because it
                    // checks only the thread. The call on the null field then throws inside the
                    // delegate and reaches the caller as a CIwAPIException.
                    m_managedUndoManager = null;
                }
                else
                {
                    InvalidOperationException exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
            }
            finally
            {
                //nothing
            }
            return tempManager;
        }

        #endregion

        #region Undo

        /// <summary>
        /// アンドゥ
        /// </summary>
        /// <param name="o_left">左上X</param>
        /// <param name="o_top">左上Y</param>
        /// <param name="o_right">右下X</param>
        /// <param name="o_bottom">右下Y</param>
        public void Undo(ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
        {
            // Holds whatever the delegate caught; null after Run means the managed call succeeded.
            System.Exception wrapperException = null;
            // The ref parameters are copied into locals because C# does not let an anonymous
            // method use ref parameters, so the delegate works on these copies.
            IW_DALVINIA_FIXED left = o_left;
            IW_DALVINIA_FIXED top = o_top;
            IW_DALVINIA_FIXED right = o_right;
            IW_DALVINIA_FIXED bottom = o_bottom;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                // The managed Undo runs inside the delegate passed to m_thread.Run. Its exception
                // is caught there so that it can be rethrown on this side.
                m_thread.Run(delegate()
                {
                    try
                    {
                        m_managedUndoManager.Undo(ref left, ref top, ref right, ref bottom);
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        // The exception is stored rather than rethrown, so it does not escape
                        // through Run; it resurfaces through verifyWrapperException below.
                        wrapperException = exception;
                    }
                });
                // Throws CIwAPIException if the managed call failed, which skips the write-back
                // below.
                CIwCommon.verifyWrapperException(wrapperException);

                // Values are copied back only on success. After a failed Undo, the caller's four
                // values are exactly what it passed in; after a successful one, they hold the
                // corner coordinates the managed Undo wrote.
                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
            }
            finally
            {
                //nothing
            }
        }

        #endregion

        #region Redo

        /// <summary>
        /// リドゥ
        /// </summary>
        /// <param name="o_left">左上X</param>
        /// <param name="o_top">左上Y</param>
        /// <param name="o_right">右下X</param>
        /// <param name="o_bottom">右下Y</param>
        public void Redo(ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
        {
            // Same pattern as Undo: the ref arguments go through locals because an anonymous
            // method cannot capture them, and they are written back only if the managed Redo
            // succeeds.
            System.Exception wrapperException = null;
            IW_DALVINIA_FIXED left = o_left;
            IW_DALVINIA_FIXED top = o_top;
            IW_DALVINIA_FIXED right = o_right;
            IW_DALVINIA_FIXED bottom = o_bottom;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        m_managedUndoManager.Redo(ref left, ref top, ref right, ref bottom);
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                // On failure this throws, and the caller's coordinates stay as they were passed.
                CIwCommon.verifyWrapperException(wrapperException);

                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
            }
            finally
            {
                //nothing
            }
        }

        #endregion

        #region CanUseCommand

        /// <summary>
        /// 編集コマンドを使用できるか返す
        /// </summary>
        /// <param name="i_editCommand">編集コマンド</param>
        /// <returns>使用できる場合はtrue</returns>
        public bool CanUseCommand(IwEditCommand i_editCommand)
        {
            // If the managed call throws, verifyWrapperException throws before this value is
            // returned. So a returned false always comes from the managed answer and never from a
            // failure.
            bool canUseCommand = false;
            System.Exception wrapperException = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        canUseCommand = m_managedUndoManager.CanUseCommand(i_editCommand);
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }

                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
            return canUseCommand;
        }

        #endregion

        #region ResetUndo

        /// <summary>
        /// すべてのUndo,Redoの情報クリアする
        /// </summary>
        public void ResetUndo()
        {
            System.Exception wrapperException = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        // Clears the undo and redo history on the managed side. Nothing is
                        // returned, so a failure shows only as the exception below.
                        m_managedUndoManager.ResetUndo();
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }

                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
        }

        #endregion

        #region GetUndoPage

        /// <summary>
        /// Undoの最も古い編集ページを返す
        /// </summary>
        /// <returns>ページ</returns>
        public CIwDALVINIAPage GetUndoPage()
        {
            System.Exception wrapperException = null;
            CIwDALVINIAPage undoPage = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        Managed.NSCIwDALVINIAPage.CIwDALVINIAPage tempPage = null;

                        tempPage = m_managedUndoManager.GetUndoPage();
                        // The managed page is wrapped inside the delegate, so the wrapper is built
                        // on the worker thread and a failure in its constructor also comes back
                        // through wrapperException. Whatever the managed side returns, null
                        // included, is passed to the CIwDALVINIAPage constructor unchanged.
                        undoPage = new CIwDALVINIAPage(tempPage, m_thread);
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }

                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
            return undoPage;
        }

        #endregion

        #region GetRedoPage

        /// <summary>
        /// Redoの最も古い編集ページを返す
        /// </summary>
        /// <returns>ページ</returns>
        public CIwDALVINIAPage GetRedoPage()
        {
            System.Exception wrapperException = null;
            CIwDALVINIAPage redoPage = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        Managed.NSCIwDALVINIAPage.CIwDALVINIAPage tempPage = null;

                        tempPage = m_managedUndoManager.GetRedoPage();
                        // As in GetUndoPage, the redo page is wrapped on the worker thread, and
                        // the page wrapper gets the same m_thread.
                        redoPage = new CIwDALVINIAPage(tempPage, m_thread);
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }

                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
            return redoPage;
        }

        #endregion

        #region GetUndoPageList

        /// <summary>
        /// Undo可能なページ番号一覧を返す
        /// </summary>
        /// <returns>Undo可能なページ番号一覧</returns>
        public int[] GetUndoPageList()
        {
            // The page-number array is passed through from the managed side with no wrapping, so a
            // null from the managed call is returned as null.
            int[] returnPageArray = null;
            System.Exception wrapperException = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                // The managed call runs on m_thread like the other operations, and the page
                // numbers are whatever the managed side reports.
                m_thread.Run(delegate()
                {
                    try
                    {
                        //page取得
                        returnPageArray = m_managedUndoManager.GetUndoPageList();
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }

                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
            return returnPageArray;
        }

        #endregion

        #region GetRedoPageList
        /// <summary>
        /// Redo可能なページ番号一覧を返す
        /// </summary>
        /// <returns>Redo可能なページ番号一覧</returns>
        public int[] GetRedoPageList()
        {
            // Same flow as GetUndoPageList, for the redo side.
            int[] returnPageArray = null;
            System.Exception wrapperException = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        //page取得
                        returnPageArray = m_managedUndoManager.GetRedoPageList();
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
            return returnPageArray;
        }
        #endregion

        #region BeginEditObject
        /// <summary>
        /// オブジェクトを編集開始
        /// </summary>
        /// <param name="i_editCommand">編集コマンド</param>
        public void BeginEditObject(IwEditCommand i_editCommand)
        {
            System.Exception wrapperException = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        // BeginEditObject, EndEditObject and CancelEditObject only forward to the
                        // managed manager. This wrapper keeps no edit state of its own, so any
                        // required order between them is up to the managed manager.
                        m_managedUndoManager.BeginEditObject(i_editCommand);
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
        }
        #endregion

        #region CancelEditObject
        /// <summary>
        /// 编辑取消
        /// </summary>
        public void CancelEditObject()
        {
            System.Exception wrapperException = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        // Forwarded unchanged; this wrapper does not track whether an edit was
                        // begun.
                        m_managedUndoManager.CancelEditObject();
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
        }
        #endregion

        #region EndEditObject
        /// <summary>
        /// オブジェクトを編集終了
        /// </summary>
        public void EndEditObject()
        {
            System.Exception wrapperException = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        // Forwarded as is; errors come back as CIwAPIException, as with the other
                        // operations.
                        m_managedUndoManager.EndEditObject();
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
        }

        #endregion

        #region GetUndoInfo

        /// <summary>
        /// Undo情報取得
        /// </summary>
        /// <returns>Undo情報</returns>
        public CIwHistoryInfo[] GetUndoInfo()
        {
            System.Exception wrapperException = null;
            // Stays null when the managed list is null or empty, so in both cases callers get null
            // rather than a zero-length array.
            CIwHistoryInfo[] historyInfoList = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        Managed.CIwHistoryInfo[] tempArray = m_managedUndoManager.GetUndoInfo();

                        // For example, three managed entries give a three-element array, with each
                        // entry wrapped with m_thread in the same order; i tracks the slot as
                        // foreach walks the source.
                        if (tempArray != null && tempArray.Length > 0)
                        {
                            historyInfoList = new CIwHistoryInfo[tempArray.Length];

                            int i = 0;
                            foreach (Managed.CIwHistoryInfo tempHistoryInfo in tempArray)
                            {
                                // Each wrapper is built inside the delegate. A null entry, which
                                // the CIwHistoryInfo constructor rejects with
                                // ArgumentNullException, therefore aborts the whole call and
                                // surfaces as CIwAPIException.
                                historyInfoList[i] = new CIwHistoryInfo(tempHistoryInfo, m_thread);
                                i++;
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
            return historyInfoList;
        }

        #endregion

        #region GetRedoInfo

        /// <summary>
        /// Redo情報取得
        /// </summary>
        /// <returns>Redo情報</returns>
        public CIwHistoryInfo[] GetRedoInfo()
        {
            System.Exception wrapperException = null;
            // Same conversion as GetUndoInfo: a null or empty list yields null; otherwise there is
            // one wrapper per entry, in order.
            CIwHistoryInfo[] historyInfoList = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        Managed.CIwHistoryInfo[] tempArray = m_managedUndoManager.GetRedoInfo();

                        if (tempArray != null && tempArray.Length > 0)
                        {
                            historyInfoList = new CIwHistoryInfo[tempArray.Length];

                            int i = 0;
                            foreach (Managed.CIwHistoryInfo tempHistoryInfo in tempArray)
                            {
                                historyInfoList[i] = new CIwHistoryInfo(tempHistoryInfo, m_thread);
                                i++;
                            }
                        }
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
            return historyInfoList;
        }

        #endregion

        #region CNPLコピー情報を取得する
        /// <summary>
        /// CNPLコピー情報を取得する
        /// </summary>
        /// <returns>CNPLコピー情報</returns>
        public CIwDALVINIACopyInfo GetLastCopyInfo()
        {
            System.Exception wrapperException = null;
            CIwDALVINIACopyInfo copyInfo = null;

            try
            {
                //スレッドチェック
                verifyAccessThreadManaged();
                m_thread.Run(delegate()
                {
                    try
                    {
                        Managed.CIwDALVINIACopyInfo tempCopyInfo = null;

                        tempCopyInfo = m_managedUndoManager.GetLastCopyInfo();
                        // The managed copy info is wrapped on the worker thread, and a null result
                        // is passed straight to the CIwDALVINIACopyInfo constructor.
                        copyInfo = new CIwDALVINIACopyInfo(tempCopyInfo, m_thread);
                    }
                    catch (System.Exception exception)
                    {
                        CIwDefines.LOGGER.LogErrorException(exception);
                        wrapperException = exception;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
                //nothing
            }
            return copyInfo;
        }
        #endregion

        #endregion

        #region endregion privateメゾット

        #region スレッドチェック

        /// <summary>
        /// スレッドチェック
        /// </summary>
        private void verifyAccessThreadManaged()
        {
            // Checks only that a thread was supplied; it does not check the calling thread or
            // whether a manager is attached. Instances made with the internal parameterless
            // constructor have no thread, so every operation on them throws
            // InvalidOperationException here.
            if (m_thread == null)
            {
                InvalidOperationException exception = new InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }
        }
        #endregion

        #endregion
    }
}
