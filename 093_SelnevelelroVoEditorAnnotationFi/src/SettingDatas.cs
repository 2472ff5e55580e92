namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 注釈の設定ファイル (Annotation.xml) の要素名。<br/>
    /// The element names of the annotation settings file; CDtSettingData reads and writes each
    /// through its member name (the first element of that name in the file).
    /// </summary>
    public enum SettingDatas
    {
        /// <summary>注釈パレット (注釈種別ごとの既定値)</summary>
        AnnotationPalette,

        /// <summary>UI状態</summary>
        UIStatus,

        /// <summary>注釈編集モードのUI状態</summary>
        AnnotationEditMode,

        /// <summary>署名編集モードのUI状態</summary>
        SignatureEditMode,

        /// <summary>ナビゲーションペインの表示</summary>
        IsNavigationPaneVisible,

        /// <summary>プロパティペインの表示</summary>
        IsPropertyPaneVisible,

        /// <summary>ナビゲーションペインの幅</summary>
        NavigationPaneWidth,

        /// <summary>選択中のナビゲーションタブ</summary>
        SelectedNavigationTabID,

        /// <summary>選択中のスタンプ</summary>
        SelectedStampId,

        /// <summary>署名状態の表示</summary>
        DisplaySignStatus,

        /// <summary>選択グループの展開</summary>
        IsSelectGroupExpanded,

        /// <summary>オブジェクトグループの展開</summary>
        IsObjectGroupExpanded,

        /// <summary>スタンプグループの展開</summary>
        IsStampGroupExpanded,

        /// <summary>手書き文字グループの展開</summary>
        IsManuscriptTextGroupExpanded,

        /// <summary>お気に入りグループの展開</summary>
        IsFavoriteGroupExpanded,

        /// <summary>プロパティ領域の高さ</summary>
        PropertyAreaActualHeight,

        /// <summary>日付スタンプの書式</summary>
        DateFormat,

        /// <summary>日付スタンプの暦</summary>
        Calendar,

        /// <summary>日付スタンプの暦の種別</summary>
        CalendarType,

        /// <summary>日付スタンプのカルチャ</summary>
        Culture,

        /// <summary>日付スタンプの午前の表記</summary>
        AMDesignator,

        /// <summary>日付スタンプの午後の表記</summary>
        PMDesignator,
    }
}
