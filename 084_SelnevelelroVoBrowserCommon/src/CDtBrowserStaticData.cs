namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザで共通に使う固定データ(文書の拡張プロパティ名)
    /// </summary>
    public static class CDtBrowserStaticData
    {
        #region 拡張プロパティ名

        /// <summary>拡張プロパティ名:メモ</summary>
        public const string ExtendPropertyName_Memo = "Selnevel.elroVo.Memo";

        /// <summary>拡張プロパティ名:メモの色</summary>
        public const string ExtendPropertyName_MemoColor = "Selnevel.elroVo.MemoColor";

        /// <summary>拡張プロパティ名:総ページ数</summary>
        public const string ExtendPropertyName_TotalPages = "Selnevel.elroVo.TotalPages";

        /// <summary>拡張プロパティ名:注釈の有無</summary>
        public const string ExtendPropertyName_HasAnnotation = "Selnevel.elroVo.HasAnnotation";

        #endregion
    }
}
