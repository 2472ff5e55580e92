/*
 * Holds the CDtPrintInfo print settings (mode, printer, driver name and type) and stores them in a
 * binder at the fixed path "root/BinderEditor/PrintInfo/PrintInfo.info" through a BinaryFormatter
 * temp file. A new binding creates fresh settings with CreatePrintInfo. Load and Complement
 * instead copy the stored file to the temp path and deserialize it. During deserialization a
 * printer that is no longer installed is cleared, and the result is handed to the current editor.
 * The getters and setters dereference m_printInfo, so one of these must have run first. Two
 * private switches convert between the driver-type enum used by CDtDeviceUtility and the one
 * stored in CDtPrintInfo.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.BinderTK;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// 印刷情報ファイル
    /// </summary>
    internal class CDtBinderPrintInfoFile : CDtBinderTargetFile
    {
        /// <summary>
        /// 印刷情報ファイルの名称
        /// </summary>
        private const string PRINT_INFO_FILENAME = "PrintInfo.info";

        /// <summary>
        /// 印刷情報識別子。
        /// 提供先モジュールではこの識別子を使用してBinderから印刷情報ファイルを取得するため、変更は禁止。
        /// </summary>
        // 保存RootListタグ情報
        internal const string PRINT_INFO_IDENTIFIER = "root/BinderEditor/PrintInfo/";

        /// <summary>
        /// 中間モジュールに保存しているパス
        /// </summary>
        private readonly string m_storedPrintInfoPath;


        #region Implement BindeFile

        /// <summary>
        /// 印刷情報
        /// </summary>
        internal CDtPrintInfo PrintInfo
        {
            // Null until CreatePrintInfo, Load or Complement has run.
            get { return m_printInfo; }
        }

        #endregion

        /// <summary>
        /// 印刷情報設定の構造体
        /// </summary>
        private CDtPrintInfo m_printInfo = null;

        /// <summary>
        /// PrintInfo のファイルパス
        /// </summary>
        private string m_printInfoFilePath = string.Empty;

        
        // get用デリゲート（アプリ層（PrintSlipInfoService拡張クラス）から渡される）
        //   メソッドの戻り値：外部デバイスのデバイスモード情報ファイル（”Devmode.dat”）のパス
        //   メソッドの引数　：なし
        internal delegate string GetDevmodeFilePath();

        /// <summary>
        /// May be null. ComplementPrintInfo then has no devmode path and leaves the driver fields
        /// as they are.
        /// </summary>
        private GetDevmodeFilePath m_getDevmodeFilePath = null;


        // get用デリゲート（アプリ層（PrintSlipInfoService拡張クラス）から渡される）
        //   メソッドの戻り値：カレントの（現在の）CDtDocumentStructureEditor
        //   メソッドの引数　：なし
        internal delegate CDtDocumentStructureEditor GetEditor();
        
        /// <summary>
        /// May be null. Deserialization then skips handing the loaded settings to an editor.
        /// </summary>
        private GetEditor m_getEditor = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_getDevmodeFilePath">外部デバイスのデバイスモード情報ファイルのパスのデリゲート</param>
        /// <param name="i_getEditor">カレント（現在の）CDtDocumentStructureEditorのデリゲート</param>
        internal CDtBinderPrintInfoFile(GetDevmodeFilePath i_getDevmodeFilePath, GetEditor i_getEditor)
        {
            // Both delegates are kept until Dispose(true) sets them to null.
            m_getDevmodeFilePath = i_getDevmodeFilePath;
            m_getEditor = i_getEditor;

            // Fixed path built from the public identifier, so it is the same for every instance.
            m_storedPrintInfoPath = PRINT_INFO_IDENTIFIER + PRINT_INFO_FILENAME;
        }

        /// <summary>
        /// テンポラリフォルダ名の作成
        /// </summary>
        /// <param name="i_instanceTemporaryFolder">インスタンステンポラリフォルダ名</param>
        internal override void MakeTemporaryFolderName(string i_instanceTemporaryFolder)
        {
            // Load, Save and Complement all read or write this path, so this must run before them.
            m_printInfoFilePath = Path.Combine(i_instanceTemporaryFolder, PRINT_INFO_FILENAME);
        }

        /// <summary>
        /// テンポラリフォルダ名の破棄
        /// </summary>
        internal override void ClearTemporaryFolderName()
        {
            // File operations fail after this until a folder is set again.
            m_printInfoFilePath = string.Empty;
        }

        /// <summary>
        /// 保存パスとローカルパスの指定でファイルの読み込みを行う
        /// </summary>
        /// <param name="i_binder">Binderモジュール</param>
        /// <param name="i_pdf">所持電子原稿（空なら読み込まない）</param>
        internal override void Load(CDtBinder i_binder, CDtPDFModelAccessor i_pdf)
        {
            // The same disposed check guards every member below except ComplementPrintInfo.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // GetFile fills the temp file that deserializePrintInfo then opens with FileMode.Open,
            // so the order is required.
            i_binder.GetFile(m_storedPrintInfoPath, m_printInfoFilePath);
            // Replaces m_printInfo with the deserialized object.
            deserializePrintInfo();
        }

        /// <summary>
        /// 状態情報を保存する
        /// </summary>
        /// <param name="io_binder">保存対象のBinder</param>
        /// <param name="i_editor">設定内容の再レイアウトを行うエディタ</param>
        /// <param name="i_device">Binderが出力されたデバイス情報</param>
        internal override void Save(CDtBinder io_binder, CDtDocumentStructureEditor i_editor, CDtDevice i_device)
        {
            // Logged and thrown before any file is written.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // Writes m_printInfo to the temp file before setFile copies it into the binder.
            // BinaryFormatter.Serialize rejects a null graph, so CreatePrintInfo or a load must
            // come first.
            serializePrintInfo();
            setFile(io_binder, m_storedPrintInfoPath, m_printInfoFilePath);
        }

        /// <summary>
        /// 作成中のBinderからEditorの状態情報を補完する
        /// </summary>
        /// <param name="i_binder">補完するBinder</param>
        /// <param name="io_editor">補完先のCDtDocumentStructureEditor</param>
        internal override void Complement(CDtBinder i_binder, CDtDocumentStructureEditor io_editor)
        {
            // Same check as Load.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // Does the same work as Load and discards any in-memory changes made since the last
            // load or CreatePrintInfo.
            i_binder.GetFile(m_storedPrintInfoPath, m_printInfoFilePath);
            deserializePrintInfo();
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
            // Only the explicit path clears both delegates and marks the object disposed.
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    m_getDevmodeFilePath = null;
                    m_getEditor = null;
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
            // Logs the base representation with the current print info, which may be null.
            return iW.Common.Library.Log.CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "PrintInfo", m_printInfo);
        }

        /// <summary>
        /// 新規製本した場合に呼び出され、印刷情報を作成
        /// </summary>
        internal void CreatePrintInfo()
        {
            // Even creating settings is refused after disposal.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // ※このメソッドは新規製本しないと呼ばれないため、印刷情報は新規となる。
            m_printInfo = new CDtPrintInfo();
        }

        /// <summary>
        /// 印刷モードの取得
        /// </summary>
        /// <returns>印刷モード</returns>
        internal DtPrintMode GetPrintMode()
        {
            // No null check follows, so calling this before any settings exist throws
            // NullReferenceException.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // Returns the mode from the in-memory object, so changes since the last Save are
            // included.
            return m_printInfo.PrintMode;
        }

        /// <summary>
        /// 印刷モードの設定
        /// </summary>
        /// <param name="i_printMode">印刷モード</param>
        internal void SetPrintMode(DtPrintMode i_printMode)
        {
            // Same precondition as GetPrintMode: m_printInfo must exist.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // Changes only memory. The binder sees it at the next Save.
            m_printInfo.PrintMode = i_printMode;
        }

        /// <summary>
        /// プリンタ名の設定
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        internal void SetPrinterName(string i_printerName)
        {
            // Logged and thrown before any settings change.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // Short-circuit evaluation means SearchInstalledPrinter is never called for a null or
            // empty name.
            if (!string.IsNullOrEmpty(i_printerName) &&         // プリンタ名は指定されているか？
                 CDtDeviceUtility.SearchInstalledPrinter(i_printerName))    // インストールされているプリンタか？
            {
                // All three fields come from the same installed printer, so name, driver type and
                // driver name stay consistent.
                m_printInfo.PrinterName = i_printerName;
                m_printInfo.DriverType = convertToDeviceDriverType(CDtDeviceUtility.GetDriverType(i_printerName));
                m_printInfo.DriverName = CDtDeviceUtility.GetDriverName(i_printerName);
            }
            else
            {
                // Example: a name "P" that is not installed leaves PrinterName "", DriverType
                // NO_TYPE and DriverName "", the same as passing null.
                m_printInfo.PrinterName = string.Empty;
                m_printInfo.DriverType = DtDriverType.NO_TYPE;
                m_printInfo.DriverName = string.Empty;
            }
        }

        /// <summary>
        /// ドライバ名の取得
        /// </summary>
        /// <returns>ドライバ名</returns>
        internal string GetDriverName()
        {
            // Refused after disposal, like the other accessors.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // A null DriverName is returned as an empty string, so callers never receive null.
            string driverName = string.Empty;
            // Reads m_printInfo directly, so it must have been created or loaded.
            if (!string.IsNullOrEmpty(m_printInfo.DriverName))
            {
                driverName = m_printInfo.DriverName;
            }

            return driverName;
        }

        /// <summary>
        /// ドライバタイプの取得
        /// </summary>
        /// <returns>ドライバタイプ</returns>
        internal DtDeviceDriverType GetDriverType()
        {
            // Refused after disposal, like the other accessors.
            if (m_disposed)
            {
                ObjectDisposedException exception = new ObjectDisposedException(GetType().FullName);
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                throw exception;
            }

            // A stored DriverType that the switch does not list comes back as None.
            return convertToDeviceUtilityDriverType(m_printInfo.DriverType);
        }

        /// <summary>
        /// 印刷情報の補完
        /// </summary>
        internal void ComplementPrintInfo()
        {
            // Does nothing when no printer is set, so settings cleared by SetPrinterName or
            // deserialization stay empty.
            if (!string.IsNullOrEmpty(m_printInfo.PrinterName))
            {
                // Stays empty when the delegate is missing, and the condition below then fails.
                string dmfn = string.Empty;
                if (m_getDevmodeFilePath != null)
                {
                    // The returned path is only used if it is non-empty.
                    dmfn = m_getDevmodeFilePath();
                }

                // Driver details are filled only when the name is still missing, a devmode path is
                // known, and CanReadDevMode accepts that file for the printer. An existing
                // DriverName is never overwritten.
                if (string.IsNullOrEmpty(m_printInfo.DriverName) &&
                     !string.IsNullOrEmpty(dmfn) &&
                     CDtDevice.CanReadDevMode(m_printInfo.PrinterName, dmfn))
                {
                    // BinderTK内でデバイスモードはライブラリ側に持つように変更
                    // BinderTKからドライバ名をもらう
                    m_printInfo.DriverName = CDtDeviceUtility.GetDriverName(m_printInfo.PrinterName);
                    // Looked up from the installed printer and converted to the stored enum, as
                    // SetPrinterName does.
                    m_printInfo.DriverType = convertToDeviceDriverType(CDtDeviceUtility.GetDriverType(m_printInfo.PrinterName));
                }
            }
        }

        /// <summary>
        /// 印刷情報を保存する
        /// </summary>
        /// <exception cref="iW.Common.Exception.CIwException">CIwException</exception>
        private void serializePrintInfo()
        {
            // Failures reach the caller as IOException, or as OutOfMemoryException unchanged,
            // after being logged here.
            try
            {
                DoThrowableFileFunction(
                    "印刷情報ファイルの書き込みに失敗しました",
                    () =>
                    {
                        // FileMode.Create truncates any earlier temp file.
                        using (FileStream fs = new FileStream(m_printInfoFilePath, FileMode.Create))
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            // The whole CDtPrintInfo object graph is written.
                            formatter.Serialize(fs, m_printInfo);
                        }

                        // Null signals success to DoThrowableFileFunction.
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
        /// 印刷情報ファイルを解析する
        /// </summary>
        /// <exception cref="iW.Common.Exception.CIwException">CIwException</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private void deserializePrintInfo()
        {
            // Any failure, including a type rejected by PrintInfoBinder or a missing temp file,
            // leaves as a logged IOException.
            try
            {
                DoThrowableFileFunction(
                    "印刷情報ファイルの読み込みに失敗しました",
                    () =>
                    {
                        // The temp file must already hold the copy made by GetFile.
                        using (FileStream fs = new FileStream(m_printInfoFilePath, FileMode.Open))
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            // Every type named in the stream must pass PrintInfoBinder before it
                            // is created.
                            formatter.Binder = new PrintInfoBinder();
                            // The 'as' cast yields null if the root object is not a CDtPrintInfo.
                            m_printInfo = formatter.Deserialize(fs) as CDtPrintInfo;
                            
                            // 存在するプリンタかどうかチェックする
                            ReadOnlyCollection<string> currentPrinters = CDtDeviceUtility.GetInstalledPrinters();
                            // A printer missing from the installed list loses its name and driver
                            // name. DriverType is left as stored.
                            if (!currentPrinters.Contains(m_printInfo.PrinterName))
                            {
                                m_printInfo.PrinterName = string.Empty;
                                m_printInfo.DriverName = string.Empty;
                            }

                            // （外部デバイスのデバイスモード情報ファイルがあれば、CDtPrintInfoオブジェクトの各プロパティの値を
                            //   可能な限り置き換える）。
                            if (m_getEditor != null)
                            {
                                // The editor gets the same object held in m_printInfo, so changes
                                // it makes are visible through PrintInfo.
                                m_getEditor().SetPrintInfo(m_printInfo);
                            }
                        }

                        // Null tells DoThrowableFileFunction the read succeeded.
                        return null;
                    }
                );
            }
            catch (Exception exception)
            {
                // Logs the wrapped exception a second time and rethrows it unchanged.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
        }

        /// <summary>
        /// ドライバタイプの変換：DtDeviceDriverType(CDtDeviceUtility.GetDriverType()の戻り値の型）→DtDriverType（CDtPrintInfoのプロパティDriverTypeの型）
        /// </summary>
        /// <param name="i_driverType">変換元のドライバタイプ値</param>
        /// <returns>変換後のドライバタイプ値</returns>
        private static DtDriverType convertToDeviceDriverType(DtDeviceDriverType i_driverType)
        {
            // Input values not named in the switch keep this default.
            DtDriverType driverType = DtDriverType.NO_TYPE;

            // This switch and convertToDeviceUtilityDriverType must list the same pairs. A value
            // added to only one of them does not survive a round trip and comes back as NO_TYPE or
            // None.
            switch (i_driverType)
            {
                // Each case maps to the member of the same name in the other enum.
                case DtDeviceDriverType.None:
                    driverType = DtDriverType.NO_TYPE;
                    break;
                case DtDeviceDriverType.MAC_OS_X_PDF_PRINTER:
                    driverType = DtDriverType.MAC_OS_X_PDF_PRINTER;
                    break;
                case DtDeviceDriverType.PDFDOC_DRIVER:
                    driverType = DtDriverType.PDFDOC_DRIVER;
                    break;
                case DtDeviceDriverType.IW_DRIVER:
                    driverType = DtDriverType.IW_DRIVER;
                    break;
                case DtDeviceDriverType.LM_DRIVER:
                    driverType = DtDriverType.LM_DRIVER;
                    break;
                case DtDeviceDriverType.OTHER:
                    driverType = DtDriverType.OTHER;
                    break;
            }
            return driverType;
        }

        /// <summary>
        /// ドライバタイプの変換：DtDriverType（CDtPrintInfoのプロパティDriverTypeの型）→DtDeviceDriverType(CDtDeviceUtility.GetDriverType()の戻り値の型）
        /// </summary>
        /// <param name="i_driverType">変換元のドライバタイプ値</param>
        /// <returns>変換後のドライバタイプ値</returns>
        private static DtDeviceDriverType convertToDeviceUtilityDriverType(DtDriverType i_driverType)
        {
            // Values not listed below map to None.
            DtDeviceDriverType driverType = DtDeviceDriverType.None;

            // Mirrors convertToDeviceDriverType case by case.
            switch (i_driverType)
            {
                // NO_TYPE and any unlisted value both give None.
                case DtDriverType.NO_TYPE:
                    driverType = DtDeviceDriverType.None;
                    break;
                case DtDriverType.MAC_OS_X_PDF_PRINTER:
                    driverType = DtDeviceDriverType.MAC_OS_X_PDF_PRINTER;
                    break;
                case DtDriverType.PDFDOC_DRIVER:
                    driverType = DtDeviceDriverType.PDFDOC_DRIVER;
                    break;
                case DtDriverType.IW_DRIVER:
                    driverType = DtDeviceDriverType.IW_DRIVER;
                    break;
                case DtDriverType.LM_DRIVER:
                    driverType = DtDeviceDriverType.LM_DRIVER;
                    break;
                case DtDriverType.OTHER :
                    driverType = DtDeviceDriverType.OTHER;
                    break;
            }

            return driverType;
        }

        /// <summary>
        /// 印刷情報の型とその構成要素の型のみ復元を許可するバインダー
        /// </summary>
        private sealed class PrintInfoBinder : SerializationBinder
        {
            /// <summary>
            /// Receives the names recorded in the stream for every object, array and field type.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false makes GetType return null for an unresolvable name instead of
                // throwing, and the null check turns that into SerializationException.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                // Rejected types stop the whole deserialization, and the caller sees an
                // IOException.
                if (type == null || !isAllowedType(type))
                {
                    throw new SerializationException(typeName);
                }

                return type;
            }

            private static bool isAllowedType(Type i_type)
            {
                // Arrays are judged by their element type, so string[] passes and an array of a
                // rejected type fails.
                if (i_type.IsArray)
                {
                    return isAllowedType(i_type.GetElementType());
                }

                // Only List<T> is unwrapped. Any other generic type, such as Dictionary<string,
                // int>, falls through to the final test and passes only if it lives in
                // CDtPrintInfo's assembly.
                if (i_type.IsGenericType && i_type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    return isAllowedType(i_type.GetGenericArguments()[0]);
                }

                // Accepts types from CDtPrintInfo's own assembly, any enum, primitives, string,
                // decimal and DateTime. Example: List<int> passes through the List rule and then
                // the primitive rule.
                return i_type.Assembly == typeof(CDtPrintInfo).Assembly
                    || i_type.IsEnum
                    || i_type.IsPrimitive
                    || i_type == typeof(string)
                    || i_type == typeof(decimal)
                    || i_type == typeof(DateTime);
            }
        }
    }

}
