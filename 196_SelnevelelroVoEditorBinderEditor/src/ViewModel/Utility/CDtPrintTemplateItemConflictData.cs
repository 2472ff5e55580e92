namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System.Collections.Generic;

    /// <summary>
    /// 印刷物設定情報 比較データクラス
    /// </summary>
    internal class CDtPrintTemplateItemConflictData
    {
        #region プロパティ
        /// <summary>
        /// 印刷物名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 適用されていない情報
        /// </summary>
        public bool HasUnapplySettings { get; set; }

        /// <summary>
        /// 適用されていない情報ツールチップメッセージリスト
        /// </summary>
        public IList<CDtPrintTemplateToolTipConflictData> ToolTipConflictData { get; set; }

        #endregion // プロパティ

        #region メソッド

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintTemplateItemConflictData" /> class.
        /// </summary>
        public CDtPrintTemplateItemConflictData()
        {
            // Starts as an empty string rather than null, so a new record always has a usable
            // name.
            this.Name = string.Empty;
            this.HasUnapplySettings = false;
            // Starts as an empty list so entries can be added without a null check; empty means no
            // setting kinds are listed.
            this.ToolTipConflictData = new List<CDtPrintTemplateToolTipConflictData>();
        }

        #endregion // メソッド
    }
}
