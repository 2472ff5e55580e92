namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    /// <summary>
    /// 印刷物ツールチップ 比較データクラス
    /// </summary>
    internal class CDtPrintTemplateToolTipConflictData
    {
        #region プロパティ
        /// <summary>
        /// 印刷物設定属性
        /// </summary>
        public int PrintTemplateSettingsAttribute { get; set; }

        /// <summary>
        /// 設定に対応しているかどうか
        /// </summary>
        public bool Usable { get; set; }

        #endregion // プロパティ

        #region メソッド

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintTemplateToolTipConflictData" /> class.
        /// </summary>
        public CDtPrintTemplateToolTipConflictData()
        {
        }

        #endregion // メソッド
    }
}
