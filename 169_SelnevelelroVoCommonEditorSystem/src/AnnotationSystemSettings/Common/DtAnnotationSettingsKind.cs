namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    /// <summary>
    /// どのシステム設定を対象にしているかを示す識別子
    /// </summary>
    public enum DtAnnotationSettingsKind
    {
        /// <summary>デフォルトの識別子</summary>
        Default,

        /// <summary>画像化解像度の識別子</summary>
        ResolutionOfSnippedPageImage,

        /// <summary>作成者の区分の識別子</summary>
        AuthorMode,

        /// <summary>作成者の識別子 </summary>
        AuthorName,

        /// <summary>封印サイズ 固定/固定解除の識別子</summary>
        FixedSealSize
    }
}
