/*
 * Describes one filter rule read from the settings file. It holds the conditions an event must
 * meet (name and old-name patterns, change type, item attributes, item type) and the action to
 * take. CDtFileSystemEventFilter treats an unset condition as matching anything. It uses
 * MergedChangeType only for Merge rules and NotifyChangeType for Change and Merge rules. The
 * properties are plain settable values with no validation; settings loading fills them one XML
 * element at a time.
 */
using System.IO;
using System.Globalization;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Class represents the filter rule of the FileSystemChangeEvent to filter
    /// </summary>
    public class CDtFileSystemEventFilterRule
    {
        #region ******************************* コンストラクタ *******************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtFileSystemEventFilterRule()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filterAction">処理内容</param>
        public CDtFileSystemEventFilterRule(DtFilterAction i_filterAction)
        {
            // Only FilterAction is set here. The names start null and the enum conditions start at
            // their default values, which the filter reads as no condition wherever it tests for
            // zero or None.
            this.FilterAction = i_filterAction;
        }
        #endregion ******************************* コンストラクタ *******************************
        
        #region ******************************* プロパティ *******************************
        /// <summary>
        /// 通知の抑制設定
        /// </summary>
        public DtFilterAction FilterAction { get; set; }

        /// <summary>
        /// 抑制設定対象ファイルとフォルダの名前
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// 抑制設定対象ファイルとフォルダの旧名前
        /// </summary>
        public string TargetOldName { get; set; }

        /// <summary>
        /// 抑制設定対象の変更操作情報
        /// </summary>
        public WatcherChangeTypes TargetChangeType { get; set; }

        /// <summary>
        /// 抑制設定対象ファイルとフォルダの属性情報
        /// </summary>
        public FileAttributes TargetAttribute { get; set; }

        /// <summary>
        /// 抑制設定対象ファイルとフォルダの種別(DtItemTypeFilter）
        /// </summary>
        public DtItemTypeFilter TargetItemType { get; set; }

        /// <summary>
        /// 同時設定するときの2回目の操作情報
        /// </summary>
        public WatcherChangeTypes MergedChangeType { get; set; }

        /// <summary>
        /// 通知出力の対象となるファイルシステムの変更操作情報
        /// </summary>
        public WatcherChangeTypes NotifyChangeType { get; set; }
        #endregion ******************************* プロパティ *******************************

        #region ******************************* パブリック メソッド *******************************
        /// <summary>
        /// 設定値を出力します。
        /// <para>FileSystemEventFilterData: {抑制設定+スペース+抑制設定対象ファイルとフォルダの名前+スペース+抑止対象のイベントタイプ+スペース+通知出力の対象となるイベントタイプ+スペース+抑制設定対象ファイルとフォルダの属性情報}</para>
        /// </summary>
        public override string ToString()
        {   
            // Formats every property with the invariant culture, so a logged rule reads the same
            // on any machine and shows every field, including unset ones.
            return string.Format(
                CultureInfo.InvariantCulture,
                "FilterAction=[{0}]TargetName=[{1}]TargetOldName=[{2}]TargetChangeType=[{3}]TargetAttribute=[{4}]MergedChangeType=[{5}]NotifyChangeType=[{6}]TargetItemType=[{7}]",
                this.FilterAction,
                this.TargetName,
                this.TargetOldName,
                this.TargetChangeType,
                this.TargetAttribute,
                this.MergedChangeType,
                this.NotifyChangeType,
                this.TargetItemType);
        }
        #endregion ******************************* パブリック メソッド *******************************
    }
}
