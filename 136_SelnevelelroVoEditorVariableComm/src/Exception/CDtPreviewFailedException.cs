using System;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// プレビューの作成に失敗した場合の例外クラス。
    /// </summary>
    [Serializable]
    public class CDtPreviewFailedException : CDtVariableCommonException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtPreviewFailedException(string i_message, System.Exception i_innerException, string i_moduleId, MethodBase i_methodBase)
            : base(i_message, i_innerException, i_moduleId, i_methodBase)
        {
        }
        #endregion
    }
}
