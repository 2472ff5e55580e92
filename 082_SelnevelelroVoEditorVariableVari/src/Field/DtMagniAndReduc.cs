namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
    /// <summary>
    /// 画像フィールドの表示倍率　および 表示モード
    /// </summary>
    public enum DtMagniAndReduc
    {
        /// <summary>
        /// ズーム
        /// </summary>
        Zoom,
        /// <summary>
        /// 引き伸ばし
        /// </summary>
        Stretch,
        /// <summary>
        /// クリップ合わせ
        /// </summary>
        Clip,
    }
}
