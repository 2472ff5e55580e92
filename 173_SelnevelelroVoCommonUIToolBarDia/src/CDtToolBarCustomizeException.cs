using System;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    /// <summary>
    /// ツールバーカスタマイズ例外クラス
    /// </summary>
    [Serializable]
    [System.CLSCompliant( false )]
    public class CDtToolBarCustomizeException : CIwException
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtToolBarCustomizeException()
        {
        }

        /// <summary>
        /// メッセージを指定するコンストラクタ
        /// </summary>
        /// <param name="message">エラーとなった原因の説明</param>
        public CDtToolBarCustomizeException( String message )
            : base( message )
        {
        }

        /// <summary>
        /// メッセージを指定するコンストラクタ
        /// </summary>
        /// <param name="message">エラーとなった原因の説明</param>
        /// <param name="innerException">現在の例外の原因となった例外クラス</param>
        public CDtToolBarCustomizeException( String message, Exception innerException )
            : base( message, innerException )
        {
        }

        /// <summary>
        /// メッセージを指定するコンストラクタ
        /// </summary>
        /// <param name="message">エラーとなった原因の説明</param>
        /// <param name="moduleId">エラーが発生したモジュールID</param>
        /// <param name="returnCode">モジュールの戻り値</param>
        public CDtToolBarCustomizeException( String message, String moduleId, int returnCode )
            : base( message, moduleId, returnCode )
        {
        }

        /// <summary>
        /// メッセージを指定するコンストラクタ
        /// </summary>
        /// <param name="message">エラーとなった原因の説明</param>
        /// <param name="innerException">現在の例外の原因となった例外クラス</param>
        /// <param name="i_moduleId">エラーが発生したモジュールID</param>
        /// <param name="i_returnCode">モジュールの戻り値</param>
        public CDtToolBarCustomizeException( String message, Exception innerException, String i_moduleId, int i_returnCode )
            : base( message, innerException, i_moduleId, i_returnCode )
        {
        }
    }
}
