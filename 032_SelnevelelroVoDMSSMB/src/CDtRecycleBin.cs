/*
 * Keeps a recycle bin for one file library. Deleted items are moved into a hidden "$Recycler.DT"
 * folder, each with a ".grb" information file beside it, and can later be listed, restored,
 * cleared, or removed with the whole bin. Where the bin lives depends on the library's recycle
 * mode. In local mode it is a numbered slot folder under a shared application-data root, claimed
 * by a Recycler.xml that records the cabinet path. In network mode it sits directly under the
 * cabinet root. The RecycleBinDirectoryInfo property finds or creates the bin on first use or
 * after it disappears; listing and the per-item file and folder operators read it, so no set-up
 * call is needed after construction. A named mutex serialises work on the shared local root across
 * processes, and a lock on the instance serialises it within one process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// ネットワークライブラリ用ごみ箱クラス
    /// </summary>
    class CDtRecycleBin : CDtFileIoApi
    {
        #region -----------------Constants

        /// <summary>ごみ箱のフォルダ名</summary>
        public const string RECYCLEBIN_NAME = "$Recycler.DT";
        /// <summary>ごみ箱情報ファイルの拡張子</summary>
        public const string GARBAGE_INFO_FILE_SUFFIX = ".grb";
        /// <summary>ごみ箱の情報を示すXMLファイル</summary>
        public const string XML_INFO_FlLE_NAME = "Recycler.xml";
        /// <summary>ごみ箱格納ルートディレクトリのパス</summary>
        internal static string RECYCLEBIN_ALL_FOLDER_PATH = CIwAppEnvironment.GetAppDataAllPath(
                                                            "Browser") +
                                                            Path.DirectorySeparatorChar +
                                                            "Recyclebin" +
                                                            Path.DirectorySeparatorChar;

        /// <summary>ごみ箱用XMLファイル操作用Mutex名</summary>
        private const string MUTEX_NAME = "elroVo_RecyclebinXmlMutex";
        /// <summary>ごみ箱ファイルオペレータ</summary>
        private IDtRecycleBinItemOperator m_fileOperator = null;
        /// <summary>ごみ箱フォルダオペレータ</summary>
        private IDtRecycleBinItemOperator m_folderOperator = null;
        /// <summary>RECYCLEBINのCDtDirectoryInfoオブジェクト</summary>
        private CDtDirectoryInfo m_recycleBinDirectoryInfo;

        #endregion

        /*==========================================================*/
        /*                 コンストラクタ                           */
        /*==========================================================*/
        #region -----------------Constructor

        /// <summary>コンストラクタ</summary>
        /// <param name="i_cabinetPath">キャビネットのルートパス</param>
        /// <param name="i_isABox">処理対象が書庫かどうか</param>
        public CDtRecycleBin(string i_cabinetPath, bool i_isABox)
            : base(i_cabinetPath, i_isABox)
        {
        }

        #endregion

        /*==========================================================*/
        /*                 パブリックメソッド                       */
        /*==========================================================*/
        #region -----------------Public Methods

        /// <summary>
        /// アイテムをごみ箱に移動する、または直接削除する
        /// </summary>
        /// <param name="source">アイテム情報</param>
        /// <param name="i_bForce">強制移動FLG</param>
        /// <param name="i_opreationKind">非表示ファイルサーバのリサイクルBINにファイル・フォルダを移動するのか?直接削除するのか？</param>
        /// <param name="i_recycleBinUsed">ごみ箱機能の使用／未使用</param>
        /// <param name="i_isLock">ロック対象有無</param>
        public void BinOff(CDtItem source, bool i_bForce,
            DtRecycleBinOperation i_opreationKind, int i_recycleBinUsed, bool i_isLock)
        {
            // This check runs before any file-system work, so whatever it throws leaves the item
            // and the bin untouched.
            CDtArgumentValidator.ValidateItemLocation(m_cabinetPath, source);

            //ファイル情報でファイルサイズが見当たらない場合、バイナリから取得する。 ごみ箱情報XMLに書き込む際の出力用 
            source = completeFileSize(source);

            // Any operation kind other than User (move to the bin) deletes the item at once
            // without going through the bin.
            if (DtRecycleBinOperation.User.Equals(i_opreationKind))
            {
                // The move is handed to the operator for the item kind: FOLDER gets the folder
                // operator and every other type gets the file operator. This overload has no
                // progress sink and passes a default token, which can never be cancelled.
                this.GetRecycleBinItemOperatorTemplate(source.FileType).MoveTo(
                                                        source, i_bForce, i_recycleBinUsed, i_isLock, null, default(CancellationToken));
                // Returning here keeps the direct-delete path below from also running on the item
                // that was just moved.
                return;
            }

            // Direct deletion works on the absolute path resolved from the item location. Nothing
            // is written into the bin or its information files, so the item cannot be restored
            // afterwards.
            string path = CDtFileSystemUtility.GetAbsoluteFilePath(source.Location);
            if (source.FileType == DtItemType.FILE)
            {
                // Files go through the retrying delete wrapper and never see i_bForce; only the
                // folder branch passes the flag on.
                FileDeleteWrapWithRetry(path);
            }
            else
            {
                DirectoryDeleteWrap(path, i_bForce);
            }
        }


        /// <summary>アイテムをごみ箱に移動する、または直接削除する</summary>
        /// <param name="source">アイテム情報</param>
        /// <param name="i_bForce">強制移動FLG</param>
        /// <param name="i_opreationKind">非表示ファイルサーバのリサイクルBINにファイル・フォルダを移動するのか?直接削除するのか？</param>
        /// <param name="i_recycleBinUsed">ごみ箱機能の使用／未使用</param>
        /// <param name="i_isLock">ロック対象有無</param>
        /// <param name="i_progress">進捗状況フィードバックオブジェクト</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        public void BinOff(CDtItem source, bool i_bForce,
            DtRecycleBinOperation i_opreationKind, int i_recycleBinUsed, bool i_isLock, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            CDtArgumentValidator.ValidateItemLocation(m_cabinetPath, source);

            //ファイル情報でファイルサイズが見当たらない場合、バイナリから取得する。 ごみ箱情報XMLに書き込む際の出力用 
            source = completeFileSize(source);

            if (DtRecycleBinOperation.User.Equals(i_opreationKind))
            {
                // This is the same flow as the overload without progress, except that the caller's
                // progress sink and token reach the operator's move.
                this.GetRecycleBinItemOperatorTemplate(source.FileType).MoveTo(
                                                        source, i_bForce, i_recycleBinUsed, i_isLock, i_progress, i_cancellationToken);
                return;
            }

            string path = CDtFileSystemUtility.GetAbsoluteFilePath(source.Location);
            if (source.FileType == DtItemType.FILE)
            {
                // The file branch takes no progress sink or token, so cancellation only affects
                // moves and folder deletion.
                FileDeleteWrapWithRetry(path);
            }
            else
            {
                DirectoryDeleteWrap(path, i_bForce, i_progress, i_cancellationToken);
            }
        }

        /// <summary>
        /// ファイルインスタンスの設定にファイルサイズがなかった場合、バイナリファイルからファイルサイズを取得する。
        /// ※ごみ箱情報XMLの情報を更新する際に使用。
        /// </summary>
        /// <param name="source"></param>
        /// <returns>ファイルサイズの出力の終わったCDtFileItem</returns>
        private static CDtItem completeFileSize(CDtItem source)
        {

            // Folders are returned unchanged, whether recognised by FileType or by being a
            // CDtFolderItem, because only files have a size to record.
            if ((DtItemType.FOLDER == source.FileType) ||
                  source is CDtFolderItem)
            {
                return source;
            }
            string filePath = CDtCommonItemOperation.LocationToPathFullName(source.Location);

            // When the file is not found on disk, the existing FileSize is left as it was and no
            // exception is raised.
            if (File.Exists(filePath))
            {
                source.FileSize = new FileInfo(filePath).Length;
            }
            // The same object is changed in place and returned, so the caller's original reference
            // also sees the new size.
            return source;
        }

        /// <summary>ごみ箱フォルダ、ごみ箱情報ファイルを新規に作成する</summary>
        private void initialize()
        {
            // Sets m_recycleBinDirectoryInfo for the library's recycle mode and creates folders
            // and the claim XML as needed. It is called only from RecycleBinDirectoryInfo, under
            // the lock on this. mutex stays null in network mode, which lets the finally block
            // skip the release.
            Mutex mutex = null;
            // ごみ箱フォルダ名
            // 保持するディレクトリ名(英語大文字)
            string recycleBinDirectoryName = null;

            try
            {
                // The start log is paired with the end log in the finally block, so both are
                // written even when creation fails.
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // ライブラリに設定されているごみ箱仕様種別を取得する。
                var recycleBinUsed = CDtLibraryManager.GetInstance().GetLibraryRecycleBinUsed(this.m_cabinetPath);

                // ローカルPC用のごみ箱フォルダにアクセスする。
                if (DtNetworkRecycleMode.UseLocal.Equals((DtNetworkRecycleMode)recycleBinUsed))
                {
                    // ごみ箱フォルダを管理しているフォルダ
                    CDtDirectoryInfo rootDirectoryInfo = new CDtDirectoryInfo(RECYCLEBIN_ALL_FOLDER_PATH);

                    // なければ作成
                    if (!rootDirectoryInfo.Exists)
                    {
                        createDirectory(rootDirectoryInfo);
                        // The info object is rebuilt after creation so that its Exists reflects
                        // the new folder rather than the state captured before it was made; the
                        // same pattern follows every createDirectory call below.
                        rootDirectoryInfo = new CDtDirectoryInfo(RECYCLEBIN_ALL_FOLDER_PATH);
                    }
                    // Mutexの生成と取得
                    mutex = new Mutex(false, MUTEX_NAME);
                    try
                    {
                        // WaitOne blocks with no timeout. If an earlier owner ended without
                        // releasing, .NET raises AbandonedMutexException but still gives ownership
                        // to this thread, so the empty catch carries on with the mutex held.
                        mutex.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    { }

                    // Each subfolder of the root is a candidate slot that may belong to any
                    // library. The scan looks for the one whose Recycler.xml names this cabinet.
                    CDtDirectoryInfo[] arrAllFolderInfo = this.DirectoryInfoGetDirectoriesWrap(rootDirectoryInfo);

                    // 存在するごみ箱フォルダ名
                    string deletedFolderName = string.Empty;
                    // Holds the last unreadable claim file's error, so the failure can be reported
                    // after a replacement bin has been set up.
                    CDtRecycleXmlLoadException saveException = null;

                    // ごみ箱用フォルダ検索
                    foreach (CDtDirectoryInfo di in arrAllFolderInfo)
                    {
                        // ごみ箱用XMLのパス名を生成
                        string recycleBinXmlFilePath = Path.Combine(
                            RECYCLEBIN_ALL_FOLDER_PATH + di.Name, XML_INFO_FlLE_NAME);

                        try
                        {
                            // ごみ箱用ディレクトリ名であれば
                            if (this.isRecycleBinDirectoryName(recycleBinXmlFilePath))
                            {
                                // フォルダ名を保存しループを抜ける
                                deletedFolderName = di.Name;
                                // The first match wins; later folders are not inspected even if
                                // they would also match.
                                break;
                            }
                        }
                        // XML読み込み失敗時、XMLファイル削除
                        catch (CDtRecycleXmlLoadException ex)
                        {
                            // An unreadable claim file is deleted. isRecycleBinDirectoryName
                            // returns false for a missing file, so that slot stops matching on
                            // later scans. Errors while deleting are ignored and the scan goes on.
                            saveException = ex;
                            // XMLファイル削除
                            try
                            {
                                new FileInfo(recycleBinXmlFilePath).Delete();
                            }
                            catch (System.Exception)
                            {
                                // 削除時例外は握りつぶす
                            }
                        }
                    } //end foreach

                    // Set only when a new slot is claimed. Together with saveException it decides
                    // whether the earlier XML failure is reported.
                    bool isRecyclerXmlCreated = false;
                    // ごみ箱用フォルダなしの場合
                    if (string.IsNullOrEmpty(deletedFolderName))
                    {
                        CDtDirectoryInfo recycleBinFolderInfo = null;

                        // Tries the names 0 to 0xFFFF, 65,536 in all. Reaching 0x10000 means every
                        // name already exists, and the loop ends with the max-count exception
                        // instead of running past four hex digits.
                        for (int i = 0; i <= 0x10000; i++)
                        {
                            // 有効値確保出来ない場合
                            if (i > 0xFFFF)
                            {
                                // 分かり易いメッセージに入れ替える
                                throw CDtRecycleMaxCountOverException.NewInstance(
                                   "couldnt create recyclebin directory is maxvalue");
                            }
                            // {0:X4} gives four uppercase hex digits, so i = 10 gives "000A" and i
                            // = 255 gives "00FF". The first name with no existing folder is taken:
                            // with 0000 and 0001 present, the new slot is 0002.
                            deletedFolderName = string.Format(CultureInfo.CurrentCulture, "{0:X4}", i);

                            recycleBinFolderInfo =
                            new CDtDirectoryInfo(RECYCLEBIN_ALL_FOLDER_PATH + deletedFolderName);

                            // A name whose folder exists is skipped even if it has no
                            // Recycler.xml, such as a slot whose XML was deleted in the scan
                            // above.
                            if (!recycleBinFolderInfo.Exists)
                            {
                                createDirectory(recycleBinFolderInfo);
                                recycleBinFolderInfo =
                                    new CDtDirectoryInfo(RECYCLEBIN_ALL_FOLDER_PATH + deletedFolderName);
                                break;
                            }
                        }

                        // Writing the XML with this cabinet path is what claims the new slot, so
                        // the next scan under the shared root finds it as this cabinet's.
                        this.createRecyclerXml(recycleBinFolderInfo.FullName
                                         + Path.DirectorySeparatorChar + XML_INFO_FlLE_NAME);
                        isRecyclerXmlCreated = true;
                    }
                    // ごみ箱フォルダのフルパスを生成
                    recycleBinDirectoryName = RECYCLEBIN_ALL_FOLDER_PATH + deletedFolderName + Path.DirectorySeparatorChar + RECYCLEBIN_NAME;
                    // The bin itself is the $Recycler.DT folder inside the slot, for example root
                    // + "0002" + separator + "$Recycler.DT", whether the slot was just claimed or
                    // found by the scan.
                    this.m_recycleBinDirectoryInfo = new CDtDirectoryInfo(recycleBinDirectoryName);

                    if (!this.m_recycleBinDirectoryInfo.Exists)
                    {
                        // 作成
                        createDirectory(this.m_recycleBinDirectoryInfo);
                        // Hidden is set only when the folder is created here; an existing bin
                        // keeps whatever attributes it already has.
                        this.m_recycleBinDirectoryInfo = new CDtDirectoryInfo(recycleBinDirectoryName);
                        // すべてのAccessから隠すために個々にHidden set
                        this.m_recycleBinDirectoryInfo.Attributes |= FileAttributes.Hidden;
                    }
                    if (saveException != null && isRecyclerXmlCreated)
                    {
                        // The XML failure is raised only when no slot matched and a fresh slot and
                        // bin were created. m_recycleBinDirectoryInfo is already set by then, so
                        // the next access finds an existing bin and does not run initialize again.
                        throw saveException;
                    }
                }
                // サーバ側で取り扱う場合
                else if (DtNetworkRecycleMode.UseNetwork.Equals((DtNetworkRecycleMode)recycleBinUsed))
                {
                    // ごみ箱フォルダのフルパスを生成
                    recycleBinDirectoryName = CDtFileSystemUtility.GetAbsoluteFilePath(m_cabinetPath);
                    // The network path is joined with "/", so a slash is added only when one is
                    // missing: "lib" becomes "lib/$Recycler.DT", and "lib/" does not get a doubled
                    // slash.
                    if (!recycleBinDirectoryName.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                    {
                        recycleBinDirectoryName += "/";
                    }
                    // ごみ箱フォルダを管理しているフォルダ
                    recycleBinDirectoryName += RECYCLEBIN_NAME;
                    // In network mode the bin sits directly under the cabinet root, with no slot
                    // folder, no claim XML and no mutex.
                    this.m_recycleBinDirectoryInfo = new CDtDirectoryInfo(recycleBinDirectoryName);

                    if (!this.m_recycleBinDirectoryInfo.Exists)
                    {
                        // 作成
                        createDirectory(this.m_recycleBinDirectoryInfo);
                        this.m_recycleBinDirectoryInfo = new CDtDirectoryInfo(recycleBinDirectoryName);
                        // すべてのAccessから隠すために個々にHidden set
                        this.m_recycleBinDirectoryInfo.Attributes |= FileAttributes.Hidden;
                    }
                }
                // For a mode that is neither UseLocal nor UseNetwork, neither branch runs and
                // m_recycleBinDirectoryInfo keeps its previous value.
                return;
            }
            catch (UriFormatException ex)
            {
                // A malformed cabinet root is reported as not-found, with the original exception
                // kept as the inner one.
                throw CDtDMSNotFoundException.NewInstance(
                    "illegal argument cabinet root path:=" + m_cabinetPath, ex);
            }
            catch (IOException ex)
            {
                // ディスク容量不足なら分かり易いメッセージに入れ替える
                if (CDtDMSCommonMethod.IsDiskFullCause(ex))
                {
                    // A disk-full IO error gets its own exception type. Any other IO error,
                    // including one from createDirectory, reports the bin path as far as it was
                    // built, which is still null if the failure came earlier.
                    throw CDtRecycleDiskFullException.NewInstance(ex.Message, ex);
                }
                else
                {
                    throw CDtDMSNotFoundException.NewInstance(
                        "couldnt create recyclebin directory:=" + recycleBinDirectoryName, ex);
                }
            }
            finally
            {
                if (mutex != null)
                {
                    try
                    {
                        // ReleaseMutex throws when this thread does not own the mutex, for example
                        // when WaitOne was never reached. That is ignored so that Close and the
                        // end log still run.
                        mutex.ReleaseMutex();
                    }
                    catch (System.Exception) { }

                    mutex.Close();
                }
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }


        /// <summary>読込ごみ箱XMLからXMLDocumentを生成する</summary>
        /// <exception cref="CDtRecycleXmlLoadException">
        /// セキュリティ違反情報：
        /// SecurityException -> elroVoException.CDtRecycleXmlLoadException
        /// 存在しない場合 ：
        /// FileNotFoundException -> elroVoException.CDtRecycleXmlLoadException
        /// 既にスレッド内でloadRecyclerXmlをExceptionCatchしている場合 : 
        /// そのままのExceptionをThrowする。
        /// </exception>
        /// <param name="i_xmlPath">ごみ箱XMLのパス</param>
        /// <returns>読み込んだXMLのドキュメントオブジェクト</returns>
        private static XmlDocument loadRecyclerXml(string i_xmlPath)
        {
            // Every listed load failure becomes a CDtRecycleXmlLoadException with the original as
            // its inner exception. That is the type initialize and Delete catch to treat a slot's
            // claim file as unreadable.
            XmlDocument xmlDocument = new XmlDocument();

            try
            {
                // The empty-path check sits inside the try, so its exception passes through the
                // same catch filters as the load errors.
                if (string.IsNullOrEmpty(i_xmlPath))
                {
                    throw CDtArgumentException.NewInstance(
                        "i_xmlPath is null or empty.");
                }
                CIwFile.Load(ref xmlDocument, i_xmlPath, false);
            }
            //Exceptionは直ぐにMessageで明記して出力する。
            catch (ArgumentException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }

            catch (XmlException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }

            catch (PathTooLongException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (FileNotFoundException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (IOException ex)
            {
                // IOException is caught after its subclasses above. Every branch builds the same
                // exception, so the order does not change what the caller sees.
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (NotSupportedException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (SecurityException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            // Reached only on success; every caught failure leaves through a throw.
            return xmlDocument;
        }

        /// <summary>指定ノードから属性値を取得する</summary>
        /// <param name="i_targetNode">対象ノード</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>ノードから取得した属性値</returns>
        private static string getAttributeValue(XmlNode i_targetNode, string i_attributeName)
        {
            // A missing attribute gives an empty string, never null, so callers can compare the
            // result without a null check.
            string result = string.Empty;

            XmlAttribute attribute = i_targetNode.Attributes[i_attributeName];
            if (attribute != null)
            {
                result = attribute.Value;
            }
            return result;
        }

        /// <summary>ごみ箱ファイル用XMLを作成し、書込を行う</summary>
        /// <exception cref="CDtRecycleXmlLoadException">
        /// elroVoException.CDtRecycleXmlLoadException : 
        /// 作成したパス名がXMLファイルの命名規則に沿っていない場合のExceptionCatchをSuperClassでしている為そのままの名称でThrowしている。
        /// SecurityException			-> CDtRecycleXmlLoadException
        /// FileNotFoundException		-> CDtRecycleXmlLoadException
        /// 既にスレッド内でloadRecyclerXmlをExceptionCatchしている場合はそのままのExceptionをThrowする。
        /// </exception>
        /// <param name="i_xmlPath">ごみ箱XMLのパス</param>
        private void createRecyclerXml(string i_xmlPath)
        {
            // The parent folder is created only when the XML does not exist yet; an existing file
            // already has its folder.
            if (!File.Exists(i_xmlPath))
            {
                //親ディレクトリが無ければ生成する。
                DirectoryInfo parentDi = new FileInfo(i_xmlPath).Directory;
                if (!parentDi.Exists)
                {
                    parentDi.Create();
                }
            }

            // The document is built entirely in memory and handed to SaveXmlFile in one piece, so
            // an XmlException while writing happens before anything reaches the target path.
            MemoryStream ms = null;     // The MemoryStream to contain the info in memory
            XmlTextWriter textWriter = null;

            try
            {
                // Create a MemoryStream.
                ms = new MemoryStream();
                textWriter = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                // The writer uses UTF-8 with indentation. It produces a declaration marked
                // standalone, then an empty Cabinet element whose LibraryRootPath holds
                // m_cabinetPath, the value isRecycleBinDirectoryName later compares against.
                textWriter.Formatting = Formatting.Indented;

                //----文書の開始
                textWriter.WriteStartDocument(true);

                //----ルート要素
                textWriter.WriteStartElement("Cabinet");
                //LibraryRootPath属性（文字列）
                textWriter.WriteAttributeString(
                        "LibraryRootPath", m_cabinetPath);

                textWriter.WriteEndElement();
                textWriter.WriteEndDocument();
                // Flush pushes the writer's buffered output into ms before ToArray reads it;
                // without it the saved bytes could be incomplete.
                textWriter.Flush();

                // メモリ上に保持したものを出力
                CDtCommonFunctions.SaveXmlFile(ms.ToArray(), i_xmlPath);
                return;
            }
            catch (XmlException ex)
            {
                // Each failure while writing or saving is turned into the load exception type, so
                // initialize's callers see the same error whether a claim file could not be read
                // or could not be written.
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (SecurityException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            catch (IOException ex)
            {
                throw CDtRecycleXmlLoadException.NewInstance(
                    "RecyclerXml can not create.", ex);
            }
            finally
            {
                if (textWriter != null)
                {
                    textWriter.Close();
                    // Closing the writer also closes ms, so ms is cleared here to skip a second
                    // dispose.
                    ms = null;
                }

                if (ms != null)
                {
                    // ms is disposed on its own only when the writer was never created.
                    ms.Dispose();
                }
            }
        }

        /// <summary>確保されたごみ箱フォルダ名と一致するかどうかを判定</summary>
        /// <param name="i_xmlPath">ごみ箱XMLのパス</param>
        /// <returns>一致する場合はTrue。一致しない場合はFalse。</returns>
        private bool isRecycleBinDirectoryName(string i_xmlPath)
        {
            // A slot without Recycler.xml never matches and raises nothing. Only an existing but
            // unreadable file leads to CDtRecycleXmlLoadException from loadRecyclerXml.
            if (File.Exists(i_xmlPath))
            {
                XmlNodeList nodes = loadRecyclerXml(i_xmlPath).SelectNodes("Cabinet");
                if (nodes == null)
                {
                    throw CDtArgumentException.NewInstance("Not supported format.");
                }

                // Only the first Cabinet node is read; any further ones are ignored.
                string attributeValue = getAttributeValue(nodes[0], "LibraryRootPath");

                // The comparison is case-sensitive under the current culture, so "Lib" and "lib"
                // name different cabinets. An absent attribute gives "", which matches no
                // non-empty cabinet path.
                if (m_cabinetPath.Equals(attributeValue, StringComparison.CurrentCulture))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>ごみ箱情報ディレクトリ内ファイルからCDtRecycleBinItemのリストを生成する</summary>
        /// <param name="i_isGarbageFileExistCheck">ごみ箱内情報ファイル存在確認有無</param>
        /// <returns>ごみ箱に入っている情報リスト</returns>
        private IList<CDtRecycleBinItem> loadGarbageInfoFiles(bool i_isGarbageFileExistCheck)
        {
            // Builds the list from the .grb files in the bin folder. Reading
            // RecycleBinDirectoryInfo may first run initialize and create the bin.
            IList<CDtRecycleBinItem> recycleBinItems = new List<CDtRecycleBinItem>();

            // The extension is compared with string.Equals, which is ordinal and case-sensitive,
            // so "x.GRB" is not picked up.
            var files = this.DirectoryInfoGetFilesWrap(new CDtDirectoryInfo(this.RecycleBinDirectoryInfo.FullName)).Where(x => (x.Extension.Equals(GARBAGE_INFO_FILE_SUFFIX)));
            foreach (CDtFileInfo fileInfo in files)
            {
                //「この画像ファイルはごみ箱に保管されていません」対応
                if (i_isGarbageFileExistCheck == true)
                {
                    if (string.IsNullOrEmpty(fileInfo.FullName))
                    {
                        continue;
                    }

                    // The stored item is expected next to its information file, under the same
                    // name without ".grb": "doc.txt.grb" points at "doc.txt" in the bin folder.
                    string recycleBinItemName = this.PathGetDirectoryNameWrap(fileInfo.FullName) + "/" + Path.GetFileNameWithoutExtension(fileInfo.FullName);
                    if (!CDtDotNetIoApiWrapper.FileExistsWrap(recycleBinItemName) && !CDtDotNetIoApiWrapper.DirectoryExistsWrap(recycleBinItemName))
                    {
                        // Information files whose item is neither a file nor a folder are left out
                        // of the list, but they are not deleted.
                        continue;
                    }
                }

                int retryCount = 10;
                // With retryCount 10 there are up to 11 attempts and up to 10 pauses of 500 ms,
                // about five seconds, before the last error is logged and rethrown.
                for (int i = 0; i <= retryCount; i++)
                {
                    // 該当ファイルが読み取り用に開いているときの対応
                    try
                    {
                        CDtRecycleBinItem item = this.loadAGarbageInfoFile(fileInfo.FullName);
                        // A null result means the file could not be deserialised. It is skipped
                        // and, like a success, ends the retries for that file.
                        if (item != null)
                        {
                            recycleBinItems.Add(item);
                        }
                        // Leaving the retry loop after one successful read keeps the same
                        // information file from being added twice.
                        break;
                    }
                    catch (FileNotFoundException)
                    {
                        //削除のタイミングが重なっているならば該当処理を無視
                        break;
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        if (i < retryCount)
                        {
                            // Access denied is retried after a pause rather than failing the whole
                            // listing at once.
                            Thread.Sleep(500);
                        }
                        else
                        {
                            s_logger.LogErrorException(e);
                            throw;
                        }
                    }
                    catch (IOException ex)
                    {
                        // 共有違反(ERROR_SHARING_VIOLATION)の場合
                        if (Marshal.GetHRForException(ex) == (-2147024864))
                        {
                            // Only the sharing-violation HRESULT is retried; any other IO error is
                            // rethrown straight away without logging.
                            if (i < retryCount)
                            {
                                Thread.Sleep(500);
                            }
                            else
                            {
                                s_logger.LogErrorException(ex);
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }

            // Items are in the order the directory listing returned their information files; that
            // order is what the paged overload slices.
            return recycleBinItems;
        }

        /// <summary>ごみ箱用情報ファイル1つの情報からCDtRecycleBinItemを生成する.データ取得に失敗した場合、nullを返戻する</summary>
        /// <param name="filePath">更新対象のフルパス</param>
        /// <returns>ごみ箱情報</returns>
        /// <exception cref="FileNotFoundException">ごみ箱情報ファイルが見つからない場合</exception>
        /// <exception cref="IOException">開いているファイルを開こうとした場合</exception>
        private CDtRecycleBinItem loadAGarbageInfoFile(string filePath)
        {
            CDtRecycleBinItem resultItem = null;

            // A new XmlSerializer for CDtRecycleBinItemSMB is built on each call, once for every
            // information file.
            XmlSerializer serializer = new XmlSerializer(typeof(CDtRecycleBinItemSMB));
            // The file is opened for reading with FileShare.Read, so a process holding it open for
            // writing makes the open fail with the IOException its caller retries.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                try
                {
                    // XmlSerializer reports malformed content with InvalidOperationException,
                    // which the catch below turns into a null result instead of an error.
                    resultItem = (CDtRecycleBinItemSMB)serializer.Deserialize(fs);
                    fs.Close();

                    // The cabinet path is prefixed to the stored location, with slashes trimmed on
                    // both sides so exactly one remains: cabinet "lib/" and stored "/a/b.txt" give
                    // "lib/a/b.txt".
                    resultItem.OriginalLocation
                        = m_cabinetPath.TrimEnd('/') + "/" + resultItem.OriginalLocation.TrimStart('/');
                }
                catch (InvalidOperationException)
                {
                    return null;
                }

                return resultItem;
            }
        }

        /// <summary>与えたごみ箱フォルダ情報から、フォルダを作成する</summary>
        /// <param name="i_directoryInfo">作成予定のフォルダ情報</param>
        private static void createDirectory(CDtDirectoryInfo i_directoryInfo)
        {
            try
            {
                // Directory.CreateDirectory also creates any missing parents and does nothing for
                // an existing folder.
                Directory.CreateDirectory(i_directoryInfo.FullName);
            }
            catch (UnauthorizedAccessException ex)
            {
                // Only access denied is translated here. IO errors propagate, and in initialize
                // they are checked for a full disk.
                throw CDtUnauthorizedAccessException.NewInstance(
                    "failed due to the problem of access authority. i_Path=" + i_directoryInfo.FullName, ex);
            }
        }

        /// <summary>ごみ箱下のファイルを空にする</summary>
        /// <exception cref="CDtArgumentException">情報ファイルの中身がおかしい場合 (呼び出し元のExceptionがCDtRecycleException.CDtArgumentExceptionです)</exception>
        public void Clear()
        {
            lock (this)
            {
                // Monitor lets the same thread take the lock on this again, so Delete can call
                // this while already holding it. Unlike GetRecycleBinItems, it loads information
                // files without the existence check, so entries whose stored content is gone are
                // still passed to the operators.
                this.Clear(this.loadGarbageInfoFiles(false));
            }
        }

        /// <summary>情報から、ごみ箱下の情報ファイルが示すファイル・フォルダを削除する</summary>
        /// <param name="items">ごみ箱中のファイル・フォルダ情報</param>
        public void Clear(IList<CDtRecycleBinItem> items)
        {
            if (items == null)
            {
                // A null list is a no-op.
                return;
            }

            // 各ファイル・フォルダを削除
            foreach (CDtRecycleBinItem item in items)
            {
                // Items are cleared one at a time in list order. An exception from an operator
                // stops the loop and leaves later items in place. This overload takes no lock of
                // its own.
                this.GetRecycleBinItemOperatorTemplate(item.ItemType).Clear(item);
            }
        }

        /// <summary>ごみ箱ディレクトリ内の再帰的に削除</summary>
        public void Delete()
        {
            Mutex mutex = null;
            bool isLocked = false;
            // Removes this cabinet's whole local slot: stored items, id.seq, the g folder, the bin
            // folder, Recycler.xml and the slot folder, in that order. It always works on the
            // local root, whatever the library's recycle mode.
            try
            {
                // this is locked before the mutex, in the order RecycleBinDirectoryInfo takes them,
                // because Clear below locks this while the mutex is held.
                Monitor.Enter(this, ref isLocked);
                s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // ごみ箱を管理しているフォルダ
                CDtDirectoryInfo rootDirectoryInfo = new CDtDirectoryInfo(RECYCLEBIN_ALL_FOLDER_PATH);

                // ルートフォルダがない場合は存在するはずがない
                if (!rootDirectoryInfo.Exists)
                {
                    // With no shared root there is nothing to delete. No mutex has been taken yet,
                    // so the finally block only resets the state and unlocks.
                    return;
                }

                // Mutexの生成と取得
                mutex = new Mutex(false, MUTEX_NAME);
                try
                {
                    // An abandoned mutex is handled as in initialize: ownership has still been
                    // granted, so work carries on.
                    mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                { }
                CDtDirectoryInfo[] allFolderList = this.DirectoryInfoGetDirectoriesWrap(rootDirectoryInfo);

                // 存在するごみ箱フォルダ名
                string deleteAttention = string.Empty;
                CDtRecycleXmlLoadException saveException = null;
                // ごみ箱用フォルダ検索
                foreach (CDtDirectoryInfo di in allFolderList)
                {
                    // ごみ箱用XMLのパス名を生成
                    string recycleBinXmlPath = Path.Combine(
                        RECYCLEBIN_ALL_FOLDER_PATH + di.Name, XML_INFO_FlLE_NAME);

                    try
                    {
                        // ごみ箱用ディレクトリ名であれば
                        if (this.isRecycleBinDirectoryName(recycleBinXmlPath))
                        {
                            // フォルダー名を保存しループを抜ける
                            deleteAttention = di.Name;
                            break;
                        }
                    }
                    catch (CDtRecycleXmlLoadException ex)
                    {
                        // Unlike initialize, an unreadable claim file is logged and kept rather
                        // than deleted.
                        s_logger.LogErrorException(ex);
                        saveException = ex;
                    }
                }

                // ごみ箱用フォルダなしの場合
                if (string.IsNullOrEmpty(deleteAttention))
                {
                    if (saveException != null)
                    {
                        // The XML failure is raised only when no slot matched, and the catch below
                        // wraps it like any other error.
                        throw saveException;
                    }
                    //操作対象ではない為、削除しない。
                    return;
                }

                // ごみ箱用フォルダのパスを生成
                string recycleBinFolderPath =
                    rootDirectoryInfo.FullName + deleteAttention + Path.DirectorySeparatorChar;

                // m_recycleBinDirectoryInfo is pointed at the found bin so that Clear, through
                // RecycleBinDirectoryInfo, lists this slot's information files instead of running
                // initialize.
                this.m_recycleBinDirectoryInfo = new CDtDirectoryInfo(
                    recycleBinFolderPath + RECYCLEBIN_NAME);

                // ごみ箱下のごみ箱IDに集約されている削除予定ファイルをすべて削除
                if (this.m_recycleBinDirectoryInfo.Exists)
                {
                    this.Clear();
                }

                // 管理ファイル「id.seq」削除
                string idSeqPath = recycleBinFolderPath + RECYCLEBIN_NAME + Path.DirectorySeparatorChar + "id.seq";
                // Each removal checks for existence first, so a slot left half removed by an
                // earlier failure can be deleted again.
                if (CDtDotNetIoApiWrapper.FileExistsWrap(idSeqPath))
                {
                    this.FileDeleteIgnoreException(idSeqPath);
                }
                // 作成された {RECYCLEBIN}/g フォルダを削除
                string gFolderPath = recycleBinFolderPath + RECYCLEBIN_NAME + Path.DirectorySeparatorChar + "g";
                if (CDtDotNetIoApiWrapper.DirectoryExistsWrap(gFolderPath))
                {
                    this.DirectoryDeleteWrap(gFolderPath, false);
                }

                // {RECYCLEBIN}フォルダを削除
                if (CDtDotNetIoApiWrapper.DirectoryExistsWrap(this.m_recycleBinDirectoryInfo.FullName))
                {
                    this.DirectoryDeleteWrap(this.m_recycleBinDirectoryInfo.FullName, false);
                }

                // ごみ箱用ディレクトリの中身を削除
                string recyclebinXmlPath = recycleBinFolderPath + XML_INFO_FlLE_NAME;

                // ごみ箱用XMLファイルを削除
                if (CDtDotNetIoApiWrapper.FileExistsWrap(recyclebinXmlPath))
                {
                    this.FileDeleteIgnoreException(recyclebinXmlPath);
                }
                // ごみ箱用フォルダを削除
                if (CDtDotNetIoApiWrapper.DirectoryExistsWrap(rootDirectoryInfo.FullName + deleteAttention))
                {
                    // The slot folder goes last, after its known contents have been removed.
                    this.DirectoryDeleteWrap(rootDirectoryInfo.FullName + deleteAttention, false);
                }
            }
            catch (System.Exception ex)
            {
                s_logger.LogErrorException(ex);
                // Every failure, including the rethrown XML error, reaches the caller as
                // CDtDMSException with the original as its inner exception.
                throw CDtDMSException.NewInstance(
                    "couldnt delete recyclebin directory", ex);
            }
            finally
            {
                if (mutex != null)
                {
                    try
                    {
                        mutex.ReleaseMutex();
                    }
                    catch (System.Exception) { }

                    mutex.Close();
                }
                // Reset in every case, so the next RecycleBinDirectoryInfo access runs initialize
                // again, which claims a new slot when one is needed.
                this.m_recycleBinDirectoryInfo = null;
                if (isLocked)
                {
                    // Exit runs only if Enter succeeded, as recorded in isLocked, and only after
                    // the mutex has been released, the reverse of the order they were taken.
                    Monitor.Exit(this);
                }
                s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>ごみ箱に入っているアイテム情報を取得する</summary>
        /// <exception cref="CDtArgumentException">情報ファイルの中身がおかしい場合 (CDtRecycleException.CDtArgumentExceptionです)</exception>
        /// <returns>アイテム情報リスト</returns>
        public IList<CDtRecycleBinItem> GetRecycleBinItems()
        {
            // Passes true for the existence check, so only entries whose content is still present
            // in the bin are listed.
            return this.loadGarbageInfoFiles(true);
        }

        /// <summary>ごみ箱に入っているアイテム情報を指定個数分取得する</summary>
        /// <param name="i_maxCount">取得最大個数(範囲:0以上の数値を入力してください)<br />
        /// 0が指定された場合は、常に空のリストを返戻する。</param>
        /// <param name="io_pagingKey">次回取得時の先頭を示すオブジェクト(入力：先頭データを指すオブジェクト／出力：次回データ先頭を指すオブジェクト)</param>
        /// <exception cref="CDtArgumentException">
        /// i_maxCountに負の値が指定された場合 (CDtRecycleException.CDtArgumentExceptionです)<br />
        /// 情報ファイルの中身がおかしい場合 (CDtRecycleException.CDtArgumentExceptionです)</exception>
        /// <returns>アイテム情報リスト</returns>
        public IList<CDtRecycleBinItem> GetRecycleBinItems(int i_maxCount, ref string io_pagingKey)
        {
            // 引数が負の値なら例外送出
            if (i_maxCount < 0)
            {
                throw CDtArgumentException.NewInstance(
                "Argument i_maxCount expected positive number, but given [" + i_maxCount + "]");
            }
            // カウントが0なら即座にリターン
            if (i_maxCount == 0)
            {
                return new List<CDtRecycleBinItem>();
            }

            int startIndex = getStartIndex(io_pagingKey);

            // The cast holds because loadGarbageInfoFiles builds a List. The full list is reloaded
            // on every page request.
            List<CDtRecycleBinItem> allItems
                = (List<CDtRecycleBinItem>)this.GetRecycleBinItems();

            IList<CDtRecycleBinItem> resultItems;
            // With 25 items and i_maxCount 10, a null key gives items 0–9 and key "10", then items
            // 10–19 and key "20", then items 20–24 with the key set to null, which marks the end.
            // The key is an index into the list as reloaded on each call, so items added or
            // removed between calls shift the pages. A key beyond the item count gives an empty
            // final page.
            if (startIndex > allItems.Count)
            {
                // A key past the end is clamped to the item count, so GetRange below returns an
                // empty final page instead of throwing.
                startIndex = allItems.Count;
            }
            if (allItems.Count <= (startIndex + i_maxCount))
            {
                resultItems = allItems.GetRange(startIndex, allItems.Count - startIndex);
                // A null key tells the caller there is nothing more to fetch.
                io_pagingKey = null;
            }
            else
            {
                resultItems = allItems.GetRange(startIndex, i_maxCount);
                // The key is written with a fresh NumberFormatInfo, matching how getStartIndex
                // parses it, so it does not depend on the current culture.
                io_pagingKey = (startIndex + resultItems.Count).ToString(new NumberFormatInfo());
            }

            return resultItems;
        }

        /// <summary>ページングキーから取得開始位置を取得する</summary>
        /// <param name="pagingKey">キー文字列。先頭から取得する場合はnullで呼び出します</param>
        /// <returns>指定されたキー文字列に対応するリスト内での先頭位置</returns>
        private static int getStartIndex(string pagingKey)
        {
            int startIndex = 0;
            // A null key means the first page. A key that is not a number, or too large for an
            // int, becomes CDtArgumentException.
            if (pagingKey != null)
            {
                try
                {
                    startIndex = int.Parse(
                        pagingKey, new NumberFormatInfo());
                }
                catch (ArgumentNullException ex)
                {
                    throw CDtArgumentException.NewInstance(ex.Message, ex);
                }
                catch (FormatException ex)
                {
                    throw CDtArgumentException.NewInstance(ex.Message, ex);
                }
                catch (OverflowException ex)
                {
                    throw CDtArgumentException.NewInstance(ex.Message, ex);
                }
            }
            return startIndex;
        }

        /// <summary>ごみ箱中情報ファイルで指定バイナリファイルをi_recycleBinUsedの指定に従って復元する</summary>
        /// <param name="items">復元対象のごみ箱アイテム情報</param>
        /// <param name="i_recycleBinUsed">ごみ箱機能の使用／未使用</param>
        public void Restore(IList<CDtRecycleBinItem> items, int i_recycleBinUsed)
        {
            // Delegates with i_isReadOnlyOperation set to false.
            this.Restore(items, false, i_recycleBinUsed);
        }

        /// <summary>ごみ箱中情報ファイルで指定バイナリファイルをi_recycleBinUsedの指定に従って復元する</summary>
        /// <param name="items">復元対象のごみ箱アイテム情報</param>
        /// <param name="i_recycleBinUsed">ごみ箱機能の使用／未使用</param>
        /// <param name="i_progress">進捗状況フィードバックオブジェクト</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        public void Restore(IList<CDtRecycleBinItem> items, int i_recycleBinUsed, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // Delegates with i_isReadOnlyOperation set to false, passing on the progress sink and
            // token.
            this.Restore(items, false, i_recycleBinUsed, i_progress, i_cancellationToken);
        }

        /// <summary>ごみ箱中情報ファイルで指定バイナリファイルをi_recycleBinUsedの指定に従って復元する</summary>
        /// <param name="items">復元対象のごみ箱アイテム情報</param>
        /// <param name="i_isReadOnlyOperation">ReadOnlyインスタンスの特別対応有無</param>
        /// <param name="i_recycleBinUsed">ごみ箱機能の使用／未使用</param>
        public void Restore(IList<CDtRecycleBinItem> items, bool i_isReadOnlyOperation, int i_recycleBinUsed)
        {
            if (items == null)
            {
                // A null list is a no-op.
                return;
            }

            // 各ファイル・フォルダを復元
            foreach (CDtRecycleBinItem item in items)
            {
                // This overload never checks for cancellation and passes a default token and no
                // progress sink to each restore.
                this.GetRecycleBinItemOperatorTemplate(item.ItemType).RestoreFrom(item, i_isReadOnlyOperation, i_recycleBinUsed, null, default(CancellationToken));
            }
        }

        /// <summary>ごみ箱中情報ファイルで指定バイナリファイルをi_recycleBinUsedの指定に従って復元する</summary>
        /// <param name="items">復元対象のごみ箱アイテム情報</param>
        /// <param name="i_isReadOnlyOperation">ReadOnlyインスタンスの特別対応有無</param>
        /// <param name="i_recycleBinUsed">ごみ箱機能の使用／未使用</param>
        /// <param name="i_progress">進捗状況フィードバックオブジェクト</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        public void Restore(IList<CDtRecycleBinItem> items, bool i_isReadOnlyOperation, int i_recycleBinUsed, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            if (items == null)
            {
                return;
            }

            // 各ファイル・フォルダを復元
            foreach (CDtRecycleBinItem item in items)
            {
                // キャンセルリクエストが来ている場合
                if (i_cancellationToken.IsCancellationRequested)
                {
                    // Checked before each item, so items restored before the request stay restored
                    // when the loop stops.
                    throw new CDtOperationCanceledException("CancellationRequested!", 1);
                }
                this.GetRecycleBinItemOperatorTemplate(item.ItemType).RestoreFrom(item, i_isReadOnlyOperation, i_recycleBinUsed, i_progress, i_cancellationToken);
            }
        }

        #endregion

        /*==========================================================*/
        /*                 内部メソッド                             */
        /*==========================================================*/
        #region -----------------Internal Methodss

        /// <summary>アイテムタイプに基づいて、ごみ箱アイテムオペレータを取得する</summary>
        /// <param name="type">アイテムタイプ</param>
        /// <returns>取得したアイテムタイプの種別にあったファイル・フォルダ操作オペレータ</returns>
        private IDtRecycleBinItemOperator GetRecycleBinItemOperatorTemplate(DtItemType type)
        {
            // FOLDER selects the folder operator; any other type, FILE included, uses the file
            // operator.
            if (DtItemType.FOLDER.Equals(type))
            {
                if (this.m_folderOperator == null)
                {
                    // Each operator is created once, on first need, and reused afterwards. It
                    // receives the bin directory info as it is at that moment, and reading
                    // RecycleBinDirectoryInfo may create the bin first.
                    this.m_folderOperator = new CDtRecycleBinFolderOperator(
                                                    this.RecycleBinDirectoryInfo, m_cabinetPath, this.m_isFat32);
                }
                return this.m_folderOperator;
            }

            if (this.m_fileOperator == null)
            {
                this.m_fileOperator = new CDtRecycleBinFileOperator(
                                                this.RecycleBinDirectoryInfo, m_cabinetPath, this.m_isFat32);
            }
            return this.m_fileOperator;
        }

        /// <summary> ごみ箱ディレクトリ情報 </summary>
        /// <remarks>ちゃんと生成されていなければ即時生成して渡す。</remarks>
        /// <value>CDtDirectoryInfo</value>
        internal CDtDirectoryInfo RecycleBinDirectoryInfo
        {
            get
            {
                // Concurrent first accesses on one instance wait here, so initialize runs once
                // instead of racing to claim two slots.
                lock (this)
                {
                    // initialize runs when no bin is known yet or the known folder has
                    // disappeared, for example after Delete. Otherwise the cached info is returned
                    // without touching the mutex.
                    if (this.m_recycleBinDirectoryInfo == null ||
                        (this.m_recycleBinDirectoryInfo != null && !this.m_recycleBinDirectoryInfo.Exists))
                    {
                        this.initialize();
                    }
                    return this.m_recycleBinDirectoryInfo;
                }
            }
        }

        #endregion
    }
}
