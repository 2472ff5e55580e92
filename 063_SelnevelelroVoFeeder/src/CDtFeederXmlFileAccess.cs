/*
 * Wraps XML loading and saving for the Feeder with logging and two ways of reporting errors.
 * SaveXmlFile, LoadXmlFile and LoadXmlFileWithoutMessageShowing catch a fixed list of I/O, XML,
 * security and argument exceptions. They log the file name and the exception, then return true for
 * failure and false for success. SaveXmlFileWithException logs the same list and rethrows.
 * Exception types outside the list propagate in every case. All instance methods delegate to the
 * static SaveXmlDocument and Load wrappers, which pass the work on to CDtXmlFileAccess and
 * CIwFile.
 */
using System;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Data;
using System.IO;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Feederコンポーネントで使用するXMLファイルへアクセスするクラスです。
    /// </summary>
    public class CDtFeederXmlFileAccess
    {
        /// <summary>
        /// ログフォーマット
        /// </summary>
        private readonly string m_logWriteXmlNameFormat = "XmlName={0}";

        /// <summary>
        /// XMLファイルアクセスクラスの引数無しコンストラクタ
        /// </summary>
        public CDtFeederXmlFileAccess()
        { }

        #region 内部処理

        /// <summary>
        /// i_saveDocumentをi_xmlFileNameの場所に保存する
        /// </summary>
        /// <param name="i_saveDocument">保存したいXmlDocument</param>
        /// <param name="i_xmlFileName">XmlFileName</param>
        /// <returns>呼び出した側で呼びだし失敗などの処理を書く時に利用</returns>
        public bool SaveXmlFile(IXPathNavigable i_saveDocument, string i_xmlFileName)
        {
            // failed starts false so that the normal path reports success. Every catch sets it
            // true, so a true result means the save failed.
            bool failed = false;
            // Path.GetFileName drops the directory part, so a full path ending in FeederWindow.xml
            // is logged as just FeederWindow.xml. This line runs before the try, so anything it
            // throws bypasses the catches and the end log.
            string tmpXmlFileName = System.IO.Path.GetFileName(i_xmlFileName);

            // The start log sits inside the try so that the finally block writes the matching end
            // log on every exit, including the caught failures.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), m_logWriteXmlNameFormat, tmpXmlFileName);
                // Goes through the two-argument SaveXmlDocument, which always passes true for the
                // replace flag.
                SaveXmlDocument(i_saveDocument, i_xmlFileName);
                // Reached only when the save finished without throwing, so failed is still false
                // here.
                return (failed);
            }
            catch (InvalidOperationException e)
            {
                // Every catch below does the same three things: it marks failure, logs an
                // XmlWriteNG comment with 15u as the first argument and the file name, and logs
                // the exception itself.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (DirectoryNotFoundException e)
            {
                // DirectoryNotFoundException, FileNotFoundException and PathTooLongException
                // derive from IOException, so they must stay above the IOException clause. C#
                // rejects a catch for a derived type placed after its base.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (FileNotFoundException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (PathTooLongException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (IOException e)
            {
                // Because its derived types are listed earlier, this clause catches only the
                // remaining IOException cases.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (NotSupportedException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (System.Security.SecurityException e)
            {
                // Security and access failures return true just like a missing folder, so the bool
                // result does not tell the caller which kind of failure occurred.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (UnauthorizedAccessException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (XmlException e)
            {
                // XmlException shares no base with the I/O or argument exceptions here, so its
                // place in the list does not change which clause runs.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (ArgumentNullException e)
            {
                // ArgumentNullException derives from ArgumentException, so it must stay above the
                // ArgumentException clause that follows.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (ArgumentException e)
            {
                // This is the last catch. Types outside the list, such as NullReferenceException,
                // leave the method uncaught after the finally block logs the end.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), m_logWriteXmlNameFormat, tmpXmlFileName);
            }
        }


        /// <summary>
        /// XMLファイルの保存処理
        /// </summary>
        /// <param name="i_saveDocument">保存するDocument</param>
        /// <param name="i_xmlFileName">保存先のファイル名</param>
        public void SaveXmlFileWithException(IXPathNavigable i_saveDocument, string i_xmlFileName)
        {
            // Same file-name trimming as SaveXmlFile. The value is used only in log lines.
            string tmpXmlFileName = System.IO.Path.GetFileName(i_xmlFileName);

            // Follows SaveXmlFile step by step, except that each catch rethrows instead of
            // returning a flag. Callers must therefore handle the exceptions themselves.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), m_logWriteXmlNameFormat, tmpXmlFileName);
                SaveXmlDocument(i_saveDocument, i_xmlFileName);
                // There is no return value: success is the absence of an exception.
                return;
            }
            catch (InvalidOperationException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                // throw; without an operand keeps the original stack trace. The finally block
                // still writes the end log before the exception leaves.
                throw;
            }
            catch (DirectoryNotFoundException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (FileNotFoundException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (PathTooLongException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (IOException e)
            {
                // As in SaveXmlFile, this IOException clause comes after its derived types. Every
                // branch writes the same comment line, so only the LogErrorException entry shows
                // the actual type.
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (NotSupportedException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (System.Security.SecurityException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (XmlException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (ArgumentNullException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogComment(15u, "XmlWriteNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                // Types outside this list also propagate, but without the XmlWriteNG comment line.
                throw;
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), m_logWriteXmlNameFormat, tmpXmlFileName);
            }
        }

        /// <summary>
        /// XMLドキュメントを読み込み
        /// </summary>
        /// <param name="i_loadDocument">読み込むXMLDocument(i_loadDocumentがnullの時は初期化されたXmlDocumentを渡す)</param>
        /// <param name="i_xmlFileName">読み込むファイル名</param>
        /// <param name="i_makeBackUpFile">BackUpファイルの作成のon/off</param>
        /// <returns>読み込みに失敗した場合はtrue</returns>
        public bool LoadXmlFile(ref XmlDocument i_loadDocument, string i_xmlFileName, bool i_makeBackUpFile)
        {
            // Same convention as the save methods: true means the read failed.
            bool failed = false;
            string tmpXmlFileName = System.IO.Path.GetFileName(i_xmlFileName);

            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), m_logWriteXmlNameFormat, tmpXmlFileName);

                // i_loadDocument is passed by ref, so the value assigned here, and anything Load
                // assigns later, replaces the caller's variable.
                if (i_loadDocument == null)
                {
                    // If ValidateArgument throws one of the listed exception types, the catches
                    // below turn it into a true result.
                    i_loadDocument = CDtBrowserUtility.ValidateArgument<XmlDocument>(i_loadDocument, "i_loadDocument");
                }

                // i_makeBackUpFile picks the route inside Load. True goes to the two-argument
                // Load, and false goes to CIwFile.Load with false as its third argument.
                Load(ref i_loadDocument, i_xmlFileName, i_makeBackUpFile);

                // failed is still false here, so a successful read returns false.
                return (failed);
            }
            catch (InvalidOperationException e)
            {
                // The read catches log XmlReadNG rather than XmlWriteNG, which is how read
                // failures and write failures differ in the log.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (DirectoryNotFoundException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (FileNotFoundException e)
            {
                // Along with the other IOException-derived clauses, this one is listed ahead of
                // IOException. A missing file therefore returns true here rather than reaching the
                // broader clause.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (PathTooLongException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (IOException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (NotSupportedException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (System.Security.SecurityException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (UnauthorizedAccessException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (XmlException e)
            {
                // An XmlException returns true just like the file-system failures, so the bool
                // alone does not show whether the file was missing or its content could not be
                // read.
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (ArgumentNullException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (ArgumentException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                // Types outside the list reach the caller after the finally block writes the end
                // log.
                return (failed);
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), m_logWriteXmlNameFormat, tmpXmlFileName);
            }
        }

        /// <summary>
        /// XMLドキュメントを読み込み(メッセージ表示をしない)
        /// </summary>
        /// <param name="i_loadDocument">読み込むXMLDocument(i_loadDocumentがnullの時は初期化されたXmlDocumentを渡す)</param>
        /// <param name="i_xmlFileName">読み込むファイル名</param>
        /// <param name="i_makeBackUpFile">BackUpファイルの作成のon/off</param>
        /// <returns>読み込みに失敗した場合はtrue</returns>
        public bool LoadXmlFileWithoutMessageShowing(ref XmlDocument i_loadDocument, string i_xmlFileName, bool i_makeBackUpFile)
        {
            // The body matches LoadXmlFile step for step: the same null handling, the same Load
            // call, the same catch list and the same return convention. Neither method displays a
            // message.
            bool failed = false;
            string tmpXmlFileName = System.IO.Path.GetFileName(i_xmlFileName);

            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), m_logWriteXmlNameFormat, tmpXmlFileName);

                // As in LoadXmlFile, the value assigned to the ref parameter reaches the caller's
                // variable.
                if (i_loadDocument == null)
                {
                    i_loadDocument = CDtBrowserUtility.ValidateArgument<XmlDocument>(i_loadDocument, "i_loadDocument");
                }

                // Takes the same backup or no-backup route through Load as LoadXmlFile does.
                Load(ref i_loadDocument, i_xmlFileName, i_makeBackUpFile);

                return (failed);
            }
            catch (InvalidOperationException e)
            {
                failed = true;
                // Logs XmlReadNG with the same arguments as LoadXmlFile, so the log does not show
                // which of the two load methods failed.
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (DirectoryNotFoundException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (FileNotFoundException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (PathTooLongException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (IOException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (NotSupportedException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (System.Security.SecurityException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (UnauthorizedAccessException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (XmlException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (ArgumentNullException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                return (failed);
            }
            catch (ArgumentException e)
            {
                failed = true;
                CDtDefines.Logger.LogComment(15u, "XmlReadNG:{0}",
                                       tmpXmlFileName);
                CDtDefines.Logger.LogErrorException(e);
                // This is the last catch. Unlisted exceptions propagate after the end log.
                return (failed);
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), m_logWriteXmlNameFormat, tmpXmlFileName);
            }
        }

        /// <summary>
        /// Browser.Commonのプブリックメソッドを使った用にできるようにラッパーメソッドを設定
        /// </summary>
        /// <param name="i_saveDocument">保存したいXmlDocument</param>
        /// <param name="i_xmlFilePath">保存する場所</param>
        /// <param name="isFileReplaceApiExecutable">上書き保存処理を実行するかどうかを決める値</param>
        public static void SaveXmlDocument(IXPathNavigable i_saveDocument, string i_xmlFilePath, bool isFileReplaceApiExecutable)
        {
            // The flag is passed unchanged; CDtXmlFileAccess decides what it controls.
            CDtXmlFileAccess.SaveXmlDocument(i_saveDocument, i_xmlFilePath, isFileReplaceApiExecutable);
        }

        /// <summary>
        /// XMLドキュメントを上書き保存する
        /// </summary>
        /// <param name="i_saveDocument">保存したいXmlDocument</param>
        /// <param name="i_xmlFilePath">保存する場所</param>
        public static void SaveXmlDocument(IXPathNavigable i_saveDocument, string i_xmlFilePath)
        {
            // Both SaveXmlFile and SaveXmlFileWithException come through here, so every instance
            // save passes true for the replace flag.
            SaveXmlDocument(i_saveDocument, i_xmlFilePath, true);
        }

        // ↓↓↓CDtBrowserUtilityの代替である CIwFileのプブリックメソッドを使った用にできるようにラッパーメソッドを設定↓↓↓
        /// <summary>
        /// ファイルを読み込む。
        /// </summary>
        /// <param name="i_xmlDocument">読み込むXMLDocument(i_loadDocumentがnullの時は初期化されたXmlDocumentを渡す)</param>
        /// <param name="i_destinationFilePath">読み込む場所</param>
        /// <param name="i_backup">BackUpファイルの作成のon/off</param>
        public static void Load(ref XmlDocument i_xmlDocument, string i_destinationFilePath, bool i_backup)
        {
            // With backup on, the call goes to the two-argument Load below, which calls
            // CIwFile.Load without a third argument. With backup off, CIwFile.Load receives false
            // explicitly.
            if (i_backup)
            {
                CDtFeederXmlFileAccess.Load(ref i_xmlDocument, i_destinationFilePath);
            }
            else
            {
                CIwFile.Load(ref i_xmlDocument, i_destinationFilePath, false);
            }
            return;
        }

        /// <summary>
        /// ファイルを読み込む。
        /// </summary>
        /// <param name="i_xmlDocument">読み込むXMLDocument(i_loadDocumentがnullの時は初期化されたXmlDocumentを渡す)</param>
        /// <param name="i_destinationFilePath">読み込む場所</param>
        public static void Load(ref XmlDocument i_xmlDocument, string i_destinationFilePath)
        {
            // Passing by ref lets CIwFile.Load replace the caller's document object.
            CIwFile.Load(ref i_xmlDocument, i_destinationFilePath);
            return;
        }

        /// <summary>
        /// XMLファイルを書き込む
        /// </summary>
        /// <param name="i_sourceXmlDocument">保存したいXmlDocument</param>
        /// <param name="i_destinationFilePath">保存する場所</param>
        public static void Save(XmlDocument i_sourceXmlDocument, string i_destinationFilePath)
        {
            // Unlike SaveXmlDocument, this goes to CIwFile.Save rather than CDtXmlFileAccess and
            // takes a concrete XmlDocument. The instance save methods above do not use it.
            CIwFile.Save(i_sourceXmlDocument, i_destinationFilePath);
            return;
        }
        #endregion 内部処理
    }
}
