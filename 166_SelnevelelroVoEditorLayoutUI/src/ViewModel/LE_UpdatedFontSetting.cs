namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// フォント設定のどの項目が更新されたか。
    /// </summary>
    public enum LE_UpdatedFontSetting
    {
        /// <summary>
        /// 何も変更されていない場合。
        /// </summary>
        None,

        /// <summary>
        /// Fontが変更された場合。
        /// </summary>
        Name,

        /// <summary>
        /// Font sizeが変更された場合。
        /// </summary>
        Size,
                
        /// <summary>
        /// Boldが変更された場合。
        /// </summary>
        Weight,

        /// <summary>
        /// Italicが変更された場合。
        /// </summary>
        Style,

        /// <summary>
        /// Colorが変更された場合。
        /// </summary>
        Color,
    }
}
