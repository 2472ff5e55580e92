/*
 * Factory that creates the conversion versions of the notification providers, the protocol handler
 * and the DAO command creator. SetSettings wraps the shared settings in
 * CDtDbmLibrarySettingsConvert, and both adapters receive that object. SetSettings must run before
 * the notification providers are created, because CDtNotificationProvidersAdapter throws
 * ArgumentNullException when its settings are null.
 */
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DMConvert
{
    /// <summary>
    /// 変換用のCDtLibraryTypeFactory実装クラス
    /// </summary>
    public class CDtLibraryTypeFactoryImpl : CDtLibraryTypeFactory
    {
        private CDtDbmLibrarySettingsConvert m_settings;

        #region function

        /// <summary>
        /// 共通初期化情報を設定
        /// </summary>
        /// <param name="settings">共通初期化情報</param>
        public override void SetSettings(CDtDbmLibrarySettings settings)
        {
            // Each call replaces the wrapped settings; adapters created afterwards get the new
            // object, while those already created keep the old one.
            m_settings = new CDtDbmLibrarySettingsConvert(settings);
        }

        /// <summary>
        /// 通知プロバイダのサブクラスを作成する
        /// </summary>
        /// <param name="dir">対象ディレクトリ</param>
        /// <param name="controller">DB操作オブジェクト</param>
        /// <param name="updater">データ更新オブジェクト</param>
        /// <returns>通知プロバイダ</returns>
        protected override CDtNotificationProviders CreateNotificationProviders(string dir, CDtDaoController controller, CDtUpdater updater)
        {
            return new CDtNotificationProvidersAdapter(dir, controller, updater, m_settings);
        }

        /// <summary>
        /// プロトコルハンドラのサブクラスを作成する
        /// </summary>
        /// <param name="controller">DB操作オブジェクト</param>
        /// <returns>プロトコルハンドラ</returns>
        protected override CDtDBManagerProtocolHandler CreateProtocolHandler(CDtDaoController controller)
        {
            return new CDtProtocolHandlerAdapter(controller, m_settings);
        }

        /// <summary>
        /// DAOコマンド生成クラスのインスタンスを生成する
        /// </summary>
        /// <returns>DAOコマンド生成クラス</returns>
        protected override CDtDaoCommandCreater CreateDaoCommandCreater()
        {
            // Needs no settings, unlike the two adapters.
            return new CDtDaoCommandCreaterConvert();
        }

        #endregion
    }
}
