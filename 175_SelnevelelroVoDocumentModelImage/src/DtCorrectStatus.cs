namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    /// <summary>
    ///     <para>1ページの補正処理の結果ステータス。</para>
    /// </summary>
    public enum DtCorrectStatus
    {
        /// <summary>未設定</summary>
        None = 0,

        /// <summary>補正を実行した</summary>
        Corrected,

        /// <summary>補正対象外</summary>
        Skip,

        /// <summary>実行済みの補正だけが指定されたため補正しなかった</summary>
        ExecutedConsecutiveSkip,

        /// <summary>白黒画像用の補正だけが指定されたカラー画像のため補正しなかった</summary>
        NonProcessingTargetByMonochromaticFunction,

        /// <summary>補正できないページのため補正しなかった</summary>
        UnCorrectablePageSkip,
    }
}
