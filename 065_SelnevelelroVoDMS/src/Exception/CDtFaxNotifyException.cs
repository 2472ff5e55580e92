/*
 * Fax-notification exception derived from CDtDMSException that carries the CDtItem current when
 * the failure happened. Unlike its sibling factories, NewInstance keeps the message exactly as
 * given and sets no module ID. It only writes the inherited _returnCode, and only when a
 * CDtApiIdAttribute is on the call stack.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Selnevel.elroVo.DMS.Exception {

    /// <summary>
    /// Fax通報の接続障害・リトライ回数超過に発生する例外クラスです。
    /// </summary>
    [Serializable]
    public class CDtFaxNotifyException : CDtDMSException {

        #region // メンバ変数
        /// <summary>例外が発生時の機器情報</summary>
        private CDtItem m_resultItem;
        #endregion

        #region // コンストラクタ

        /// <summary>
        /// CDtFaxNotifyExceptionクラスの新規インスタンスを初期化します（エラーメッセージ・機器情報・内部例外を指定）。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_resultItem">例外発生時の機器情報</param>
        /// <param name="i_exception">内部例外</param>          
        protected CDtFaxNotifyException(string i_message, CDtItem i_resultItem, System.Exception i_exception): base(i_message, i_exception){
            // Stored as given, null included, and exposed read-only through ResultItem.
            m_resultItem = i_resultItem;
        }
        #endregion

        #region // 生成メソッド

        /// <summary>
        /// 新規インスタンスを生成します。
        /// </summary>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_resultItem">例外発生時の機器情報</param>
        /// <param name="i_exception">内部例外</param>  
        /// <returns>CDtFaxNotifyException</returns>
        public static CDtFaxNotifyException NewInstance(string i_message, CDtItem i_resultItem, System.Exception i_exception){
            // The instance is built first so that the code can be filled in afterward.
            CDtFaxNotifyException fne = new CDtFaxNotifyException(i_message, i_resultItem, i_exception);
            CDtApiIdAttribute attribute = getAttribute();
            // Without an attribute, _returnCode keeps whatever value the base constructor left.
            if (attribute != null){
                // "900" is the exception ID passed to getErrorCode together with the attribute's
                // API number.
                fne._returnCode = getErrorCode(attribute.ApiNumber, "900");
            }
            return fne;
        }
        #endregion

        #region // プロパティ

        /// <summary>
        /// 例外発生時の機器情報を取得する。
        /// </summary>
        public CDtItem ResultItem {
            // Returns the item passed to the factory, which may be null.
            get { return m_resultItem; }
        }
        #endregion

        #region // Serializable

        /// <summary>
        /// 指定された情報を使用して、SerializationInfoを設定します。
        /// </summary>
        /// <param name="info"> シリアル化オブジェクトデータ</param>
        /// <param name="context">転送先および転送元の情報</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // This override writes only the base data.
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
