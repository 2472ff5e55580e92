using System.Reflection;

namespace Selnevel.elroVo.CommonUI.MVVMToolKit.Utility
{
    /// <summary>
    /// リフレクションのユーティリティクラス
    /// </summary>
    public static class CDtReflectionUtility
    {
        #region メソッド

        /// <summary>
        /// 型引数を当てはめていないメソッドを取得する
        /// </summary>
        /// <remarks>
        /// A generic method instantiated with type arguments gives its generic definition; any other method
        /// is returned as it is. Callers pass MethodBase.GetCurrentMethod() to name the method in the log.
        /// </remarks>
        /// <param name="i_method">メソッド</param>
        /// <returns>型引数を当てはめていないメソッド</returns>
        public static MethodBase GetNonGenericMethod(MethodBase i_method)
        {
            MethodInfo methodInfo = i_method as MethodInfo;
            if (methodInfo != null && methodInfo.IsGenericMethod && !methodInfo.IsGenericMethodDefinition)
            {
                return methodInfo.GetGenericMethodDefinition();
            }
            return i_method;
        }

        #endregion
    }
}
