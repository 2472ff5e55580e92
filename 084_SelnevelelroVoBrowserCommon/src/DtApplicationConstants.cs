namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Browserアプリケーションの定数
    /// </summary>
    public static class DtApplicationConstants
    {
        /// <summary>
        /// AppDataのコンポーネント名 (CIwAppEnvironment.GetLocalAppDataPathに渡す名前)
        /// </summary>
        public const string APP_TYPE_NAME = "Browser";
    }
}
