using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.WNetLocal
{
    using System;

    /// <summary>
    /// Silent presenter when connect internal.
    /// </summary>
    public class CDtSilentPresenter : CDtDialogPresenter
    {
        /// <summary>
        /// Shows the message box.
        /// Overrided for invoking no message box under running as unattend mode..
        /// </summary>
        /// <param name="i_msgData">message data/</param>
        protected override void showMessageBox(CDtMessageData i_msgData)
        {
            // Logs the message instead of showing a box, so unattended connects never wait on a
            // dialog. Null message data logs nothing.
            if (i_msgData != null)
            {
                String format = "Silent Message is : {0}, \n caption is : {1}, \n icon type is : {2}.";

                CDtConnectorWNetLocal.s_logger.LogComment(
                    CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, // debug
                    format,
                    i_msgData.Message,
                    i_msgData.Caption,
                    CDtLibraryUIWrapper.GetMessageBoxImage(i_msgData.ImageName));
            }
        }
    }
}
