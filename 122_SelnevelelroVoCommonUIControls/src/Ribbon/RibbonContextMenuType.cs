namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// ドキュメントリボンのコントロールに付けるコンテキストメニューの種類。
    /// <see cref="CDtRibbonContextMenuAttached"/> が値ごとにアプリケーションリソースのメニューを割り当てます。
    /// </summary>
    public enum RibbonContextMenuType
    {
        /// <summary>コンテキストメニューなし</summary>
        None,

        /// <summary>追加用メニュー（リソースキー RibbonAddContextMenu）</summary>
        Add,

        /// <summary>削除用メニュー（リソースキー RibbonDeleteContextMenu）</summary>
        Delete,

        /// <summary>通常メニュー（リソースキー RibbonNormalContextMenu）</summary>
        Normal,
    }
}
