/*
 * Holds the tray monitor's user settings: on/off flags, a monitoring interval, two sound file
 * paths and a list of file extensions excluded from automatic execution, each exposed through a
 * get/set property. Most flags start true; the two history-saving flags, the two
 * sound-notification flags, the folder-display flag and the exclusion-use flag start false, and
 * the two path fields start null. The exclusion list has its own path.
 * SetNonAutoExecutionExtensions replaces it with a copy, and the static Encode and Decode methods
 * turn a list into a comma-joined ini string and back. Both pass each entry through
 * convertExtensionText, so the encoded string and the decoded list hold lowercase text with a
 * leading period. ToString joins the settings into one semicolon-delimited line and reuses the
 * encoder for the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// TaskTray設定情報を取得する
    /// </summary>
    public class CDtTaskTraySettingInfo
    {
        /// <summary>
        /// 監視対象を監視するかどうかのフラグ
        /// </summary>
        private bool m_isMonitorNewArrival = true;

        /// <summary>
        /// 新規着信アイコンを表示するかどうかのフラグ
        /// </summary>
        private bool m_isDisplayNewArrivalIcon = true;

        /// <summary>
        /// 新規着信の通知を行うかどうかのフラグ
        /// </summary>
        private bool m_isNotifyNewArrival = true;

        /// <summary>
        /// ファイル監視間隔
        /// </summary>
        private int m_monitorIntaval = 10;

        /// <summary>
        /// 新規着信のファイルリストを表示するかどうかのフラグ
        /// </summary>
        private bool m_isNotifyNewArrivalDocuments = true;

        /// <summary>
        /// サムネイルを表示するかどうかのフラグ
        /// </summary>
        private bool m_isDisplayThumbnail = true;

        /// <summary>
        /// 自動実行の通知を行うかどうかのフラグ
        /// </summary>
        private bool m_isNotifyImport = true;

        /// <summary>
        /// フォルダ表示かどうかのフラグ
        /// </summary>
        private bool m_isFolderAlwaysDisplayed;

        /// <summary>
        /// 瞬時通知を常に通知・実行終了を常に通知（最前面に表示）
        /// </summary>
        private bool m_isWindowAlwaysTopmost = true;

        /// <summary>
        /// 新規着信の履歴に記録して保存するかどうか
        /// </summary>
        private bool m_isSaveHistoryNewArrivalDocument;

        /// <summary>
        /// 自動実行の履歴に記録して保存するかどうか
        /// </summary>
        private bool m_isSaveHistoryImportDocument;

        /// <summary>
        /// 新規着信のサウンド再生・通知を行うかどうか
        /// </summary>
        private bool m_isNotifyNewArrivalWithSound;

        /// <summary>
        /// 自動実行のサウンド再生・通知を行うかどうか
        /// </summary>
        private bool m_isNotifyImportWithSound;

        /// <summary>
        /// 新規着信のデフォルトサウンドを利用するかどうかのフラグ
        /// </summary>
        private bool m_isUseDefaultSoundNewArrival = true;

        /// <summary>
        /// 自動実行のデフォルトサウンドを利用するかどうかのフラグ
        /// </summary>
        private bool m_isUseDefaultSoundImport = true;

        /// <summary>
        /// 新規着信用のサウンドファイルパス
        /// </summary>
        private string m_newArrivalSoundFilePath;

        /// <summary>
        /// 自動実行用のサウンド再生するファイルパス
        /// </summary>
        private string m_importSoundFilePath;

        /// <summary>
        /// 自動実行起動時にUIの確認メッセージを表示するかどうかのフラグ
        /// </summary>
        private bool m_isAutoExecutionStartConfirmationOfExistingFiles = true;

        /// <summary>
        /// 自動実行対象としない拡張子を使用するかどうかのフラグ
        /// </summary>
        private bool m_isUseNonAutoExecutionExtensions;

        /// <summary>
        /// 自動実行対象としない拡張子のリスト
        /// </summary>
        private List<string> m_nonAutoExecutionExtensions = new List<string>();

        /// <summary>
        /// 監視対象を監視するかどうかを参照・設定する
        /// </summary>
        public bool IsMonitorNewArrival
        {
            // Starts true. Like the other properties here, it only stores the value and raises no
            // change notification.
            get { return m_isMonitorNewArrival; }
            set { m_isMonitorNewArrival = value; }
        }

        /// <summary>
        /// 新規着信アイコンを表示するかどうかを参照・設定する
        /// </summary>
        public bool IsDisplayNewArrivalIcon
        {
            get { return m_isDisplayNewArrivalIcon; }
            set { m_isDisplayNewArrivalIcon = value; }
        }

        /// <summary>
        /// 新規着信の通知を行うかどうかを参照・設定する
        /// </summary>
        public bool IsNotifyNewArrival
        {
            get { return m_isNotifyNewArrival; }
            set { m_isNotifyNewArrival = value; }
        }

        /// <summary>
        /// ファイル監視間隔を参照・設定する
        /// </summary>
        public int MonitorIntaval
        {
            // Starts at 10. The setter stores any int as given, including zero or a negative
            // number.
            get { return m_monitorIntaval; }
            set { m_monitorIntaval = value; }
        }

        /// <summary>
        /// 新規着信のファイルリストを表示するかどうかを参照・設定する
        /// </summary>
        public bool IsNotifyNewArrivalDocuments
        {
            get { return m_isNotifyNewArrivalDocuments; }
            set { m_isNotifyNewArrivalDocuments = value; }
        }

        /// <summary>
        /// サムネイルを表示するかどうかを参照・設定する
        /// </summary>
        public bool IsDisplayThumbnail
        {
            get { return m_isDisplayThumbnail; }
            set { m_isDisplayThumbnail = value; }
        }

        /// <summary>
        /// インポートの通知を行うかどうかを参照・設定する
        /// </summary>
        public bool IsNotifyImport
        {
            get { return m_isNotifyImport; }
            set { m_isNotifyImport = value; }
        }

        /// <summary>
        /// フォルダ表示かどうかの参照・設定を行う
        /// </summary>
        public bool IsFolderAlwaysDisplayed
        {
            // Starts false, unlike the notification and display flags above it.
            get { return m_isFolderAlwaysDisplayed; }
            set { m_isFolderAlwaysDisplayed = value; }
        }

        /// <summary>
        /// 瞬時通知を常に通知・実行終了を常に通知（最前面に表示）の参照・設定を行う
        /// </summary>
        public bool IsWindowAlwaysTopmost
        {
            get { return m_isWindowAlwaysTopmost; }
            set { m_isWindowAlwaysTopmost = value; }
        }

        /// <summary>
        /// 新規着信の履歴に記録して保存するかどうかを参照・設定する
        /// </summary>
        public bool IsSaveHistoryNewArrivalDocument
        {
            // This flag and IsSaveHistoryImportDocument below both start false.
            get { return m_isSaveHistoryNewArrivalDocument; }
            set { m_isSaveHistoryNewArrivalDocument = value; }
        }

        /// <summary>
        /// 自動実行の履歴に記録して保存するかどうかを参照・設定する
        /// </summary>
        public bool IsSaveHistoryImportDocument
        {
            get { return m_isSaveHistoryImportDocument; }
            set { m_isSaveHistoryImportDocument = value; }
        }

        /// <summary>
        /// 新規着信のサウンド再生・通知を行うかどうかを参照・設定する
        /// </summary>
        public bool IsNotifyNewArrivalWithSound
        {
            // Both WithSound flags start false, while both IsUseDefaultSound flags start true.
            get { return m_isNotifyNewArrivalWithSound; }
            set { m_isNotifyNewArrivalWithSound = value; }
        }

        /// <summary>
        /// 自動実行のサウンド再生・通知を行うかどうかを参照・設定する
        /// </summary>
        public bool IsNotifyImportWithSound
        {
            get { return m_isNotifyImportWithSound; }
            set { m_isNotifyImportWithSound = value; }
        }

        /// <summary>
        /// 新規着信のデフォルトサウンドを利用するかどうかのフラグを参照・設定する
        /// </summary>
        public bool IsUseDefaultSoundNewArrival
        {
            get { return m_isUseDefaultSoundNewArrival; }
            set { m_isUseDefaultSoundNewArrival = value; }
        }

        /// <summary>
        /// 自動実行のデフォルトサウンドを利用するかどうかのフラグを参照・設定する 
        /// </summary>
        public bool IsUseDefaultSoundImport
        {
            get { return m_isUseDefaultSoundImport; }
            set { m_isUseDefaultSoundImport = value; }
        }

        /// <summary>
        /// 新規着信用のサウンドファイルパスの参照・設定を行う
        /// </summary>
        public string NewArrivalSoundFilePath
        {
            // Null until set. The setter stores any string, empty or not, and does not check that
            // the file exists.
            get { return m_newArrivalSoundFilePath; }
            set { m_newArrivalSoundFilePath = value; }
        }

        /// <summary>
        /// 自動実行用のサウンドファイルパスの参照・設定を行う
        /// </summary>
        public string ImportSoundFilePath
        {
            get { return m_importSoundFilePath; }
            set { m_importSoundFilePath = value; }
        }

        /// <summary>
        /// 自動実行起動時にUIの確認メッセージを表示するかどうかを参照・設定する
        /// </summary>
        public bool IsAutoExecutionStartConfirmationOfExistingFiles
        {
            // Starts true.
            get { return m_isAutoExecutionStartConfirmationOfExistingFiles; }
            set { m_isAutoExecutionStartConfirmationOfExistingFiles = value; }
        }
        
        /// <summary>
        /// 自動実行対象としない拡張子を使用するかどうかを参照・設定する
        /// </summary>
        public bool IsUseNonAutoExecutionExtensions
        {
            // Starts false. It is stored independently of the list, so the list can hold entries
            // while this flag is false.
            get { return m_isUseNonAutoExecutionExtensions; }
            set { m_isUseNonAutoExecutionExtensions = value; }
        }

        /// <summary>
        /// 自動実行対象としないファイルの拡張子リスト（ ｢.(ピリオド)+文字列｣ の形式）を参照する
        /// </summary>
        public IList<string> NonAutoExecutionExtensions
        {
            // Returns the stored list itself, not a copy. Add or Clear through this property
            // changes the settings directly, and entries added this way skip the lowercase and
            // leading-period normalization.
            get { return m_nonAutoExecutionExtensions; }
        }

        /// <summary>
        /// 自動実行対象としないファイルの拡張子リスト（ ｢.(ピリオド)+文字列｣ の形式）を更新する
        /// </summary>
        /// <param name="i_extensions">拡張子リスト</param>
        public void SetNonAutoExecutionExtensions(IList<string> i_extensions)
        {
            // A null argument is ignored and leaves the current list in place.
            if (i_extensions != null)
            {
                // Copies the entries into a new list, so later changes to the caller's list do not
                // reach these settings. The entries are stored as given, without normalization.
                m_nonAutoExecutionExtensions = new List<string>(i_extensions);
            }
        }

        /// <summary>
        /// 自動実行対象としないファイルの拡張子リストをiniファイルに記録する為のエンコードを行う
        /// </summary>
        /// <param name="i_extensions">拡張子リスト</param>
        /// <returns>エンコード結果文字列</returns>
        public static string EncodeNonAutoExecutionExtensions(IList<string> i_extensions)
        {
            StringBuilder extensionBuffer = new StringBuilder();

            // A null or empty list falls through and yields an empty string.
            if (i_extensions != null && 0 < i_extensions.Count)
            {
                foreach (var ext in i_extensions)
                {
                    // Null and empty entries are skipped, so ["PDF", "", null, " .Txt "] encodes
                    // to ".pdf,.txt,".
                    if (!string.IsNullOrEmpty(ext))
                    {
                        // Every written entry is followed by a comma, which leaves a trailing
                        // comma. Duplicates are kept here and are only dropped when decoding.
                        extensionBuffer.AppendFormat(CultureInfo.InvariantCulture, "{0},", convertExtensionText(ext));
                    }
                }
            }

            return extensionBuffer.ToString();
        }

        /// <summary>
        /// iniファイルに記録された拡張子リストのデコードを行う
        /// </summary>
        /// <param name="i_encodedText">エンコードされているデータ</param>
        /// <returns>デコード結果</returns>
        public static IList<string> DecodeNonAutoExecutionExtensions(string i_encodedText)
        {
            // Null or empty input returns this empty list rather than null.
            IList<string> decodedExtensions = new List<string>();
            if (!string.IsNullOrEmpty(i_encodedText))
            {
                // Splitting "pdf,.PDF,,doc," gives pdf, .PDF, an empty item, doc and another empty
                // item from the trailing comma. Both empty items are skipped below.
                var separatedTextArray = i_encodedText.Split(new[] { ',' });
                List<string> separatedExtensions = new List<string>();
                foreach (var separatedText in separatedTextArray)
                {
                    if (!string.IsNullOrEmpty(separatedText))
                    {
                        separatedExtensions.Add(convertExtensionText(separatedText));
                    }
                }
                // Distinct runs after normalization, so pdf and .PDF both become .pdf and collapse
                // into one, leaving .pdf and .doc.
                decodedExtensions = new List<string>(separatedExtensions.Distinct());
            }
            return decodedExtensions;
        }

        /// <summary>
        /// 指定した文字列を ｢.(ピリオド)+文字列｣ の形式に変換する
        /// </summary>
        /// <param name="i_targetText">変換対象の文字列</param>
        /// <returns>変換した文字列</returns>
        private static string convertExtensionText(string i_targetText)
        {
            // Null or empty input returns an empty string.
            string convertedText = string.Empty;
            if (!string.IsNullOrEmpty(i_targetText))
            {
                // Trimming and invariant lowercasing come first so the period check sees the
                // cleaned text: " TXT " becomes "txt" and then ".txt", while ".Doc" only becomes
                // ".doc".
                convertedText = i_targetText.Trim().ToLowerInvariant();
                if (!convertedText.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                {
                    convertedText = convertedText.Insert(0, ".");
                }
            }

            return convertedText;
        }

        /// <summary>
        /// 値の情報を返す
        /// </summary>
        /// <returns>すべてのパラメータ情報</returns>
        public override string ToString()
        {
            string str = string.Empty;
            // Produces ";Name:value;...;" with a leading and a trailing semicolon. Bool values
            // print as True or False, and the extension list appears in its encoded,
            // comma-terminated form.
            str =  ";IsMonitorNewArrival:" + m_isMonitorNewArrival + 
                   ";IsDisplayNewArrivalIcon:" + m_isDisplayNewArrivalIcon + 
                   ";IsNotifyNewArrival:" + m_isNotifyNewArrival +
                   ";MonitorIntaval:" + m_monitorIntaval +
                   ";IsNotifyNewArrivalDocuments:" + m_isNotifyNewArrivalDocuments +
                   ";IsDisplayThumbnail:" + m_isDisplayThumbnail +
                   ";IsNotifyImport:" + m_isNotifyImport +
                   ";IsFolderAlwaysDisplayed:" + m_isFolderAlwaysDisplayed +
                   ";IsWindowAlwaysTopmost:" + m_isWindowAlwaysTopmost +
                   ";IsSaveHistoryNewArrivalDocument:" + m_isSaveHistoryNewArrivalDocument +
                   ";IsSaveHistoryImportDocument:" + m_isSaveHistoryImportDocument +
                   ";IsAutoExecutionStartConfirmationOfExistingFiles:" + m_isAutoExecutionStartConfirmationOfExistingFiles +
                   ";IsUseNonAutoExecutionExtensions:" + m_isUseNonAutoExecutionExtensions +
                   ";NonAutoExecutionExtensions:" + EncodeNonAutoExecutionExtensions(m_nonAutoExecutionExtensions) + ";";
            
            return str;
        }
    }
}
