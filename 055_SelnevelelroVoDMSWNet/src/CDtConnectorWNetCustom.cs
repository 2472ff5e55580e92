/*
 * Connector variant whose Connect(object) passes only DisableErrorDialog, so error messages are
 * logged instead of shown while the password prompt may still appear.
 */
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.DMS.WNet
{
    /// <summary>
    /// 接続管理プラグイン
    /// WNetAPI版
    /// </summary>
    public class CDtConnectorWNetCustom : CDtConnectorWNet
    {
        //-------------------------------------------------------------
        /// <summary>CABファイルの接続処理</summary>
        /// <remarks>
        /// Connectをオーバーライドし、ダイアログの出さずに接続する。
        /// </remarks> 
        //-------------------------------------------------------------
        public override bool Connect(object i_value)
        {
            // Failures still arrive as CDtLibraryConnectionException from tryConnectCore; the
            // finally block only ensures the owner is cleared.
            bool retValue;
            try
            {
                //オーナーウィンドウを覚える
                OwnerWindow = i_value;

                //接続処理を実施する
                retValue = tryConnectCore(DtSilentMode.DisableErrorDialog);
            }
            finally
            {
                //オーナーウィンドウを忘れる
                OwnerWindow = null;
            }

            return retValue;
        }
    }
}
