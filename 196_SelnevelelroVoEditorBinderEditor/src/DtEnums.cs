/*
 * Declares public enums for editor state: item kinds, the chosen navigation or property pane tab,
 * expand and fold requests, image creation state, layout direction and a binding resolution value.
 * None of them holds any logic, and every enum except DtImageCreateState takes implicit values
 * counted up from zero in declaration order.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>アイテムの種類</summary>
    public enum DtItemType
    {
        None,
        Document,
        Chapter,
        Page,
    }

    /// <summary>ナビゲーションペインのタブ選択状態</summary>
    public enum DtDisplayNavigationPaneTab
    {
        None,
        DocumentTree,
        OriginalDocument,
    }

    /// <summary>プロパティペインのタブ選択状態</summary>
    public enum DtDisplayPropertyPaneTab : int
    {
        /// <summary>印刷テンプレートタブ</summary>
        PrintTemplate,
        /// <summary>印刷設定タブ</summary>
        PrintSettings,
        /// <summary>用紙設定タブ</summary>
        PageSettings,
    }

    /// <summary>一括下位階層の章・ページ展開又は一括下位階層の章・ページ格納のいずれかのリクエスト状態</summary>
    public enum DtExpandRequest
    {
        None,
        ExpandAllChapters,
        FoldAllChapters,
    }

    /// <summary>画像作成情報状態</summary>
    public enum DtImageCreateState
    {
        /// <summary>生成中</summary>
        Creating = 0,
        /// <summary>生成成功</summary>
        Created = 1,
        /// <summary>生成失敗</summary>
        CreateFailure = 2,
    }
    /// <summary>
    /// LeftToRight is 0, so a field of this type that was never assigned reads as LeftToRight.
    /// </summary>
    public enum DtLayoutDirection
    {
        LeftToRight,
        RightToLeft,

    }

    /// <summary>
    /// 印刷設定 BindingResolutions の値（綴じ代のパンチ穴チェックは Low 以外で行う）
    /// </summary>
    public enum DtBindingResolution
    {
        /// <summary>低解像度</summary>
        Low,
    }
}
