/*
 * Keeps a working copy of a master binder file's history, document name, edit document and print
 * mode, and refreshes it from the master on demand. Update(CDtBinderFile) stores a new master
 * reference and then runs Update(), while Update() alone re-reads the master already stored. When
 * no master is stored, the copied properties are cleared instead. This object owns the copied edit
 * document and disposes it when it is replaced, cleared or when the object itself is disposed.
 * SavedMinPaperSize, CurrentDevice and StampManager are not copied but read from the master on
 * every get, and after Dispose both Update overloads refuse to run.
 */
using System;
using System.Drawing;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// バインダーファイル情報を保有するクラスです。
    /// </summary>
    internal class CDtBinderFileData : IDisposable
    {
        /// <summary>
        /// Prefix for the method names written to the function start and end log entries.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBinderFileData";

        //--メンバ変数定義------------------------------------------------------

        private bool m_disposed = false;

        /// <summary>原本ファイル情報</summary>
        private CDtBinderFile m_masterBinderFile = null;

        #region コンストラクタ、デストラクタ

        /// <summary>
        /// This starts with no master file, so every property is cleared and PrintMode is None.
        /// SavedMinPaperSize, CurrentDevice and StampManager read from the master, so they throw
        /// NullReferenceException until a master is set.
        /// </summary>
        public CDtBinderFileData()
        {
            // No Update runs here, so EditDocument is still null and clearProperties only resets
            // the plain values.
            this.m_masterBinderFile = null;
            this.clearProperties();
        }

        /// <summary>
        /// Passes the master to Update, so a master with a null UpdateHistory, DocumentName or
        /// EditDocument makes construction fail with CDtPrepressCreationException wrapping the
        /// NullReferenceException.
        /// </summary>
        public CDtBinderFileData(CDtBinderFile i_masterBinderFile)
        {
            // Updateメソッドでm_disposedチェックを行うため
            this.Update(i_masterBinderFile);
        }

        #endregion コンストラクタ、デストラクタ
        #region クラス操作メソッド

        /// <summary>
        /// 原本のバインダーファイルの情報に更新します。
        /// </summary>
        /// <exception cref="System.OutOfMemoryException">
        /// メモリが足りない時の例外
        /// </exception>
        /// <exception cref="CIwException">
        /// 親コンポーネントに伝える例外
        /// </exception>
        /// <exception cref="Exception">
        /// 復旧不能の異常状態
        /// </exception>
        public void Update()
        {
            // OutOfMemoryException and CIwException are logged and rethrown unchanged, while
            // anything else is logged and wrapped in CDtPrepressCreationException. That includes
            // the ObjectDisposedException raised by the check below.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                                                    LOG_CLASS_NAME + ".Update",
                                                    null
                                                  );

                CheckExceptionDisposed();

                // 原本が無い場合はクリアする
                if (this.m_masterBinderFile != null)
                {
                    // The history is stored as the result of Clone on the master's history, not as
                    // the master's own instance.
                    this.UpdateHistory = (CDtHistory)m_masterBinderFile.UpdateHistory.Clone();
                    this.DocumentName = (String)m_masterBinderFile.DocumentName.Clone();
                    // The previous copy is disposed before it is replaced, because this object
                    // owns it and nothing else here releases it.
                    if (this.EditDocument != null)
                    {
                        this.EditDocument.Dispose();
                    }
                    // The stamp setting below is written on the object returned by Copy(), not
                    // through the master's EditDocument reference.
                    this.EditDocument = m_masterBinderFile.EditDocument.Copy();
                    // The print mode comes from the master's GetPrintMode method at the time of
                    // this call and is not kept in step afterwards.
                    this.PrintMode = m_masterBinderFile.GetPrintMode();

                    // Each Update puts a newly constructed CDtStampManager on the copied document,
                    // discarding whatever stamp setting the copy had.
                    this.EditDocument.SetDocumentValue(DtAttribute.StampSetting, new CDtStampManager());
                }
                else
                {
                    // Reached when the stored master is null, e.g. after Update(null). The
                    // properties return to the state the parameterless constructor leaves them in.
                    this.clearProperties();
                }
            }
            catch (System.OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (CIwException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Unexpected failures reach callers as one exception type, with the original kept
                // as the inner exception and logged both before and after wrapping.
                CDtDefines.LOGGER.LogErrorException(ex);
                CDtPrepressCreationException f =
                        new CDtPrepressCreationException(
                                                            "CDtBinderFileData.Updateでエラー発生。",
                                                            ex
                                                        );
                CDtDefines.LOGGER.LogError("{0}", f.Message);
                throw f;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                                                    LOG_CLASS_NAME + ".Update",
                                                    null
                                                );
            }
        }

        /// <summary>
        /// <para>原本のバインダーファイルの情報に更新します。</para>
        /// <para>新規に設定したm_masterBinderFileの情報で更新する場合に用います。</para>
        /// </summary>
        /// <param name="i_masterBinderFile">原本編集中申請ファイル</param>
        /// <exception cref="System.OutOfMemoryException">
        /// メモリが足りない時の例外
        /// </exception>
        /// <exception cref="CIwException">
        /// 親コンポーネントに伝える例外
        /// </exception>
        /// <exception cref="Exception">
        /// 復旧不能の異常状態
        /// </exception>
        public void Update(CDtBinderFile i_masterBinderFile)
        {
            // Checked here, outside Update()'s try block, so on a disposed object this overload
            // throws the ObjectDisposedException unwrapped and leaves the stored master unchanged.
            CheckExceptionDisposed();
            // Stored before Update() runs. If the copy then fails, the new master stays stored
            // while the history and name may already hold the new values.
            this.m_masterBinderFile = i_masterBinderFile;
            this.Update();
        }

        #endregion クラス操作メソッド
        #region インスタンスプロパティ

        /// <summary>
        /// 履歴情報を取得します。
        /// </summary>
        public CDtHistory UpdateHistory
        { get; set; }

        /// <summary>
        /// 文書名を取得します。
        /// </summary>
        public string DocumentName
        { get; set; }

        /// <summary>
        /// 編集用文章構造を取得・設定します。
        /// </summary>
        public CDtDocumentStructureEditor EditDocument
        { get; set; }

        /// <summary>
        /// 両面印刷モードを取得・設定します。
        /// </summary>
        public DtPrintMode PrintMode
        { get; set; }

        /// <summary>
        /// 原本バインダーファイルの処理可能最小用紙サイズを取得します。
        /// </summary>
        public Size SavedMinPaperSize
        {
            get
            {
                // Not copied by Update, so this returns the master's current value rather than the
                // value at the last Update.
                return this.m_masterBinderFile.SavedMinPaperSize;
            }
        }

        /// <summary>
        /// 印刷指示を行うデバイスを取得します。
        /// </summary>
        public CDtDevice CurrentDevice
        {
            get
            {
                return this.m_masterBinderFile.CurrentDevice;
            }
        }

        /// <summary>
        /// スタンプ管理情報を取得します。
        /// </summary>
        public CDtStampManager StampManager
        {
            get
            {
                // Reads the stamp setting from the master's edit document, not from the copy that
                // Update gave a new CDtStampManager. The as cast yields null when the stored value
                // is not a CDtStampManager.
                return this.m_masterBinderFile.EditDocument.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
            }
        }

        #endregion インスタンスプロパティ
        #region プライベートメソッド

        /// <summary>
        /// バインダーファイル情報のプロパティをクリアする
        /// </summary>
        private void clearProperties()
        {
            this.UpdateHistory = null;
            this.DocumentName = null;

            // Disposing before dropping the reference releases the owned copy. The null check
            // turns a repeated clear into a no-op for the document.
            if (this.EditDocument != null)
            {
                this.EditDocument.Dispose();
                this.EditDocument = null;
            }
            // None is the print mode reported by an object that has no master.
            this.PrintMode = DtPrintMode.None;
        }

        /// <summary>
        /// 自クラスに対してdisposeしていないかを確かめる。
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">
        /// オブジェクトはDisposeされている。
        /// </exception>
        protected void CheckExceptionDisposed()
        {
            // disposeされていたら例外
            if (this.m_disposed)
            {
                // The exception is logged before it is thrown, so the misuse is recorded even if a
                // caller catches it.
                ObjectDisposedException e = new ObjectDisposedException(this.GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }
        }

        #endregion プライベートメソッド
        #region IDisposable メンバ

        /// <summary>
        /// オブジェクトを破棄する
        /// </summary>
        public void Dispose()
        {
            CDtDefines.LOGGER.LogFunctionStart(
                                                LOG_CLASS_NAME + ".Dispose",
                                                null
                                              );

            // Dispose(true) drops the references and disposes the owned edit document.
            // SuppressFinalize follows the usual dispose pattern.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);

            CDtDefines.LOGGER.LogFunctionEnd(
                                                LOG_CLASS_NAME + ".Dispose",
                                                null
                                            );
        }

        /// <summary>
        /// 管理リソースを開放する
        /// </summary>
        /// <param name="i_disposing">true：Dispose内からの呼び出し</param>
        protected void Dispose(bool i_disposing)
        {
            CDtDefines.LOGGER.LogFunctionStart(
                                                LOG_CLASS_NAME + ".Dispose",
                                                "Argument1 = {0}",
                                                i_disposing
                                              );

            // The flag makes a second Dispose a no-op apart from its log entries.
            if (!this.m_disposed)
            {
                if (i_disposing)
                {
                    if (this.m_masterBinderFile != null)
                    {
                        this.m_masterBinderFile = null;
                    }

                    if (this.UpdateHistory != null)
                    {
                        this.UpdateHistory = null;
                    }

                    if (this.DocumentName != null)
                    {
                        this.DocumentName = null;
                    }

                    if (this.EditDocument != null)
                    {
                        this.EditDocument.Dispose();
                        this.EditDocument = null;
                    }
                }

                // Set even when i_disposing is false and never reset, so after any Dispose call
                // every Update fails.
                this.m_disposed = true;
            }

            CDtDefines.LOGGER.LogFunctionEnd(
                                                LOG_CLASS_NAME + ".Dispose",
                                                null
                                              );
        }

        #endregion IDisposable メンバ
    }
}
