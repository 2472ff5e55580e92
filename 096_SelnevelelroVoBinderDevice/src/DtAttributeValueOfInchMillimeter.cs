namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// インチ/ミリの単位のアイテム値。
    /// </summary>
    public enum DtAttributeValueOfInchMillimeter : uint
    {
        /// <summary>
        /// ミリ
        /// </summary>
        DtAttributeValueOfInchMillimeterMillimeter = 0,

        /// <summary>
        /// インチ
        /// </summary>
        DtAttributeValueOfInchMillimeterInch = 1
    }
}
