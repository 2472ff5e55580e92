namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// ヘッダ/フッタの選択項目（代替情報アイテム・リボンの選択肢）の種類
    /// </summary>
    public enum DtHeaderFooterSelectItem
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>ヘッダ</summary>
        Header,

        /// <summary>フッタ</summary>
        Footer,

        /// <summary>ユーザー設定</summary>
        User,

        /// <summary>プリセット</summary>
        Preset,

        /// <summary>全体（文書全体のヘッダ/フッタ）</summary>
        Entire,

        /// <summary>画像</summary>
        Image,

        /// <summary>選択可能な項目</summary>
        Available,

        /// <summary>選択なし（詳細設定を開く）</summary>
        NoSelection,

        /// <summary>組み合わせたヘッダ/フッタ（フォント設定を開く）</summary>
        CustomizedHeaderFooter,
    }
}
