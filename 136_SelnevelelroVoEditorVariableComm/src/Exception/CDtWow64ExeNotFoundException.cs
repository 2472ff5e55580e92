using System;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// Wow64用のデータベース接続プロセスを起動できない場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtWow64ExeNotFoundException : CDtVariableCommonException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtWow64ExeNotFoundException(string i_moduleId, MethodBase i_methodBase)
            : base(i_moduleId, i_methodBase)
        {
        }
        #endregion
    }
}
