using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using System;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{
    /// <summary>
    /// プロトコルハンドラアダプタクラス
    /// </summary>
    public class CDtProtocolHandlerAdapter : CDtDBManagerProtocolHandler
    {
        #region member
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private CDtDaoController m_ctl;

       #endregion

        #region function

        /// <summary>
        /// Initializes a new instance of the CDtProtocolHandlerAdapter class.
        /// </summary>
        /// <param name="daoController">DB制御の呼出し</param>
        /// <param name="settings">実行設定情報</param>
        public CDtProtocolHandlerAdapter(CDtDaoController daoController, CDtDbmLibrarySettingsConvert settings)
            : base(daoController, settings)
        {
            m_ctl = daoController;
            // The settings ToString gives a multi-line dump of the validated values, or an empty
            // string if formatting fails.
            s_log.LogComment(LogLevel.CONFIG, "{0}", settings);
        }

        /// <summary>
        /// 受信情報を、DB定義のパラメータクラスに詰め替える。
        /// </summary>
        /// <param name="msg">通知受信情報</param>
        /// <param name="cmd">DB操作オブジェクト</param>
        /// <returns>次に実行するDB操作オブジェクト</returns>
        public override CDtDaoCommand MsgToCmd(CDtMessage msg, CDtDaoCommand cmd)
        {
            if (msg == null)
            {
                throw new ArgumentNullException("msg");
            }

            // msg must be a CDtMessage<CDtItem>, or the cast throws. The item is deserialized for
            // every message type, including those that only log.
            var data = new CDtDbmItemInfo(((CDtMessage<CDtItem>)msg).DeserializeData());

            // cmd must be the command type that matches the message type, or the cast throws:
            // CDtUpdateDoc for UpdateDocument, CDtDeleteDoc for DeleteDocument, CDtCompUpdate for CompUpdate.
            switch (msg.MessageType)
            {
            case DtMessageType.UpdateDocument: // Item
                ((CDtUpdateDoc)cmd).Parameters = data;
                break;
            case DtMessageType.DeleteDocument: // Item
                ((CDtDeleteDoc)cmd).Parameters = data;
                break;
            case DtMessageType.CompUpdate: // Item
                ((CDtCompUpdate)cmd).Parameters = data;
                break;
            // Recycle bin messages, like unknown types, return cmd without setting parameters.
            case DtMessageType.Deleted_RecycleBin: // nothing
                break;
            case DtMessageType.Restored_RecycleBin: // nothing
                break;
            default:
                s_log.LogComment(LogLevel.CONFIG, "MsgToCmd unknown message type. MessageType={0}", msg.MessageType);
                break;
            }

            return cmd;
        }

        /// <summary>
        /// テーブル初期化
        /// </summary>
        public override void InitializeTables()
        {
        }

        /// <summary>
        /// テーブル開放
        /// </summary>
        public override void DisposeTables()
        {
            // Releasing the tables deletes the whole database through the controller.
            m_ctl.DeleteDb();
        }

        #endregion
    }
}
