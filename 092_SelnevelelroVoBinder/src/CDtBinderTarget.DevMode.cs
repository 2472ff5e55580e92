/*
 * Keeps a printer device-mode handle for a binder in step with a file stored inside the binder
 * under a fixed entry path. MakeTemporaryFolderName must run first to set the working paths, since
 * Load, Complement, Save and the DevMode getter all read them. Load and Complement pass the stored
 * entry and the working path to GetFile, and the DevMode getter later reads that working file into
 * a cached handle. Save writes the handle to a separate temp file and stores it back in the
 * binder, or removes the stored entry when nothing was written. Load, Save and Complement throw
 * ObjectDisposedException once the instance is disposed.
 */
using System;
using System.Globalization;
using System.IO;
using Selnevel.iW.Common;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.BinderTK;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// ターゲットファイルクラスのデバイスモード情報ファイルの部分定義
    /// </summary>
    internal class CDtBinderDevModeFile : CDtBinderTargetFile
    {
        #region ================ フィールド ================

        /// <summary>
        /// デバイスモードのファイル名
        /// </summary>
        private const string DEVMODE_FILENAME = "Devmode.dev";

        /// <summary>
        /// デバイスモードの作業ファイル名
        /// </summary>
        private const string DEVMODE_TEMP_FILENAME = "DevmodeForSave.dev";

        /// <summary>
        /// デバイスファイル情報の文字列
        /// </summary>
        private const string DEVICE_IDENTIFIER = "root/BinderEditor/Device/";

        /// <summary>
        /// バインダー内のデバイスモードファイルパス
        /// </summary>
        private readonly string m_storedDevmodeFilePath;
        #endregion

        #region ================ プロパティ ================

        /// <summary>
        /// デバイスモード情報ファイルのパス
        /// </summary>
        internal string FilePath
        {
            // Empty until MakeTemporaryFolderName runs, and empty again after
            // ClearTemporaryFolderName.
            get { return this.m_devmodeFilePath; }
        }

        /// <summary>
        /// デバイスモード情報作業ファイルのパス
        /// </summary>
        internal string TempFilePath
        {
            // Save writes to this path rather than FilePath.
            get { return this.m_devmodeTempFilePath; }
        }

        /// <summary>
        /// 出力プリンタのデバイスモード情報
        /// ※ 取得時はコピーしたプロパティとして返す点に注意
        /// </summary>
        internal CDtDevModeHandle DevMode
        {
            get
            {
                // Stays null when there is neither a cached handle nor a file at the working path,
                // so callers must handle a null result.
                CDtDevModeHandle copiedDevmode = null;
                if (null == this.m_outputPrintDevmode)
                {
                    // The handle is built from the file only once; later calls reuse the cached
                    // handle even if the file changes, until the setter is called with null.
                    if (File.Exists(this.m_devmodeFilePath))
                    {
                        this.m_outputPrintDevmode =
                            CDtDevice.ConvertDevModeHandleFromDevModeFile(this.m_devmodeFilePath);
                    }
                }

                if (null != this.m_outputPrintDevmode)
                {
                    // The result of CopyDevMode is returned, not the cached handle itself, and
                    // Save disposes what it gets here, so a caller is expected to own and dispose
                    // the returned handle.
                    copiedDevmode = CDtDevice.CopyDevMode(this.m_outputPrintDevmode);
                }

                return copiedDevmode;
            }
            set
            {
                if (null != value)
                {
                    // Only the cached handle is replaced; the file at FilePath is left untouched,
                    // and Save writes the new handle to the temp file instead.
                    this.m_outputPrintDevmode = value;
                }
                // null 指定時はファイルとハンドルを削除
                else
                {
                    // Null clears both sources the getter reads from, so the next get returns null
                    // instead of reloading the file.
                    if (File.Exists(this.m_devmodeFilePath))
                    {
                        File.Delete(this.m_devmodeFilePath);
                    }
                    if (null != this.m_outputPrintDevmode)
                    {
                        this.m_outputPrintDevmode.Dispose();
                        this.m_outputPrintDevmode = null;
                    }
                }
            }
        }
        #endregion

        #region ================ フィールド ================

        /// <summary>
        /// プリンタのデバイスモード情報
        /// </summary>
        private CDtDevModeHandle m_outputPrintDevmode;

        /// <summary>
        /// デバイスモード情報ファイルのパス
        /// </summary>
        private string m_devmodeFilePath;

        /// <summary>
        /// デバイスモード作業ファイルのパス
        /// </summary>
        private string m_devmodeTempFilePath;

        /// <summary>
        /// デバイスモードの生成時に印刷モードを取得する場合のデリゲート
        /// </summary>
        private GetPrintMode m_getPrintMode;
        #endregion

        #region ================ デリゲート ================

        /// <summary>
        /// 印刷モード取得
        /// </summary>
        /// <returns>印刷モード</returns>
        internal delegate DtPrintMode GetPrintMode();
        #endregion

        #region ================ 初期化/終了 ================

        /// <summary>
        /// デバイスモードを管理しているファイルのインスタンスを初期化
        /// </summary>
        /// <param name="i_getPrintMode">印刷モードを取得するデリゲート</param>
        internal CDtBinderDevModeFile(GetPrintMode i_getPrintMode)
            : base()
        {
            // The delegate may be null; Save then treats the print mode as None.
            this.m_getPrintMode = i_getPrintMode;
            this.m_outputPrintDevmode = null;
            this.m_devmodeFilePath = String.Empty;
            this.m_devmodeTempFilePath = String.Empty;
            // Gives the entry path inside the binder, "root/BinderEditor/Device/Devmode.dev",
            // which Load, Save and Complement all use.
            this.m_storedDevmodeFilePath = DEVICE_IDENTIFIER + DEVMODE_FILENAME;
        }
        #endregion

        #region ================ メソッド ================

        /// <summary class="create">
        /// 一時フォルダ名を作る
        /// </summary>
        /// <params name="i_instanceTemporaryFolder">インスタンス用一時フォルダパス</params>
        internal override void MakeTemporaryFolderName(String i_instanceTemporaryFolder)
        {
            // For a folder "X", this gives "X\Devmode.dev" for the loaded file and
            // "X\DevmodeForSave.dev" for the file Save writes.
            this.m_devmodeFilePath = Path.Combine(i_instanceTemporaryFolder, DEVMODE_FILENAME);
            this.m_devmodeTempFilePath = Path.Combine(i_instanceTemporaryFolder, DEVMODE_TEMP_FILENAME);
        }
        /// <summary>
        /// 一時フォルダの情報を初期化
        /// </summary>
        internal override void ClearTemporaryFolderName()
        {
            // After this, the getter's File.Exists check runs against an empty path and Save would
            // write to an empty path, so MakeTemporaryFolderName must run again before further
            // use.
            this.m_devmodeFilePath = String.Empty;
            this.m_devmodeTempFilePath = String.Empty;
        }

        /// <summary class="nowrite">
        /// ターゲットファイルを読み込む準備
        /// </summary>
        /// <params name="i_binder">ターゲットが格納されているバインダーインスタンス</params>
        /// <params name="i_pdf">ターゲットファイルが格納されているPDFファイル</params>
        internal override void Load(CDtBinder i_binder, CDtPDFModelAccessor i_pdf)
        {
            // Dispose済の処理が走っていないかのチェック
            if (this.m_disposed)
            {
                // The exception is logged before it is thrown; a freshly built exception has no
                // InnerException, so that part of the log is empty.
                ObjectDisposedException disposedException = new ObjectDisposedException(this.GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", disposedException.Message, disposedException.InnerException);
                throw disposedException;
            }

            // When the binder has no stored device-mode entry, nothing is fetched and the getter
            // later returns null unless a handle is set.
            if (null != i_binder.GetStoredFileInfo(this.m_storedDevmodeFilePath))
            {
                i_binder.GetFile(this.m_storedDevmodeFilePath, this.m_devmodeFilePath);
            }
        }
        /// <summary class="write">
        /// ターゲットファイルを保存する準備
        /// </summary>
        /// <params name="io_binder">ターゲットを格納するバインダーインスタンス</params>
        /// <params name="i_editor">ターゲットファイルを格納するPDFエディタ</params>
        /// <params name="i_device">出力デバイス</params>
        internal override void Save(CDtBinder io_binder, CDtDocumentStructureEditor i_editor, CDtDevice i_device)
        {
            // Dispose済の処理が走っていないかのチェック
            if (this.m_disposed)
            {
                ObjectDisposedException disposedException = new ObjectDisposedException(this.GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", disposedException.Message, disposedException.InnerException);
                throw disposedException;
            }

            // アクティブのデバイスのみ保存
            // ※非アクティブの場合は無効プロパティになるケースも存在するので
            //   基本的に不正なパラメータが保存される可能性がある
            bool isNeedSave = false;
            // For an inactive device isNeedSave stays false, so the else branch below deletes any
            // stored entry instead of keeping old settings.
            if (i_device.IsActive)
            {
                // Without a delegate, the mode defaults to None, which never triggers
                // the fallback below.
                DtPrintMode printMode = DtPrintMode.None;
                if (null != this.m_getPrintMode)
                {
                    printMode = this.m_getPrintMode();
                }

                // Goes through the property so the file is loaded on demand; the handle it returns
                // is owned here.
                CDtDevModeHandle devMode = this.DevMode;
                // Only the handle from the getter is remembered for disposal; a handle taken from
                // the cloned device is not assigned here.
                CDtDevModeHandle ownedDevMode = devMode;
                if ((null == devMode) &&
                    (DtPrintMode.DriverMode == printMode))
                {
                    // In driver mode with no saved handle, the device's own settings are taken
                    // from a clone, so a file is still written; in any other mode a missing handle
                    // leads to deletion below.
                    CDtDevice cloneDevice = i_device.CloneWithoutDevmode();
                    devMode = cloneDevice.DevMode;
                }

                if (null != devMode)
                {
                    try
                    {
                        // 作業ファイルに内容を保存
                        CDtDevice.WriteDevModeFile(this.m_devmodeTempFilePath, devMode, i_device.Name);
                        // Set only after the write returns; if WriteDevModeFile throws, the
                        // finally still runs and the exception leaves Save before the binder is
                        // touched.
                        isNeedSave = true;
                    }
                    finally
                    {
                        // The disposal happens whether or not the write succeeded.
                        if (null != ownedDevMode)
                        {
                            ownedDevMode.Dispose();
                        }
                    }
                }
            }

            // ターゲットの保存
            if (isNeedSave)
            {
                // Stores the temp file, not FilePath, under the binder entry path.
                CDtBinderTargetFile.setFile(io_binder, this.m_storedDevmodeFilePath, this.m_devmodeTempFilePath);
            }
            // ファイルが無い場合は削除(デバイスが失敗の場合ファイルが不正な状態で保存されるのを防ぐ)
            else
            {
                // Checked first so a binder with no entry is left as it is.
                if (null != io_binder.GetStoredFileInfo(this.m_storedDevmodeFilePath))
                {
                    io_binder.DeleteStoredFile(this.m_storedDevmodeFilePath);
                }
            }
        }
        /// <summary class="create">
        /// 付帯するターゲットファイルが無い場合に作成できるファイルがあれば作成する
        /// </summary>
        /// <params name="i_binder">ターゲットが格納されているバインダーインスタンス</params>
        /// <params name="io_editor">PDFファイルが格納されているPDFエディタ</params>
        internal override void Complement(CDtBinder i_binder, CDtDocumentStructureEditor io_editor)
        {
            // Dispose済の処理が走っていないかのチェック
            if (this.m_disposed)
            {
                ObjectDisposedException disposedException = new ObjectDisposedException(this.GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", disposedException.Message, disposedException.InnerException);
                throw disposedException;
            }

            // Does the same as Load: an existing stored entry is fetched to the working path, and
            // nothing else is created.
            if (null != i_binder.GetStoredFileInfo(this.m_storedDevmodeFilePath))
            {
                i_binder.GetFile(this.m_storedDevmodeFilePath, this.m_devmodeFilePath);
            }
        }

        /// <summary class="write">
        /// ターゲットファイルとの関連を閉じる
        /// Load, Save, Modifyのいずれかの設定に対して、このメソッドは１回実行できます
        /// </summary>
        internal override void Close()
        {
        }

        /// <summary>
        /// インスタンスの解放
        /// </summary>
        internal override void Dispose(bool i_disposing)
        {
            // A second call does nothing once m_disposed is set.
            if (false == this.m_disposed)
            {
                // マネージリソースを解放する場合
                if (i_disposing)
                {
                    // Clearing the delegate and disposing the cached handle leaves the DevMode
                    // getter able to reload only from the file.
                    this.m_getPrintMode = null;
                    if (null != this.m_outputPrintDevmode)
                    {
                        this.m_outputPrintDevmode.Dispose();
                        this.m_outputPrintDevmode = null;
                    }
                    // The flag is set only when i_disposing is true, so a call with false leaves
                    // Load, Save and Complement usable.
                    this.m_disposed = true;
                }
            }
        }
        #endregion

        #region ================ その他(writer) ================

        /// <summary>
        /// 文字列に変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Prints the base text, both working paths and the cached handle as it stands, without
            // loading it from the file as the DevMode getter would.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "FilePath", this.m_devmodeFilePath,
                "TempFilePath", this.m_devmodeTempFilePath,
                "DevMode", this.m_outputPrintDevmode);
        }
        #endregion
    }
}
