/*
 * Wraps a managed PDF document so that each operation on it runs through a CIwSynchronousThread.
 * Every public operation checks that the wrapper is not disposed and still has its thread. It then
 * passes a lambda to Run, stores any exception thrown inside that lambda in a local, and hands
 * that local to CIwCommon.verifyWrapperException after Run returns. Results and ref outputs come
 * back through captured locals, so the code relies on Run having finished the delegate before it
 * returns. Objects obtained from the managed document are wrapped around this same thread
 * instance. Constructors raise the thread's reference count, Dispose lowers it and the finalizer
 * clears it.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using CPDFL_NCIwDALVINIAPage = Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAPage;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    ///     ドキュメントクラス
    /// </summary>
    public class CIwDALVINIADocument : IDisposable
    {
        #region メンバ

        private const string LOG_CLASS_NAME = "CIwDALVINIADocument";
        /// <summary>
        /// Set in the finally of Dispose(bool) on every path through that method, and checked by
        /// verifyAccessBeforeDispose at the start of every document operation and of Lock and
        /// Unlock. Attach, Detach, ToString and the Thread property do not consult it, so they
        /// still run on a disposed wrapper.
        /// </summary>
        private bool m_isDisposed;
        /// <summary>
        /// The wrapped document. It becomes null after Detach, or after Dispose(true) has run its
        /// managed Dispose, and it may start as null when the assigning constructor receives null.
        /// Operations read it inside their delegates without a null test, so a call made while it
        /// is null fails inside the delegate and is captured and reported like any managed failure.
        /// </summary>
        private Managed.CIwDALVINIADocument m_managedDocument;

        /// <summary>
        /// The thread object shared with every wrapper this class creates: pages, encryption, undo
        /// and search managers, form fields, image and conversion infos, reader extensions and
        /// optional content all receive this same instance. It is set by each constructor and set
        /// to null only in the finally of Dispose(bool), which is the state that
        /// verifyAccessThreadManaged and the Lock and Unlock branches test for.
        /// </summary>
        private CIwSynchronousThread _thread;

        // コンストラクタによって受け取った管理クラスインスタンスかどうか
        private bool m_isAssign;

        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public CIwDALVINIADocument()
        {
            // Creates a thread object of its own and takes one reference on it. The managed
            // document is then constructed inside Run, not directly on the calling thread, so that
            // from its first call it goes through the same dispatch every later operation uses.
            try
            {
                // A failure in the managed constructor is caught inside the lambda, logged there
                // and kept here. It reaches the caller only through verifyWrapperException after
                // Run returns. If that call throws, the outer handlers below log the same
                // exception a second time before rethrowing it.
                Exception wrapperException = null;
                try
                {
                    _thread = new CIwSynchronousThread();
                    _thread.IncrementRefCount();
                    // Initialize comes after IncrementRefCount and before the first Run. This
                    // constructor uses OriginalThread mode, the constructor that takes a thread
                    // never calls Initialize, and the constructor that takes a managed document
                    // uses CallThread mode.
                    _thread.Initialize(IwDispatchMode.OriginalThread);

                    _thread.Run(() =>
                    {
                        try
                        {
                            // Assigned from within the delegate, so the field is set during Run.
                            // If the constructor throws, the field stays null and the exception
                            // waits in wrapperException.
                            m_managedDocument = new Managed.CIwDALVINIADocument();
                        }
                        catch (Exception e)
                        {
                            CIwDefines.LOGGER.LogErrorException(e);
                            wrapperException = e;
                        }
                    });

                    // コンストラクタで生成されたインスタンスかどうか
                    m_isAssign = false;
                    // ラッパーで発生した例外
                    CIwCommon.verifyWrapperException(wrapperException);
                }
                catch (OutOfMemoryException except)
                {
                    // OutOfMemoryException gets its own handler, but it is treated exactly like
                    // every other exception: logged through LogErrorException and rethrown with a
                    // bare throw, so the original stack trace is kept for the caller.
                    CIwDefines.LOGGER.LogErrorException(except);
                    throw;
                }
                catch (Exception except)
                {
                    CIwDefines.LOGGER.LogErrorException(except);
                    throw;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="i_thread">コンテキストクラス</param>
        public CIwDALVINIADocument(CIwSynchronousThread i_thread)
        {
            // Joins an existing thread object instead of creating one. The null check comes before
            // IncrementRefCount, so a rejected call leaves the count unchanged. Initialize is not
            // called here; the code goes straight to Run on the thread it was given.
            try
            {
                Exception wrapperException = null;
                try
                {
                    if (i_thread == null)
                    {
                        // The ArgumentNullException is logged with its message and then thrown
                        // inside the inner try, so the general catch below logs it again through
                        // LogErrorException before rethrowing. One null argument therefore
                        // produces two log entries.
                        ArgumentNullException except = new ArgumentNullException("i_thread");
                        CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                        throw except;
                    }

                    _thread = i_thread;

                    // Each document built on a shared thread adds its own reference, and its
                    // Dispose(true) later lowers the count by exactly one. Several documents can
                    // therefore hold the same thread object, each accounting only for itself.
                    _thread.IncrementRefCount();
                    _thread.Run(() =>
                    {
                        try
                        {
                            // A fresh managed document is created on the passed thread even though
                            // the thread may already serve other documents. A failure here leaves
                            // m_managedDocument null, and the exception is kept for
                            // verifyWrapperException.
                            m_managedDocument = new Managed.CIwDALVINIADocument();
                        }
                        catch (Exception e)
                        {
                            CIwDefines.LOGGER.LogErrorException(e);
                            wrapperException = e;
                        }
                    });

                    // コンストラクタで生成されたインスタンスかどうか
                    m_isAssign = false;
                    // ラッパーで発生した例外
                    CIwCommon.verifyWrapperException(wrapperException);
                }
                catch (OutOfMemoryException except)
                {
                    CIwDefines.LOGGER.LogErrorException(except);
                    throw;
                }
                catch (Exception except)
                {
                    CIwDefines.LOGGER.LogErrorException(except);
                    throw;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="i_assignManagedDocument">ドキュメントクラス</param>
        public CIwDALVINIADocument(Managed.CIwDALVINIADocument i_assignManagedDocument)
        {
            // Wraps a managed document that already exists. No Run call is made, no null check is
            // applied to the argument, and nothing is created on the thread. The thread object is
            // only built, counted and initialised so that later operations have something to
            // dispatch through.
            try
            {
                _thread = new CIwSynchronousThread();
                _thread.IncrementRefCount();
                // CallThread mode is used for this wrapper of an existing managed document, in
                // contrast to the OriginalThread mode of the parameterless constructor.
                _thread.Initialize(IwDispatchMode.CallThread);

                // A null argument is accepted. The wrapper then holds no document until Attach
                // supplies one, and Attach refuses a second document while one is set.
                m_managedDocument = i_assignManagedDocument;

                // Only the finalizer reads this flag: with it set, the finalizer drops the
                // reference without reporting an unreleased document. Dispose(bool) does not look
                // at it, so an explicit Dispose still disposes a document received here unless
                // Detach was called first.
                m_isAssign = true;
            }
            catch (OutOfMemoryException e)
            {
                CIwDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CIwDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }


        /// <summary>
        ///     デストラクタ
        /// </summary>
        ~CIwDALVINIADocument()
        {
            // Finalization is suppressed only after Dispose(true) returns without throwing, so
            // this body runs for wrappers that were never disposed or whose Dispose failed. The
            // thread's reference count is cleared outright rather than decremented by one. Apart
            // from that, nothing is released on the thread from here.
            try
            {
                try
                {
                    //　コンテキストクラスの開放
                    _thread.ClearRefCount();

                    // コンストラクタに渡された時は、管理インスタンスの開放は行わない。
                    if (m_isAssign)
                    {
                        // For a wrapper built around a caller's managed document, the reference is
                        // dropped so the unreleased check below does not fire. The managed object
                        // itself is not disposed from here.
                        m_managedDocument = null;
                    }
                    
                    // With disposing false, Dispose(bool) skips the managed Dispose and the thread
                    // dispatch entirely and only runs its finally, which nulls _thread and sets
                    // m_isDisposed. Any document still referenced after this line was never
                    // released through Dispose.
                    Dispose(false);

                    // スタックなどからデストラクタを呼ばれた時に、開放してないケース
                    if (m_managedDocument != null)
                    {
                        // Reached when Dispose was not completed and the document was neither
                        // detached nor received through the assigning constructor. The exception
                        // carries a fixed message and is thrown only to reach the catch below.
                        InvalidOperationException except = new InvalidOperationException("CPDFLが解放されませんでした");
                        CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                        throw except;
                    }
                }
                catch (Exception except)
                {
                    // In .NET an exception escaping a finalizer ends the process, so every
                    // exception, the unreleased-document one above included, is logged and absorbed.
                    CIwDefines.LOGGER.LogErrorException(except);
                    // A second log entry records the full type name of the exception that was
                    // absorbed, so the log shows both the error and that the finalizer carried on
                    // past it.
                    CIwDefines.LOGGER.LogWarning("{0}を吸収しました", except.GetType().FullName);
                }
            }
            finally
            {
            }
        }

        #endregion

        #region IDisposeメンバ

        /// <summary>
        ///     リソースを解放する
        /// </summary>
        public void Dispose()
        {
            // If the managed Dispose fails and verifyWrapperException throws, the exception is
            // logged and rethrown here, and SuppressFinalize is skipped, so the finalizer stays
            // registered. A second Dispose call does nothing further, because m_isDisposed was
            // already set in the finally of the first one.
            try
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception except)
            {
                CIwDefines.LOGGER.LogErrorException(except);
                throw;
            }
        }

        /// <summary>
        ///     リソースを解放する
        /// </summary>
        /// <param name="i_disposing">「true」Disposeメソッドから呼ばれた。「false」デストラクタから呼ばれた。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Holds an exception from the managed Dispose so that it is reported only after the
            // thread's reference count has been lowered, never before.
            Exception wrapperException = null;
            
            try
            {
                // The body runs at most once per wrapper, because the finally below sets
                // m_isDisposed on every path. That includes the finalizer's call with i_disposing
                // false and a call whose body threw partway.
                if (!m_isDisposed)
                {
                    // Only the explicit Dispose path touches the managed document and the thread
                    // object. With false, the call comes from the finalizer, and in .NET the order
                    // in which objects are finalized is not defined, so neither object is used
                    // from there.
                    if (i_disposing)
                    {
                        if (_thread != null)
                        {
                            // Nothing is dispatched when the document was detached or never set.
                            // The thread's count is lowered either way.
                            if (m_managedDocument != null)
                            {
                                // The managed Dispose is dispatched through Run like every other
                                // document call. Its exception is kept rather than thrown, so
                                // DecrementRefCount below still runs even when the managed Dispose
                                // fails.
                                _thread.Run(() =>
                                {
                                    try
                                    {
                                        m_managedDocument.Dispose();
                                    }
                                    catch (Exception exception)
                                    {
                                        CIwDefines.LOGGER.LogErrorException(exception);
                                        wrapperException = exception;
                                    }
                                    finally
                                    {
                                        // 最低保証 ネイティブ側がDisposeで不完全な状態になったとしても
                                        // Disposeを何度も呼ばないようにする。
                                        m_managedDocument = null;
                                    }
                                });
                            }
                            // Comes after Run and before verifyWrapperException, so a failing
                            // managed Dispose still gives up this wrapper's reference. One
                            // decrement here balances the one IncrementRefCount made by each
                            // constructor.
                            _thread.DecrementRefCount();
                            CIwCommon.verifyWrapperException(wrapperException);
                        }
                    }
                }
            }
            finally
            {
                // Both fields are set even when i_disposing is false or verifyWrapperException
                // threw. Afterwards every operation fails at verifyAccessBeforeDispose, before the
                // null thread is noticed anywhere else.
                _thread = null;
                m_isDisposed = true;
            }
        }

        #endregion

        #region Objectメンバ

        /// <summary>
        ///     文字列に変換する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Reports the runtime type's full name, so a subclass instance shows its own type. It
            // reads no document state and works after Dispose.
            return GetType().FullName;
        }

        #endregion

        /// <summary>
        ///     ロック
        /// </summary>
        public void Lock()
        {
            try
            {
                // The disposed check runs first, so a disposed wrapper reports
                // ObjectDisposedException instead of the InvalidOperationException of the
                // null-thread branch. Locking is delegated to the thread object itself, not
                // dispatched through Run, and that object is shared with every wrapper this
                // document has created.
                verifyAccessBeforeDispose();
                if (_thread != null)
                {
                    _thread.Lock();
                }
                else
                {
                    // Built with the default message. The log line formats the null InnerException
                    // as empty text, so the entry shows only that message.
                    InvalidOperationException except = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                    throw except;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        ///     アンロック
        /// </summary>
        public void Unlock()
        {
            try
            {
                // Uses the same two checks in the same order as Lock. Nothing in this class counts
                // Lock and Unlock calls, so matching them up is left to the caller.
                verifyAccessBeforeDispose();

                if (_thread != null)
                {
                    _thread.Unlock();
                }
                else
                {
                    InvalidOperationException except = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                    throw except;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        ///		管理クラスのアタッチ
        /// </summary>
        /// <param name="i_attachDocument">管理クラスのインスタンス</param>
        public void Attach(Managed.CIwDALVINIADocument i_attachDocument)
        {
            try
            {
                // Neither the disposed flag nor the thread is consulted, and the assignment
                // happens on the calling thread. m_isAssign keeps its value, so a document
                // attached to a wrapper made by the assigning constructor is silently dropped by
                // the finalizer. A document attached to any other wrapper is reported there if
                // never disposed.
                if (i_attachDocument != null)
                {
                    // Only an empty slot accepts a document. Attaching twice without a Detach in
                    // between throws InvalidOperationException and keeps the first document in
                    // place.
                    if (m_managedDocument == null)
                    {
                        m_managedDocument = i_attachDocument;
                    }
                    else
                    {
                        InvalidOperationException except = new InvalidOperationException();
                        CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                        throw except;
                    }
                }
                else
                {
                    // A null argument is rejected even when the slot is empty, so Attach cannot be
                    // used to clear the document; Detach does that.
                    ArgumentNullException except = new ArgumentNullException("i_attachDocument");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                    throw except;
                }
            }
            finally
            {
            }
        }

        
        /// <summary>
        ///		管理クラスのデタッチ
        /// </summary>
        /// <returns>アタッチした管理クラスのインスタンス</returns>
        public Managed.CIwDALVINIADocument Detach()
        {

            Managed.CIwDALVINIADocument detachDocument = null;

            try
            {
                // Detach takes the managed document away from this wrapper. After it,
                // Dispose(true) skips the managed Dispose and only lowers the thread count, and
                // the finalizer finds nothing to report. Like Attach, it neither checks disposal
                // nor dispatches through the thread.
                if (m_managedDocument != null)
                {
                    detachDocument = m_managedDocument;
                    m_managedDocument = null;
                }
                else
                {
                    // Detaching with no document held throws InvalidOperationException, so a
                    // second Detach in a row fails.
                    InvalidOperationException except = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                    throw except;
                }
            }
            finally
            {
            }

            return detachDocument;
        }

        /// <summary>
        ///     ドキュメントクラスの作成
        /// </summary>
        /// <remarks>
        ///     Creates new document class.
        /// </remarks>
        public void CreateDALVINIADocument()
        {
            // Every document operation below follows the steps shown here. It checks disposal,
            // then the thread, then makes one Run call whose delegate calls the managed document,
            // then calls verifyWrapperException. The managed exception never leaves the delegate
            // itself; it is logged inside and handed over on the calling side once Run has
            // returned.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();

                // Dispose(bool) nulls _thread and sets m_isDisposed together, so a disposed
                // wrapper always fails the first check and never reaches this one.
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        // m_managedDocument is read when the delegate runs, not when it is
                        // created. If it is null at that moment, after Detach or with a null
                        // assigned document, the resulting NullReferenceException is logged and
                        // captured exactly like a managed failure.
                        m_managedDocument.CreateDALVINIADocument();
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントクラスの破棄
        /// </summary>
        /// <remarks>
        ///     Discards document class.
        /// </remarks>
        public void DeleteDALVINIADocument()
        {
            // The managed delete goes through the same path as every other operation. This
            // wrapper's fields are not changed afterwards: the managed object is still referenced
            // and the thread reference is still held, so Dispose is still needed.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();

                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.DeleteDALVINIADocument();
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     CNPLPDFLの初期化
        /// </summary>
        /// <remarks>
        ///     Initializes CNPLPDFL.
        /// </remarks>
        /// <remarks>
        ///     同時に複数のドキュメントクラスをアクtィブにする場合にのみ使用します。
        ///     Use this function only when multiple document classes become active simultaneously.
        /// </remarks>
        public void CNPLPDFLInit()
        {
            // Dispatched like the other calls. Nothing in this wrapper records whether
            // CNPLPDFLInit has run or enforces its pairing with CNPLPDFLTerm, so that ordering is
            // left to the caller and the managed layer.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();

                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.CNPLPDFLInit();
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     CPDFLの終了
        /// </summary>
        /// <remarks>
        ///     Terminates CNPLPDFL.
        /// </remarks>
        /// <remarks>
        ///     同時に複数のドキュメントクラスをアクtィブにする場合にのみ使用します。
        ///     Use this function only when multiple document classes become active simultaneously.
        /// </remarks>
        public void CNPLPDFLTerm()
        {
            // Same dispatch as CNPLPDFLInit. The managed object stays attached afterwards, so
            // later calls still reach it through Run.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();

                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.CNPLPDFLTerm();
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     保存する画像ファイルの型の判定
        /// </summary>
        /// <param name="i_filePath">サポートする画像ファイル名（後ろにあるサフィックスで形式を判断）</param>
        /// <param name="o_supportImage">判定結果</param>
        /// <remarks>
        ///     入力文字列の終端文字列までパスであると判断し、形式を判別します。パスに禁止文字を含んでいる可能性がある場合は処理を失敗します。
        /// </remarks>
        /// <remarks>
        ///     Determines the type of the image file to be saved.
        /// </remarks>
        /// <remarks>
        ///     Determines that the input string is a path up to the terminal radical. By structure,
        ///     it does not permit a path to include prohibited characters as part of its file name.
        /// </remarks>
        public void CheckSupportImage(string i_filePath, ref bool o_supportImage)
        {
            Exception wrapperException = null;
            // A lambda cannot capture a ref parameter, so the incoming value is copied to a local.
            // That local is passed by ref to the managed call inside the delegate and copied back
            // to o_supportImage only after verifyWrapperException returns. If that call throws,
            // the caller's variable keeps the value it came in with.
            bool supportImage = o_supportImage;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.CheckSupportImage(i_filePath, ref supportImage);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_supportImage = supportImage;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントを構築する。
        /// </summary>
        /// <param name="i_pageAcquireMode">ページの取得モード</param>
        public void Create(IwPageAcquireMode i_pageAcquireMode)
        {
            // The page acquire mode is forwarded unchanged, as in Open and OpenSecure. The wrapper
            // neither stores the mode nor checks whether a document is already loaded.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.Create(i_pageAcquireMode);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ファイルに保存する
        /// </summary>
        /// <param name="i_filePath">保存するパス</param>
        /// <param name="i_saveValue">保存フラグ</param>
        /// <remarks>
        ///     スレッドモデルの検証およびスレッド処理のための例外以外は発生しない。
        /// </remarks>
        public void Save(string i_filePath, IwSaveFlags i_saveValue)
        {
            // The path and flags are forwarded unchanged with no path validation in the wrapper.
            // Any exception the managed save raises is caught in the delegate and handed to
            // verifyWrapperException like every other failure.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.Save(i_filePath, i_saveValue);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ファイルに保存する
        /// </summary>
        /// <param name="i_filePath">保存するファイルのパス</param>
        /// <param name="i_saveFlags">保存フラグ</param>
        /// <param name="i_imageCompressionSettings">圧縮設定</param>
        /// <remarks>
        ///     スレッドモデルの検証およびスレッド処理のための例外以外は発生しない。
        /// </remarks>
        public void Save(string i_filePath, IwSaveFlags i_saveFlags, CIwImageCompressionSettings i_imageCompressionSettings)
        {
            // Differs from the two-argument overload only in passing the compression settings
            // object through. The reference goes to the managed call as given, null included.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.Save(i_filePath, i_saveFlags, i_imageCompressionSettings);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントを開く
        /// </summary>
        /// <param name="i_fileName">開くファイルのパス</param>
        /// <param name="i_pageAcquireMode">ページの取得モード</param>
        public void Open(string i_fileName, IwPageAcquireMode i_pageAcquireMode)
        {
            // The file name and mode are captured by the lambda and read when Run executes it. The
            // wrapper keeps no record of which file is open.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.Open(i_fileName, i_pageAcquireMode);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントを閉じる。
        /// </summary>
        public void Close()
        {
            // Closing leaves m_managedDocument set and the thread reference held, so the wrapper
            // can still be used or disposed afterwards.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.Close();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     暗号化されたドキュメントを指定したパスワードで開く
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_password">暗号化を開くパスワード</param>
        /// <param name="i_pageAcquireMode">ページ取得モード</param>
        public void OpenSecure(string i_filePath, string i_password, IwPageAcquireMode i_pageAcquireMode)
        {
            // Same flow as Open, with the password as a third captured value passed straight to
            // the managed call.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.OpenSecure(i_filePath, i_password, i_pageAcquireMode);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     暗号化クラスを作成する
        /// </summary>
        /// <param name="i_encryptionLevel">暗号化レベル</param>
        /// <param name="i_userPassword">ユーザパスワード</param>
        /// <param name="i_ownerPassword">オーナパスワード</param>
        /// <param name="i_permissionValue">許可値</param>
        /// <param name="i_encryptionContentsValue">暗号化したコンテンツ</param>
        /// <returns>暗号化クラス</returns>
        public CIwDALVINIAEncryption CreateEncryption(IwEncryptionLevel i_encryptionLevel, string i_userPassword,
            string i_ownerPassword, IwPermissionFlag i_permissionValue, IwEncryptionContentsFlag i_encryptionContentsValue)
        {
            // The managed encryption object is wrapped inside the delegate, so its wrapper is
            // built during Run and shares this document's thread. The managed result is wrapped
            // without a null check, unlike GetEncryption, which returns null when there is no
            // encryption.
            CIwDALVINIAEncryption returnEncryption = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEncryption managedEncryption = null;
                        managedEncryption = m_managedDocument.CreateEncryption(i_encryptionLevel, i_userPassword,
                            i_ownerPassword, i_permissionValue, i_encryptionContentsValue);
                        returnEncryption = new CIwDALVINIAEncryption(managedEncryption, _thread);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnEncryption;
        }

        /// <summary>
        ///     暗号化クラスを破棄する
        /// </summary>
        public void RemoveEncryption()
        {
            // Only the managed call is dispatched; CIwDALVINIAEncryption wrappers obtained earlier
            // are neither disposed nor updated here.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.RemoveEncryption();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     暗号化クラスを取得する
        /// </summary>
        /// <returns>暗号化クラス</returns>
        public CIwDALVINIAEncryption GetEncryption()
        {
            CIwDALVINIAEncryption returnEncryption = null; ;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAEncryption managedEncryption = null;
                        managedEncryption = m_managedDocument.GetEncryption();

                        // A wrapper is built only for a non-null managed object. Otherwise
                        // returnEncryption keeps its initial null and that null is returned.
                        if (managedEncryption != null)
                        {
                            returnEncryption = new CIwDALVINIAEncryption(managedEncryption, _thread);
                        }
                        else
                        {
                            // 処理なし
                        }
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnEncryption;
        }

        /// <summary>
        ///     ドキュメントの総ページ数を返す
        /// </summary>
        /// <returns>ドキュメントのすうページ数</returns>
        public int GetNumPages()
        {
            // The count is assigned inside the delegate and read after Run. The initial 0 is what
            // is returned if the delegate never assigns it.
            int returnNumPage = 0;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        returnNumPage = m_managedDocument.GetNumPages();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnNumPage;
        }

        /// <summary>
        ///     ページを取得する
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <returns>ページクラス</returns>
        public CIwDALVINIAPage AcquirePage(int i_pageNumber)
        {
            // The managed page type is reached through the NSCIwDALVINIAPage alias declared at the
            // top of the file. Each call builds a new CIwDALVINIAPage around whatever the managed
            // call returns, without a null check, and that wrapper shares this document's thread.
            // Acquiring the same page number twice therefore gives two separate wrappers.
            CIwDALVINIAPage returnPage = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        CPDFL_NCIwDALVINIAPage.CIwDALVINIAPage managedPage = null;
                        managedPage = m_managedDocument.AcquirePage(i_pageNumber);
                        returnPage = new CIwDALVINIAPage(managedPage, _thread);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnPage;
        }

        /// <summary>
        ///     ページを解放する
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        public void ReleasePage(int i_pageNumber)
        {
            // Releases by page number only. CIwDALVINIAPage wrappers returned earlier by
            // AcquirePage for that number are not disposed or updated here.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.ReleasePage(i_pageNumber);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     印刷を行う
        /// </summary>
        /// <param name="i_printingInfo">印刷設定クラス</param>
        /// <param name="i_beginPageCallBack">印刷を開始時に呼ばれるコールバック関数</param>
        /// <param name="i_endPageCallBack">印刷を終了時に呼ばれるコールバック関数</param>
        public void PrintDocument(CIwPrintingInfo i_printingInfo, BeginPageCallBackHandler i_beginPageCallBack,
            EndPageCallBackHandler i_endPageCallBack)
        {
            // The printing info and both callback delegates are forwarded unchanged to the managed
            // call inside Run. This wrapper never invokes the callbacks itself.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.PrintDocument(i_printingInfo, i_beginPageCallBack, i_endPageCallBack);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     他ドキュメントのページを挿入する
        /// </summary>
        /// <param name="i_insertPageAfter">ページを挿入するページ番号</param>
        /// <param name="io_documentSource">挿入等を行いたいドキュメントインスタンス</param>
        /// <param name="i_startPage">挿入を行いたいページ番号</param>
        /// <param name="i_numPages">挿入を行うページの総数</param>
        /// <param name="i_bookmarks">ブックマークを挿入を行うかどうか</param>
        /// <param name="i_insertPagesMode">挿入モード</param>
        /// <param name="i_externalizePageList">新規にページを挿入する際に外部化サイズ指定があるか</param>
        public void InsertPages(int i_insertPageAfter, CIwDALVINIADocument io_documentSource, int i_startPage, int i_numPages, bool i_bookmarks, IwInsertPagesMode i_insertPagesMode, bool[] i_externalizePageList)
        {
            // The source wrapper is checked for null before any dispatch, so a null source throws
            // ArgumentNullException without touching the thread. The source's own disposed flag
            // and thread are not checked; only its managed document is read.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                if (io_documentSource != null)
                {
                    _thread.Run(() =>
                    {
                        try
                        {
                            // The source's managed document is read inside the delegate and passed
                            // to the target's managed InsertPages. The whole call therefore runs
                            // through this document's thread, even when the source was built on
                            // another thread object. A detached source passes null.
                            Managed.CIwDALVINIADocument tmpMDocument = io_documentSource.m_managedDocument;
                            m_managedDocument.InsertPages(i_insertPageAfter, tmpMDocument, i_startPage, i_numPages, i_bookmarks, i_insertPagesMode, i_externalizePageList);
                        }
                        catch (Exception e)
                        {
                            CIwDefines.LOGGER.LogErrorException(e);
                            wrapperException = e;
                        }
                    });
                }
                else
                {
                    ArgumentNullException except = new ArgumentNullException("io_documentSource");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                    // No catch surrounds this throw, only the empty finally, so the exception
                    // reaches the caller after a single log entry. In the thread-taking
                    // constructor, the same kind of exception is logged twice.
                    throw except;
                }

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }


        /// <summary>
        ///     他ドキュメントのページを挿入する
        /// </summary>
        /// <param name="i_insertPageAfter">ページを挿入するページ番号</param>
        /// <param name="io_documentSource">挿入等を行いたいドキュメントインスタンス</param>
        /// <param name="i_startPage">挿入を行いたいページ番号</param>
        /// <param name="i_numPages">挿入を行うページの総数</param>
        /// <param name="i_bookmarks">ブックマークを挿入を行うかどうか</param>
        /// <param name="i_insertPagesMode">挿入モード</param>
        /// <param name="i_externalizePageList">新規にページを挿入する際に外部化サイズ指定があるか</param>
        /// <param name="i_changeToStamp">ページをスタンプアノテーションに変換するか</param>
        public void InsertPages(int i_insertPageAfter, CIwDALVINIADocument io_documentSource, int i_startPage, int i_numPages,
            bool i_bookmarks, IwInsertPagesMode i_insertPagesMode, bool[] i_externalizePageList, bool i_changeToStamp)
        {
            // Same checks and dispatch as the seven-argument overload, with i_changeToStamp
            // forwarded as the eighth managed argument.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                if (io_documentSource != null)
                {
                    _thread.Run(() =>
                    {
                        try
                        {
                            Managed.CIwDALVINIADocument tmpMDocument = io_documentSource.m_managedDocument;
                            m_managedDocument.InsertPages(i_insertPageAfter, tmpMDocument, i_startPage, i_numPages,
                                i_bookmarks, i_insertPagesMode, i_externalizePageList, i_changeToStamp);
                        }
                        catch (Exception e)
                        {
                            CIwDefines.LOGGER.LogErrorException(e);
                            wrapperException = e;
                        }
                    });
                }
                else
                {
                    ArgumentNullException except = new ArgumentNullException("io_documentSource");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                    throw except;
                }

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }


        /// <summary>
        ///     白紙のPDFを挿入する
        /// </summary>
        /// <param name="i_insertPageAfter">ページを挿入するページ番号</param>
        /// <param name="i_width">ページ幅</param>
        /// <param name="i_height">ページ高さ</param>
        public void InsertWhitePage(int i_insertPageAfter, IW_DALVINIA_FIXED i_width, IW_DALVINIA_FIXED i_height)
        {
            // Width and height are IW_DALVINIA_FIXED values passed through as given. The wrapper
            // applies no conversion or range check before the managed call.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.InsertWhitePage(i_insertPageAfter, i_width, i_height);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     他ドキュメントのページに置換する
        /// </summary>
        /// <remarks>
        ///     置換先ドキュメントに挿入する他ドキュメントのページを指定する
        /// </remarks>
        /// <param name="i_pageNumber"></param>
        /// <param name="io_documentSource">置換するドキュメントインスタンス</param>
        /// <param name="i_startSourcePage">置換するドキュメントでのページ番号開始位置</param>
        /// <param name="i_numPages">置換するドキュメントのページ総数</param>
        public void ReplacePages(int i_pageNumber, CIwDALVINIADocument io_documentSource, int i_startSourcePage, int i_numPages)
        {
            // Follows InsertPages: a null source is rejected before dispatch. Then the source's
            // managed document is read inside the delegate and handed to the managed ReplacePages,
            // together with the target page number, source start page and page count.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                if (io_documentSource != null)
                {
                    _thread.Run(() =>
                    {
                        try
                        {
                            Managed.CIwDALVINIADocument tmpMDocument = io_documentSource.m_managedDocument;
                            m_managedDocument.ReplacePages(i_pageNumber, tmpMDocument, i_startSourcePage, i_numPages);
                        }
                        catch (Exception e)
                        {
                            CIwDefines.LOGGER.LogErrorException(e);
                            wrapperException = e;
                        }
                    });
                }
                else
                {
                    ArgumentNullException except = new ArgumentNullException("io_documentSource");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                    throw except;
                }

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ページを移動する
        /// </summary>
        /// <param name="i_toPageNumber">移動位置</param>
        /// <param name="i_fromPageNumber">移動元</param>
        /// <param name="i_numPages">移動するページ総数</param>
        /// <remarks>
        ///     移動先となるページ番号に移動元のページを移動する。
        /// </remarks>
        public void MovePages(int i_toPageNumber, int i_fromPageNumber, int i_numPages)
        {
            // The destination, source page and count go straight to the managed call. Their ranges
            // are not checked here, so an out-of-range value is reported only if the managed layer
            // throws.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.MovePages(i_toPageNumber, i_fromPageNumber, i_numPages);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントから指定したページを削除する
        /// </summary>
        /// <param name="i_startPage">削除するページ開始位置</param>
        /// <param name="i_endPage">削除するページの終了位置</param>
        public void DeletePages(int i_startPage, int i_endPage)
        {
            // Takes a start page and an end page, not a start page and a count as ReplacePages and
            // MovePages do. Both values are forwarded unchanged.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.DeletePages(i_startPage, i_endPage);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///    文書情報辞書のエントリを取得する
        /// </summary>
        /// <param name="i_infoKey">エントリのキー</param>
        /// <returns>エントリの値</returns>
        public string GetInfo(string i_infoKey)
        {
            // Returns the managed result as is, which may be null. The initial null is also what
            // comes back if the delegate never assigns it.
            string returnString = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        returnString = m_managedDocument.GetInfo(i_infoKey);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnString;
        }

        /// <summary>
        ///     文書情報辞書のエントリを設定する
        /// </summary>
        /// <param name="i_infoKey">エントリのキー</param>
        /// <param name="i_infoValue">エントリの値</param>
        /// <param name="i_encodingType">文字列のエンコードタイプ</param>
        public void SetInfo(string i_infoKey, string i_infoValue, IwEncodingType i_encodingType)
        {
            // Key, value and encoding type are forwarded together. No encoding or conversion of
            // the value happens in this wrapper.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.SetInfo(i_infoKey, i_infoValue, i_encodingType);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントに含まれる指定ページのページサイズを取得する
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="o_width">ページ幅</param>
        /// <param name="o_height">ページ高さ</param>
        public void GetPageSize(int i_pageNumber, ref IW_DALVINIA_FIXED o_width, ref IW_DALVINIA_FIXED o_height)
        {
            // Both ref outputs are copied into locals for the lambda and copied back after
            // verifyWrapperException returns. On failure the caller's width and height both stay
            // unchanged, never just one of them.
            Exception wrapperException = null;
            IW_DALVINIA_FIXED width = o_width;
            IW_DALVINIA_FIXED height = o_height;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.GetPageSize(i_pageNumber, ref width, ref height);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_width = width;
                o_height = height;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     カラー指定されたページの検索
        /// </summary>
        ///  <param name="i_controlValue">ページ判別用フラグ</param>
        /// <param name="i_startPage">ページ番号開始位置</param>
        /// <param name="i_endPage">ページ番号終了位置</param>
        /// <returns></returns>
        /// <remarks>
        ///     ページが大量の場合、戻り値用メモリの確保に失敗する恐れがあります。
        /// </remarks>
        public int[] GetColorPage(IwControlFlags i_controlValue, int i_startPage, int i_endPage)
        {
            // The array from the managed call is returned as the same reference. This wrapper
            // neither copies it nor wraps its elements.
            int[] returnPageArray = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        returnPageArray = m_managedDocument.GetColorPage(i_controlValue, i_startPage, i_endPage);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnPageArray;
        }

        /// <summary>
        ///     取得した画像情報の開放
        /// </summary>
        /// <param name="i_startPage">ページ番号開始位置</param>
        /// <param name="i_endPage">ページ番号終了位置</param>
        public void ReleaseImageInfo(int i_startPage, int i_endPage)
        {
            // Takes the same start and end page pair as GetColorPage and GetImageInfo.
            // CIwDALVINIAImageInfo wrappers returned earlier are not touched here.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.ReleaseImageInfo(i_startPage, i_endPage);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントクラスが含んでいる画像ファイルをファイルに書き出します。
        /// </summary>
        /// <param name="i_destinationFolderPath">画像ファイル出力フォルダ</param>
        /// <param name="i_prefixValue">画像ファイルprefix指定</param>
        /// <param name="i_startPage">開始ページ番号</param>
        /// <param name="i_numPages">取得するページ数</param>
        public void GetImage(string i_destinationFolderPath, string i_prefixValue, int i_startPage, int i_numPages)
        {
            // Folder path, prefix, start page and page count are forwarded unchanged. Naming and
            // writing the files happen inside the managed call.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.GetImage(i_destinationFolderPath, i_prefixValue, i_startPage, i_numPages);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントが含む指定した画像リソースを指定されているデータで置き換えます。
        /// </summary>
        /// <param name="i_pageNunmer">置き換えするページ番号</param>
        /// <param name="i_resourceName">取得する画像リソース名</param>
        /// <param name="i_imageFormat">画像形式</param>
        /// <param name="i_inputData">画像リソースに置き換えるデータ</param>
        /// <param name="i_replaceShared">テキストマーク使用有り無しフラグ</param>
        public void ReplaceImage(int i_pageNunmer, string i_resourceName, IwImageFormat i_imageFormat, byte[] i_inputData, bool i_replaceShared)
        {
            // The byte-array overload. The overload below takes an unmanaged pointer and a length
            // instead, and otherwise forwards the same page number, resource name, format and
            // shared flag.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.ReplaceImage(i_pageNunmer, i_resourceName, i_imageFormat, i_inputData, i_replaceShared);
                    }
                    catch (Exception e)
                    {
                        CIwDefines.LOGGER.LogErrorException(e);
                        wrapperException = e;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントが含む指定したリソースを指定されているデータで置き換えます。
        /// </summary>
        /// <param name="i_pageNunmer">置き換えするページ番号</param>
        /// <param name="i_resourceName">取得する画像リソース名</param>
        /// <param name="i_imageFormat">画像形式</param>
        /// <param name="i_inputData">画像リソースに置き換えるアンマネージ配列</param>
        /// <param name="i_inputDataLength">アンマネージ配列の大きさ</param>
        /// <param name="i_replaceShared">テキストマーク使用有り無しフラグ</param>
        public void ReplaceImage(int i_pageNunmer, string i_resourceName, IwImageFormat i_imageFormat, IntPtr i_inputData,
            int i_inputDataLength, bool i_replaceShared)
        {
            // The pointer and length are forwarded without validation. The managed call reads the
            // buffer inside the delegate, so the memory behind i_inputData has to stay valid until
            // Run returns.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.ReplaceImage(i_pageNunmer, i_resourceName, i_imageFormat, i_inputData,
                            i_inputDataLength, i_replaceShared);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントが含む指定したXobjectイメージをディレクトリパスに配置されているファイルデータで置き換えます。
        /// </summary>
        /// <param name="i_pageNunmer">置き換えするページ番号</param>
        /// <param name="i_objectNumber">取得するXObject Object number</param>
        /// <param name="i_externalFilePath">画像リソースに置き換えるデータが配置されているディレクトリパス</param>
        public void ExternalizeImage(int i_pageNunmer, int i_objectNumber, string i_externalFilePath)
        {
            // Identifies the image by page and object number, not by resource name as ReplaceImage
            // does. InternalizeImage takes the same pair without the external path.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.ExternalizeImage(i_pageNunmer, i_objectNumber, i_externalFilePath);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントが含む指定したXobjectイメージをインライン化し、独立した画像でなくする
        /// </summary>
        /// <param name="i_pageNunmer">置き換えするページ番号</param>
        /// <param name="i_objectNumber">取得するXObject Object number</param>
        public void InternalizeImage(int i_pageNunmer, int i_objectNumber)
        {
            // Uses the same page and object number pair as ExternalizeImage and forwards nothing
            // else.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.InternalizeImage(i_pageNunmer, i_objectNumber);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     画像ファイルを貼り付けたページをドキュメントの指定したページ番号の次に挿入する
        /// </summary>
        /// <param name="i_insertPageAfter">挿入を行いたいページ番号</param>
        /// <param name="i_imageFilePath">挿入する画像ファイル</param>
        /// <param name="i_compress">挿入する画像に適用する圧縮形式</param>
        /// <param name="i_dctQFactor">挿入する画像にJPEG圧縮が掛けられる場合にJPEG圧縮を行うか。DCTを有効として圧縮する場合は1～255までを指定</param>
        /// <param name="i_externalize">別ファイルのドキュメントにページを外部化するか</param>
        /// <param name="o_addedNumPages">実際に挿入されたページ数</param>
        public void InsertImagePage(int i_insertPageAfter, string i_imageFilePath, IwFilterType i_compress,
            int i_dctQFactor, bool i_externalize, ref int o_addedNumPages)
        {
            Exception wrapperException = null;
            // o_addedNumPages travels through a local like the other ref outputs. Its incoming
            // value is what the managed call receives, and the count written there reaches the
            // caller only when verifyWrapperException returns normally.
            int addedNumPages = o_addedNumPages;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.InsertImagePage(i_insertPageAfter, i_imageFilePath, i_compress, i_dctQFactor,
                            i_externalize, ref addedNumPages);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_addedNumPages = addedNumPages;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメント内にある文字列を画像化する対象ページ番号の配列
        /// </summary>
        /// <param name="i_option">画像生成オプション</param>
        /// <returns>対象ページ番号の配列</returns>
        public int[] GetMonolithicImagePage(CIwMonolithicImageOption i_option)
        {
            // The option object is passed to the managed call, and the page-number array it
            // returns is handed back unchanged, or null if the delegate never assigns it.
            Exception wrapperException = null;
            int[] returnPageArray = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        returnPageArray = m_managedDocument.GetMonolithicImagePage(i_option);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnPageArray;
        }

        /// <summary>
        ///     アンドゥ・リドゥ管理クラスを初期化
        /// </summary>
        /// <param name="i_numOperations">保持するオペレーション数</param>
        /// <returns>アンドゥ・リドゥ管理クラス</returns>
        public CIwDALVINIAUndoManager InitializeUndoManager(int i_numOperations)
        {
            // Calls the managed InitalizeUndoManager and wraps its result on this document's
            // thread. Every call makes a new wrapper, even when an undo manager was set up before.
            CIwDALVINIAUndoManager returnUndoManager = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAUndoManager managedManager = null;
                        managedManager = m_managedDocument.InitalizeUndoManager(i_numOperations);
                        returnUndoManager = new CIwDALVINIAUndoManager(managedManager, _thread);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnUndoManager;
        }

        /// <summary>
        ///     アンドゥ・リドゥ管理クラスを取得する
        /// </summary>
        /// <returns>アンドゥ・リドゥ管理クラス</returns>
        public CIwDALVINIAUndoManager GetUndoManager()
        {
            // Unlike GetEncryption and GetReaderExtension, the managed result is wrapped without a
            // null check, and each call returns a distinct wrapper object around it.
            CIwDALVINIAUndoManager returnUndoManager = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAUndoManager managedManager = null;
                        managedManager = m_managedDocument.GetUndoManager();
                        returnUndoManager = new CIwDALVINIAUndoManager(managedManager, _thread);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnUndoManager;
        }

        /// <summary>
        ///     フォームクラスを作る
        /// </summary>
        /// <param name="i_acroFieldType">フォーム要素タイプ</param>
        /// <param name="i_Left">円の左端の値</param>
        /// <param name="i_Top">円の上端の値</param>
        /// <param name="i_Right">円の右端の値</param>
        /// <param name="i_Bottom">円の下端の値</param>
        /// <param name="i_FieldName">フォーム要素名</param>
        /// <returns>フォーム要素のインスタンス</returns>
        public CIwDALVINIAAcroField CreateAcroField(IwAcroFieldType i_acroFieldType, IW_DALVINIA_FIXED i_Left, IW_DALVINIA_FIXED i_Top, IW_DALVINIA_FIXED i_Right, IW_DALVINIA_FIXED i_Bottom, string i_FieldName)
        {
            // The four IW_DALVINIA_FIXED edges are forwarded in the order left, top, right,
            // bottom, followed by the field name. The managed field that comes back is wrapped on
            // this document's thread.
            Exception wrapperException = null;
            CIwDALVINIAAcroField returnAcroField = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAAcroField managedAcroField = null;
                        managedAcroField = m_managedDocument.CreateAcroField(i_acroFieldType, i_Left,
                            i_Top, i_Right, i_Bottom, i_FieldName);
                        returnAcroField = new CIwDALVINIAAcroField(managedAcroField, _thread);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnAcroField;
        }

        /// <summary>
        ///     フォント情報を取得する
        /// </summary>
        /// <param name="i_fontName">フォント名</param>
        /// <returns>フォントの内埋め状態と、Wオブジェクトの存在を表すフラグ</returns>
        public IwFontInfoFlags GetFontInfoFlags(string i_fontName)
        {
            // The flags start at the enum's zero value and hold the managed result once the
            // delegate has run.
            Exception wrapperException = null;
            IwFontInfoFlags returnFontInfoValue = 0;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        returnFontInfoValue = m_managedDocument.GetFontInfoFlags(i_fontName);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnFontInfoValue;
        }

        /// <summary>
        ///     ドキュメントが編集されているか取得する
        /// </summary>
        /// <param name="o_edited">編集されているかを表すフラグ</param>
        public void IsEdited(ref bool o_edited)
        {
            Exception wrapperException = null;
            // The incoming flag is passed to the managed call through a local and replaced only
            // after verifyWrapperException returns.
            bool edited = o_edited;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.IsEdited(ref edited);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_edited = edited;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ページが編集されているか取得する
        /// </summary>
        /// <param name="i_pageNumber">ページ番号</param>
        /// <param name="o_edited">編集されているかを表すフラグ</param>
        public void IsPageEdited(int i_pageNumber, ref bool o_edited)
        {
            Exception wrapperException = null;
            // Same as IsEdited, with the page number forwarded first.
            bool edited = o_edited;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.IsPageEdited(i_pageNumber, ref edited);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_edited = edited;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     フォントファイルの設定、解除
        /// </summary>
        /// <param name="i_fontName">フォント名称</param>
        /// <param name="i_embedded">true:フォントファイルを設定 false:フォントファイルを解除</param>
        public void SetEmbeddedFont(string i_fontName, bool i_embedded)
        {
            // One method covers both directions. With i_embedded true the font file is set, and
            // with false it is removed; the managed call carries out either case.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.SetEmbeddedFont(i_fontName, i_embedded);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     PDFのチェック
        /// </summary>
        /// <param name="o_checkResult">チェック結果値</param>
        public void CheckPDF(ref IwCheckPDFResult o_checkResult)
        {
            Exception wrapperException = null;
            // The result enum travels through a local and reaches o_checkResult only after
            // verifyWrapperException returns; on failure the caller keeps its own value.
            IwCheckPDFResult checkResult = o_checkResult;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.CheckPDF(ref checkResult);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_checkResult = checkResult;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     自動保存の閾値を設定する
        /// </summary>
        /// <param name="i_size">閾値</param>
        public void SetAutoSaveThresholdSize(int i_size)
        {
            // The size is forwarded unchanged; zero or negative values are not filtered by this
            // wrapper.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.SetAutoSaveThresholdSize(i_size);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     デフォルトフォントの取得
        /// </summary>
        /// <param name="i_Horizontal">false:文字-縦書き true:文字-横書き 判定フラグ</param>
        /// <param name="i_GetDefaultFontFlag">書式-内包、注釈-作成時、注釈-編集時 判定フラグ</param>
        /// <returns>返却するデフォルトフォント</returns>
        public string GetDefaultFont(bool i_Horizontal, IwFontSetTarget i_GetDefaultFontFlag)
        {
            // Returns the managed font name, or the initial null if the delegate never assigns it.
            // The horizontal flag and target are forwarded in that order.
            Exception wrapperException = null;
            string defaultFontName = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        defaultFontName = m_managedDocument.GetDefaultFont(i_Horizontal, i_GetDefaultFontFlag);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return defaultFontName;
        }

        /// <summary>
        ///     デフォルトフォントの設定
        /// </summary>
        /// <param name="i_fontName">設定するフォント名</param>
        /// <param name="i_SetDefaultFontFlag">横書き・縦書き判定フラグ</param>
        public void SetDefaultFont(string i_fontName, IwFontSetTarget i_SetDefaultFontFlag)
        {
            // Unlike GetDefaultFont, no horizontal flag is passed; only the font name and target
            // go to the managed call.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.SetDefaultFont(i_fontName, i_SetDefaultFontFlag);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントの保存時作成されるテンポラリファイルを格納するフォルダの指定
        /// </summary>
        /// <param name="i_filePath">格納フォルダのパス</param>
        public void SetTemporaryFileDirectory(string i_filePath)
        {
            // The directory path is forwarded unchanged. Whether it exists is not checked here.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.SetTemporaryFileDirectory(i_filePath);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     PDFドキュメントのデジタル署名／認定についての情報を取得する
        /// </summary>
        /// <param name="o_isCertifiedDocument">デジタル署名されているかどうか</param>
        /// <param name="o_permissionValue">デジタル署名変更を許可しているかどうか</param>
        public void IsCertifiedDocument(ref bool o_isCertifiedDocument, ref IwPermissionFlag o_permissionValue)
        {
            Exception wrapperException = null;
            // Two ref outputs, each copied into a local before Run and back after
            // verifyWrapperException. Both are updated together, or neither is.
            bool isCertifiedDocument = o_isCertifiedDocument;
            IwPermissionFlag permissionValue = o_permissionValue;
            
            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.IsCertifiedDocument(ref isCertifiedDocument, ref permissionValue);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_isCertifiedDocument = isCertifiedDocument;
                o_permissionValue = permissionValue;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     OutputIntentを、他のドキュメントからコピーする。
        /// </summary>
        /// <param name="i_documentSource">OutputIntentのコピー元のドキュメント</param>
        public void CopyOutputIntents(CIwDALVINIADocument i_documentSource)
        {
            // Handles the source the same way as InsertPages. The tmpDocument local inside the
            // delegate only holds the same reference again before its managed document is read.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                if (i_documentSource != null)
                {
                    _thread.Run(() =>
                    {
                        try
                        {
                            CIwDALVINIADocument tmpDocument = i_documentSource;
                            Managed.CIwDALVINIADocument tmpMDocument = tmpDocument.m_managedDocument;
                            m_managedDocument.CopyOutputIntents(tmpMDocument);
                        }
                        catch (Exception e)
                        {
                            CIwDefines.LOGGER.LogErrorException(e);
                            wrapperException = e;
                        }
                    });
                }
                else
                {
                    ArgumentNullException except = new ArgumentNullException("i_documentSource");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                    throw except;
                }
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     Viewerに不具合のあるPDFかどうかを調べる。
        /// </summary>
        /// <param name="i_researchProblem">検査する不具合の種類</param>
        /// <returns>不具合の種類</returns>
        public IwKindOfPDFProblem IsPDFWithProblem(IwKindOfPDFProblem i_researchProblem)
        {
            // The problem kinds to look for go in as one enum value and the findings come back as
            // another of the same type. 0 is returned if the delegate never assigns a result.
            Exception wrapperException = null;

            IwKindOfPDFProblem returnProblem = 0;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        returnProblem = m_managedDocument.IsPDFWithProblem(i_researchProblem);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnProblem;
        }

        /// <summary>
        ///     壊れたWdictを復元する
        /// </summary>
        /// <returns>処理を行ったかのフラグ</returns>
        public bool RestoreWDict()
        {
            Exception wrapperException = null;
            // Returns the managed flag, or false if the delegate never assigns it.
            bool isRestored = false;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        isRestored = m_managedDocument.RestoreWDict();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return isRestored;
        }

        /// <summary>
        ///     編集可能なフォント名リストの取得
        /// </summary>
        /// <returns>取得した保持しているフォント名</returns>
        public string[] GetSupportFontNames()
        {
            Exception wrapperException = null;
            string[] fontNames = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                // The array starts empty rather than null, so the managed call receives a non-null
                // array by ref. Whatever array it leaves in fontNames is returned.
                fontNames = new string[0];

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.GetSupportFontNames(ref fontNames);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return fontNames;
        }

        /// <summary>
        ///     フォントリユース機能開始
        /// </summary>
        public void StartFontReuse()
        {
            // StartFontReuse, EndFontReuse and CancelFontReuse each dispatch one managed call.
            // This wrapper keeps no flag showing whether reuse has started, so their order is not
            // enforced here.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.StartFontReuse();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     フォントリユース機能終了
        /// </summary>
        public void EndFontReuse()
        {
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.EndFontReuse();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     フォントリユース機能キャンセル
        /// </summary>
        public void CancelFontReuse()
        {
            // Dispatched exactly like EndFontReuse; only the managed method called differs.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.CancelFontReuse();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     PDFドキュメントのバージョン情報を取得する
        /// </summary>
        /// <param name="io_pdfVersion">PDFバージョン</param>
        /// <param name="io_pdfVersionString">PDFバージョン(「1.7」などの文字列で格納されるもの)</param>
        public void GetPdfVersion(ref IwPdfVersion? io_pdfVersion, ref string io_pdfVersionString)
        {
            Exception wrapperException = null;
            // Unlike GetPdfAVersion, the caller's current values are passed into the managed call,
            // so the nullable version and string the caller supplies are what the managed method
            // starts from.
            IwPdfVersion? pdfVersion = io_pdfVersion;
            string pdfVersionString = io_pdfVersionString;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.GetPdfVersion(ref pdfVersion, ref pdfVersionString);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                io_pdfVersion = pdfVersion;
                io_pdfVersionString = pdfVersionString;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     PDFドキュメントのwriteバージョンを指定値に変更する
        /// </summary>
        /// <param name="i_pdfVersion">PDFバージョン</param>
        /// <remarks>
        ///     入力するバージョンによっては当該ドキュメントから利用できなくなるPDF 1.7以上で使用可能な機能が存在する場合があります。
        /// </remarks>
        public void SetPdfVersion(IwPdfVersion i_pdfVersion)
        {
            // Takes a non-nullable IwPdfVersion, while GetPdfVersion reports a nullable one; the
            // value is forwarded as given.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.SetPdfVersion(i_pdfVersion);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメント内の編集フラグをリセットする
        /// </summary>
        public void ResetEditedFlag()
        {
            // Dispatched like the other calls. The wrapper holds no edited flag of its own, so
            // IsEdited and IsPageEdited read whatever the managed document holds afterwards.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.ResetEditedFlag();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     すべてのページのredactAnnotation(赤枠注釈)を、redactMark(墨消オブジェクト)に置き換える
        /// </summary>
        /// <param name="i_startPage">ページ番号開始位置</param>
        /// <param name="i_endPage">ページ番号終了位置</param>
        /// <param name="io_errorApplyReductPages">エラーにより墨消できなかったページのリスト</param>
        public void ApplyRedactions(int i_startPage, int i_endPage, ref int[] io_errorApplyReductPages)
        {
            Exception wrapperException = null;
            int[] errorApplyReductPages = io_errorApplyReductPages;
            
            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.ApplyRedactions(i_startPage, i_endPage, ref errorApplyReductPages);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                // Unlike every other ref output in this class, the error-page array is copied back
                // before verifyWrapperException. The caller therefore receives whatever list the
                // managed call left, even when the call failed and an exception follows.
                io_errorApplyReductPages = errorApplyReductPages;
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントの暗号化操作可能状態を取得する
        /// </summary>
        /// <param name="o_canEncryptionState">暗号化可能かの可否</param>
        public void CanEncryptOperation(ref IwCanEncryptState o_canEncryptionState)
        {
            Exception wrapperException = null;
            // Single enum output handled through a local, copied back only after
            // verifyWrapperException returns.
            IwCanEncryptState canEncryptionState = o_canEncryptionState;
            
            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.CanEncryptOperation(ref canEncryptionState);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_canEncryptionState = canEncryptionState;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     墨消を適用できる状態かどうかを取得する
        /// </summary>
        /// <param name="o_canCreate">墨消の作成が可能かどうか</param>
        /// <param name="o_canApply">墨消のドキュメントへの適用が可能かどうか</param>
        public void CanRedactOperation(ref Boolean o_canCreate, ref Boolean o_canApply)
        {
            Exception wrapperException = null;
            // The Boolean parameters are the same type as bool. Both values go through locals and
            // are written back together after verifyWrapperException returns.
            bool canCreate = o_canCreate;
            bool canApply = o_canApply;
            
            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.CanRedactOperation(ref canCreate, ref canApply);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_canCreate = canCreate;
                o_canApply = canApply;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     サーチマネージャクラスを取得する
        /// </summary>
        /// <returns>サーチマネージャクラスのインスタンス</returns>
        public CIwDALVINIASearchManager GetSearchManager()
        {
            // Wrapped without a null check. Each call creates a new wrapper around whatever
            // managed search manager is returned, on this document's thread.
            CIwDALVINIASearchManager returnSearchManager = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIASearchManager managedSearchMgr = null;
                        managedSearchMgr = m_managedDocument.GetSearchManager();
                        returnSearchManager = new CIwDALVINIASearchManager(managedSearchMgr, _thread);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return returnSearchManager;
        }

        /// <summary>
        ///     リーダー拡張情報を取得する。
        /// </summary>
        /// <returns>リーダー拡張情報</returns>
        public CIwDALVINIAReaderExtension GetReaderExtension()
        {
            CIwDALVINIAReaderExtension readerExtension = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAReaderExtension managedReaderExtension = null;
                        managedReaderExtension = m_managedDocument.GetReaderExtension();
                        // Returns null when the managed document reports no reader extension, the
                        // same handling GetEncryption uses.
                        if (managedReaderExtension != null)
                        {
                            readerExtension = new CIwDALVINIAReaderExtension(managedReaderExtension, _thread);
                        }
                        else
                        {
                            // 処理なし
                        }
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }

            return readerExtension;
        }

        /// <summary>
        ///     リーダー拡張情報を削除する。
        /// </summary>
        public void RemoveReaderExtension()
        {
            // Reader-extension wrappers handed out earlier are neither updated nor disposed here.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.RemoveReaderExtension();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     PDF/A-2、3フォーマットへPDFを変換する
        /// </summary>
        /// <param name="i_filePath">PDF/A-2、3へ変換後のファイルパス</param>
        /// <param name="i_Settings">PDF/A 変換オプション</param>
        /// <returns>PDF/A へ変換する際に発生した注意事項のコード</returns>
        /// <remarks>
        ///     出力ファイル名. 大文字小文字は区別されるため、ファイル作成時には注意が必要です.
        /// </remarks>
        public CIwCNPLPDFAConversionInfo[] ExportPDFA(string i_filePath, CIwPDFAConversionSettings i_Settings)
        {
            CIwCNPLPDFAConversionInfo[] pdfAConversionInfoArray = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwCNPLPDFAConversionInfo[] tmpPdfAConversionInfoArray
                            = m_managedDocument.ExportPDFA(i_filePath, i_Settings);

                        // A null or zero-length managed result becomes a zero-length array, so a
                        // successful call never returns null. For example, three managed infos
                        // give a three-element array of new wrappers in the same order, each
                        // sharing this document's thread.
                        if (tmpPdfAConversionInfoArray != null && tmpPdfAConversionInfoArray.Length > 0)
                        {
                            pdfAConversionInfoArray = new CIwCNPLPDFAConversionInfo[tmpPdfAConversionInfoArray.Length];

                            for (int i = 0; i < tmpPdfAConversionInfoArray.Length; ++i)
                            {
                                pdfAConversionInfoArray[i] = new CIwCNPLPDFAConversionInfo(tmpPdfAConversionInfoArray[i], _thread);
                            }
                            // 終了
                        }
                        else
                        {
                            pdfAConversionInfoArray = new CIwCNPLPDFAConversionInfo[0];
                        }
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return pdfAConversionInfoArray;
        }

        /// <summary>
        ///     ドキュメントのPDF/Aバージョン情報を取得する
        /// </summary>
        /// <param name="o_pdfAVersion">PDF/Aのバージョン</param>
        /// <param name="o_versionStirng">PDF/Aのバージョンの文字列(「pdfa-2b」などの形式)</param>
        public void GetPdfAVersion(ref IwPdfAVersion? o_pdfAVersion, ref string o_versionStirng)
        {
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                // The caller's values are not used as inputs. The managed call always starts from
                // string.Empty and IwPdfAVersion.Unknown. GetPdfVersion, by contrast, passes the
                // caller's values in.
                string versionStirng = string.Empty;
                IwPdfAVersion? pdfAVersion = IwPdfAVersion.Unknown;

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.GetPdfAVersion(ref pdfAVersion, ref versionStirng);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                // Both outputs are written only after verifyWrapperException returns; on failure
                // the caller keeps its own values, which were never passed in.
                o_pdfAVersion = pdfAVersion;
                o_versionStirng = versionStirng;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメントのPDF/A情報を削除する
        /// </summary>
        public void RemovePDFAInfo()
        {
            // Only the managed call is dispatched. The wrapper caches no PDF/A state, so later
            // GetPdfAVersion calls report whatever the managed document then holds.
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.RemovePDFAInfo();
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }

        /// <summary>
        ///     ドキュメント内にある画像情報を取得する
        /// </summary>
        /// <param name="i_startPage">取得開始ページ</param>
        /// <param name="i_endPage">取得終了ページ</param>
        /// <param name="i_maxLimit">取得する最大画像情報の指定を行う</param>
        /// <returns>画像情報</returns>
        /// <remarks>
        ///     大量の画像情報を 取得する場合に利用できます。
        /// </remarks>
        public CIwDALVINIAImageInfo[] GetImageInfo(int i_startPage, int i_endPage, int i_maxLimit)
        {
            CIwDALVINIAImageInfo[] returnImageInfos = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        // The empty array assigned first is what remains if the managed call or
                        // the Length read throws, for example when GetImageInfo returns null.
                        // Otherwise it is replaced by an array of wrappers of the same length and
                        // order.
                        returnImageInfos = new CIwDALVINIAImageInfo[0];
                        Managed.CIwDALVINIAImageInfo[] managedImageInfos = null;
                        managedImageInfos = m_managedDocument.GetImageInfo(i_startPage, i_endPage, i_maxLimit);

                        int managedImageInfosLength = managedImageInfos.Length;
                        returnImageInfos = new CIwDALVINIAImageInfo[managedImageInfosLength];

                        for (int index = 0; index < managedImageInfosLength; ++index)
                        {
                            returnImageInfos[index] = new CIwDALVINIAImageInfo(managedImageInfos[index], _thread);
                        }
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnImageInfos;
        }

        /// <summary>
        ///     ドキュメントが含む指定した画像リソースを取得する
        /// </summary>
        /// <param name="i_pageNumber">取得するページ番号</param>
        /// <param name="i_resourceName">取得する画像リソース名</param>
        /// <param name="o_imageFormat">画像形式</param>
        /// <param name="o_outputData">取得した画像データが書き込まれるバイト配列</param>
        /// <remarks>
        ///     Output_dataには、呼び出し元で画像データを格納するために必要なバイト数以上の大きさ.
        /// </remarks>
        public void GetImageResource(int i_pageNumber, string i_resourceName, ref IwImageFormat o_imageFormat,
            ref byte[] o_outputData)
        {
            Exception wrapperException = null;
            IwImageFormat imageFormat = o_imageFormat;
            // The caller's array goes in through a local, and the managed call may replace it by
            // ref. o_outputData receives whatever reference the local holds after
            // verifyWrapperException returns, which may be the original array.
            byte[] outputData = o_outputData;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        m_managedDocument.GetImageResource(i_pageNumber, i_resourceName, ref imageFormat, ref outputData);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });
                
                CIwCommon.verifyWrapperException(wrapperException);
                o_imageFormat = imageFormat;
                o_outputData = outputData;
            }
            finally
            {
            }
        }

        /// <summary>
        ///     オプショナルコンテンツクラスを取得する
        /// </summary>
        /// <param name="i_optionalContentData">インスタンスが作成するデータ</param>
        /// <returns>取得したオペレーションデータ</returns>
        public CIwDALVINIAOptionalContent CreateOptionalContent(CIwOptionalContentData i_optionalContentData)
        {
            // The data object is forwarded, and the managed optional content is wrapped on this
            // document's thread without a null check.
            CIwDALVINIAOptionalContent returnOptionalContent = null;
            Exception wrapperException = null;

            try
            {
                verifyAccessBeforeDispose();
                verifyAccessThreadManaged();

                _thread.Run(() =>
                {
                    try
                    {
                        Managed.CIwDALVINIAOptionalContent managedOptionalContent = null;
                        managedOptionalContent = m_managedDocument.CreateOptionalContent(i_optionalContentData);
                        returnOptionalContent = new CIwDALVINIAOptionalContent(managedOptionalContent, _thread);
                    }
                    catch (Exception wrapperException2)
                    {
                        CIwDefines.LOGGER.LogErrorException(wrapperException2);
                        wrapperException = wrapperException2;
                    }
                });

                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnOptionalContent;
        }

        #region アクセス検証

        /// <summary>
        /// Throws InvalidOperationException with the default message when _thread is null. Every
        /// operation calls it after verifyAccessBeforeDispose and before the first use of _thread.
        /// </summary>
        private void verifyAccessThreadManaged()
        {
            if (_thread == null)
            {
                InvalidOperationException except = new InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                throw except;
            }
        }

        /// <summary>
        ///     破棄後にアクセスした時の例外送出
        /// </summary>
        private void verifyAccessBeforeDispose()
        {
            if (m_isDisposed)
            {
                // The runtime type's full name becomes the ObjectDisposedException object name, so
                // a subclass instance reports its own type.
                string message = GetType().FullName;
                ObjectDisposedException except = new ObjectDisposedException(message);
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", except.Message, except.InnerException);
                throw except;
            }
        }

        #endregion

        /// <summary>
        ///     コンテキストクラス
        /// </summary>
        public CIwSynchronousThread Thread
        {
            // Returns the shared thread object, or null once Dispose(bool) has run. No disposal
            // check is made, so it can be read at any time.
            get { return _thread; }
        }
    }
}
