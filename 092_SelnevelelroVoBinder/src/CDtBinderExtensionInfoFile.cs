/*
 * Reads and writes the editor's version records inside a binder and checks them against the
 * version this code supports. Paths inside the binder are fixed when the object is built.
 * Temporary file paths only exist after MakeTemporaryFolderName has run, so it has to come before
 * Load or Save. Load restores a CDtExtensionInfo from ExtensionInfo.dat, or rebuilds one from the
 * major number in Version.dat when the binder has no extension-info entry. Save always writes both
 * files. VerifyVersion and VerifySpecialVersion then compare the loaded info with 5.9 and throw
 * lower- or upper-version exceptions, and every read passes through ExtensionInfoBinder.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.BinderTK;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// BinderEditorツールの拡張情報ファイルクラス
    /// バージョン情報が記載されているファイル
    /// </summary>
    internal class CDtBinderExtensionInfoFile : CDtBinderTargetFile
    {
        /// BinderEditorツールの最新バージョン（推奨）
        //  = 最新版(5.9)
        private const uint LATEST_VERSION = 5u;         // メジャーバージョン
        /// <summary>
        /// Together with LATEST_VERSION this forms 5.9. Save stamps this pair into every extension
        /// info it writes, and VerifyVersion accepts only an exact 5.9 without throwing.
        /// </summary>
        private const uint LATEST_MINOR_VERSION = 9u;   // マイナーバージョン

        /// BinderEditorツールの最古バージョン（互換性の可否判定に用いるバージョン）
        //  = DTM対応版(5.0)
        private const uint COMPATIBLE_VERSION = 5u;         // メジャーバージョン
        /// <summary>
        /// This pair is only written into the saved extension info as its compatible version. None
        /// of the checks in this class read it back.
        /// </summary>
        private const uint COMPATIBLE_MINOR_VERSION = 0u;   // マイナーバージョン

        /// <summary>バージョンファイル名</summary>
        private const string VERSION_FILENAME = "Version.dat";

        /// <summary>拡張情報ファイル名</summary>
        private const string EXTENSIONINFO_FILENAME = "ExtensionInfo.dat";

        /// <summary>Binder内の格納先識別子</summary>
        private const string BINDERROOT_IDENTIFIER = "root/BinderEditor/";

        /// <summary>
        /// 保存されているバージョンファイル一時ファイル名
        /// </summary>
        private readonly string m_storedVersionPath;

        /// <summary>
        /// 保存されている拡張情報ファイル一時ファイル名
        /// </summary>
        private readonly string m_storedExtensionInfoPath;

        /// <summary>
        /// Binderに保存されているバージョン番号
        /// </summary>
        private uint m_savedVersion = 0u;

        /// <summary>
        /// Binderに保存されている拡張情報
        /// </summary>
        private CDtExtensionInfo m_savedExtensionInfo = null;

        /// <summary>バージョンファイルパス</summary>
        private string m_versionFilePath = string.Empty;

        /// <summary>拡張情報ファイルパス</summary>
        private string m_extensionInfoFilePath = string.Empty;

        /// <summary>
        /// Binderから読み込んだ拡張情報
        /// </summary>
        internal CDtExtensionInfo SavedExtensionInfo
        { get { return m_savedExtensionInfo; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtBinderExtensionInfoFile()
        {
            //Binder内パスを指定
            // BinderEditorツールとEDOCの標準情報を識別するため[root/Thumbnail/]はあえて変えています
            m_storedVersionPath = BINDERROOT_IDENTIFIER + VERSION_FILENAME;
            // These are entry names inside the binder, for example
            // "root/BinderEditor/Version.dat". They differ from the temporary file paths, which
            // reuse only the bare file names.
            m_storedExtensionInfoPath = BINDERROOT_IDENTIFIER + EXTENSIONINFO_FILENAME;
        }

        /// <summary>
        /// Both temporary files go in the same instance folder and keep the binder entry names, for
        /// example "&lt;folder&gt;/Version.dat". Load and Save use these paths, so this must run
        /// first; an empty path is rejected by FileStream.
        /// </summary>
        [ExcludeFromCodeCoverage]
        internal override void MakeTemporaryFolderName(string i_instanceTemporaryFolder)
        {
            // バージョンファイルパスを作成
            m_versionFilePath = Path.Combine(
                i_instanceTemporaryFolder, VERSION_FILENAME);

            // 拡張情報ファイルパスを作成
            m_extensionInfoFilePath = Path.Combine(
                i_instanceTemporaryFolder, EXTENSIONINFO_FILENAME);
        }

        [ExcludeFromCodeCoverage]
        internal override void ClearTemporaryFolderName()
        {
            // After clearing, MakeTemporaryFolderName has to run again before any later Load or
            // Save can open the files.
            m_versionFilePath = string.Empty;
            m_extensionInfoFilePath = string.Empty;
        }

        /// <summary>
        /// Binderから情報を取得し、保持して返す
        /// </summary>
        /// <param name="i_binder">Binderオブジェクト</param>
        /// <param name="i_pdf">Pdfファイルアクセサ</param>
        [ExcludeFromCodeCoverage]
        internal override void Load(CDtBinder i_binder, CDtPDFModelAccessor i_pdf)
        {
            // オブジェクトが破棄されていないか確認
            if (this.m_disposed)
            {
                // The disposed check comes before any binder access, and the exception is logged
                // before it is thrown. Past this guard, Load prefers ExtensionInfo.dat. Only when
                // GetStoredFileInfo reports no such entry does it read Version.dat and build the
                // info from the major number alone, so the minor number then comes from the
                // CDtExtensionInfo(uint) constructor.
                var ex = new ObjectDisposedException(this.GetType().FullName);
                //	<ERROR_LOG_001/>
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
                throw ex;
            }

            // 拡張情報ファイルが保存されていれば、読み込まれます
            if (i_binder.GetStoredFileInfo(m_storedExtensionInfoPath) != null)
            {
                // 拡張情報を取得
                i_binder.GetFile(m_storedExtensionInfoPath, m_extensionInfoFilePath);

                // デシリアライズ
                deserializeExtensionInfo();
            }
            else
            {
                // バージョンファイルを取得
                i_binder.GetFile(m_storedVersionPath, m_versionFilePath);

                // デシリアライズ
                deserializeVersion();

                //拡張情報ファイルがない場合はバージョン情報から作成する
                ////拡張情報ファイルが存在しないのでメジャーバージョンは読み込む
                m_savedExtensionInfo = new CDtExtensionInfo(m_savedVersion);
            }
        }

        /// <summary>
        /// Binderに情報を保存する
        /// </summary>
        /// <param name="io_binder">Binderオブジェクト</param>
        /// <param name="i_editor">DocumentStructureEditorオブジェクト</param>
        /// <param name="i_device">Deviceオブジェクト</param>
        internal override void Save(CDtBinder io_binder, CDtDocumentStructureEditor i_editor, CDtDevice i_device)
        {
            /*---修正 Ver5.0対応:ここから-----*/
            //Note:原本は対象外、DTM対応で再利用するため実装しました
            // オブジェクトが破棄されていないか確認
            if (this.m_disposed)
            {
                // Save uses the same guard. After it, each file is first serialized to its
                // temporary path and then handed to setFile. The temporary file must exist before
                // it is registered, and the version file always goes before the extension info.
                var ex = new ObjectDisposedException(this.GetType().FullName);
                //	<ERROR_LOG_001/>
                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ex.Message, ex.InnerException);
                throw ex;
            }
            /*---修正 Ver5.0対応:ここまで-----*/

            //--- 書き込み処理は直列実行 ---
            // バージョンファイル作成
            serializeVersion();

            // バージョンファイル登録
            setFile(io_binder, m_storedVersionPath, m_versionFilePath);

            //--- ここから本流 ---
            // 拡張情報ファイルの作成
            serializeExtensionInfo();

            // 拡張情報ファイルの登録
            setFile(io_binder, m_storedExtensionInfoPath, m_extensionInfoFilePath);
        }

        /// <summary>
        /// Binder の不整合があれば補正を行う
        /// </summary>
        /// <param name="i_binder">Binderオブジェクト</param>
        /// <param name="io_editor">DocumentStructureEditorオブジェクト</param>
        internal override void Complement(CDtBinder i_binder, CDtDocumentStructureEditor io_editor)
        {
            // 補正する内容はありません
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        internal override void Close()
        {
            // 閉じる内容はありません
        }

        /// <summary>
        /// オブジェクト内部情報を文字列化する
        /// </summary>
        /// <returns>文字列化したオブジェクト内部情報</returns>
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            // m_savedExtensionInfo is still null until Load or Save has set it, so the formatter
            // may receive null here.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                                                "Base", base.ToString(),
                                                "SavedExtensionInfo", m_savedExtensionInfo);
        }

        /// <summary>
        /// アンマネージリソースおよびマネージリソースを解放する。
        /// </summary>
        /// <param name="i_disposing">マネージリソースを解放するかどうか</param>
        [ExcludeFromCodeCoverage]
        internal override void Dispose(bool i_disposing)
        {
            // 解放済み状態にセット
            this.m_disposed = true;
        }

        /// <summary>
        /// 編集ツールがコンバートできるBinder編集かどうか判定する
        /// </summary>
        internal bool IsCompatibleVersion()
        {
            //最新バージョンを基準に判定する
            return this.m_savedExtensionInfo.IsCompatibleVersion(LATEST_VERSION, LATEST_MINOR_VERSION);
        }

        /// <summary>
        /// 現在のバージョンを下回っていることを明示的に示す例外を作成する
        /// </summary>
        ////<param name="i_exceptionSource">本クラスで例外を出した要因</param>
        ////<returns>特有の処理を含めて作成したCDtLowerVersionExceptionオブジェクト</returns>
        internal CDtLowerVersionException CreateLowerVersionException(DtVersionExceptionSource i_exceptionSource)
        {
            // IsComplement comes from IsCompatibleVersion, which dereferences
            // m_savedExtensionInfo. Load, Save or VerifySpecialVersion must therefore have set it
            // first, or this throws NullReferenceException.
            var ex = new CDtLowerVersionException();

            // バージョン互換性情報を作成
            ex.IsComplement = this.IsCompatibleVersion();

            // 例外要素を含める
            ex.ExceptionSource |= i_exceptionSource;

            // The source flag is OR-ed in, so any flags the new exception already holds are kept.
            return ex;
        }

        /// <summary>
        /// 現在のバージョンを上回っていることを明示的に示す例外を作成する
        /// </summary>
        ////<param name="i_exceptionSource">本クラスで例外を出した要因</param>
        ////<returns>特有の処理を含めて作成したCDtUpperVersionExceptionオブジェクト</returns>
        internal CDtUpperVersionException CreateUpperVersionException(DtVersionExceptionSource i_exceptionSource)
        {
            // This mirrors CreateLowerVersionException, including the dependence on
            // m_savedExtensionInfo being set.
            var ex = new CDtUpperVersionException();

            // バージョン互換性情報を作成
            ex.IsComplement = this.IsCompatibleVersion();

            // 例外要素を含める
            ex.ExceptionSource |= i_exceptionSource;

            return ex;
        }

        /// <summary>
        /// Binderエディタのバージョンを確認し、現時点で必要な情報が揃っているか確認する
        /// </summary>
        /// Binderエディタのバージョンが高いまたは、情報が不足している場合は例外をスローする
        //  <param name="io_lowerException">編集ツールのバージョン低さを表す例外優先でnullであれば作成するオブジェクト</param>
        //  <param name="io_upperException">編集ツールのバージョン高さを表す例外優先でnullであれば作成するオブジェクト</param>
        internal void VerifyVersion(CDtLowerVersionException io_lowerException, CDtUpperVersionException io_upperException)
        {
            //インスタンスのメジャーバージョンがツールのバージョンよりも大きければ上位バージョンのBinderであると判定
            // EDOC-8447 判定順序を修正
            // アッパーチェック
            if (this.m_savedExtensionInfo.MajorVersion > LATEST_VERSION ||
                (this.m_savedExtensionInfo.MajorVersion == LATEST_VERSION && this.m_savedExtensionInfo.MinorVersion > LATEST_MINOR_VERSION))
            {
                // A caller-supplied exception is reused so that flags from several files gather in
                // one exception. Because the parameter is passed by value, a newly created
                // exception reaches the caller only through the throw.
                if (io_upperException == null)
                {
                    // The upper check runs first, so a binder at 6.0 throws here and never reaches
                    // the lower check. For saved 5.10 the majors match and minor 10 > 9, which
                    // also lands here.
                    io_upperException = this.CreateUpperVersionException(DtVersionExceptionSource.Binder);
                }
                else
                {
                    //Note:例外要素が指定されていたら追加しておく
                    io_upperException.ExceptionSource |= DtVersionExceptionSource.Binder;
                }

                // Throwing ends the verification, so at most one of the two exceptions is ever
                // raised per call.
                throw io_upperException;
            }

            // ロアチェック
            if (this.m_savedExtensionInfo.MajorVersion < LATEST_VERSION ||
                (this.m_savedExtensionInfo.MajorVersion == LATEST_VERSION && this.m_savedExtensionInfo.MinorVersion < LATEST_MINOR_VERSION))
            {
                // For saved 4.9, major 4 < 5 gives a lower exception. For 5.3, the majors match
                // and 3 < 9. Only 5.9 passes both checks without throwing.
                if (io_lowerException == null)
                {
                    io_lowerException = this.CreateLowerVersionException(DtVersionExceptionSource.Binder);
                }
                else
                {
                    //Note:例外要素が指定されていたら追加しておく
                    io_lowerException.ExceptionSource |= DtVersionExceptionSource.Binder;
                }

                throw io_lowerException;
            }
        }

        /// <summary>
        /// If the editor has no print settings of the V5.1-and-later form (null or empty), the
        /// saved info is rebuilt from the major number alone before the lower exception is created.
        /// IsComplement is therefore computed from the rebuilt info, not the loaded one, and this
        /// order matters.
        /// </summary>
        internal void VerifySpecialVersion(CDtDocumentStructureEditor i_editor)
        {
            if (string.IsNullOrEmpty(i_editor.GetDocumentPrintSettingsV5_1Later()))
            {
                // もしここでの例外遷移の場合はVerifyのLowerExceptionからきていることを補足する
                m_savedExtensionInfo = new CDtExtensionInfo(m_savedExtensionInfo.MajorVersion);

                // ダウンバージョン例外
                throw this.CreateLowerVersionException(DtVersionExceptionSource.Binder);
            }
        }

        /// <summary>
        /// バージョンファイルをシリアライズする
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void serializeVersion()
        {
            // Any exception escaping DoThrowableFileFunction is logged and rethrown with throw;,
            // which keeps its original stack trace.
            try
            {
                DoThrowableFileFunction(
                    "バージョンファイルの書き込みに失敗しました",
                    () =>
                    {
                        // FileMode.Create truncates an existing file. The value written is
                        // LATEST_VERSION (5) as a boxed uint, not m_savedVersion, so reading this
                        // file back always yields the major number only.
                        using (FileStream fileStream = new FileStream(m_versionFilePath, FileMode.Create))
                        {
                            //シリアライズするためのフォーマッタを作成
                            var format = new BinaryFormatter();

                            //Binderに格納されているバージョン情報を出力するため、バージョン情報をセットする
                            format.Serialize(fileStream, LATEST_VERSION);
                        }

                        //これで終わり
                        return null;
                    });
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // The rethrow means Save stops before serializeExtensionInfo when the version file
                // cannot be written.
                throw;
            }
        }

        /// <summary>
        /// Binderから受け取ったバージョンファイルをデシリアライズする
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void deserializeVersion()
        {
            try
            {
                DoThrowableFileFunction(
                    "バージョンファイルの読み込みに失敗しました",
                    () =>
                    {
                        using (FileStream fileStream = new FileStream(m_versionFilePath, FileMode.Open))
                        {
                            //デシリアライズするためのフォーマッタを作成
                            BinaryFormatter format = new BinaryFormatter();
                            // Every type named in the stream must pass ExtensionInfoBinder, so
                            // only uint or CDtExtensionInfo can be materialized.
                            format.Binder = new ExtensionInfoBinder();

                            // The unboxing cast throws InvalidCastException if the file holds a
                            // CDtExtensionInfo instead of a uint. The catch below logs it and
                            // rethrows it to Load.
                            m_savedVersion = (uint)format.Deserialize(fileStream);
                        }

                        //これで終わり
                        return null;
                    });
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // A failure here propagates out of Load, and m_savedExtensionInfo keeps whatever
                // value it had before.
                throw;
            }
        }

        /// <summary>
        /// 拡張情報ファイルをシリアライズする
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void serializeExtensionInfo()
        {
            try
            {
                DoThrowableFileFunction(
                    "拡張情報の書き込みに失敗しました",
                    () =>
                    {
                        // The info is null when Save runs before any Load. It is also null when
                        // Load read a uint from ExtensionInfo.dat, because the as cast then gives
                        // null.
                        if (m_savedExtensionInfo == null)
                        {
                            // エディタを作成して初めて保存する場合などはnullが入ってくるので
                            // エディタで作成したインスタンスをそのまま登録するようにする
                            m_savedExtensionInfo = new CDtExtensionInfo();
                        }

                        // The four fields are overwritten whatever was loaded. A binder loaded at
                        // 5.3 is written back as 5.9 with compatibility 5.0, and the in-memory
                        // info changes with it, so later checks on this instance see 5.9.
                        m_savedExtensionInfo.MajorVersion = LATEST_VERSION;
                        m_savedExtensionInfo.MinorVersion = LATEST_MINOR_VERSION;
                        m_savedExtensionInfo.CompatibleMajorVersion = COMPATIBLE_VERSION;
                        m_savedExtensionInfo.CompatibleMinorVersion = COMPATIBLE_MINOR_VERSION;

                        // Serialization happens only after stamping, so the file always carries
                        // the current version pair.
                        using (FileStream fileStream = new FileStream(m_extensionInfoFilePath, FileMode.Create))
                        {
                            //シリアライズするためのフォーマッタを作成
                            var format = new BinaryFormatter();

                            //Binderに格納されているバージョン情報を出力するため、バージョン情報をセットする
                            format.Serialize(fileStream, m_savedExtensionInfo);
                        }

                        //これで終わり
                        return null;
                    });
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // Rethrowing leaves Version.dat already registered in the binder while the
                // extension info entry is not.
                throw;
            }
        }

        /// <summary>
        /// Binderから受け取った拡張情報ファイルをデシリアライズする
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void deserializeExtensionInfo()
        {
            try
            {
                DoThrowableFileFunction(
                    "拡張情報の読み込みに失敗しました",
                    () =>
                    {
                        // FileMode.Open throws FileNotFoundException if GetFile did not produce
                        // the temporary file. That exception reaches the catch below.
                        using (FileStream fileStream = new FileStream(m_extensionInfoFilePath, FileMode.Open))
                        {
                            //デシリアライズするためのフォーマッタを作成
                            var format = new BinaryFormatter();
                            // The same type restriction as the version read applies. An allowed
                            // but different type (uint) leaves m_savedExtensionInfo null through
                            // the as cast, not an exception.
                            format.Binder = new ExtensionInfoBinder();

                            //新規 -> nullが返ってくる 保存済 -> 型変換OK 意図しないファイル -> 型変換エラー
                            m_savedExtensionInfo = format.Deserialize(fileStream) as CDtExtensionInfo;
                        }

                        //これで終わり
                        return null;
                    });
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // A rethrow here aborts Load before any fallback to the version file is tried.
                throw;
            }
        }

        /// <summary>
        /// デシリアライズ可能な型を限定するバインダ
        /// </summary>
        private sealed class ExtensionInfoBinder : SerializationBinder
        {
            /// <summary>
            /// The formatter calls this for every type the stream names. Only the full type name is
            /// compared; assemblyName is ignored, so the same type name from any assembly binds.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The version file holds a boxed uint, and CDtExtensionInfo has only uint fields,
                // so these two are all the files need. Only the type name is compared, as in
                // CDtBinderMinPaperSizeFile.
                if (typeName == typeof(uint).FullName)
                {
                    return typeof(uint);
                }
                if (typeName == typeof(CDtExtensionInfo).FullName)
                {
                    return typeof(CDtExtensionInfo);
                }
                // Any other type name stops deserialization with SerializationException. That
                // exception reaches the catch in the calling method, which logs and rethrows it.
                throw new SerializationException("許可されていない型です: " + typeName);
            }
        }
    }
}
