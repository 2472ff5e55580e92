/*
 * Compares the version number stored in the database with CURRENT_VERSION and asks the controller
 * to recover the database when they differ. CheckVersion runs the CDtGetVersion query through the
 * controller. A null result is only logged. Any exception, including one from RecoveryDb, is
 * logged and swallowed, so callers never see a failure. The finally block logs the value that was
 * read, which is null if the query threw.
 */
using System;

using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;

using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    using Exception = System.Exception;
    internal class CDtDbVersionCheck: IDisposable
    {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        private CDtDaoController m_ctl;
       

        /// <summary>
        /// DBバージョン現在版数
        /// </summary>
        private const long CURRENT_VERSION = 0;

        private CDtGetVersion m_getVersion = new CDtGetVersion();

        public CDtDbVersionCheck(CDtDaoController controller)
        {
            if (controller == null) return;
            this.m_ctl = controller;
        }

        /// <summary>
        /// バージョンチェック
        /// </summary>
        internal void CheckVersion()
        {
            // Declared outside the try so the finally block can log it, null if Execute failed.
            long? buff = null;
            try
            {
                s_log.LogLocalFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "{0}, Current={1}", m_ctl.Name, CURRENT_VERSION);

                buff = m_ctl.Execute<long?>(m_getVersion);

                // A database returning no version is left untouched rather than recovered.
                if (buff.HasValue && buff.HasValue)
                {
                    if (buff.Value != CURRENT_VERSION)
                    {
                        s_log.LogWarning("DB version check error(current={0},get={1}). start recovery db.", CURRENT_VERSION, buff.Value);
                        m_ctl.RecoveryDb();
                    }
                }
                else
                {
                    s_log.LogComment(2, "DB version is null.");
                }                
            }
            catch (DbException ex)
            {
                s_log.LogErrorException(ex);
                return;
            }
            catch (Exception ex)
            {
                s_log.LogErrorException(ex);
                return;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "{0}, GetVersion={1}",m_ctl.Name, buff);
            }
        }
     
        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_getVersion != null) m_getVersion.Dispose();
            }
        }

        #endregion
    }

       
 
}
