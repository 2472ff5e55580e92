using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Feederウィンドウ用のXMLファイルにかかわる例外クラス
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtFeederWindowXmlException : CIwException
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtFeederWindowXmlException()
            : base()
        {
        }

        /// <summary>
        /// メッセージを指定して初期化を行うコンストラクタ
        /// </summary>
        /// <param name="message">スローされた原因を説明するメッセージ</param>
        public CDtFeederWindowXmlException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// メッセージ及び内部例外を指定して初期化を行うコンストラクタ
        /// </summary>
        /// <param name="message">スローされた原因を説明するメッセージ</param>
        /// <param name="innerException">発行された内部例外</param>
        public CDtFeederWindowXmlException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// iWFA規定値のメッセージ を指定して初期化を行うコンストラクタ
        /// </summary>
        /// <param name="message">スローされた原因を説明するメッセージ</param>
        /// <param name="moduleId">モジュールＩＤ</param>
        /// <param name="returnCode">返却コード</param>
        public CDtFeederWindowXmlException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// iWFA規定値のメッセージ 及び内部例外を指定して初期化を行うコンストラクタ
        /// </summary>
        /// <param name="message">スローされた原因を説明するメッセージ</param>
        /// <param name="innerException">発行された内部例外</param>
        /// <param name="i_moduleId">モジュールＩＤ</param>
        /// <param name="i_returnCode">返却コード</param>
        public CDtFeederWindowXmlException(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }
}
