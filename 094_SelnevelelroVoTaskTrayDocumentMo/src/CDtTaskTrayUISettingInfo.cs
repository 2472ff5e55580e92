/*
 * Keeps window sizes and column widths for the history and notification windows, plus a map from
 * folder path to expanded or collapsed state. Every size and position field starts as double.NaN,
 * so a value that was never assigned can be told apart from any real size. NaN compares unequal to
 * everything, itself included, so readers must test with double.IsNaN rather than ==. The expand
 * map starts empty. IsExpanded answers from it, returning null for unknown paths;
 * RemoveExpandedData deletes one entry; SetAllExpandStatus swaps in a whole dictionary, which
 * GetExpandData then hands back as the same live instance.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// TaskTray設定UI情報を取得する
    /// </summary>
    public class CDtTaskTrayUISettingInfo
    {
        /// <summary>
        /// 履歴画面の幅(ピクセル単位)
        /// </summary>
        private double m_historyWindowWidth = double.NaN;

        /// <summary>
        /// 履歴画面の高さ(ピクセル単位)
        /// </summary>
        private double m_historyWindowHeight = double.NaN;

        /// <summary>
        /// 新規着信欄の表示幅
        /// </summary>
        private double m_historyNewDocColumnIconWidth = double.NaN;

        /// <summary>
        /// 新規着信欄のドキュメント名の表示幅
        /// </summary>
        private double m_historyNewDocColumnDocumentWidth = double.NaN;

        /// <summary>
        /// 新規着信欄のドキュメント格納先の表示幅
        /// </summary>
        private double m_historyNewDocColumnLocationWidth = double.NaN;

        /// <summary>
        /// 新規着信欄の監視対象ファイルの変更時刻の表示幅
        /// </summary>
        private double m_historyNewDocColumnDateModifiedWidth = double.NaN;

        /// <summary>
        /// 新規着信欄の監視対象ファイルの更新者の表示幅
        /// </summary>
        private double m_historyNewDocColumnUpdaterWidth = double.NaN;

        /// <summary>
        /// 新規着信欄のイベント発生時刻の表示幅
        /// </summary>
        private double m_historyNewDocColumnDateNotifiedWidth = double.NaN;

        /// <summary>
        /// 自動実行履歴の実行中/実行済みアイコンの表示幅
        /// </summary>
        private double m_historyImportColumnIconWidth = double.NaN;

        /// <summary>
        /// 自動実行履歴のドキュメント(入力ファイル)名の表示幅
        /// </summary>
        private double m_historyImportColumnDocumentWidth = double.NaN;

        /// <summary>
        /// 自動実行履歴のドキュメント(入力ファイル)格納先の表示幅
        /// </summary>
        private double m_historyImportColumnLocationWidth = double.NaN;

        /// <summary>
        /// 自動実行履歴の実行開始時刻の表示幅
        /// </summary>
        private double m_historyImportColumnDateNotifiedWidth = double.NaN;

        /// <summary>
        /// 自動実行履歴の実行結果の表示幅
        /// </summary>
        private double m_historyImportColumnCommentWidth = double.NaN;

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の
        /// 実行中/実行済みアイコンの表示幅
        /// </summary>
        private double m_historyAutoExecutionColumnIconWidth = double.NaN;
        
        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の
        /// ドキュメント(入力ファイル)の表示幅
        /// </summary>
        private double m_historyAutoExecutionColumnDocumentWidth = double.NaN;
        
        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の
        /// ドキュメント(入力ファイル)格納先の表示幅
        /// </summary>
        private double m_historyAutoExecutionColumnLocationWidth = double.NaN;

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の
        /// 実行タイプの表示幅
        /// </summary>
        private double m_historyAutoExecutionColumnTypeWidth = double.NaN;
        
        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の
        /// 実行結果の表示幅
        /// </summary>
        private double m_historyAutoExecutionColumnResultWidth = double.NaN;

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の
        /// 実行開始時刻の表示幅
        /// </summary>
        private double m_historyAutoExecutionColumnTimeWidth = double.NaN;

        /// <summary>
        /// 通知画面のトップ(ピクセル単位)
        /// </summary>
        private double m_notificationWindowTop = double.NaN;

        /// <summary>
        /// 通知画面の左端(ピクセル単位)
        /// </summary>
        private double m_notificationWindowLeft = double.NaN;

        /// <summary>
        /// 通知画面の高さ(ピクセル単位)
        /// </summary>
        private double m_notificationWindowHeight = double.NaN;

        /// <summary>
        /// 通知画面の幅(ピクセル単位)
        /// </summary>
        private double m_notificationWindowWidth = double.NaN;
       
        /// <summary>
        /// 展開したフォルダ情報リスト
        /// </summary>
        private Dictionary<string, bool> m_expandData = new Dictionary<string, bool>();

        /// <summary>
        /// 履歴画面の幅(ピクセル単位)を参照・設定する
        /// </summary>
        public double HistoryWindowWidth
        {
            // Reads NaN until assigned. The setter takes any double, including NaN, so a stored
            // size can be put back into the unset state.
            get { return m_historyWindowWidth; }
            set { m_historyWindowWidth = value; }
        }

        /// <summary>
        /// 履歴画面の高さ(ピクセル単位)を参照・設定する
        /// </summary>
        public double HistoryWindowHeight
        {
            get { return m_historyWindowHeight; }
            set { m_historyWindowHeight = value; }
        }

        /// <summary>
        /// 新規着信欄の表示幅を参照・設定する
        /// </summary>
        public double HistoryNewDocColumnIconWidth
        {
            // The HistoryNewDoc properties cover six columns of one list: icon, document,
            // location, date modified, updater and date notified. Each has its own width, starting
            // at NaN.
            get { return m_historyNewDocColumnIconWidth; }
            set { m_historyNewDocColumnIconWidth = value; }
        }

        /// <summary>
        /// 新規着信欄のドキュメント名の表示幅を参照・設定する
        /// </summary>
        public double HistoryNewDocColumnDocumentWidth
        {
            get { return m_historyNewDocColumnDocumentWidth; }
            set { m_historyNewDocColumnDocumentWidth = value; }
        }

        /// <summary>
        /// 新規着信欄のドキュメント格納先の表示幅を参照・設定する
        /// </summary>
        public double HistoryNewDocColumnLocationWidth
        {
            get { return m_historyNewDocColumnLocationWidth; }
            set { m_historyNewDocColumnLocationWidth = value; }
        }

        /// <summary>
        /// 新規着信欄の監視対象ファイルの変更時刻の表示幅を参照・設定する
        /// </summary>
        public double HistoryNewDocColumnDateModifiedWidth
        {
            get { return m_historyNewDocColumnDateModifiedWidth; }
            set { m_historyNewDocColumnDateModifiedWidth = value; }
        }

        /// <summary>
        /// 新規着信欄の監視対象ファイルの更新者の表示幅を参照・設定する
        /// </summary>
        public double HistoryNewDocColumnUpdaterWidth
        {
            get { return m_historyNewDocColumnUpdaterWidth; }
            set { m_historyNewDocColumnUpdaterWidth = value; }
        }

        /// <summary>
        /// 新規着信欄のイベント発生時刻の表示幅を参照・設定する
        /// </summary>
        public double HistoryNewDocColumnDateNotifiedWidth
        {
            get { return m_historyNewDocColumnDateNotifiedWidth; }
            set { m_historyNewDocColumnDateNotifiedWidth = value; }
        }

        /// <summary>
        /// 自動実行履歴の実行中/実行済みアイコンの表示幅を参照・設定する
        /// </summary>
        public double HistoryImportColumnIconWidth
        {
            // The HistoryImport group covers five columns: icon, document, location, date notified
            // and comment.
            get { return m_historyImportColumnIconWidth; }
            set { m_historyImportColumnIconWidth = value; }
        }

        /// <summary>
        /// 自動実行履歴のドキュメント(入力ファイル)名の表示幅を参照・設定する
        /// </summary>
        public double HistoryImportColumnDocumentWidth
        {
            get { return m_historyImportColumnDocumentWidth; }
            set { m_historyImportColumnDocumentWidth = value; }
        }

        /// <summary>
        /// 自動実行履歴のドキュメント(入力ファイル)格納先の表示幅を参照・設定する
        /// </summary>
        public double HistoryImportColumnLocationWidth
        {
            get { return m_historyImportColumnLocationWidth; }
            set { m_historyImportColumnLocationWidth = value; }
        }

        /// <summary>
        /// 自動実行履歴の実行開始時刻の表示幅を参照・設定する
        /// </summary>
        public double HistoryImportColumnDateNotifiedWidth
        {
            get { return m_historyImportColumnDateNotifiedWidth; }
            set { m_historyImportColumnDateNotifiedWidth = value; }
        }

        /// <summary>
        /// 自動実行履歴の実行結果の表示幅を参照・設定する
        /// </summary>
        public double HistoryImportColumnCommentWidth
        {
            get { return m_historyImportColumnCommentWidth; }
            set { m_historyImportColumnCommentWidth = value; }
        }
        

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の実行中/実行済アイコンの表示幅
        /// </summary>
        public double HistoryAutoExecutionColumnIconWidth
        {
            // The HistoryAutoExecution group is a separate set of six widths (icon, document,
            // location, type, result, time). It shares no fields with the HistoryImport group
            // above, so setting one group leaves the other unchanged.
            get { return m_historyAutoExecutionColumnIconWidth; }
            set { m_historyAutoExecutionColumnIconWidth = value; }
        }

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面のドキュメント(入力ファイル)の表示幅
        /// </summary>
        public double HistoryAutoExecutionColumnDocumentWidth
        {
            get { return m_historyAutoExecutionColumnDocumentWidth; }
            set { m_historyAutoExecutionColumnDocumentWidth = value; }
        }

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面のドキュメント(入力ファイル)格納先の表示幅
        /// </summary>
        public double HistoryAutoExecutionColumnLocationWidth
        {
            get { return m_historyAutoExecutionColumnLocationWidth; }
            set { m_historyAutoExecutionColumnLocationWidth = value; }
        }

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の実行タイプの表示幅
        /// </summary>
        public double HistoryAutoExecutionColumnTypeWidth
        {
            get { return m_historyAutoExecutionColumnTypeWidth; }
            set { m_historyAutoExecutionColumnTypeWidth = value; }
        }

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の実行結果の表示幅
        /// </summary>
        public double HistoryAutoExecutionColumnResultWidth
        {
            get { return m_historyAutoExecutionColumnResultWidth; }
            set { m_historyAutoExecutionColumnResultWidth = value; }
        }

        /// <summary>
        /// 新しい自動実行履歴表示機能自動実行履歴画面の実行開始時刻の表示幅
        /// </summary>
        public double HistoryAutoExecutionColumnTimeWidth
        {
            get { return m_historyAutoExecutionColumnTimeWidth; }
            set { m_historyAutoExecutionColumnTimeWidth = value; }
        }
        
        /// <summary>
        /// 通知画面のトップ(ピクセル単位)を参照・設定する
        /// </summary>
        public double NotificationWindowTop
        {
            // Top and Left, together with Height and Width below, form the notification window's
            // bounds. Each can be NaN on its own, so a reader may find a position without a size
            // or the reverse.
            get { return m_notificationWindowTop; }
            set { m_notificationWindowTop = value; }
        }

        /// <summary>
        /// 通知画面の左端(ピクセル単位)を参照・設定する
        /// </summary>
        public double NotificationWindowLeft
        {
            get { return m_notificationWindowLeft; }
            set { m_notificationWindowLeft = value; }
        }

        /// <summary>
        /// 通知画面の高さ(ピクセル単位)を参照・設定する
        /// </summary>
        public double NotificationWindowHeight
        {
            get { return m_notificationWindowHeight; }
            set { m_notificationWindowHeight = value; }
        }

        /// <summary>
        /// 通知画面の幅(ピクセル単位)を参照・設定する
        /// </summary>
        public double NotificationWindowWidth
        {
            get { return m_notificationWindowWidth; }
            set { m_notificationWindowWidth = value; }
        }
        
        /// <summary>
        /// 展開したフォルダ情報リストを参照する
        /// </summary>
        /// <returns>展開したフォルダ情報リスト</returns>
        public Dictionary<string, bool> GetExpandData()
        {
            // Returns the live dictionary, not a copy. Adding or removing keys through it changes
            // what IsExpanded reports.
            return m_expandData;
        }
        
        /// <summary>
        /// 指定したフォルダ情報のウィンドウの展開状態を取得する
        /// </summary>
        /// <param name="i_path">対象のパス</param>
        /// <returns>True:展開／False:折りたたみ</returns>
        public bool? IsExpanded(string i_path)
        {
            // Dictionary.ContainsKey throws ArgumentNullException for a null key, so i_path must
            // not be null. The dictionary created here compares keys ordinally and
            // case-sensitively, so paths that differ only in case are separate entries. A
            // dictionary passed to SetAllExpandStatus keeps its own comparer.
            if (m_expandData.ContainsKey(i_path))
            {
                return m_expandData[i_path];
            }

            // Null means the path has no recorded state, which lets the caller pick a default
            // instead of treating the path as collapsed.
            return null;
        }

        /// <summary>
        /// フォルダオプションダイアログで設定された各フォルダ情報のウィンドウの展開状態を
        /// 一括設定する
        /// </summary>
        /// <param name="i_expandData">展開状態情報</param>
        public void SetAllExpandStatus(Dictionary<string, bool> i_expandData)
        {
            // Stores the caller's dictionary itself, so edits the caller makes to it later show up
            // here. The previous map is dropped along with every entry it held.
            m_expandData = i_expandData;
        }

        /// <summary>
        /// 展開済みのデータを削除する
        /// </summary>
        /// <param name="i_path">対象のパス</param>
        public void RemoveExpandedData(string i_path)
        {
            // Removing an unknown path does nothing. Like IsExpanded, this needs a non-null path.
            if (m_expandData.ContainsKey(i_path))
            {
                m_expandData.Remove(i_path);
            }
        }
    }
}
