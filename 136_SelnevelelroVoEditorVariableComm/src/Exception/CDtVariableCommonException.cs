using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Selnevel.elroVo.Editor.Variable.Common.Exception
{
    /// <summary>
    /// 可変情報ライブラリの例外の基底クラス。
    /// メッセージには例外が発生したメソッド名を付けます。
    /// </summary>
    [Serializable]
    public class CDtVariableCommonException : Selnevel.iW.Common.Exception.CIwException
    {
        #region コンストラクタ
        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        public CDtVariableCommonException(string i_moduleId, MethodBase i_methodBase)
            : base(i_methodBase.DeclaringType.Name + "." + i_methodBase.Name, i_moduleId)
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        protected CDtVariableCommonException(string i_message, string i_moduleId, MethodBase i_methodBase)
            : base(i_methodBase.DeclaringType.Name + "." + i_methodBase.Name + ": " + i_message, i_moduleId)
        {
        }

        /// <summary>
        /// このクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_methodBase">例外発生メソッド</param>
        protected CDtVariableCommonException(string i_message, System.Exception i_innerException, string i_moduleId, MethodBase i_methodBase)
            : base(i_methodBase.DeclaringType.Name + "." + i_methodBase.Name + ": " + i_message, i_innerException, i_moduleId)
        {
        }

        /// <summary>
        /// Restores an exception that the variable DB helper sent over its pipe (CIwException.GetObjectData wrote it).
        /// </summary>
        /// <param name="info">serialized exception data</param>
        /// <param name="context">serialization context</param>
        protected CDtVariableCommonException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// メッセージに添えて表示するこの例外のエラーコード
        /// </summary>
        /// <remarks>
        /// The variable editor shows it as the argument of its error messages
        /// (CDtVariableEditorDefines.GetMessageID). It has the form of the editors' error codes:
        /// "E", the module ID and the return code, e.g. "EVRL0".
        /// </remarks>
        public string MessageID
        {
            get
            {
                return "E" + this._ModuleId + this._ReturnCode.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
        }
        #endregion
    }
}
