/*
 * Holds the outcome of converting a binder file. It extends the base conversion result with the
 * resulting CDtBinderFile, which the constructor leaves null until a caller assigns it. ToString
 * joins the base text with that file's text for logging.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common;
using System;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Selnevel.elroVo.Binder.Convert
{
    /// <summary>
    /// 結合ファイル変換情報
    /// </summary>
    public class CDtIwdConvertInformation : CDtIwdConvertResult
    {
        /// <summary>
        /// 結合ファイル/原稿梱包
        /// </summary>
        public CDtBinderFile BinderFile { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtIwdConvertInformation()
            : base()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Starts with no binder file, so anything reading BinderFile must handle null
                // until a conversion stores one.
                this.BinderFile = null;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// オーバーライド
        /// </summary>
        /// <returns>文字列型</returns>
        public override string ToString()
        {
            string ret;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, ", BinderFile: {0}", this.BinderFile);
                ret = sb.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }
            return ret;
        }
    }
}
