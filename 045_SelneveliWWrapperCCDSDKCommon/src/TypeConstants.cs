namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    /// <summary>
    /// 部分強制課金情報の種別(Type)。
    /// </summary>
    public enum TypeConstants : short
    {
        /// <summary>
        /// 部門IDとパスワード
        /// </summary>
        CW_TYPE_I = 1
    }
}
