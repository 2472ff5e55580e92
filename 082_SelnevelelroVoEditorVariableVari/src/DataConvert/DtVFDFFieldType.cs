namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert
{
    /// <summary>
    /// vfdfファイルのフィールドタイプ
    /// </summary>
    internal enum DtVFDFFieldType
    {
        /// <summary>
        /// テキストフィールド
        /// </summary>
        Text,

        /// <summary>
        /// 画像フィールド
        /// </summary>
        Image,
    }
}
