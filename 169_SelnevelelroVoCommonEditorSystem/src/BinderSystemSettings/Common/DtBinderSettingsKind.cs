namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common
{
    /// <summary>
    /// どのシステム設定を対象にしているかを示す識別子
    /// </summary>
    public enum DtBinderSettingsKind
    {
        /// <summary>拡大率の識別子</summary>
        Zoom,

        /// <summary>拡大モードの識別子</summary>
        ZoomMode,

        /// <summary>ページリストパネルの表示/非表示の識別子</summary>
        PageListPanelVisiblity,

        /// <summary>ページツリー/原稿ツリーの状態識別子</summary>
        IsSelectedPageTree,

        /// <summary>ページツリー/原稿ツリーの状態識別子</summary>
        IsSelectedOriginalDocumentList,

        /// <summary>ページリストパネルの幅の識別子</summary>
        PageListPanelWidth,

        /// <summary>ページリストパネルの幅のデフォルト値の識別子</summary>
        DefaultPageListPanelWidth,

        /// <summary>面付印刷（センター）の識別子</summary>
        IsCenterImpose,

        /// <summary>プレビューキャッシュのページ上限数の識別子</summary>
        PreviewCacheThreshold,

        /// <summary>プレビューキャッシュのページ上限数のデフォルト値の識別子</summary>
        DefaultPreviewCacheThreshold,

        /// <summary>印刷設定パネルの表示/非表示の識別子</summary>
        PrintSettingsPanelVisiblity,

        /// <summary>プリント設定文字滑らか化</summary>
        IsSmoothOfText,

        /// <summary>プリント設定画像滑らか化</summary>
        IsSmoothOfImage,

        /// <summary>プリント設定線刷り滑らか化</summary>
        IsSmoothOfGraphics,

        /// <summary>印刷プレビューカラーモード</summary>
        IsPreviewWithColorMode
    }
}
