/*
 * Replaces message boxes with log entries. CDtConnectorConvert uses this presenter when
 * DisableErrorDialog is set, and the base class's delegate routes ShowMessage here.
 */
using System;
using System.Windows.Interop;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// サイレントでダイアログ表示せず、ログ出力で代替するクラス
    /// </summary>
    internal class CDtSilentPresenter : CDtDialogPresenter
    {
        override protected void showMessageBox(CDtMessageData i_msgData)
        {
            String logStr = "Silent Message is : {0}, \n caption is : {1}, \n icon type is : {2}.";

            // Logged at level 2 through the connector's logger, with the message text, caption and
            // mapped icon type.
            CDtConnectorConvert.s_logger.LogComment(2u, logStr, i_msgData.Message, i_msgData.Caption, CDtLibraryUIWrapper.GetMessageBoxImage(i_msgData.ImageName));
        }
    }

}
