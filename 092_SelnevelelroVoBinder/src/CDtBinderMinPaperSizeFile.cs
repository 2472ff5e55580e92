/*
 * Keeps one device's minimum paper size in a binder as a BinaryFormatter-serialized
 * System.Drawing.Size, passing it through a local temporary file. MakeTemporaryFolderName must run
 * before Load or Save, because both read or write the temp path it sets. Load copies the stored
 * entry into that file and deserializes it, or sets Size.Empty when the binder has no entry. Save
 * takes the device size only for an active device in PRINT mode with the Booklet print style, and
 * uses Size.Empty otherwise. It writes the temp file and then replaces the binder entry.
 * Complement and Close do nothing here.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.BinderTK;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// 最小用紙サイズファイル
    /// </summary>
    internal class CDtBinderMinPaperSizeFile : CDtBinderTargetFile
    {
        /// <summary>
        /// 最小用紙サイズファイルの名称
        /// </summary>
        private const string MIN_PAPER_SIZE_FILENAME = "MinPaperSize.dat";

        /// <summary>
        /// 保存された最小用紙サイズ
        /// </summary>
        internal Size SavedMinPaperSize { get; private set; }

        /// <summary>
        /// 最小用紙サイズファイルのパス
        /// </summary>
        private string m_minPaperSizeFilePath = string.Empty;

        /// <summary>
        /// 中間モジュールに保存しているパス
        /// </summary>
        private readonly string m_storedMinPaperSizeFilePath = string.Empty;


        // get用デリゲート（アプリ層（PrintSlipInfoService拡張クラス）から渡される）
        //   メソッドの戻り値：印刷情報（アプリ層で提案されている印刷情報）
        //   メソッドの引数　：なし
        internal delegate CDtPrintInfo GetPrintInfo();

        /// <summary>
        /// Called by Save to learn the print mode. It may be null, and Save then treats the mode as
        /// PRINT.
        /// </summary>
        private GetPrintInfo m_getPrintInfo = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_getPrintInfo">印刷情報取得のデリゲート（アプリ層（PrintSlipInfoService拡張クラス）から渡される）</param>
        /// <param name="i_printInfoIdentifier">印刷情報識別子</param>
        internal CDtBinderMinPaperSizeFile(GetPrintInfo i_getPrintInfo, string i_printInfoIdentifier)
        {
            // Held until Dispose(true) sets it to null.
            m_getPrintInfo = i_getPrintInfo;

            // Plain string concatenation, so the identifier must already end with its separator:
            // an identifier "root/X/" gives "root/X/MinPaperSize.dat".
            m_storedMinPaperSizeFilePath = i_printInfoIdentifier + MIN_PAPER_SIZE_FILENAME;
        }

        /// <summary>
        /// テンポラリフォルダ名の作成
        /// </summary>
        /// <param name="i_instanceTemporaryFolder">インスタンステンポラリフォルダ名</param>
        internal override void MakeTemporaryFolderName(string i_instanceTemporaryFolder)
        {
            // Until this runs, the path is empty, and the FileStream calls in
            // serializeMinPaperSize and deserializeMinPaperSize cannot open a file.
            m_minPaperSizeFilePath = Path.Combine(i_instanceTemporaryFolder, MIN_PAPER_SIZE_FILENAME);
        }

        /// <summary>
        /// テンポラリフォルダ名の破棄
        /// </summary>
        internal override void ClearTemporaryFolderName()
        {
            // After this, Load and Save fail in their file I/O until MakeTemporaryFolderName sets
            // a folder again.
            m_minPaperSizeFilePath = string.Empty;
        }

        /// <summary>
        /// Binderから最小用紙サイズの設定を読み込み
        /// </summary>
        /// <param name="i_binder">対象とするBinder</param>
        /// <param name="i_pdf">所持電子原稿（空なら読み込まない）</param>
        internal override void Load(CDtBinder i_binder, CDtPDFModelAccessor i_pdf)
        {
            // Every public operation that touches state starts with this check, so use after
            // Dispose(true) is logged and raises ObjectDisposedException.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // The entry is checked first, so a binder that never stored a minimum paper size ends
            // with Size.Empty and GetFile is not called.
            if (i_binder.GetStoredFileInfo(m_storedMinPaperSizeFilePath) != null)
            {
                // GetFile must fill the temp file before deserializeMinPaperSize opens it with
                // FileMode.Open.
                i_binder.GetFile(m_storedMinPaperSizeFilePath, m_minPaperSizeFilePath);
                deserializeMinPaperSize();
            }
            else
            {
                // Size.Empty stands for "no minimum recorded" and also replaces any value left
                // from an earlier Load.
                SavedMinPaperSize = Size.Empty;
            }
        }

        /// <summary>
        /// Binderへ最小用紙サイズの設定を書き出し
        /// </summary>
        /// <param name="io_binder">保存対象のBinder</param>
        /// <param name="i_editor">設定内容を反映したPDF情報を保持するエディタ</param>
        /// <param name="i_device">Binderが出力されたデバイス情報</param>
        internal override void Save(CDtBinder io_binder, CDtDocumentStructureEditor i_editor, CDtDevice i_device)
        {
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // Records whether a device size was taken, so every other path ends in Size.Empty.
            bool isSet = false;
            // PRINT is the default when the delegate is missing or returns null, so only a print
            // info with another mode stops the device size from being taken.
            DtPrintMode printMode = DtPrintMode.PRINT;
            if (m_getPrintInfo != null)
            {
                CDtPrintInfo printInfo = m_getPrintInfo();
                if (printInfo != null)
                {
                    printMode = printInfo.PrintMode;
                }
            }

            // 有効なデバイスへの印刷で、対象の印刷スタイルの場合のみデバイスの最小用紙サイズを保持する
            if (i_device.IsActive && printMode == DtPrintMode.PRINT)
            {
                // The style is read as object and may be null. The null check comes before the
                // unboxing cast, which would throw on null.
                object printStyle = i_editor.GetDocumentValue(DtAttribute.PrintStyle);
                if (printStyle != null && DtPrintStyle.Booklet == (DtPrintStyle)printStyle)
                {
                    // Example: an active device, PRINT mode and Booklet style store the device's
                    // GetMinPaperSize result. The same device with any other style stores
                    // Size.Empty.
                    SavedMinPaperSize = i_device.GetMinPaperSize();
                    isSet = true;
                }
            }

            // Resetting here stops a value read by an earlier Load from being written back when
            // the conditions no longer hold.
            if (!isSet)
            {
                SavedMinPaperSize = Size.Empty;
            }

            // The temp file is written first because setFile copies that file into the binder. The
            // reverse order would store stale or missing content.
            serializeMinPaperSize();
            setFile(io_binder, m_storedMinPaperSizeFilePath, m_minPaperSizeFilePath);
        }

        /// <summary>
        /// 作成中のBinder から Editor を作成するときに取得した情報を補完する
        /// </summary>
        /// <param name="i_binder">補完するBinder</param>
        /// <param name="io_editor">補完先のCDtDocumentStructureEditor</param>
        internal override void Complement(CDtBinder i_binder, CDtDocumentStructureEditor io_editor)
        {
            // Complementメソッドでは何もしない（用紙サイズ再計算は不要）
        }

        /// <summary>
        /// 使用終了処理
        /// </summary>
        internal override void Close()
        {
        }

        /// <summary>
        /// リソースの破棄
        /// </summary>
        /// <param name="i_disposing">明示的な破棄か否か（デストラクタからの破棄呼び出しでは、マネージリソースの破棄に失敗するため）</param>
        internal override void Dispose(bool i_disposing)
        {
            // Only an explicit Dispose(true) clears the delegate and sets m_disposed. A call with
            // false changes nothing.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    m_getPrintInfo = null;
                    m_disposed = true;
                }
            }
        }

        /// <summary>
        /// 文字列表現を取得する
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Logs the base representation together with the current SavedMinPaperSize.
            return iW.Common.Library.Log.CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "SavedMinPaperSize", SavedMinPaperSize);
        }

        /// <summary>
        /// 最小用紙サイズを保存する
        /// </summary>
        /// <exception cref="iW.Common.Exception.CIwException">CIwException</exception>
        private void serializeMinPaperSize()
        {
            // The outer catch logs again and rethrows the IOException produced by
            // DoThrowableFileFunction, or an OutOfMemoryException unchanged.
            try
            {
                DoThrowableFileFunction(
                    "最小用紙サイズファイルの書き込みに失敗しました",
                    () =>
                    {
                        // FileMode.Create truncates a file left by an earlier Save, so only the
                        // latest size is kept.
                        using (FileStream fs = new FileStream(m_minPaperSizeFilePath, FileMode.Create))
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            // The Size struct is boxed and written as the only object in the
                            // stream.
                            formatter.Serialize(fs, SavedMinPaperSize);
                        }

                        // Returning null tells DoThrowableFileFunction that nothing went wrong.
                        return null;
                    }
                );
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
        }

        /// <summary>
        /// 最小用紙サイズファイルを解析する
        /// </summary>
        /// <exception cref="iW.Common.Exception.CIwException">CIwException</exception>
        private void deserializeMinPaperSize()
        {
            try
            {
                DoThrowableFileFunction(
                    "最小用紙サイズファイルの読み込みに失敗しました",
                    () =>
                    {
                        // FileMode.Open throws if the file is absent, which
                        // DoThrowableFileFunction reports as IOException with the read-failure
                        // message.
                        using (FileStream fs = new FileStream(m_minPaperSizeFilePath, FileMode.Open))
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            // Type resolution goes through MinPaperSizeBinder, so the stream can
                            // only produce a Size.
                            formatter.Binder = new MinPaperSizeBinder();
                            // Unboxing cast, so the stream's root object must be a Size.
                            SavedMinPaperSize = (Size)formatter.Deserialize(fs);
                        }

                        return null;
                    }
                );
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
        }

        /// <summary>
        /// 最小用紙サイズの型のみ復元を許可するバインダー
        /// </summary>
        private sealed class MinPaperSizeBinder : SerializationBinder
        {
            /// <summary>
            /// Only the type name is compared, and the assembly name is ignored. Every other name
            /// raises SerializationException, which reaches the caller wrapped in IOException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(Size).FullName)
                {
                    return typeof(Size);
                }

                throw new SerializationException(typeName);
            }
        }
    }
}
