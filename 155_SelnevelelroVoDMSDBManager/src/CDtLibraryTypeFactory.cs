using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// ライブラリの種別ごとの設定を行います。
    /// </summary>
    public abstract class CDtLibraryTypeFactory
    {
        /// <summary>
        /// 種別ごとの設定を行います。
        /// </summary>
        /// <param name="settings">システム設定</param>
        public abstract void SetSettings(CDtDbmLibrarySettings settings);

        /// <summary>
        /// 通信プロトコルを制御するクラスを生成します。
        /// </summary>
        /// <param name="controller">テーブルを操作するDAO コントローラ</param>
        protected abstract CDtDBManagerProtocolHandler CreateProtocolHandler(CDtDaoController controller);

        /// <summary>
        /// テーブルを操作する DAO コマンド群の生成クラス を生成します。
        /// </summary>
        protected abstract CDtDaoCommandCreater CreateDaoCommandCreater();

        /// <summary>
        /// 通知提供部を生成します。通知提供部では、ファイル・フォルダ検出処理等のポーリング、格納データ変換等を行います。
        /// </summary>
        /// <param name="dir">ライブラリの配置先ディレクトリ</param>
        /// <param name="controller">DAO用のコントローラ</param>
        /// <param name="updater">更新クラス(初期処理で使えるように、横引き)</param>
        protected abstract CDtNotificationProviders CreateNotificationProviders(
            string dir,
            CDtDaoController controller,
            CDtUpdater updater);


        /// <summary>
        /// 通信プロトコルを制御するクラスを生成します。
        /// </summary>
        /// <param name="libKey">ライブラリキー</param>
        /// <param name="type">ライブラリの種別</param>
        /// <param name="libMode">ライブラリの動作モード(ライブラリの動作モード (NORMAL, TEMPORARY))</param>
        public CDtDBManagerProtocolHandler CreateProtocolHandler(string libKey, string type, int libMode)
        {
            CDtDaoCommandCreater creater = CreateDaoCommandCreater();
            // Each call replaces m_ctl, so the next CreateNotificationProviders hands the
            // notifiers this handler's controller.
            m_ctl = new CDtDaoController(libKey, creater, type, libMode);
            CDtDBManagerProtocolHandler handler = CreateProtocolHandler(m_ctl);
            // The same creater goes to the controller and the handler. The handler uses it to
            // build DAO commands per message type on first use.
            handler.DaoCommandCreater = creater;
            return handler;
        }

        /// <summary>
        /// 通知提供部を生成します。通知提供部では、ファイル・フォルダ検出処理等のポーリング、格納データ変換等を行います。
        /// </summary>
        /// <param name="dir">ライブラリの配置先ディレクトリ</param>
        /// <param name="updater">更新クラス(初期処理で使えるように、横引き)</param>
        public CDtNotificationProviders CreateNotificationProviders(string dir, CDtUpdater updater)
        {
            // Must follow CreateProtocolHandler. Before any such call, m_ctl is null.
            return CreateNotificationProviders(dir, m_ctl, updater);
        }

        /// <summary>
        /// The loader caches one factory per type, so this field is shared by all libraries of that
        /// type and holds only the last controller created.
        /// </summary>
        private CDtDaoController m_ctl;
    }
}
