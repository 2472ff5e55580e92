using System;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// サポートされていないバージョンのファイルの場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtNotSupportedVersionException : CDtVariableCommonException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtNotSupportedVersionException(string i_moduleId, MethodBase i_methodBase)
            : base(i_moduleId, i_methodBase)
        {
        }
        #endregion
    }
}
