namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common
{
    /// <summary>
    /// 数値入力ボックスの入力値を最小値／最大値に収める契機
    /// </summary>
    public enum DtNumericUpDownBoxValidationMode
    {
        /// <summary>フォーカスを失ったときに収める</summary>
        ValidateLostFocus,

        /// <summary>テキストが変わるたびに収める</summary>
        ValidateTextChanged,
    }
}
