/*
 * Handles one Therefore add-in event: it adds the editor entry to the main or context menu and
 * prepares the selected documents for an editor. PrepareDocuments first rejects an empty
 * selection. It then downloads each document into a new trigger directory, keeping a per-document
 * file map, renames those files into SavedFilePathList, picks the launch type from the maps, and
 * checks out the first document only for the Open type. The directory, checkout and read-only
 * results stay in fields that UndoCheckOut and DeleteTriggerDirectory read later. Failures leave
 * as add-in exceptions whose code joins "MAT", CLASS_ID and a per-method step code.
 */
using Therefore.API;
using Selnevel.elroVo.Common.Therefore;
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.iW.Common.Library.Data;
using System.IO;

namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /// <summary>
    /// Holds state for one event. PrepareDocuments, UndoCheckOut and DeleteTriggerDirectory must
    /// run on the same instance, because the later two read the directory and checkout fields that
    /// PrepareDocuments sets.
    /// </summary>
    internal class CDtThereforeEventModel
    {
        /// <summary>
        /// Becomes true only when checkout fails with return code 2001 and the add-in confirms; in
        /// every other path it stays false.
        /// </summary>
        public bool ReadOnlyFlag
        {
            get { return m_readOnlyFlag; }
            private set { m_readOnlyFlag = value; }
        }

        /// <summary>
        /// Null until getDocumentsData creates the directory. All downloads and renames for this
        /// event happen inside it.
        /// </summary>
        public string TriggerDirectory
        {
            get { return m_triggerDirectory; }
            private set { m_triggerDirectory = value; }
        }

        /// <summary>
        /// Stays at None, the enum default, unless setEditorLaunchType maps a recognised launch
        /// type to Import or Open.
        /// </summary>
        public DtEditorLaunchType EditrLaunchType
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the live list object. renameFile replaces the object rather than filling it, so
        /// a reference taken before PrepareDocuments keeps pointing at the old empty list.
        /// </summary>
        public List<string> SavedFilePathList
        {
            get { return m_savedFilePathList; }
        }

        /// <summary>
        /// True only after acc.CheckOut returns without error. The confirmed read-only fallback
        /// leaves it false.
        /// </summary>
        public bool CheckOutState
        {
            get { return m_checkOutState; }
            private set { m_checkOutState = value; }
        }

        /// <summary>
        /// Set both after a successful checkout and on the confirmed read-only fallback, so a
        /// non-zero value alone does not mean a checkout happened.
        /// </summary>
        public int CheckOutDocNo
        {
            get { return m_checkOutDocNo; }
            private set { m_checkOutDocNo = value; }
        }

        /// <summary>
        /// Holds -1 until getDocumentsData runs. After that it is the category of the last index
        /// entry the loop visited, and checkOutFile and UndoCheckOut open that category.
        /// </summary>
        public int CheckOutDocumentCategoryNo
        {
            get { return m_checkOutDocumentCategoryNo; }
            private set { m_checkOutDocumentCategoryNo = value; }
        }

        /// <summary>
        /// Empty until checkOutFile opens the category. The name is read before the checkout call,
        /// so it is filled even when the checkout then fails.
        /// </summary>
        public string CheckOutDocumentCategoryName
        {
            get { return m_checkOutDocumentCategoryName; }
            private set { m_checkOutDocumentCategoryName = value; }
        }

        /// <summary>
        /// Second segment of every error code this class builds, placed after "MAT" and before the
        /// per-method step code.
        /// </summary>
        private string CLASS_ID = "03";

        //定数
        static readonly string THEREFORE_IMAGE_FOLDER_PATH =
            Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("Therefore", LocaleType.Neutral), "Image");
        /// <summary>
        /// Passed as the version argument of every Download call in getDocumentsData.
        /// </summary>
        private const int RECENT_VERSION_NUMBER = 0;
        // Event引数
        private TheEvent m_t4Event;
        // Therefore Addin情報
        private CDtThereforeAddInMain m_addinMain;
        // メニューID
        public static int MENU_ID = 20100706;
        // ダウンロードファイルパス情報
        private Dictionary<int, Dictionary<string, string>> m_downloadResultList = new Dictionary<int, Dictionary<string, string>>();
        // 変換ファイルパス情報
        private List<string> m_savedFilePathList = new List<string>();
        // EditorLaunchTypeがOpenの場合のReadOnlyフラグ
        private bool m_readOnlyFlag;
        // ダウンロードディレクトリパス
        private string m_triggerDirectory;
        // チェックアウト実行判定
        private bool m_checkOutState;
        // チェックアウトドキュメント情報
        private int m_checkOutDocNo;
        /// <summary>
        /// The initial -1 and the empty name mark that no category has been resolved yet.
        /// </summary>
        private int m_checkOutDocumentCategoryNo = -1;
        private string m_checkOutDocumentCategoryName = "";

        /// <summary>
        /// Leaves the event and add-in references null. Methods that read the event, which covers
        /// menus, downloads and checkout, need the two-argument constructor.
        /// </summary>
        public CDtThereforeEventModel()
        {
        }

        // Thereforeイベント引数を渡してインスタンス作成
        public CDtThereforeEventModel(TheEvent i_e, CDtThereforeAddInMain i_addinMain)
        {
            // The event supplies the server, the selected index data and the menu. In this class
            // the add-in reference is used only to ask for confirmation when checkout returns
            // 2001.
            m_t4Event = i_e;
            m_addinMain = i_addinMain;
        }

        // メインメニューにメニューを追加
        public void CreateMenu(CDtResource i_resource)
        {
            try
            {
                // The method name is resolved through reflection for the start and end log
                // entries. The try has no catch, so any error propagates unwrapped after the
                // finally writes the end log.
                CDtThereforeAddInDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                //--- add the menu to main menu
                TheMenu MyT4Menu;

                // Creates the menu item as a COM instance from its registered class id and casts
                // it to TheMenu. The cast throws InvalidCastException if the created object does
                // not implement that interface.
                MyT4Menu = (TheMenu)System.Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("F1741B05-2CCF-49F6-9830-B1166480DC87")));
                // The context menu item uses the same MENU_ID, so both entries carry one command
                // id.
                MyT4Menu.ID = MENU_ID;
                MyT4Menu.Text = i_resource.GetResourceString("glossary", "GL_MAT_0000_0002");
                // The icon sits in the Image folder under the common app-data Therefore path. That
                // path is computed once, when the class is initialised.
                MyT4Menu.Image = Path.Combine(THEREFORE_IMAGE_FOLDER_PATH, "dt_editor.bmp");
                m_t4Event.Menu.Add(MyT4Menu);
                MyT4Menu.Checked = true;

            }
            finally
            {
                // Runs whether or not the menu was added, so start and end log entries always pair
                // up.
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        // コンテキストメニューを作成
        public void CreateContextMenu(CDtResource i_resource)
        {
            try
            {
                // Same logging pattern as CreateMenu: no catch, so failures from the event menu
                // propagate unchanged.
                CDtThereforeAddInDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A separator is added first, so each call appends two entries to the context
                // menu.
                m_t4Event.Menu.AddSeparator();
                m_t4Event.Menu.Add(i_resource.GetResourceString("glossary", "GL_MAT_0000_0003"), MENU_ID);

            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        // ドキュメント準備処理
        public void PrepareDocuments()
        {
            // ドキュメント存在チェック
            checkExistDocuments();

            // ドキュメント取得処理
            getDocumentsData();

            // ファイルリネーム処理
            renameFile();

            // Reached only if the three earlier steps returned, since each throws on failure. The
            // launch type tested here was set at the end of getDocumentsData. Import or None skips
            // checkout, leaving CheckOutState false.
            if (isNessaryCheckout() == true)
            {
                // チェックアウト処理
                checkOutFile();
            }

        }

        // トリガーディレクトリ削除処理
        public void DeleteTriggerDirectory()
        {
            // Step code 03 identifies this method in the error codes it builds.
            string StringErrorCode = "03";

            // Each .NET path exception maps to its own validation code. ArgumentNullException
            // precedes ArgumentException, and PathTooLongException and DirectoryNotFoundException
            // precede IOException, because each is a subclass of the later catch and would
            // otherwise be caught there. Anything else becomes a base add-in exception with
            // INTERNAL_ERROR.
            try
            {
                CDtThereforeAddInDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Directory.Exists returns false for a null or missing path. Calling this before
                // getDocumentsData, or again after a successful delete, therefore does nothing.
                if (Directory.Exists(TriggerDirectory) == true)
                {
                    // トリガーディレクトリを削除です。
                    CDtThereforeUtility.DeleteThereforeDirectory(TriggerDirectory);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "access permission error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_UNAUTHORIZED_ACCESS));
            }
            catch (ArgumentNullException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "argument null error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NULL));

            }
            catch (ArgumentException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "argument error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_INVALID));
            }
            catch (PathTooLongException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "path length too long error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_TOOLONG));
            }
            catch (DirectoryNotFoundException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "directory not found error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NOT_FORUMD));
            }
            catch (IOException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "ioexception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_ERROR));
            }
            catch (NotSupportedException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "not supportedexception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NOT_SUPPORT));
            }
            catch (Exception e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereforeAddInExceptionBase(
                    "exception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.INTERNAL_ERROR));
            }
            finally
            {
                // The end log runs in finally, so it is written even when a wrapped exception
                // leaves the method.
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        // チェックアウト取り消し処理
        public void UndoCheckOut()
        {
            // Step code 05 identifies this method in the error codes it builds.
            string StringErrorCode = "05";

            try
            {
                // ステートメント開始ログ
                CDtThereforeAddInDefines.Logger.LogPerformanceStart("UndoCheckOut");
                // The performance span is opened first and closed last, so it encloses the
                // function start and end entries.
                CDtThereforeAddInDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Relies on CheckOutDocumentCategoryNo and CheckOutDocNo set earlier and does not
                // check CheckOutState itself. The using block disposes the category object even
                // when UndoCheckOut throws.
                using (CDtCategory acc = CDtCategory.CreateInstance(m_t4Event.Server, CheckOutDocumentCategoryNo))
                {
                    acc.UndoCheckOut(CheckOutDocNo);
                }

            }
            catch (CDtThereforeException e)
            {
                // エラーログ出力
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereforeAddInRemoteException(
                    "CDtThereforeException error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode("MAT", CLASS_ID, StringErrorCode, e._ReturnCode));
            }
            catch (Exception e)
            {
                // Failures reported by the Therefore wrapper keep their return code in the error
                // code. Anything else is reported as INTERNAL_ERROR.
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                throw new ThereforeException.CDtThereforeAddInExceptionBase(
                    "exception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.INTERNAL_ERROR));
            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // ステートメント終了ログ
                CDtThereforeAddInDefines.Logger.LogPerformanceEnd("UndoCheckOut");
            }
        }

        // ドキュメント存在チェック
        private void checkExistDocuments()
        {
            // Step code 06 identifies this check in the error code.
            string StringErrorCode = "06";

            // An empty selection is rejected before any directory is created, so nothing needs
            // cleanup. The throw sits outside any try, so the validation exception reaches the
            // caller of PrepareDocuments as built here.
            if (m_t4Event.IndexDataList.Count == 0)
            {
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                        "document is not selected.",
                        CDtErrorCodeDefinition.CreateFullErrorCode(
                                "MAT",
                                 CLASS_ID,
                                StringErrorCode,
                                CDtErrorCodeDefinition.VALID_DOCUMENT_NOT_CHOSEN));
            }

        }

        // ドキュメント取得処理
        private void getDocumentsData()
        {
            // Step code 01 identifies the download step in the error codes it builds.
            string StringErrorCode = "01";

            // Covers directory creation, every download and the launch-type decision. File-system
            // errors become validation exceptions with path codes, CDtThereforeException becomes a
            // remote exception carrying its return code, and anything else becomes INTERNAL_ERROR.
            try
            {
                // Performance and local-function logs bracket the whole download phase.
                CDtThereforeAddInDefines.Logger.LogPerformanceStart("getDocumentsData");
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);


                // A fresh directory is created on each call and stored before the loop. A later
                // DeleteTriggerDirectory can therefore remove it even when a download fails
                // partway.
                TriggerDirectory = CDtThereforeUtility.CreateThereforeDirectory();

                // 選択されているドキュメント情報の取得
                foreach (TheIndexData dat in m_t4Event.IndexDataList)
                {
                    // The category number is overwritten on every pass, so after the loop it holds
                    // the last entry's category. With one selected document that is simply its
                    // category.
                    int docNo = dat.DocNo;
                    CheckOutDocumentCategoryNo = dat.CtgryNo;

                    // Each document opens its own category object, disposed after its download.
                    // The returned map is stored under the document number. A repeated number,
                    // within one selection or from a second PrepareDocuments on this instance,
                    // makes Dictionary.Add throw ArgumentException, reported as
                    // VALID_PATH_INVALID.
                    using (CDtCategory acc =
                        CDtCategory.CreateInstance(m_t4Event.Server, dat.CtgryNo))
                    {
                        // ドキュメント取得
                        Dictionary<string, string> result = acc.Download(
                            docNo,
                            RECENT_VERSION_NUMBER,
                            TriggerDirectory);

                        // ダウンロードしたファイルパス情報を取得
                        m_downloadResultList.Add(docNo, result);
                    }
                }

                // 編集起動タイプを設定
                setEditorLaunchType();

            }
            catch (UnauthorizedAccessException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "argument null error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_UNAUTHORIZED_ACCESS));
            }
            catch (ArgumentNullException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "argument null error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NULL));

            }
            catch (ArgumentException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "argument error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                         StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_INVALID));
            }
            catch (PathTooLongException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "path length too long error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_TOOLONG));
            }
            catch (DirectoryNotFoundException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "directory not found error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NOT_FORUMD));
            }
            catch (IOException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "ioexception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_ERROR));
            }
            catch (NotSupportedException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "not supportedexception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NOT_SUPPORT));
            }
            catch (CDtThereforeException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereforeAddInRemoteException(
                    "CDtThereforeException error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        e._ReturnCode));
            }
            catch (Exception e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereforeAddInExceptionBase(
                    "exception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.INTERNAL_ERROR));
            }
            finally
            {
                // Function end is logged before the performance end, mirroring the start order.
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                CDtThereforeAddInDefines.Logger.LogPerformanceEnd("getDocumentsData");
            }
        }

        // ファイルリネーム
        private void renameFile()
        {
            // Step code 02 identifies the rename step in the error codes it builds.
            string StringErrorCode = "02";

            // A validation exception raised during the rename is logged and rethrown unchanged,
            // keeping its own code. Its catch sits before IOException and Exception so it is not
            // rewrapped. In this method IOException maps to VALID_PATH_MOVE rather than the
            // VALID_PATH_ERROR used elsewhere.
            try
            {
                // Timing covers only the rename call.
                CDtThereforeAddInDefines.Logger.LogPerformanceStart("renameFile");
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The rename uses the download maps and the trigger directory from
                // getDocumentsData, and its result replaces the list behind SavedFilePathList. If
                // it throws, the assignment never happens and the earlier list remains.
                m_savedFilePathList = CDtThereforeUtility.RenameDownloadedThereforeFiles
                     (m_downloadResultList, TriggerDirectory).ToList();

            }
            catch (CDtThereforeInvalidPathException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "invalid path.",
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_INVALID));
            }
            catch (UnauthorizedAccessException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "access permission error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_UNAUTHORIZED_ACCESS));
            }
            catch (ArgumentNullException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "argument null error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NULL));

            }
            catch (ArgumentException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "argument error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_INVALID));
            }
            catch (PathTooLongException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "path length too long error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_TOOLONG));
            }
            catch (DirectoryNotFoundException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "directory not found error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NOT_FORUMD));
            }
            catch (ThereforeException.CDtThereoforeAddInValidateException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw;
            }
            catch (IOException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "ioexception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_MOVE));
            }
            catch (NotSupportedException e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereoforeAddInValidateException(
                    "not supportedexception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.VALID_PATH_NOT_SUPPORT));
            }
            catch (Exception e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);

                // 例外を再スロー
                throw new ThereforeException.CDtThereforeAddInExceptionBase(
                    "exception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.INTERNAL_ERROR));
            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                CDtThereforeAddInDefines.Logger.LogPerformanceEnd("renameFile");
            }
        }

        // チェックアウトが必要かどうか
        private bool isNessaryCheckout()
        {
            try
            {
                // The finally writes the end log even though the method returns from inside the
                // try.
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Only Open returns true. Import, and None when setEditorLaunchType matched no
                // case, both skip checkout.
                return (EditrLaunchType == DtEditorLaunchType.Open) ? true : false;

            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        // チェックアウト処理
        private void checkOutFile()
        {
            // Step code 04 also goes into the code passed to the confirmation check below.
            string StringErrorCode = "04";
            // Declared outside the try so the catch can record the document number on the
            // read-only fallback. If the failure comes before the assignment, it is still 0.
            int docNo = default(int);

            try
            {
                CDtThereforeAddInDefines.Logger.LogPerformanceStart("checkOutFile");
                CDtThereforeAddInDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Only the first key the dictionary enumerates is checked out. checkExistDocuments
                // and the download loop ensure at least one key exists by this point.
                docNo = m_downloadResultList.Keys.First();

                // Opens the category recorded by getDocumentsData, not one derived from docNo.
                using (CDtCategory acc = CDtCategory.CreateInstance(m_t4Event.Server, CheckOutDocumentCategoryNo))
                {
                    // Read before CheckOut, so the name is kept even if the checkout is refused.
                    CheckOutDocumentCategoryName = acc.Name;
                    acc.CheckOut(docNo);
                    // State and document number are set only after CheckOut returns; if it throws,
                    // both keep their previous values.
                    CheckOutState = true;
                    CheckOutDocNo = docNo;
                }
            }
            catch (CDtThereforeException e)
            {
                // For return code 2001 the add-in is asked to confirm, using the same full code
                // that would otherwise be thrown: "MAT", "03", "04" and 2001 passed to
                // CreateFullErrorCode. On true the editor continues read-only with CheckOutState
                // still false and no exception. Any other code, or a refusal, is logged and
                // wrapped as a remote exception.
                int returnCode = e._ReturnCode;

                if (2001 == returnCode
                    && m_addinMain.IsConfirmationResult(CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        returnCode)) == true)
                {
                    changeReadOnlyFlag(true);
                    CheckOutDocNo = docNo;
                    // Returning from inside the catch still runs the finally, so the end logs are
                    // written.
                    return;
                }

                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereforeAddInRemoteException(
                    "CDtThereforeException error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        returnCode));
            }
            catch (Exception e)
            {
                // エラーログ
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                // 例外を再スロー
                throw new ThereforeException.CDtThereforeAddInExceptionBase(
                    "exception error.",
                    e,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        "MAT",
                        CLASS_ID,
                        StringErrorCode,
                        CDtErrorCodeDefinition.INTERNAL_ERROR));
            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                CDtThereforeAddInDefines.Logger.LogPerformanceEnd("checkOutFile");
            }
        }

        // 編集起動タイプを変更
        private void setEditorLaunchType()
        {
            // The launch type is derived from all download maps together. Values other than Open
            // and Import fall through the switch and leave EditrLaunchType unchanged, which is
            // None on a fresh instance.
            switch (CDtThereforeUtility.GetThereforeDownloadedFilesLaunchType(m_downloadResultList))
            {
                case DtT4LaunchType.Open:
                    EditrLaunchType = DtEditorLaunchType.Open;
                    break;
                case DtT4LaunchType.Import:
                    EditrLaunchType = DtEditorLaunchType.Import;
                    break;
            }
        }
        
        
        // ReadOnlyフラグを変更
        private void changeReadOnlyFlag(bool i_flag)
        {
            try
            {
                // In this class only the read-only fallback in checkOutFile calls this, and it
                // passes true.
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                ReadOnlyFlag = i_flag;
            }
            finally
            {
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        
    }
}
