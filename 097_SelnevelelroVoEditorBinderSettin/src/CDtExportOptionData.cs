namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// エクスポートダイアログを表示する際に必要となるデータを定義します。
    /// </summary>
    public class CDtExportOptionData
    {
        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        public CDtExportOptionData()
        {
        }

        /// <summary>
        /// 設定項目選択ダイアログのタイトル
        /// </summary>
        public string SelectDialogTitle
        {
            // Title and description are read by both export classes when they build the selection
            // dialog. No property here is checked for null.
            get;
            set;
        }

        /// <summary>
        /// 設定項目選択ダイアログの説明
        /// </summary>
        public string SelectDialogDescription
        {
            get;
            set;
        }

        /// <summary>
        /// 保存ダイアログのタイトル
        /// </summary>
        public string SaveFileDialogTitle
        {
            // The save-dialog properties are not read here; the whole object goes to
            // CDtExportUtility.ShowSaveIwdtsaFileDialog.
            get;
            set;
        }

        /// <summary>
        /// 保存ダイアログのファイル名
        /// </summary>
        public string SaveFileDefaultName
        {
            get;
            set;
        }

        /// <summary>
        /// 保存ダイアログの表示フィルター
        /// </summary>
        public string SaveFileFilter
        {
            get;
            set;
        }
    }
}
