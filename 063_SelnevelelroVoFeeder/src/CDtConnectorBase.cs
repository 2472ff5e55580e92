namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// 接続クラスの基底クラス.
    /// </summary>
    public class CDtConnectorBase
    {
        /// <summary>
        /// ユーザー代理和.
        /// </summary>
        protected const string USER_AGENT = "user-agent";


        /// <summary>
        /// 製品名.
        /// </summary>
        private string m_productInfo = CDtFeederUtility.GetProductNameWithVersion();

        /// <summary>
        /// OS情報
        /// </summary>
        private string m_osInfo = CDtFeederUtility.GetOSInfo();

        /// <summary>
        /// ユーザー代理和作成.
        /// </summary>
        /// <returns>ユーザー代理和作成</returns>
        protected string CreateUserAgentValue()
        {
            // 製品名/OS名称
            return m_productInfo + "/" + m_osInfo;
        }
    }
}
