/*
 * A data holder for one Binder editor instance used in exchanges between processes: its address,
 * editor ID, document name and process. Either constructor fills all four properties. The
 * parameterless one uses empty strings and a null process. Only the document name has a public
 * setter; the other three are fixed at construction. ToString joins the base object text with all
 * four values for logging.
 */
using System.Diagnostics;
using System.Globalization;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses
{
    /// <summary>
    /// Binderエディタとプロセス間連携を行うデータクラス
    /// </summary>
    public class CDtBinderEditorData
    {
        #region Property

        /// <summary>
        /// Binderエディタアドレス
        /// </summary>
        public string BinderEditorAddress
        {
            get;
            private set;
        }

        /// <summary>
        /// EditorID
        /// </summary>
        public string EditorID
        {
            get;
            private set;
        }

        /// <summary>
        /// BinderエディタドキュメントName
        /// </summary>
        public string BinderEditorDocumentName
        {
            // The only public setter, so the document name can change after construction while the
            // address, ID and process stay as given.
            get;
            set;
        }

        /// <summary>
        /// Binderエディタプロセス
        /// </summary>
        public Process BinderEditorProcess
        {
            // Null when the parameterless constructor was used, so callers must check it before
            // use.
            get;
            private set;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBinderEditorData()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Empty strings rather than null, so the string members of a default instance can
                // be used without a null check.
                this.BinderEditorAddress = string.Empty;
                this.BinderEditorDocumentName = string.Empty;
                this.BinderEditorProcess = null;
                this.EditorID = string.Empty;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ(オーバーロード)
        /// </summary>
        /// <param name="i_address">Binderエディタアドレス</param>
        /// <param name="i_editorID">EditorID</param>
        /// <param name="i_documentName">BinderエディタドキュメントName</param>
        /// <param name="i_process">Binderエディタプロセス</param>
        public CDtBinderEditorData(string i_address, string i_editorID, string i_documentName, Process i_process)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    new object[] { i_address, i_editorID, i_documentName, i_process });

                // Values are stored exactly as passed, with no checks, so this overload can leave
                // null strings that the parameterless constructor avoids.
                this.BinderEditorAddress = i_address;
                this.BinderEditorDocumentName = i_documentName;
                this.BinderEditorProcess = i_process;
                this.EditorID = i_editorID;
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// object.ToString yields the full type name, so the text begins with the class name. A
        /// null process is formatted as empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base : {0} BinderEditorAddress : {1} EditorID : {2} BinderEditorDocumentName : {3} BinderEditorProcess : {4}",
                base.ToString(), this.BinderEditorAddress, this.EditorID, this.BinderEditorDocumentName, this.BinderEditorProcess);
        }
        #endregion
    }
}
