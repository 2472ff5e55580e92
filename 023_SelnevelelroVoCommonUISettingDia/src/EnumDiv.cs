namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// JPEG解像度タイプ
    /// </summary>
    public enum DtJpegDpiSettingType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// 72DPI
        /// </summary>
        Dpi72 = 72,

        /// <summary>
        /// 96DPI
        /// </summary>
        Dpi96 = 96,

        /// <summary>
        /// 150DPI
        /// </summary>
        Dpi150 = 150,

        /// <summary>
        /// 200DPI
        /// </summary>
        Dpi200 = 200,

        /// <summary>
        /// 300DPI
        /// </summary>
        Dpi300 = 300,

        /// <summary>
        /// 400DPI
        /// </summary>
        Dpi400 = 400,

        /// <summary>
        /// 600DPI
        /// </summary>
        Dpi600 = 600
    }

    /// <summary>
    /// 品質タイプ
    /// </summary>
    public enum DtJpegQualitySettingType
    {
        /// <summary>
        /// 未設定(初期値)
        /// </summary>
        None = 0,

        /// <summary>
        /// 最低
        /// </summary>
        Lowest = 1,

        /// <summary>
        /// 低
        /// </summary>
        Low = 2,

        /// <summary>
        /// 中
        /// </summary>
        Medium = 3,

        /// <summary>
        /// 高
        /// </summary>
        High = 4,

        /// <summary>
        /// 最高
        /// </summary>
        Highest = 5
    }

    /// <summary>
    /// Office変換タイプ
    /// </summary>
    public enum DtOOXmlConvertType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Word形式
        /// </summary>
        Word = 1,

        /// <summary>
        /// Excel形式
        /// </summary>
        Excel = 2
    }
}
