/*
 * Creates the SMB versions of the library's notification providers, protocol handler and DAO
 * command creator. SetSettings wraps the generic library settings in a CDtDbmLibrarySettingsSMB,
 * and every create method reads that wrapped object. For this reason, SetSettings must be called
 * before any create method.
 */
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;

namespace Selnevel.elroVo.DMS.DBManager.SMB {
    public class CDtLibraryTypeFactoryImpl : CDtLibraryTypeFactory {
        private CDtDbmLibrarySettingsSMB m_settings;

        public override void SetSettings(CDtDbmLibrarySettings settings) {
            m_settings = new CDtDbmLibrarySettingsSMB(settings);
        }

        protected override CDtNotificationProviders CreateNotificationProviders(string dir, CDtDaoController controller, CDtUpdater updater) {
            // Crawl true selects the crawling notification adapter; false selects
            // CDtCcNotificationProvidersAdapter, and both get the same arguments and settings.
            if (m_settings.Crawl) {
                return new CDtNotificationProvidersAdapter(dir, controller, updater, m_settings);
            } else {
                return new CDtCcNotificationProvidersAdapter(dir, controller, updater, m_settings);
            }
        }

        protected override CDtDBManagerProtocolHandler CreateProtocolHandler(CDtDaoController controller) {
            return new CDtProtocolHandlerAdapter(controller, m_settings);
        }

        protected override CDtDaoCommandCreater CreateDaoCommandCreater() {
            // The command creator shares the same settings instance as the providers and the
            // protocol handler.
            return new CDtDaoCommandCreaterSMB() {
                Settings = m_settings,
            };
        }
    }
}
