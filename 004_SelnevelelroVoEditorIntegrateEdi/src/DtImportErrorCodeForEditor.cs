namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// 画像補正の結果を知らせるメッセージのエラーコード (モジュールID "ITE" のエラーコードの復帰値)
    /// </summary>
    internal enum DtImportErrorCodeForEditor
    {
        /// <summary>予期しないエラー (MG_ITE_0028)</summary>
        UndeterminedError = 30,

        /// <summary>補正できるページがなかった (MG_ITE_0186)</summary>
        NotExistImageCorrectablePage = 186,

        /// <summary>すべての補正効果がオフだった (MG_ITE_0187)</summary>
        AllEffectsWereOff = 187,

        /// <summary>全ページに影除去が適用済みだった (MG_ITE_0188)</summary>
        AllPageAppliedShadowRemoval = 188,
    }
}
