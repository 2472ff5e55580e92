/*
 * Stands in for the dialog presenter by writing each message's text, caption and icon type to the
 * auth logger instead of showing a box. It then returns an empty result.
 */
using Selnevel.iW.Common.Library;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Therefore
{
    /// <summary>
    /// メッセージボックスを表示せずログに出力するクラス
    /// </summary>
    [CDtClassId(0x05, 0x02, 0x06)] // 050206
    class CDtSilentDialogPresenter : CDtDialogPresenter
    {
        /// <summary>
        /// メッセージを表示せずログに出力する。
        /// </summary>
        /// <param name="i_msgData">メッセージデータ</param>
        /// <returns>空の結果データ</returns>
        protected override object showMessageBox(CDtMessageData i_msgData)
        {
            string fmt = "Silent Message is : {0}, \n caption is : {1}, \n icon type is : {2}.";
            CDtConnectorThereforeAuth.s_logger.LogComment(2u, 
                fmt, i_msgData.Message, i_msgData.Caption, 
                CDtLibraryUIWrapper.GetMessageBoxImage( i_msgData.ImageName ) );
            // Callers receive an empty result, since no user ever answers the message.
            return new CDtMessageBoxResultData();
        }
    }
}
