namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// ヘッダ/フッタのフォント設定ダイアログの設定方法
    /// <para>
    /// AllDocument（リボンからは UpdateByBaseValue）は文書の値を読み、文書全体へ書き込む。
    /// All は呼出し元（詳細設定ダイアログ）の値の文書全体分を、ThisPage（同じく Chapter）は渡された範囲の分を編集し、
    /// 文書へは書き込まない。
    /// </para>
    /// </summary>
    public enum DtHeaderFooterFontSettingMethod
    {
        /// <summary>文書全体の値を読み書きする</summary>
        AllDocument = 0,

        /// <summary>リボンから、文書の値を基に更新する（AllDocument と同じ）</summary>
        UpdateByBaseValue = AllDocument,

        /// <summary>呼出し元の値の文書全体分を編集する</summary>
        All = 1,

        /// <summary>呼出し元の値の指定範囲分を編集する</summary>
        ThisPage = 2,

        /// <summary>詳細設定ダイアログから、章（指定範囲）の値を編集する（ThisPage と同じ）</summary>
        Chapter = ThisPage,
    }
}
