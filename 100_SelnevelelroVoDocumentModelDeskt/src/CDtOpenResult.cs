/*
 * Records what happened when a binder file was opened: whether a warning occurred, whether the
 * file is a complement target, how its version compares, and the module ID and return code of an
 * exception raised while saving or outputting. Every property can be read by anyone but set only
 * from inside this assembly, so outside code can only read a result that has already been filled
 * in.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler
{
    /// <summary>
    /// iBinderファイルオープンに関する情報を保持するクラスです。
    /// </summary>
    public class CDtOpenResult
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtOpenResult()
        {
            // All flags start false, the module ID empty rather than null and the return code 0,
            // which is what a caller sees for any field that is never assigned.
            HasWarning = false;
            IsComplementBinderFile = false;
            IsUpperVersion = false;
            IsLowerVersion = false;
            IsIncludingPieceInfoVersion = false;
            ExceptionModuleId = String.Empty;
            ExceptionReturnCode = 0;
        }

        /// <summary>
        /// iBinderファイルオープン時に警告が発生しているかどうかを設定します。
        /// </summary>
		public bool HasWarning
        {
            // The internal setter stops code in other assemblies from changing the flag after the
            // result has been handed out.
            get;
            internal set;
        }

        /// <summary>
        /// iBinderファイルが補完対象のファイルかどうかを設定します。
        /// </summary>
		public bool IsComplementBinderFile
        {
            get;
            internal set;
        }

        /// <summary>
        /// 上位バージョンかどうかを取得します。
        /// </summary>
        public Boolean IsUpperVersion
        {
            get;
            internal set;
        }

        /// <summary>
        /// 下位バージョンかどうかを取得します。
        /// </summary>
        public Boolean IsLowerVersion
        {
            get;
            internal set;
        }

        /// <summary>
        /// 部単位印刷情報を含む下位バージョンかどうかを取得します。
        /// </summary>
        public Boolean IsIncludingPieceInfoVersion
        {
            get;
            internal set;
        }

        /// <summary>
        /// iBinderの保存、出力処理中にException発行時の
        /// 発行側のモジュールIDを格納する変数
        /// </summary>
        public String ExceptionModuleId
        {
            // Read together with ExceptionReturnCode; both stay at their constructor defaults
            // until code in this assembly assigns them.
            get;
            internal set;
        }
        /// <summary>
        /// iBinderの保存、出力処理中にException発行時の
        /// Exceptionの分析値を格納する変数
        /// </summary>
        public int ExceptionReturnCode
        {
            get;
            internal set;
        }

        /// <summary>
        /// オーバーライドされた ToString。
        /// </summary>
        /// <returns>オブジェクトを表す文字列。</returns>
        public override String ToString()
        {
            String info = String.Empty;
            // Any exception while formatting is rethrown unchanged, so the caller sees the failure
            // instead of an empty string.
            try
            {
                // Each property is appended in declaration order after the base object's text,
                // formatted with the current culture.
                System.Text.StringBuilder execInfo = new System.Text.StringBuilder();
                execInfo.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                execInfo.AppendFormat(CultureInfo.CurrentCulture, ", HasWarning: {0}", HasWarning);
                execInfo.AppendFormat(CultureInfo.CurrentCulture, ", IsComplementBinderFile: {0}", IsComplementBinderFile);
                execInfo.AppendFormat(CultureInfo.CurrentCulture, ", IsUpperVersion: {0}", IsUpperVersion);
                execInfo.AppendFormat(CultureInfo.CurrentCulture, ", IsLowerVersion: {0}", IsLowerVersion);
                execInfo.AppendFormat(CultureInfo.CurrentCulture, ", IsIncludingPieceInfoVersion: {0}", IsIncludingPieceInfoVersion);
                execInfo.AppendFormat(CultureInfo.CurrentCulture, ", ExceptionModuleId: {0}", ExceptionModuleId);
                execInfo.AppendFormat(CultureInfo.CurrentCulture, ", ExceptionReturnCode: {0}", ExceptionReturnCode);
                info = execInfo.ToString();
            }
            catch (Exception)
            {
                info = String.Empty;
                throw;
            }

            return info;
        }
    }
}
