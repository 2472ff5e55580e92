/*
 * Keeps a per-folder XML list of fax send jobs: Read turns FaxJobInfoList.xml into
 * CDtFaxSendJobInfo objects, the edit methods change that collection, and Save rewrites the whole
 * file from it. Each edit method runs one read-modify-write cycle under a single static lock, so
 * those cycles do not interleave within the process. Jobs are matched by tracking ID, by Windows
 * job ID with submission times under ten seconds apart, or by JHD ID and file name. When Read
 * returns null because no file exists, an edit either creates the file or does nothing. Read logs
 * and rethrows I/O and XML errors; Save logs and swallows them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// FAX送信ジョブ情報リストXMLクラス。
    /// </summary>
    internal static class CDtFaxJobInfoList
    {
        /// <summary>
        /// Shared by UpdateStatus, Add, AddReuploadJob, Remove and RemoveReuploadJob so that each
        /// Read, change and Save sequence finishes before another starts. Read, Save and IsExist
        /// take no lock themselves, so calling them directly is not ordered against those five
        /// methods.
        /// </summary>
        private static object s_lockObj = new object();

        #region 定数
        #region ファイル名
        /// <summary>
        /// FAX送信ジョブ情報リストXMLファイル名称
        /// </summary>
        public const string FILENAME_FAX_JOB_INFO_LIST = "FaxJobInfoList.xml";

        /// <summary>
        /// FAX送信ジョブ情報リストXMLファイル名称（バックアップ）
        /// </summary>
        public const string FILENAME_FAX_JOB_INFO_LIST_BAK = "FaxJobInfoList_bak.xml";
        #endregion

        #region ノード
        /// <summary>
        /// FAX送信ジョブ情報リストノード名称
        /// </summary>
        public const string NODE_FAX_JOB_INFO_LIST = "FaxJobInfoList";

        /// <summary>
        /// FAX送信ジョブ情報ノード名称
        /// </summary>
        public const string NODE_FAX_JOB_INFO = "FaxJobInfo";

        /// <summary>
        /// プリンター名ノード名称
        /// </summary>
        public const string NODE_PRINTER_NAME = "PrinterName";

        /// <summary>
        /// マシン名ノード名称
        /// </summary>
        public const string NODE_MACHINE_NAME = "MachineName";

        /// <summary>
        /// PrintClientノード名称
        /// </summary>
        public const string NODE_PRINT_CLIENT = "PrintClient";

        /// <summary>
        /// Windowsジョブ IDノード名称
        /// </summary>
        public const string NODE_WINDOWS_JOB_ID = "WindowsJobID";

        /// <summary>
        /// ジョブ投入時刻ノード名称
        /// </summary>
        public const string NODE_JOB_SUBMITTED_TIME = "JobSubmittedTime";

        /// <summary>
        /// ジョブ追跡IDノード名称
        /// </summary>
        public const string NODE_JOB_TRACKING_ID = "JobTrackingID";

        /// <summary>
        /// ジョブ状態ノード名称
        /// </summary>
        public const string NODE_JOB_STATE = "JobState";

        /// <summary>
        /// ダイヤル情報ノード名称
        /// </summary>
        public const string NODE_DIAL_DATA = "DialData";

        /// <summary>
        /// ダイヤル情報リストノード名称
        /// </summary>
        public const string NODE_DIAL_DATA_LIST = "DialDataList";

        /// <summary>
        /// FAXプロトコルノード名称
        /// </summary>
        public const string NODE_FAX_PROTOCOL = "FaxProtocol";

        /// <summary>
        /// FAXプロトコルリストノード名称
        /// </summary>
        public const string NODE_FAX_PROTOCOL_LIST = "FaxProtocolList";

        /// <summary>
        /// FAX番号直打ち/リダイアルフラグノード名称
        /// </summary>
        public const string NODE_FAX_NUMBER_TYPE = "FaxNumberType";

        /// <summary>
        /// FAX番号直打ち/リダイアルフラグリストノード名称
        /// </summary>
        public const string NODE_FAX_NUMBER_TYPE_LIST = "FaxNumberTypeList";

        /// <summary>
        /// ライブラリパスノード名称
        /// </summary>
        public const string NODE_LIBRARY_PATH = "LibraryPath";

        /// <summary>
        /// ファイル名ノード名称
        /// </summary>
        public const string NODE_FILE_NAME = "FileName";

        /// <summary>
        /// JHD IDノード名称
        /// </summary>
        public const string NODE_JHD_ID = "JHDID";

        /// <summary>
        /// JHD日時ノード名称
        /// </summary>
        public const string NODE_JHD_DATE = "JHDDate";
        #endregion
        #endregion

        #region パブリック

        #region 判定関数
        /// <summary>
        /// FAX送信ジョブ情報リストXMLファイルの存在確認を行います。<br />
        /// </summary>
        /// <param name="i_folderPath">ファイルフォルダパス</param>
        /// <returns>判定結果
        /// <br /><c>true</c> : ファイルに存在する
        /// <br /><c>false</c> : ファイルに存在しない</returns>
        public static bool IsExist( string i_folderPath )
        {
            bool isExist = false;
            try
            {
                // The start entry is logged before the check, and the end entry with the result is
                // logged in the finally block even if the check throws.
                CDtImporterConstants.Logger.LogFunctionStart(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );

                // Checks only the main list name. A folder holding just the backup file reports
                // false here, even though Read returns null only when both names are missing.
                isExist = File.Exists( string.Concat( i_folderPath, Path.DirectorySeparatorChar, FILENAME_FAX_JOB_INFO_LIST ) );
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    "isExist=[{0}]", isExist.ToString() );
            }

            return isExist;
        }
        #endregion

        #region 状態更新
        /// <summary>
        /// FAX送信ジョブの状態を更新する。
        /// </summary>
        /// <param name="i_jobInfo">FAX送信ジョブ情報</param>
        /// <param name="i_folderPath">FAX送信ジョブ情報リストファイルフォルダパス</param>
        public static void UpdateStatus( CDtFaxSendJobInfo i_jobInfo, string i_folderPath )
        {
            // A null job returns before the try block, so nothing is read, written or logged apart
            // from this comment entry.
            if( null == i_jobInfo )
            {
                CDtImporterConstants.Logger.LogComment( 2, "i_jobInfo is null." );
                return;
            }

            try
            {
                // The lock spans the read, the search and the save. Without it, a concurrent Add
                // or Remove could write between this method's Read and Save, and its change would
                // then be overwritten by this save.
                lock( s_lockObj )
                {
                    CDtImporterConstants.Logger.LogFunctionStart(
                        string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                        "i_jobInfo.TrackingID=[{0}], i_jobInfo.JobState=[{1}]",
                        i_jobInfo.TrackingID,
                        i_jobInfo.JobState.ToString() );

                    // Read may throw on an unreadable or malformed file. The exception leaves
                    // through the finally block below, and nothing is saved.
                    Collection<CDtFaxSendJobInfo> faxJobInfoList = Read( i_folderPath );

                    if( null == faxJobInfoList )
                    {
                        CDtImporterConstants.Logger.LogComment( 2, "faxJobInfoList is null." );
                        // With no list to update, Save is given a one-item list holding this job,
                        // so the job is recorded even though no earlier entry existed. Read also
                        // returns null when the root element is not FaxJobInfoList, and the same
                        // one-item list is then saved to that path.
                        Save( new Collection<CDtFaxSendJobInfo>() { i_jobInfo }, i_folderPath );
                        return;
                    }

                    bool isFound = false;

                    foreach( CDtFaxSendJobInfo faxPrintJobInfo in faxJobInfoList )
                    {
                        // Tracking IDs are compared ordinally, ignoring case, so "abc1" matches
                        // "ABC1". Because of the break, only the first matching entry is updated.
                        if( i_jobInfo.TrackingID.Equals( faxPrintJobInfo.TrackingID, StringComparison.OrdinalIgnoreCase ) )
                        {
                            // JobTrackingIDが一致する時だけ処理する
                            isFound = true;
                            // Only the state is copied. Every other stored field, such as dial
                            // data and file name, keeps its saved value.
                            faxPrintJobInfo.JobState = i_jobInfo.JobState;
                            break;
                        }
                    }

                    // When no entry matches, the job is not appended and nothing is saved, so a
                    // status update never adds an entry to an existing list.
                    if( isFound )
                    {
                        Save( faxJobInfoList, i_folderPath );
                    }
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );
            }
        }
        #endregion

        #region 追加
        /// <summary>
        /// FAX送信ジョブ情報リストに追加する。
        /// </summary>
        /// <param name="i_jobInfoList">FAX送信ジョブ情報リスト</param>
        /// <param name="i_folderPath">FAX送信ジョブ情報リストファイルフォルダパス</param>
        public static void Add( IList<CDtFaxSendJobInfo> i_jobInfoList, string i_folderPath )
        {
            // A null batch is ignored before any logging or file access. An empty batch still goes
            // through Read and Save, which writes a list with no jobs when the file was missing.
            if( null == i_jobInfoList )
            {
                return;
            }

            try
            {
                // The start entry is logged inside the lock, so it marks when the lock was
                // acquired rather than when the call began.
                lock( s_lockObj )
                {
                    CDtImporterConstants.Logger.LogFunctionStart(
                        string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                        "i_jobInfoList.Count=[{0}]",
                        i_jobInfoList.Count.ToString( CultureInfo.InvariantCulture ) );

                    // If Read throws, the whole batch is abandoned before anything is merged or
                    // saved.
                    Collection<CDtFaxSendJobInfo> faxJobInfoList = Read( i_folderPath );

                    if( null == faxJobInfoList )
                    {
                        CDtImporterConstants.Logger.LogComment( 2, "faxJobInfoList is null." );
                        // The incoming batch is written as given, with no merging of duplicates
                        // inside it, because there is nothing stored to match against.
                        Save( i_jobInfoList, i_folderPath );
                        return;
                    }

                    // Each incoming job is compared with every stored entry, including ones
                    // appended earlier in this same loop. Two batch items with the same tracking
                    // ID therefore end up as one entry carrying the later item's state.
                    foreach( CDtFaxSendJobInfo jobInfo in i_jobInfoList )
                    {
                        bool isFound = false;

                        foreach( CDtFaxSendJobInfo faxPrintJobInfo in faxJobInfoList )
                        {
                            // TrackingIDが取得出来た場合、かつ一致した場合
                            if( false == string.IsNullOrEmpty( jobInfo.TrackingID ) )
                            {
                                // The match is ordinal and ignores case. There is no break, so
                                // every stored entry with this tracking ID gets the new state. A
                                // job that has a tracking ID is never matched by Windows job ID.
                                if( jobInfo.TrackingID.Equals( faxPrintJobInfo.TrackingID, StringComparison.OrdinalIgnoreCase ) )
                                {
                                    // JobTrackingIDが一致する時だけ処理する
                                    isFound = true;
                                    faxPrintJobInfo.JobState = jobInfo.JobState;
                                }
                            }
                            // TrackingIDが取得出来なかった場合、WindowsジョブIDが一致し投入時刻の誤差が10秒未満の場合
                            else if (jobInfo.WindowsJobID != 0 && faxPrintJobInfo.WindowsJobID != 0
                                                         && jobInfo.WindowsJobID == faxPrintJobInfo.WindowsJobID)
                            {
                                // Fallback for a job with no tracking ID: both Windows job IDs
                                // must be non-zero and equal. The absolute gap between submission
                                // times is then found by subtracting the earlier time from the
                                // later one.
                                TimeSpan ts = TimeSpan.Zero;
                                if (jobInfo.JobSubmittedTime >= faxPrintJobInfo.JobSubmittedTime)
                                {
                                    ts = jobInfo.JobSubmittedTime - faxPrintJobInfo.JobSubmittedTime;
                                }
                                else
                                {
                                    ts = faxPrintJobInfo.JobSubmittedTime - jobInfo.JobSubmittedTime;
                                }

                                // The gap must be strictly under ten seconds. A stored 10:00:00
                                // and an incoming 10:00:09.5 match, while 10:00:10 does not. Two
                                // jobs with the same Windows job ID submitted further apart are
                                // kept as separate entries.
                                if (ts < TimeSpan.FromSeconds(10))
                                {
                                    isFound = true;
                                    faxPrintJobInfo.JobState = jobInfo.JobState;
                                }
                            }
                        }

                        // An unmatched job is appended as the caller's own object. Later state
                        // updates in this loop that match it therefore also change the caller's
                        // instance.
                        if( false == isFound )
                        {
                            faxJobInfoList.Add( jobInfo );
                        }
                    }

                    // The list is saved on every call once the file was read, whether or not
                    // anything changed. Save logs its own errors and does not report them here.
                    Save( faxJobInfoList, i_folderPath );
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );
            }
        }

        /// <summary>
        /// JHD情報から、FAX送信ジョブ情報リストにFAX情報を追加する。
        /// 同じJHD IDの情報がリストにない場合、追加を行う。
        /// </summary>
        /// <param name="i_jhdID">JHD ID</param>
        /// <param name="i_fileName">補足ファイル名</param>
        /// <param name="i_folderPath">FAX送信ジョブ情報リストファイルフォルダパス</param>
        public static void AddReuploadJob(
            string i_jhdID, string i_fileName, string i_folderPath )
        {
            // Both the JHD ID and the file name must be non-empty. Otherwise the call does nothing
            // and logs nothing.
            if( string.IsNullOrEmpty( i_jhdID ) || string.IsNullOrEmpty( i_fileName ) )
            {
                return;
            }

            try
            {
                lock( s_lockObj )
                {
                    CDtImporterConstants.Logger.LogFunctionStart(
                        string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                         "i_jhdID=[{0}], i_fileName=[{1}], ", i_jhdID, i_fileName );

                    // The new entry gets only a JHD ID and a file name; no tracking ID is set
                    // here. RemoveReuploadJob only removes entries whose tracking ID is null or
                    // empty.
                    CDtFaxSendJobInfo faxPrintJobInfo = new CDtFaxSendJobInfo();
                    faxPrintJobInfo.JHDID = i_jhdID;
                    faxPrintJobInfo.FileName = i_fileName;

                    // Read exceptions propagate out of the lock, and nothing is added.
                    Collection<CDtFaxSendJobInfo> faxJobInfoList = Read( i_folderPath );

                    if( null == faxJobInfoList )
                    {
                        CDtImporterConstants.Logger.LogComment( 2, "faxJobInfoList is null." );
                        // With no list on disk, the file is created with this single entry. A List
                        // is passed because Save accepts any IList.
                        Save( new List<CDtFaxSendJobInfo>() { faxPrintJobInfo }, i_folderPath );
                        return;
                    }

                    // Check
                    bool isFound = false;
                    foreach( CDtFaxSendJobInfo printJobInfo in faxJobInfoList )
                    {
                        // Duplicates are judged by JHD ID alone, ignoring case and the file name.
                        // If "J1" is stored with a.tif, a call with "j1" and b.tif adds nothing.
                        if( false == string.IsNullOrEmpty( printJobInfo.JHDID )
                            && i_jhdID.Equals( printJobInfo.JHDID, StringComparison.OrdinalIgnoreCase ) )
                        {
                            isFound = true;
                            break;
                        }
                    }

                    // The file is rewritten only when an entry was actually appended.
                    if( false == isFound )
                    {
                        faxJobInfoList.Add( faxPrintJobInfo );
                        Save( faxJobInfoList, i_folderPath );
                    }
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );
            }
        }
        #endregion

        #region 削除
        /// <summary>
        /// FAX送信ジョブ情報リストから削除する。
        /// </summary>
        /// <param name="i_jobInfoList">FAX送信ジョブ情報リスト</param>
        /// <param name="i_folderPath">FAX送信ジョブ情報リストファイルフォルダパス</param>
        public static void Remove( IList<CDtFaxSendJobInfo> i_jobInfoList, string i_folderPath )
        {
            // A null batch is ignored before any logging or file access.
            if( null == i_jobInfoList )
            {
                return;
            }

            try
            {
                lock( s_lockObj )
                {
                    CDtImporterConstants.Logger.LogFunctionStart(
                        string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                        "i_jobInfoList.Count=[{0}]",
                        i_jobInfoList.Count.ToString( CultureInfo.InvariantCulture ) );

                    Collection<CDtFaxSendJobInfo> faxJobInfoList = Read( i_folderPath );

                    // When no list exists, there is nothing to remove from, and no file is
                    // created.
                    if( null == faxJobInfoList )
                    {
                        CDtImporterConstants.Logger.LogComment( 2, "faxJobInfoList is null." );
                        return;
                    }

                    // For each job to remove, matches are first gathered in a separate list and
                    // removed afterwards. Removing from faxJobInfoList while the inner foreach
                    // enumerates it would throw InvalidOperationException.
                    foreach( CDtFaxSendJobInfo jobInfo in i_jobInfoList )
                    {
                        List<CDtFaxSendJobInfo> findedList = new List<CDtFaxSendJobInfo>();

                        foreach( CDtFaxSendJobInfo faxPrintJobInfo in faxJobInfoList )
                        {
                            // TrackingIDが取得出来た場合、かつ一致した場合
                            if( false == string.IsNullOrEmpty( jobInfo.TrackingID ) )
                            {
                                  // This follows the same rule as Add: the tracking ID match
                                  // ignores case and every matching entry is collected. A job with
                                  // a tracking ID is never matched by Windows job ID.
                                  if( jobInfo.TrackingID.Equals( faxPrintJobInfo.TrackingID, StringComparison.OrdinalIgnoreCase ) )
                                {
                                    // JobTrackingIDが一致する時だけ処理する
                                    findedList.Add( faxPrintJobInfo );
                                }
                            }
                            // TrackingIDが取得出来なかった場合、WindowsジョブIDが一致し投入時刻の誤差が10秒未満の場合
                            else if (jobInfo.WindowsJobID != 0 && faxPrintJobInfo.WindowsJobID != 0
                                                         && jobInfo.WindowsJobID == faxPrintJobInfo.WindowsJobID)
                            {
                                // Fallback for a job without a tracking ID, using the same
                                // non-zero Windows job ID and under-ten-second rule as Add. For
                                // example, a stored 09:59:55 and an incoming 10:00:03 differ by 8
                                // seconds, so that entry is collected.
                                TimeSpan ts = TimeSpan.Zero;
                                if (jobInfo.JobSubmittedTime >= faxPrintJobInfo.JobSubmittedTime)
                                {
                                    ts = jobInfo.JobSubmittedTime - faxPrintJobInfo.JobSubmittedTime;
                                }
                                else
                                {
                                    ts = faxPrintJobInfo.JobSubmittedTime - jobInfo.JobSubmittedTime;
                                }

                                if (ts < TimeSpan.FromSeconds(10))
                                {
                                    findedList.Add(faxPrintJobInfo);
                                }
                            }
                        }

                        if( null != findedList
                            && 0 < findedList.Count )
                        {
                            // Each collected entry is removed from the stored list. A job that
                            // matched nothing leaves the list unchanged.
                            foreach( CDtFaxSendJobInfo jobInfoToDelete in findedList )
                            {
                                faxJobInfoList.Remove( jobInfoToDelete );
                            }
                        }
                    }

                    // The list is saved even when nothing matched, so the file is rewritten on
                    // every call that found a list.
                    Save( faxJobInfoList, i_folderPath );
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );
            }
        }

        /// <summary>
        /// JHD情報から、FAX送信ジョブ情報リストからFAX情報を削除する。
        /// JHDIDとファイル名が合致し、かつTrackingIDがない要素を削除する。
        /// </summary>
        /// <param name="i_jhdID">JHD ID</param>
        /// <param name="i_fileName">補足ファイル名</param>
        /// <param name="i_folderPath">FAX送信ジョブ情報リストファイルフォルダパス</param>
        public static void RemoveReuploadJob( string i_jhdID, string i_fileName, string i_folderPath )
        {
            // Both values must be non-empty. Otherwise the call returns before any logging or file
            // access.
            if( string.IsNullOrEmpty( i_jhdID ) || string.IsNullOrEmpty( i_fileName ) )
            {
                return;
            }

            try
            {
                lock( s_lockObj )
                {
                    CDtImporterConstants.Logger.LogFunctionStart(
                        string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                         "i_jhdID=[{0}], i_fileName=[{1}], ", i_jhdID, i_fileName );

                    Collection<CDtFaxSendJobInfo> faxJobInfoList = Read( i_folderPath );

                    if( null == faxJobInfoList )
                    {
                        CDtImporterConstants.Logger.LogComment( 2, "faxJobInfoList is null." );
                        // When no list exists, there is nothing to remove, and no file is created.
                        return;
                    }

                    // Check
                    CDtFaxSendJobInfo infoToDelete = null;
                    foreach( CDtFaxSendJobInfo faxJobInfo in faxJobInfoList )
                    {
                        // An entry qualifies only when its JHD ID and file name both match,
                        // ignoring case, and it has no tracking ID. Entries carrying a tracking ID
                        // are never removed by this method.
                        if( !string.IsNullOrEmpty( faxJobInfo.JHDID )
                            && !string.IsNullOrEmpty( faxJobInfo.FileName )
                            && i_jhdID.Equals( faxJobInfo.JHDID, StringComparison.OrdinalIgnoreCase )
                            && i_fileName.Equals( faxJobInfo.FileName, StringComparison.OrdinalIgnoreCase )
                            && string.IsNullOrEmpty( faxJobInfo.TrackingID ) )
                        {
                            // There is no break, so when several entries qualify the last one in
                            // file order is chosen. Only that one entry is removed per call.
                            infoToDelete = faxJobInfo;
                        }
                    }

                    // Save runs only when an entry was actually removed.
                    if( null != infoToDelete )
                    {
                        faxJobInfoList.Remove( infoToDelete );
                        Save( faxJobInfoList, i_folderPath );
                    }
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );
            }
        }
        #endregion

        #region 読込
        /// <summary>
        /// FAX送信ジョブ情報リストXMLファイルから印刷ジョブ情報を復元する。
        /// </summary>
        /// <param name="i_folderPath">ファイルフォルダパス</param>
        /// <returns>FAX送信ジョブ情報リスト情報</returns>
        public static Collection<CDtFaxSendJobInfo> Read( string i_folderPath )
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );

                // Both paths are built by plain concatenation with the platform separator, so
                // i_folderPath should not already end in a separator.
                string filePath = string.Concat( i_folderPath, Path.DirectorySeparatorChar, FILENAME_FAX_JOB_INFO_LIST );
                // The backup name takes part only in the existence check below; the load itself is
                // given the main path.
                string filePathBak = string.Concat( i_folderPath, Path.DirectorySeparatorChar, FILENAME_FAX_JOB_INFO_LIST_BAK );
                Collection<CDtFaxSendJobInfo> faxJobInfoList = null;
                XmlDocument document = new XmlDocument();

                // Fileが存在しない
                if ( !File.Exists( filePath ) &&
                     !File.Exists( filePathBak ) )
                {
                    // A missing file is logged as an error when IsEnableUpload is true and only as
                    // a level-2 comment otherwise. Either way, null is returned.
                    if ( CDtImporterManager.Instance.IsEnableUpload )
                    {
                        CDtImporterConstants.Logger.LogError( "File not found. {0} at {1}",
                                                              filePath,
                                                              string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name,
                                                                             ".",
                                                                             MethodBase.GetCurrentMethod().Name ) );
                    }
                    else
                    {
                        CDtImporterConstants.Logger.LogComment( 2, "File not found. {0} at {1}",
                                                              filePath,
                                                              string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name,
                                                                             ".",
                                                                             MethodBase.GetCurrentMethod().Name ) );
                    }
                    return faxJobInfoList;
                }

                // CIwFile.Load fills the document in place through the ref parameter. Any XML or
                // I/O errors it raises are handled by the catch blocks below.
                CIwFile.Load( ref document, filePath );

                // The root must be named exactly FaxJobInfoList (ordinal, case-sensitive). Any
                // other root, or a document with no root, leaves the result null, and the edit
                // methods then act as if no file existed.
                if( null != document.DocumentElement
                    && document.DocumentElement.Name.Equals( NODE_FAX_JOB_INFO_LIST ) )
                {
                    // The collection is created only after the root check passes. That is what
                    // separates an empty list (root present, no jobs) from null.
                    if( null == faxJobInfoList )
                    {
                        faxJobInfoList = new Collection<CDtFaxSendJobInfo>();
                    }

                    if( document.DocumentElement.HasChildNodes )
                    {
                        foreach( XmlNode node in document.DocumentElement.ChildNodes )
                        {
                            // Only FaxJobInfo children become jobs. Other elements, comments and
                            // whitespace nodes are skipped by this exact-name check.
                            if( node.Name.Equals( NODE_FAX_JOB_INFO ) )
                            {
                                // The cast yields null for a node that is not an XmlElement. The
                                // helper then returns null, and the next check drops it.
                                CDtFaxSendJobInfo loadFaxPrintJobInfo = loadUploadedFaxImage( node as XmlElement );
                                if( null != loadFaxPrintJobInfo )
                                {
                                    faxJobInfoList.Add( loadFaxPrintJobInfo );
                                }
                            }
                        }
                    }
                }

                return faxJobInfoList;
            }
            catch( XmlException ex )
            {
                // Each listed exception type is logged and rethrown unchanged, so callers such as
                // Add see the original exception. Other exception types propagate without this log
                // entry.
                CDtImporterConstants.Logger.LogErrorException( ex );
                throw;
            }
            catch( IOException ex )
            {
                CDtImporterConstants.Logger.LogErrorException( ex );
                throw;
            }
            catch( UnauthorizedAccessException ex )
            {
                CDtImporterConstants.Logger.LogErrorException( ex );
                throw;
            }
            catch( NotSupportedException ex )
            {
                CDtImporterConstants.Logger.LogErrorException( ex );
                throw;
            }
            catch( System.Security.SecurityException ex )
            {
                CDtImporterConstants.Logger.LogErrorException( ex );
                throw;
            }
            finally
            {
                // Runs on both a normal return and a rethrow, so every Read call that got past the
                // try has an end entry.
                CDtImporterConstants.Logger.LogFunctionEnd(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );
            }
        }
        #endregion

        #region 保存
        /// <summary>
        /// FAX送信ジョブ情報リストXMLファイルに印刷ジョブ情報を保存する。
        /// </summary>
        /// <param name="i_faxJobInfoList">FAX送信ジョブ情報リスト情報</param>
        /// <param name="i_folderPath">ファイルフォルダパス</param>
        public static void Save( IList<CDtFaxSendJobInfo> i_faxJobInfoList, string i_folderPath )
        {
            try
            {
                // A null list writes nothing and returns before the start log. An empty list still
                // produces a file holding only the root element.
                if( null == i_faxJobInfoList )
                {
                    return;
                }

                CDtImporterConstants.Logger.LogFunctionStart(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );

                // A new document is built on every save, so the file reflects exactly the given
                // list. Anything Read skipped, such as unknown elements, is not carried over.
                XmlDocument document = new XmlDocument();
                // The declaration names UTF-8; the bytes written to disk depend on CIwFile.Save.
                XmlDeclaration xmldecl = document.CreateXmlDeclaration( "1.0", "utf-8", null );
                document.AppendChild( xmldecl );
                XmlElement faxPrintJobInfoListElement = document.CreateElement( NODE_FAX_JOB_INFO_LIST );
                document.AppendChild( faxPrintJobInfoListElement );

                foreach( CDtFaxSendJobInfo faxPrintJobInfo in i_faxJobInfoList )
                {
                    XmlElement faxPrintJobInfoElement = document.CreateElement( NODE_FAX_JOB_INFO );

                    // Every scalar field is written as an element even when its value is empty.
                    // The matching methods use IsNullOrEmpty, so null and empty fields are treated
                    // alike after a round trip.
                    XmlNode printerName = document.CreateNode( XmlNodeType.Element, NODE_PRINTER_NAME, null );
                    printerName.InnerText = faxPrintJobInfo.PrinterName;
                    faxPrintJobInfoElement.AppendChild( printerName );

                    XmlNode machineName = document.CreateNode( XmlNodeType.Element, NODE_MACHINE_NAME, null );
                    machineName.InnerText = faxPrintJobInfo.MachineName;
                    faxPrintJobInfoElement.AppendChild( machineName );

                    XmlNode printClient = document.CreateNode( XmlNodeType.Element, NODE_PRINT_CLIENT, null );
                    printClient.InnerText = faxPrintJobInfo.PrintClient;
                    faxPrintJobInfoElement.AppendChild( printClient );

                    XmlNode id = document.CreateNode( XmlNodeType.Element, NODE_WINDOWS_JOB_ID, null );
                    // Written with the invariant culture; loadUploadedFaxImage reads it back with
                    // int.TryParse.
                    id.InnerText = faxPrintJobInfo.WindowsJobID.ToString( CultureInfo.InvariantCulture );
                    faxPrintJobInfoElement.AppendChild( id );

                    XmlNode time = document.CreateNode( XmlNodeType.Element, NODE_JOB_SUBMITTED_TIME, null );
                    // The time is converted to UTC and written in the round-trip "o" format, so
                    // 10:00 local at UTC+9 is stored as 01:00 with a Z suffix. DateTime.TryParse
                    // in Read turns that back into local time, so the ten-second checks in Add and
                    // Remove compare values of the same kind.
                    time.InnerText = XmlConvert.ToString( faxPrintJobInfo.JobSubmittedTime.ToUniversalTime(), "o" );
                    faxPrintJobInfoElement.AppendChild( time );

                    XmlNode trackingID = document.CreateNode( XmlNodeType.Element, NODE_JOB_TRACKING_ID, null );
                    trackingID.InnerText = faxPrintJobInfo.TrackingID;
                    faxPrintJobInfoElement.AppendChild( trackingID );

                    XmlNode state = document.CreateNode( XmlNodeType.Element, NODE_JOB_STATE, null );
                    // The enum member name is stored, not its number. Read parses it back
                    // case-sensitively with Enum.TryParse, so a name it does not recognise leaves
                    // the state at its initial value.
                    state.InnerText = faxPrintJobInfo.JobState.ToString();
                    faxPrintJobInfoElement.AppendChild( state );

                    // Dial data, protocol and number type are written as three parallel lists in
                    // FaxCommStateList order. loadUploadedFaxImage pairs them back up by position.
                    XmlNode dialDataList = document.CreateNode( XmlNodeType.Element, NODE_DIAL_DATA_LIST, null );
                    if( faxPrintJobInfo.FaxCommStateList != null )
                    {
                        foreach( CDtFaxCommInfo tmpFaxSendJobInfo in faxPrintJobInfo.FaxCommStateList )
                        {
                            XmlNode dialData = document.CreateNode( XmlNodeType.Element, NODE_DIAL_DATA, null );
                            dialData.InnerText = tmpFaxSendJobInfo.DialData;
                            dialDataList.AppendChild( dialData );
                            // Appending the same list node on each pass does not duplicate it:
                            // AppendChild first detaches a node already in the tree, and as the
                            // last child it stays in place. When FaxCommStateList is null or
                            // empty, the list element is never attached and is absent from the
                            // file.
                            faxPrintJobInfoElement.AppendChild( dialDataList );
                        }
                    }

                    XmlNode faxProtocolList = document.CreateNode( XmlNodeType.Element, NODE_FAX_PROTOCOL_LIST, null );
                    if( faxPrintJobInfo.FaxCommStateList != null )
                    {
                        foreach( CDtFaxCommInfo tmpFaxSendJobInfo in faxPrintJobInfo.FaxCommStateList )
                        {
                            XmlNode faxProtocol = document.CreateNode( XmlNodeType.Element, NODE_FAX_PROTOCOL, null );
                            // Written with the invariant culture and read back with long.TryParse.
                            faxProtocol.InnerText = tmpFaxSendJobInfo.FaxProtocol.ToString( CultureInfo.InvariantCulture );
                            faxProtocolList.AppendChild( faxProtocol );
                            faxPrintJobInfoElement.AppendChild( faxProtocolList );
                        }
                    }

                    XmlNode faxNumberTypeList = document.CreateNode( XmlNodeType.Element, NODE_FAX_NUMBER_TYPE_LIST, null );
                    if( faxPrintJobInfo.FaxCommStateList != null )
                    {
                        foreach( CDtFaxCommInfo tmpFaxSendJobInfo in faxPrintJobInfo.FaxCommStateList )
                        {
                            XmlNode faxNumberType = document.CreateNode( XmlNodeType.Element, NODE_FAX_NUMBER_TYPE, null );
                            // Written the same way as the protocol, so the three lists stay the
                            // same length for each job.
                            faxNumberType.InnerText = tmpFaxSendJobInfo.FaxNumberType.ToString( CultureInfo.InvariantCulture );
                            faxNumberTypeList.AppendChild( faxNumberType );
                            faxPrintJobInfoElement.AppendChild( faxNumberTypeList );
                        }
                    }

                    // The remaining scalar fields follow the lists. Read matches elements by name,
                    // not by position, so this order is not significant when loading.
                    XmlNode libraryPath = document.CreateNode( XmlNodeType.Element, NODE_LIBRARY_PATH, null );
                    libraryPath.InnerText = faxPrintJobInfo.LibraryPath;
                    faxPrintJobInfoElement.AppendChild( libraryPath );

                    XmlNode fileName = document.CreateNode( XmlNodeType.Element, NODE_FILE_NAME, null );
                    fileName.InnerText = faxPrintJobInfo.FileName;
                    faxPrintJobInfoElement.AppendChild( fileName );

                    XmlNode jhdID = document.CreateNode( XmlNodeType.Element, NODE_JHD_ID, null );
                    jhdID.InnerText = faxPrintJobInfo.JHDID;
                    faxPrintJobInfoElement.AppendChild( jhdID );

                    XmlNode jhdDate = document.CreateNode( XmlNodeType.Element, NODE_JHD_DATE, null );
                    jhdDate.InnerText = faxPrintJobInfo.JHDDate;
                    faxPrintJobInfoElement.AppendChild( jhdDate );

                    // The job element is attached only after all its children are built, so each
                    // FaxJobInfo element in the file is complete.
                    faxPrintJobInfoListElement.AppendChild( faxPrintJobInfoElement );
                }

                // ファイル操作はXMLの作成が成功した後に行う。
                string filePath = string.Concat( i_folderPath, Path.DirectorySeparatorChar, FILENAME_FAX_JOB_INFO_LIST );
                // Only the main list path is passed to CIwFile.Save; it runs only after every job
                // element has been built.
                CIwFile.Save( document, filePath );
            }
            catch( XmlException ex )
            {
                // Errors of the listed types are logged and swallowed, so callers such as Add
                // return normally even when the file was not written. UnauthorizedAccessException
                // is not among them and reaches the caller.
                CDtImporterConstants.Logger.LogErrorException( ex );
                return;
            }
            catch( IOException ex )
            {
                CDtImporterConstants.Logger.LogErrorException( ex );
                return;
            }
            catch( InvalidOperationException ex )
            {
                CDtImporterConstants.Logger.LogErrorException( ex );
                return;
            }
            catch( NotSupportedException ex )
            {
                CDtImporterConstants.Logger.LogErrorException( ex );
                return;
            }
            catch( System.Security.SecurityException ex )
            {
                CDtImporterConstants.Logger.LogErrorException( ex );
                return;
            }
            finally
            {
                // The end entry is logged in finally, so it also follows a swallowed error.
                CDtImporterConstants.Logger.LogFunctionEnd(
                    string.Concat( MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name ),
                    null );
            }
        }
        #endregion
        
        #endregion

        #region プライベート
        #region XMLノードからFAXアップロード履歴情報の復元
        /// <summary>
        /// <c>XmlElement</c>からFAX送信ジョブ情報への変換を行う。
        /// </summary>
        /// <param name="i_element">XMLの要素ノード</param>
        /// <returns>FAX送信ジョブ情報</returns>
        private static CDtFaxSendJobInfo loadUploadedFaxImage( XmlElement i_element )
        {
            // Returns null only for a null element. Otherwise a job object is always returned,
            // with fields missing from the XML left at their initial values.
            CDtFaxSendJobInfo faxPrintJobInfo = null;

            if( null != i_element )
            {
                faxPrintJobInfo = new CDtFaxSendJobInfo();

                Collection<string> dialDataList = new Collection<string>();
                Collection<long> faxProtocolList = new Collection<long>();
                Collection<long> faxNumberTypeList = new Collection<long>();

                // Child elements are matched by exact, case-sensitive name, and unknown names are
                // ignored. If a name repeats, the later value wins for scalar fields, while list
                // entries accumulate.
                foreach( XmlNode node in i_element.ChildNodes )
                {
                    if( node.Name.Equals( NODE_PRINTER_NAME ) )
                    {
                        faxPrintJobInfo.PrinterName = node.InnerText;
                    }
                    else if( node.Name.Equals( NODE_MACHINE_NAME ) )
                    {
                        faxPrintJobInfo.MachineName = node.InnerText;
                    }
                    else if( node.Name.Equals( NODE_PRINT_CLIENT ) )
                    {
                        faxPrintJobInfo.PrintClient = node.InnerText;
                    }
                    else if( node.Name.Equals( NODE_WINDOWS_JOB_ID ) )
                    {
                        int intValue;
                        // Text that does not parse leaves WindowsJobID at its initial value rather
                        // than failing the whole entry.
                        if( int.TryParse( node.InnerText, out intValue ) )
                        {
                            faxPrintJobInfo.WindowsJobID = intValue;
                        }
                    }
                    else if( node.Name.Equals( NODE_JOB_SUBMITTED_TIME ) )
                    {
                        DateTime dateValue;
                        // DateTime.TryParse uses the current culture and returns local time for
                        // the UTC "o" text that Save writes. Text that does not parse leaves the
                        // time at its initial value.
                        if( DateTime.TryParse( node.InnerText, out dateValue ) )
                        {
                            faxPrintJobInfo.JobSubmittedTime = dateValue;
                        }
                    }
                    else if( node.Name.Equals( NODE_JOB_TRACKING_ID ) )
                    {
                        faxPrintJobInfo.TrackingID = node.InnerText;
                    }
                    else if( node.Name.Equals( NODE_JOB_STATE ) )
                    {
                        DtJobState stateValue;
                        // Parsing is case-sensitive on the member name. On failure the state keeps
                        // its initial value.
                        if( Enum.TryParse<DtJobState>( node.InnerText, out stateValue ) )
                        {
                            faxPrintJobInfo.JobState = stateValue;
                        }
                    }
                    else if( node.Name.Equals( NODE_DIAL_DATA_LIST ) )
                    {
                        foreach( XmlNode dialDataNode in node.ChildNodes )
                        {
                            if( dialDataNode.Name.Equals( NODE_DIAL_DATA ) )
                            {
                                // Every DialData child is kept, even one with empty text, because
                                // each dial entry defines one comm entry below.
                                dialDataList.Add( dialDataNode.InnerText );
                            }
                        }
                    }
                    else if( node.Name.Equals( NODE_FAX_PROTOCOL_LIST ) )
                    {
                        foreach( XmlNode faxProtocolNode in node.ChildNodes )
                        {
                            long longValue;
                            // A protocol whose text is not a whole number is skipped rather than
                            // stored as a placeholder, which shifts later values down one
                            // position. Protocols "1", "x", "3" become [1, 3], so the second dial
                            // entry gets 3.
                            if( faxProtocolNode.Name.Equals( NODE_FAX_PROTOCOL ) && long.TryParse( faxProtocolNode.InnerText, out longValue ) )
                            {
                                faxProtocolList.Add( longValue );
                            }
                        }
                    }
                    else if( node.Name.Equals( NODE_FAX_NUMBER_TYPE_LIST ) )
                    {
                        foreach( XmlNode faxNumberTypeNode in node.ChildNodes )
                        {
                            long longValue;
                            // Number types follow the same rule as protocols: a non-numeric value
                            // is skipped, and later values move up one index.
                            if( faxNumberTypeNode.Name.Equals( NODE_FAX_NUMBER_TYPE ) && long.TryParse( faxNumberTypeNode.InnerText, out longValue ) )
                            {
                                faxNumberTypeList.Add( longValue );
                            }
                        }
                    }
                    else if( node.Name.Equals( NODE_LIBRARY_PATH ) )
                    {
                        faxPrintJobInfo.LibraryPath = node.InnerText;
                    }
                    else if( node.Name.Equals( NODE_FILE_NAME ) )
                    {
                        faxPrintJobInfo.FileName = node.InnerText;
                    }
                    else if( node.Name.Equals( NODE_JHD_ID ) )
                    {
                        faxPrintJobInfo.JHDID = node.InnerText;
                    }
                    else if( node.Name.Equals( NODE_JHD_DATE ) )
                    {
                        faxPrintJobInfo.JHDDate = node.InnerText;
                    }
                }
                // The dial data list decides how many comm entries are built, and protocol and
                // number type are taken by index when present. With dial entries A, B, C and
                // protocols [1, 2], C gets no protocol and keeps its initial value; protocols
                // beyond the dial count are dropped.
                Collection<CDtFaxCommInfo> fcCommInfoList = new Collection<CDtFaxCommInfo>();
                for( int i = 0; i < dialDataList.Count; i ++ )
                {
                    CDtFaxCommInfo faxCommInfo = new CDtFaxCommInfo();
                    faxCommInfo.DialData = dialDataList[i];
                    if( i < faxProtocolList.Count )
                    {
                        faxCommInfo.FaxProtocol = faxProtocolList[i];
                    }
                    if( i < faxNumberTypeList.Count )
                    {
                        faxCommInfo.FaxNumberType = faxNumberTypeList[i];
                    }
                    fcCommInfoList.Add( faxCommInfo );
                }
                        
                // The rebuilt list is passed to SetFaxCommStateList even when it is empty, for
                // example when the element had no DialDataList.
                faxPrintJobInfo.SetFaxCommStateList( fcCommInfoList );
            }

            return faxPrintJobInfo;
        }
        #endregion
        #endregion

    }
}
