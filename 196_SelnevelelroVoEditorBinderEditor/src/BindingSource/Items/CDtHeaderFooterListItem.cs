namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    using System.Globalization;
    using Selnevel.elroVo.Binder.Common;

    /// <summary>
    /// Header/Footer リストアイテムを表す。
    /// </summary>
    public class CDtHeaderFooterListItem : CDtPrintSettingsBasicItemData
    {
        /// <summary>
        /// Header/Footer 範囲設定を取得、設定する。
        /// </summary>
        public CDtHeaderFooterRange ItemRange { get; set; }

        /// <summary>
        /// <see cref="CDtHeaderFooterListItem"/> のインスタンスを初期化する。
        /// </summary>
        public CDtHeaderFooterListItem()
            : base()
        {
            // ItemRange is never null after construction unless a caller assigns null. This class
            // adds no Equals override, so ItemRange takes no part in equality.
            this.ItemRange = new CDtHeaderFooterRange();
        }

        /// <summary>
        /// インスタンスの内容を文字列に変換する。
        /// </summary>
        /// <returns>文字列に変換された インスタンス。</returns>
        public override string ToString()
        {
            // Only the base description is included. ItemRange does not appear in the text.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
