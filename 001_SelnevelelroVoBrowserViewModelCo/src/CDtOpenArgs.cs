/*
 * Carries the trigger type and target address for an Open command; the address goes into the log
 * only through GetHashString.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtOpenArgs

    /// <summary>Openコマンドに渡すパラメータ</summary>
    public class CDtOpenArgs : IDtCommandArgs
    {

        #region プロパティ

        /// <summary>起動トリガー種別</summary>
        public DtOpenTriggerType OpenTriggerType { get; set; }

        /// <summary>アクセス先アドレス</summary>
        public string Address { get; set; }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列</summary>
        public string ToCommandLogString()
        {
            // A null Address passes null to GetHashString. The output looks like
            // "OpenTriggerType:X Address:<hash>".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                 "OpenTriggerType:{0} Address:{1}", OpenTriggerType, CIwLogger.GetHashString(Address));
        }

        #endregion
    }

    #endregion
}
