namespace Selnevel.elroVo.DMS.SampleLibrary
{
    /// <summary>
    /// ケーパビリティ クラス
    /// ケーパビリティクラス
    /// Capability class 
    /// </summary>
    internal class CDtAccessInfoCapabilitySample : CDtAccessInfoCapability
    {
        #region Constructor

        /// <summary>
        /// CDtAccessInfoCapabilitySample クラスのインスタンスを初期化する。
        /// CDtAccessInfoCapabilitySample クラスのインスタンスを初期化する。
        /// Initialize an instance of the CDtAccessInfoCapabilitySample class.
        /// </summary>
        public CDtAccessInfoCapabilitySample()
        {
        }
        #endregion
    }
}
