/*
 * Replaces the message box with a log entry, so silent mode shows no window and never waits for
 * user input.
 */
using CDtMessageData = Selnevel.elroVo.Library.UI.CDtMessageData;

namespace Selnevel.elroVo.DMS.Credential
{
    // class CDtSilentDialogPresenter
    // Crede起動モードとしてSilent Modeが選択されていた時の動作
    // Silent Modeでは，Logファイルにしか情報が出ないことを確認するのと，
    // 内部的にDMSをアクセスする場合にハングアップすると処理が止まるのを防ぐため
    
    internal class CDtSilentDialogPresenter : CDtDialogPresenter
    {
        protected override void showMessageBox(CDtMessageData i_msgData)
        {
            string MESSAGE_BASE =
                "Silent Message is : {0}, \n caption is : {1}, \n icon type is : {2}.";

            // Unknown image names resolve to None, and a null name makes the lookup throw.
            CDtConnectorCredential.s_logger.LogComment( 2u,
                MESSAGE_BASE ,
                i_msgData.Message ,
                i_msgData.Caption ,
                CDtLibraryUIWrapper.GetMessageBoxImage( i_msgData.ImageName ) );
        }
    }
}
