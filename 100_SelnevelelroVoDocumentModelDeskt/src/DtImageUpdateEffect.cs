namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    ///     イメージ表示効果の取得/設定に使用する種別の値.
    /// </summary>
    /// <remarks>
    ///     なし.
    /// </remarks>
    public enum DtImageUpdateEffect
    {
        // 「標準」効果
        Normal = 0,

        // 「フェードイン」効果
        FadeIn = 1,
    }
}
