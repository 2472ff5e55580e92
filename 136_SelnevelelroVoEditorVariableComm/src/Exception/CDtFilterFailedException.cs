using System;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// データベースのフィルタリングに失敗した場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtFilterFailedException : CDtVariableCommonException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtFilterFailedException(string i_moduleId, MethodBase i_methodBase)
            : base(i_moduleId, i_methodBase)
        {
        }
        #endregion
    }
}
