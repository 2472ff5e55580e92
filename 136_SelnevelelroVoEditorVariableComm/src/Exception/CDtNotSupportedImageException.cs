using System;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// サポートされていない画像ファイルの場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtNotSupportedImageException : CDtVariableCommonException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtNotSupportedImageException(string i_message, string i_moduleId, MethodBase i_methodBase)
            : base(i_message, i_moduleId, i_methodBase)
        {
        }
        #endregion
    }
}
