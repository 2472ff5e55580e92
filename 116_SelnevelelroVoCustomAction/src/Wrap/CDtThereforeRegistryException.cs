using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    /// <summary>
    /// Thereforeレジストリ処理の例外クラスです。
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtThereforeRegistryException : CIwException
    {
        /// <summary>
        /// 規定コンストラクタです。
        /// </summary>
        public CDtThereforeRegistryException()
            : base()
        { }
   
        /// <summary>
        /// 引数を一つとるコンストラクタです。
        /// </summary>
        /// <param name="i_message">例外のメッセージ</param>
        public CDtThereforeRegistryException( string i_message ) 
            : base( i_message )
        { }
        /// <summary>
        /// 二つ引数を取るコンストラクタです。
        /// </summary>
        /// <param name="i_message">例外のメッセージ</param>
        /// <param name="i_inner">内部で発生した例外</param>
        public CDtThereforeRegistryException( string i_message, Exception i_inner ) 
            : base( i_message, i_inner )
        { }
    }
}
