/*
 * Writes and reads .iwl shortcut files: text files whose fields are joined by a line feed. The
 * fields are a fixed header, the target address, the file flag, the extension field and the root
 * node, followed by two empty lines. CreateShortcutFile writes such a file into a Shortcut folder
 * under the temporary path and records where it went. WriteLocalShortcutFile writes the same text
 * into a caller's stream. ReadLocalShortcutFile reads a file back and turns its fields into an
 * address list. Content checks live in isShortcutFileContent, which both IsShortcutFile and the
 * reader share. Handled I/O failures are logged and reported with message boxes on the owner
 * window instead of being thrown, while the static writer cleans up and rethrows.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnevel.elroVo.Browser.Common;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;
using System.Text;
using System.Windows.Threading;
using System.Windows;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ショートカットファイルの読み込みを行うクラスです。
    /// </summary>
    public sealed class CDtShortcutReadWrite
    {
        #region フィールド

        /// <summary>
        /// Supplies the owner window for every message box and the dispatcher that showMessageBox
        /// compares against.
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;

        #endregion

        #region
        /// <summary>
        /// ショートカットヘッダー文字列です。
        /// </summary>
        public const string SHORTCUT_HEADER = "iW Desktop Shortcut File";

        /// <summary>
        /// ショートカットの改行文字です
        /// </summary>
        public const string SHORTCUT_SEPARATOR = "\n";

        /// <summary>
        /// シュートカットデータのフォルダ判別文字列です。
        /// </summary>
        public const string SHORTCUT_FOLDER_DISTINCT = "isFolder:folder";

        /// <summary>
        /// 起動時コマンドのスイッチです。
        /// </summary>
        public const string SWITCH_COMMAND_STARTUP = "/s";
        
        /// <summary>
        /// テンポラリフォルダ名です。
        /// </summary>
        public const string SHORTCUT_TEMPFOLDER = "Shortcut";
        #endregion // Constants

        /// <summary>
        /// CDtShortcutReadWrite のインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        public CDtShortcutReadWrite(CDtLogicViewModel i_logicViewModel)
        {
            m_logicViewModel = i_logicViewModel;
        }
        /// <summary>
        /// 一時ショートカットファイルのパスを取得、設定を行います。
        /// </summary>
        public string TempShortcutFullPath { get; set; }

        /// <summary>
        /// IWCのファイルパスに対する処理かどうかを取得、設定します。
        /// </summary>
        public bool IsOperationByIwcFilePath { get; set; }
        /// <summary>
        /// ローカルにあるショートカットファイルを読み込みパスを取得します。
        /// </summary>
        /// <param name="i_path">読み込むショートカットファイルのフルパス</param>
        /// <returns>読み込んだショートカットパス</returns>
        public IList<string> ReadLocalShortcutFile(string i_path)
        {
            // A failed read yields null here, and getAddressUrl then returns null as well.
            string content = doReadLocalShortcutFileContent(i_path);

            return getAddressUrl(content);
        }

        /// <summary>
        /// ローカルファイルのショートカットファイルを作成します。
        /// </summary>
        /// <param name="i_path">作成するショートカットファイルのアドレス</param>
        /// <param name="i_fileName">作成するショートカットファイルにつける名前</param>
        /// <param name="i_rootNode">ルートノードの文字列</param>
        /// <param name="i_isFile">ファイルかどうか(ファイルだとtrue:フォルダの場合はfalse)</param>
        /// <param name="i_extension">拡張子</param>
        public void CreateShortcutFile(
            string i_rootNode,
            string i_path,
            string i_fileName,
            bool i_isFile,
            string i_extension)
        {
            // Declared outside the try so the finally can close whichever of the two objects was
            // actually created.
            FileStream stream = null;
            StreamWriter stWriter = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Path={0}", i_path);
                // An empty path is reported and returns before TempShortcutFullPath is assigned,
                // so the property keeps its previous value.
                if (string.IsNullOrEmpty(i_path))
                {
                    CDtDefines.Logger.LogError("Create shortcutFile failed(Path is Null or Empty) at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                    CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041")));
                    return;
                }
                try
                {
                    try
                    {
                        // Example: path C:\a, isFile true, extension .txt and root R give header,
                        // C:\a, True, .txt and R joined by line feeds, then two more line feeds.
                        // Splitting that text gives seven fields, the last two empty.
                        string buf = SHORTCUT_HEADER;
                        buf = buf + SHORTCUT_SEPARATOR;
                        buf = buf + i_path;
                        buf = buf + SHORTCUT_SEPARATOR;
                        buf = buf + i_isFile.ToString();
                        buf = buf + SHORTCUT_SEPARATOR;
                        buf = buf + i_extension;
                        buf = buf + SHORTCUT_SEPARATOR;
                        buf = buf + i_rootNode;
                        buf = buf + SHORTCUT_SEPARATOR;
                        buf = buf + SHORTCUT_SEPARATOR;

                        string tempFolder = null;

                        // The resulting file is <TemporaryPath><sep>Shortcut<sep><fileName>.iwl,
                        // and the folder is created on first use.
                        tempFolder = CDtBrowserApplicationPathManager.TemporaryPath + Path.DirectorySeparatorChar + SHORTCUT_TEMPFOLDER;

                        if (!Directory.Exists(tempFolder))
                        {
                            CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", tempFolder, this.GetType().Name + "." + CIwLogger.GetMethodName());
                            Directory.CreateDirectory(tempFolder);
                        }
                        TempShortcutFullPath = tempFolder + Path.DirectorySeparatorChar + i_fileName + ".iwl"; ;

                        // Validation runs after the path is stored, so anything thrown here passes
                        // through the cleanup catch and reaches the typed handlers below.
                        CDtBrowserCheckUtility.CheckItemName(TempShortcutFullPath);

                        CDtDefines.Logger.LogComment(15, "CreateFile:{0} at {1}", TempShortcutFullPath, this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // FileMode.Create replaces an existing file of the same name, and
                        // FileShare.Read lets others read it while it is open.
                        stream = new FileStream(TempShortcutFullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                        stWriter = new StreamWriter(stream);
                        stWriter.Write(buf);
                    }
                    finally
                    {
                        // Closing the writer also closes its stream, so the stream is closed
                        // directly only when the writer was never created.
                        if (stWriter != null)
                        {
                            stWriter.Close();
                        }
                        else if (stream != null)
                        {
                            stream.Close();
                        }
                    }
                }
                catch (Exception)
                {
                    // Deletes whatever file TempShortcutFullPath names, if any, before rethrowing
                    // to the typed handlers; a failed delete is only logged.
                    if (File.Exists(TempShortcutFullPath))
                    {
                        try
                        {
                            File.Delete(TempShortcutFullPath);
                        }
                        catch (Exception ex3)
                        {
                            CDtDefines.Logger.LogErrorException(ex3);
                        }
                    }
                    throw;
                }
            }
            catch (ArgumentException aex)
            {
                // Each handled type maps to its own message and error code and clears
                // TempShortcutFullPath, so callers can treat an empty path as failure. Exception
                // types not listed propagate after the finally logs the exit.
                CDtDefines.Logger.LogErrorException(aex);
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011")));
                TempShortcutFullPath = "";
            }
            catch (PathTooLongException ptlex)    // パスが長すぎる。
            {
                // PathTooLongException derives from IOException, so this clause has to stay ahead
                // of the IOException one.
                CDtDefines.Logger.LogErrorException(ptlex);
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("051")));
                TempShortcutFullPath = "";
            }
            catch (IOException ioex)    // 入出力時に何らかの I / O エラーが発生した
            {
                CDtDefines.Logger.LogErrorException(ioex);
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("061")));
                TempShortcutFullPath = "";
            }
            catch (NotSupportedException nsex)    // パス異常
            {
                CDtDefines.Logger.LogErrorException(nsex);
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("071")));
                TempShortcutFullPath = "";
            }
            catch (UnauthorizedAccessException uaex)    // アクセス権がない
            {
                CDtDefines.Logger.LogErrorException(uaex);
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("081")));
                TempShortcutFullPath = "";
            }
            catch (CDtInvalidItemNameException dnaex)
            {
                CDtDefines.Logger.LogErrorException(dnaex);
                CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow, dnaex.DisplayMessageData);
                TempShortcutFullPath = "";
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + "CreateShortcutFile");
            }
        }

        /// <summary>
        /// ローカルファイルシステムからショートカットファイルを作成します
        /// </summary>
        /// <param name="i_shortcutPath">対象のショートカットファイルのパス</param>
        /// <param name="i_myStream"></param>
        /// <param name="i_rootNode">ルートノードの文字列</param>
        /// <param name="i_path">ショートカットファイルに書き込むアドレス</param>
        /// <param name="i_isFile">ファイルかどうか(ファイルだとtrue:フォルダの場合はfalse)</param>
        /// <param name="i_extension">拡張子</param>
        public static void WriteLocalShortcutFile(
          string i_shortcutPath,
          Stream i_myStream,
          string i_rootNode,
          string i_path,
          bool i_isFile,
          string i_extension)
        {
            // Writes the same layout as CreateShortcutFile into a caller-supplied stream, without
            // message boxes. Any failure deletes i_shortcutPath if it exists and is rethrown to
            // the caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtShortcutReadWrite).Name + "." + CIwLogger.GetMethodName(), null);

                string buf = SHORTCUT_HEADER;   // ヘッダー；“iW Desktop Shortcut File”
                buf = buf + SHORTCUT_SEPARATOR;
                buf = buf + i_path; // アドレス
                buf = buf + SHORTCUT_SEPARATOR;
                buf = buf + i_isFile.ToString();    // ファイルか
                buf = buf + SHORTCUT_SEPARATOR;
                buf = buf + i_extension;    // 拡張子
                buf = buf + SHORTCUT_SEPARATOR;
                buf = buf + i_rootNode; // ルートノード
                buf = buf + SHORTCUT_SEPARATOR;
                buf = buf + SHORTCUT_SEPARATOR;

                // Closing the writer flushes the text and also closes i_myStream, so the caller
                // cannot write to that stream afterwards.
                StreamWriter sWriter = new StreamWriter(i_myStream);
                sWriter.Write(buf);
                sWriter.Close();
            }
            catch (Exception)
            {
                if (File.Exists(i_shortcutPath))
                {
                    try
                    {
                        File.Delete(i_shortcutPath);
                    }
                    catch (Exception ex3)
                    {
                        CDtDefines.Logger.LogErrorException(ex3);
                    }
                }
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtShortcutReadWrite).Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ショートカットファイル判定処理
        /// </summary>
        /// <param name="i_path">ショートカットファイルまでのpath</param>
        public bool IsShortcutFile(string i_path)
        {
            // The IsIwl check comes first, so a path it rejects is never opened.
            if (!IsShortcutFilePath(i_path))
            {
                return false;
            }
            // A read failure has already shown its message box and yields null. A bad layout shows
            // its own box inside isShortcutFileContent before false comes back.
            string content = doReadLocalShortcutFileContent(i_path);
            if (content == null)
            {
                return false;
            }
            return isShortcutFileContent(content);
        }

        /// <summary>
        /// ショートカットファイル判定処理
        /// </summary>
        /// <param name="i_path">ショートカットファイルまでのpath</param>
        public static bool IsShortcutFilePath(string i_path)
        {
            // Static, so it can be used without an instance. Only ArgumentException from the IsIwl
            // check becomes false; other exceptions reach the caller.
            try
            {
                CDtDefines.Logger.LogComment(1, "IsShortcutFile:{0} at {1}", i_path, typeof(CDtShortcutReadWrite).Name + "." + CIwLogger.GetMethodName());
                return CDtBrowserCheckUtility.IsIwl(i_path);
            }
            catch (ArgumentException aex)
            {
                CDtDefines.Logger.LogErrorException(aex);
                return false;   // パス異常。
            }
        }

        #region privateメンバ

        /// <summary>
        /// ローカルファイルのショートカットファイルの内容を返します。
        /// </summary>
        /// <param name="i_path">ショートカットファイルまでのpath</param>
        /// <returns>読み込んだショートカットファイルの中身</returns>
        string doReadLocalShortcutFileContent(string i_path)
        {
            // Reads the whole file in 1024-byte blocks and appends each block's decoded text. An
            // empty file yields an empty string, and every handled failure shows a message box and
            // returns null.
            FileStream stream = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                GetType().Name + "." + CIwLogger.GetMethodName());

                string strRet = "";

                try
                {
                    // A missing file or folder throws an IOException subtype, which is reported
                    // through the IOException clause below.
                    stream = File.OpenRead(i_path);
                    byte[] buf = new byte[1024];

                    UTF8Encoding encoding = new UTF8Encoding(true);

                    int readCount;
                    while ((readCount = stream.Read(buf, 0, buf.Length)) > 0)
                        strRet = strRet + encoding.GetString(buf, 0, readCount);
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                        // Nulling the reference keeps the outer finally from closing the stream a
                        // second time.
                        stream = null;
                    }
                }

                return strRet;
            }
            catch (ArgumentException aex)
            {
                CDtDefines.Logger.LogErrorException(aex);
                // Goes through showMessageBox, which marshals the box to the owner window's thread
                // when this runs on another thread.
                showMessageBox(m_logicViewModel, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021")));
                return null;
            }
            catch (PathTooLongException ptlex)    // パスが長すぎる。
            {
                CDtDefines.Logger.LogErrorException(ptlex);
                showMessageBox(m_logicViewModel, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty("091")));
                return null;
            }
            catch (IOException ioex)    // 入出力時に何らかの I / O エラーが発生した
            {
                CDtDefines.Logger.LogErrorException(ioex);
                showMessageBox(m_logicViewModel, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("101")));
                return null;
            }
            catch (NotSupportedException nsex)    // パス異常
            {
                CDtDefines.Logger.LogErrorException(nsex);
                showMessageBox(m_logicViewModel, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111")));
                return null;
            }
            catch (UnauthorizedAccessException uaex)    // アクセス権がない
            {
                CDtDefines.Logger.LogErrorException(uaex);
                showMessageBox(m_logicViewModel, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("121")));
                return null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }


        /// <summary>
        /// ショートカットファイルからURLを取得する
        /// </summary>
        /// <param name="i_content">ファイル内容</param>
        /// <returns>アドレス</returns>
        List<string> getAddressUrl(string i_content)
        {
            List<string> address = new List<string>();
            // Null from a failed read is passed on as null, while invalid content gives a single
            // empty string, so callers can tell the two apart.
            if (i_content == null)
            {
                return null;
            }
            if (!isShortcutFileContent(i_content))
            {
                address.Add("");
                return address;
            }
            // Splitting keeps empty fields, so the trailing blank lines of a written file become
            // empty entries at the end of the array.
            char[] arDelimiter = SHORTCUT_SEPARATOR.ToCharArray(0, SHORTCUT_SEPARATOR.Length);
            string[] arSeparated = i_content.Split(arDelimiter);

            string rootaddress = arSeparated[1];

            // Reading field 3 is safe because isShortcutFileContent required at least four fields.
            // A folder address is passed through ConcatSeparator unless it is blank, already ends
            // with a separator, or is a checkout or working folder name.
            if (arSeparated[3].Equals(SHORTCUT_FOLDER_DISTINCT)
                && !string.IsNullOrWhiteSpace(rootaddress)
                && !CDtBrowserPathUtility.EndsWithSeparator(rootaddress)
                && !(CDtBrowserCheckUtility.IsCheckoutFolderName(rootaddress)
                    || CDtBrowserCheckUtility.IsWorkingFolderName(rootaddress)))
            {
                rootaddress = CDtBrowserPathUtility.ConcatSeparator(rootaddress);
            }
            address.Add(rootaddress);
            // Field 4 is where both writers put the root node; content with only four fields, or
            // an empty fifth one, returns the address alone.
            if (arSeparated.Length <= 4 || string.IsNullOrEmpty(arSeparated[4]))
            {
                return address;
            }
            // For the seven fields header, C:\a, True, .txt, R, empty, empty, the result is [C:\a,
            // R].
            address.Add(arSeparated[4]);

            return address;                                   // URLを返す
        }

        /// <summary>
        /// 指定したテキストが、ショートカットファイルか判定する
        /// </summary>
        /// <param name="i_content">ファイル内容</param>
        /// <returns>true : ショートカットファイルである false : ショートカットファイルではない</returns>
        bool isShortcutFileContent(string i_content)
        {
            // Checks, in order, that there are at least four fields, that the header matches and
            // that the address is not empty. The first failure shows a message box with its own
            // error code. Empty content splits into one empty field and fails the first check.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
               GetType().Name + "." + CIwLogger.GetMethodName());
                char[] arDelimiter = SHORTCUT_SEPARATOR.ToCharArray(0, SHORTCUT_SEPARATOR.Length);
                string[] arSeparated = i_content.Split(arDelimiter);

                if (arSeparated.Length < 4)
                {
                    // 要素数の足りないもの
                    CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("031")));
                    return false;
                }
                if (!arSeparated[0].Equals(SHORTCUT_HEADER, StringComparison.OrdinalIgnoreCase))
                {
                    // ヘッダーが異なる場合
                    CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("131")));
                    return false;
                }
                if (string.IsNullOrEmpty(arSeparated[1]))
                {
                    // リンク先が正しくない場合
                    CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicViewModel.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("141")));
                    return false;
                }
                CDtDefines.Logger.LogComment(1, "ReadShortcut:{0} at {1}", arSeparated[1], GetType().Name + "." + CIwLogger.GetMethodName());
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                  GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        private static void showMessageBox(CDtLogicViewModel i_logicViewModel, CDtMessageData i_messageData)
        {
            // With a logic view model, a caller not on the owner window's dispatcher thread shows
            // the box through Agent.Invoke; otherwise the box is shown directly on the current
            // thread.
            if (i_logicViewModel != null && !System.Threading.Thread.CurrentThread.Equals(i_logicViewModel.Agent.OwnerWindow.Dispatcher.Thread))
            {
                i_logicViewModel.Agent.Invoke(new Action(() =>
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, i_messageData);
                }));
            }
            else
            {
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, i_messageData);
            }
        }
        #endregion

    }
}
