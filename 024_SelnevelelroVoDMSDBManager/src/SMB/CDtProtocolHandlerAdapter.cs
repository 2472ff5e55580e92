/*
 * Adapts the generic protocol handler to the SMB library. MsgToCmd fills a DAO command with item
 * data taken from an incoming message. ChangeLibrary and ChangeParameter write library settings,
 * and DisposeTables deletes the database through the DAO controller. The controller and settings
 * given to the constructor are kept in fields for these members and are also passed to the base
 * class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;

namespace Selnevel.elroVo.DMS.DBManager.SMB
{
    /// <summary>
    /// Protocol handler.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1501:AvoidExcessiveInheritance", Justification = "Reviewed. Suppression is OK here.")]
    public class CDtProtocolHandlerAdapter : CDtDBManagerProtocolHandler
    {
        /// <summary>
        /// Initializes a new instance of the ProtocolHandler class.
        /// </summary>
        /// <param name="daoController">DaoController object.</param>
        /// <param name="settings">Settings object.</param>
        public CDtProtocolHandlerAdapter(CDtDaoController daoController, CDtDbmLibrarySettingsSMB settings)
            : base(daoController, settings)
        {
            m_ctl = daoController;
            m_settings = settings;
            // Logs the settings object in the form its ToString produces.
            s_log.LogComment(2u, "{0}", settings);
        }

        /// <summary>
        /// Convert message to command.
        /// </summary>
        /// <param name="msg">message.</param>
        /// <param name="cmd">command.</param>
        /// <returns>command.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed. Suppression is OK here.")]
        public override CDtDaoCommand MsgToCmd(CDtMessage msg, CDtDaoCommand cmd)
        {
            if (msg == null)
            {
                throw new ArgumentNullException("msg");
            }

            // The message is cast and deserialized before the type switch, so every message,
            // including Aborted and CrawlerEnd, must be a CDtMessage<CDtItem> or the cast throws
            // InvalidCastException.
            CDtDbmItemInfo data = new CDtDbmItemInfo(((CDtMessage<CDtItem>)msg).DeserializeData());

            switch (msg.MessageType)
            {
                // cmd must already be the command type matching the message type, or the cast
                // throws InvalidCastException. Aborted, CrawlerEnd and unknown types return cmd
                // unchanged.
                case DtMessageType.UpdateDocument:
                    ((CDtUpdateDoc)cmd).Parameters = data;
                    break;
                case DtMessageType.DeleteDocument:
                    ((CDtDeleteDoc)cmd).Parameters = data;
                    break;
                case DtMessageType.CompUpdate:
                    ((CDtCompUpdate)cmd).Parameters = data;
                    break;
                case DtMessageType.Aborted:
                case DtMessageType.CrawlerEnd:
                    break;
                default:
                    s_log.LogComment(2u, "MsgToCmd unknown message type. MessageType={0}", msg.MessageType);
                    break;
            }

            return cmd;
        }
        
        /// <summary>
        /// Initializes tables.
        /// </summary>
        public override void InitializeTables()
        {
        }

        /// <summary>
        /// Dispose tables.
        /// </summary>
        public override void DisposeTables()
        {
            // Delegates to the controller's DeleteDb; InitializeTables above does nothing.
            m_ctl.DeleteDb();
        }

        /// <summary>
        /// Change library.
        /// </summary>
        /// <param name="libraryMode">Library mode.</param>
        public override void ChangeLibrary(int libraryMode)
        {
            bool crawl = true;
            int searchOptionData = m_settings.Default.SearchOptionData;
            // Mode 0 turns crawling off with search option 3; any other value turns it on with
            // search option 0.
            if (libraryMode == 0)
            {
                crawl = false;
                searchOptionData = 3;
            }
            else
            {
                crawl = true;
                searchOptionData = 0;
            }

            m_settings.Crawl = crawl;
            m_settings.SearchOptionData = searchOptionData;
            // Both values are written before a single Save call.
            m_settings.Save();
        }
        
        /// <summary>
        /// Change some parameter of settings.
        /// </summary>
        /// <param name="libKey">Library key.</param>
        /// <param name="type">Message type.</param>
        /// <param name="data">Parameter data.</param>
        /// <param name="settings">DBManager settings.</param>
        /// <returns>DBManager library settings.</returns>
        public override CDtDbmLibrarySettings ChangeParameter(string libKey, DtMessageType type, object data, CDtDbmSettings settings)
        {
            CDtDbmLibrarySettings result = null;
            // Returns null when settings is null, when the message type is neither of the two
            // handled types, or when data is not of the expected boxed type.
            if (settings == null)
            {
                return result;
            }

            string key = string.Empty;
            string value = string.Empty;
            if (type.Equals(DtMessageType.ChangePoolingInterval))
            {
                // A boxed int matches int? and null does not, so Value cannot throw; 15 becomes
                // the invariant string "15".
                if (data is int?)
                {
                    int? dataValue = (int?)data;
                    key = "PoolingInterval";
                    value = dataValue.Value.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (type.Equals(DtMessageType.ChangeThumbnailCacheValidation))
            {
                if (data is bool?)
                {
                    bool? dataValue = (bool?)data;
                    key = "IsThumbCacheValid";
                    // A bool formats as "True" or "False".
                    value = dataValue.Value.ToString(CultureInfo.InvariantCulture);
                }
            }

            if (!string.IsNullOrEmpty(key))
            {
                // The key and string value go to the library settings named by libKey, and that
                // call's result is returned as is.
                result = settings.SetParameter(libKey, key, value);
            }

            return result;
        }

        /// <summary>
        /// Log.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", Justification = "Reviewed. Suppression is OK here.")] private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// DAO controller.
        /// </summary>
        private CDtDaoController m_ctl;

        /// <summary>
        /// Settings.
        /// </summary>
        private CDtDbmLibrarySettingsSMB m_settings;
    }
}
