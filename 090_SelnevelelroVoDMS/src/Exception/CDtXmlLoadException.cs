using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// XmlファイルのLoad時にスローされる例外です。
    /// </summary>
    [Serializable]
    public class CDtXmlLoadException : CIwException
    {
        /// <summary>
        /// 例外ID
        /// </summary>
        private const string EXCEPTION_ID = "440";

        /// <summary>
        /// エラーコード算出用の例外ID
        /// </summary>
        private const string XML_LOAD_EXCEPTION_ID = "120";

        /// <summary>
        /// <see cref="CDtXmlLoadException"/> クラスのインスタンスを新しく作成し、指定されたメッセージを設定します。
        /// </summary>
        /// <param name="i_xmlFileInfo">Load対象のXmlファイルの<see cref="System.IO.FileInfo"/></param>
        /// <param name="i_message">エラーメッセージ</param>
        public CDtXmlLoadException(FileInfo i_xmlFileInfo, string i_message)
            : base((i_xmlFileInfo == null ? "" : "[" + i_xmlFileInfo.FullName + "]") + i_message)
        {
            // The base message is prefixed with "[full path]" only when a file is given. A null
            // file leaves the message as passed.
            this.XmlFileInfo = i_xmlFileInfo;
        }

        /// <summary>
        /// <see cref="CDtXmlLoadException"/> クラスのインスタンスを新しく作成し、指定されたメッセージと <see cref="System.Exception"/> を設定します。
        /// </summary>
        /// <param name="i_xmlFileInfo">Load対象のXmlファイルの<see cref="System.IO.FileInfo"/></param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        public CDtXmlLoadException(FileInfo i_xmlFileInfo, string i_message, System.Exception i_exception)
            : base((i_xmlFileInfo == null ? "" : "[" + i_xmlFileInfo.FullName + "]") + i_message, i_exception)
        {
            this.XmlFileInfo = i_xmlFileInfo;
        }

        /// <summary>
        /// <see cref="CDtXmlLoadException"/> を新しく作成し指定されたメッセージと<see cref="Exception"/>、モジュールID、エラーコードを設定します。
        /// </summary>
        /// <param name="i_xmlFileInfo">Load対象のXmlファイルの<see cref="System.IO.FileInfo"/></param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <param name="i_moduleId">ModuleID(DMS:410, FH:420)</param>
        /// <param name="i_errorCode">エラーコード</param>
        public CDtXmlLoadException(FileInfo i_xmlFileInfo, string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base((i_xmlFileInfo == null ? "" : "[" + i_xmlFileInfo.FullName + "]") + i_message, i_exception, i_moduleId, i_errorCode)
        {
            this.XmlFileInfo = i_xmlFileInfo;
        }

        /// <summary>
        /// Load対象のXmlファイルの<see cref="System.IO.FileInfo"/>を表すプロパティです。
        /// </summary>
        public FileInfo XmlFileInfo { get; private set; }

        /// <summary>
        /// <see cref="CIwException"/>のGetObjectDataメソッドを実行します。
        /// </summary> 
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the base data is written here, so XmlFileInfo is not added to info by this
            // override.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// <see cref="Exception"/>を新しく作成し指定されたメッセージと<see cref="Exception"/>を設定します。ログ用等は<see cref="CIwException"/> で付与します。
        /// </summary>
        /// <param name="i_xmlFileInfo">Load対象のXmlファイルの<see cref="System.IO.FileInfo"/></param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_exception">原因となったExceptionオブジェクト</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュール及びエラーコードを付与します。</remarks>
        public static CDtXmlLoadException NewInstance(FileInfo i_xmlFileInfo, string i_message, System.Exception i_exception)
        {
            // The lookup is shared with the library exceptions even though this type derives from
            // CIwException directly. It finds the outermost method marked with CDtApiIdAttribute.
            CDtApiIdAttribute apiId = CDtLibraryException.getAttribute();

            // With no marked caller there are no codes and the message carries no ID suffix.
            if (apiId == null)
            {
                return new CDtXmlLoadException(i_xmlFileInfo, CDtLibraryException.createErrorIdString(i_message, EXCEPTION_ID), i_exception);
            }

            // The message suffix uses "440" but the numeric code uses "120". For ApiNumber "12"
            // and module "410", the message ends in "E41012440" while the code is 12120.
            return new CDtXmlLoadException(i_xmlFileInfo, CDtLibraryException.createErrorIdString(i_message, EXCEPTION_ID), i_exception, apiId.ModuleId, CDtLibraryException.getErrorCode(apiId.ApiNumber, XML_LOAD_EXCEPTION_ID));
        }

        /// <summary>
        /// <see cref="Exception"/>を新しく作成し指定されたメッセージを設定します。ログ用等は<see cref="CIwException"/> で付与します。
        /// </summary>
        /// <param name="i_xmlFileInfo">Load対象のXmlファイルの<see cref="System.IO.FileInfo"/></param>
        /// <param name="i_message">エラーメッセージ</param>
        /// <remarks>サービスレベルロギング用のコード定義に基づき、モジュール及びエラーコードを付与します。</remarks>
        public static CDtXmlLoadException NewInstance(FileInfo i_xmlFileInfo, string i_message)
        {
            // This is the same as passing a null inner exception.
            return CDtXmlLoadException.NewInstance(i_xmlFileInfo, i_message, null);
        }
    }
}
