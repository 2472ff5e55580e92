namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// 注釈エディタが表示するメッセージのID (ms_elrovo_annotation_editor.xml の MessageData の x:Uid) と、
    /// メッセージに添えるエラー・警告コード。値は名前と同じ文字列。
    /// </summary>
    internal static class CDtEditorAnnotationMessageDefine
    {
        #region メッセージID

        /// <summary>注釈のコピーに失敗した</summary>
        internal const string MG_ANO_0032 = "MG_ANO_0032";

        /// <summary>注釈の貼り付けに失敗した</summary>
        internal const string MG_ANO_0033 = "MG_ANO_0033";

        /// <summary>クリップボードの注釈を読めない</summary>
        internal const string MG_ANO_0034 = "MG_ANO_0034";

        /// <summary>注釈の編集操作を実行できなかった時</summary>
        internal const string MG_ANO_0098 = "MG_ANO_0098";

        /// <summary>テキストの編集で例外が起きた時</summary>
        internal const string MG_ANO_0112 = "MG_ANO_0112";

        #endregion

        #region エラー・警告コード

        /// <summary>コピー時のエラーコード</summary>
        internal const string EANO44100 = "EANO44100";

        /// <summary>貼り付け時のエラーコード</summary>
        internal const string EANO44500 = "EANO44500";

        /// <summary>クリップボード読み込み時のエラーコード</summary>
        internal const string EANO44800 = "EANO44800";

        /// <summary>テキスト編集時の警告コード</summary>
        internal const string WANO31004 = "WANO31004";

        /// <summary>注釈編集時の警告コード</summary>
        internal const string WANO46003 = "WANO46003";

        #endregion
    }
}
