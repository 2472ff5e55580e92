/*
 * Holds one library of a given type: its protocol handler, an updater queue that runs DAO commands
 * through that handler, and notification providers built with that updater. All three come from a
 * per-type factory, and their order matters. Settings go to the factory first, then the handler is
 * created, then the updater around it, then the providers, which reuse the controller the factory
 * kept from the handler step. Messages become commands queued on the updater. Delete, Change and
 * Dispose stop the providers and wait for the updater before touching tables or releasing objects.
 */
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using System;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// ライブラリクラスの実装クラス
    /// ライブラリクラスの実装はスレッドセーフです。
    /// </summary>
    public class CDtLibraryInstance : IDisposable
    {
        #region private フィールド

        private CDtNotificationProviders m_notificationProviders;
        private CDtDBManagerProtocolHandler m_protocolHandler;
        private CDtUpdater m_updater;
        private string m_libDir;
        private CDtDbmLibrarySettings m_libSettings;
        /// <summary>
        /// Key and type are kept so Change and ChangeParameter can reload the factory and rebuild
        /// or reconfigure with the same values.
        /// </summary>
        private string m_type;
        private string m_libKey;

        #endregion private フィールド

        #region public プロパティ

        /// <summary>
        /// 新規DBが生成されたか(生成直後の状態) を取得します。
        /// </summary>
        public bool IsFirstNotificationProviders
        {
            get
            {
                // Read through the current handler, so after Change it reflects the newly built
                // handler's controller rather than the earlier value.
                return m_protocolHandler.IsFirstNotificationProviders;
            }
        }

        /// <summary>
        ///ライブラリの種別を取得します。
        /// </summary>
        public string LibraryType
        {
            get { return m_type; }
        }

        #endregion public プロパティ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="libKey">ライブラリキー</param>
        /// <param name="type">ライブラリの種別</param>
        /// <param name="dir">ライブラリ ファイルが保存されているディレクトリ</param>
        /// <param name="libMode">ライブラリの動作モード(ライブラリの動作モード (NORMAL, TEMPORARY))</param>
        /// <param name="settings">システム設定</param>
        public CDtLibraryInstance(string libKey, string type, string dir, int libMode, CDtDbmSettings settings)
        {
            // Logging starts before the null check, so a null settings throws without the matching
            // end log.
            CDtDbmLogging.LogFunctionStart(libKey);

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            m_libDir = dir;
            m_type = type;

            // The loader caches one factory per type, so every instance of this type shares it;
            // each construction or Change overwrites the factory's settings and stored controller.
            CDtLibraryTypeFactory factory = CDtLibraryTypeFactoryLoader.Load(type);

            m_libSettings = settings.Library(libKey, m_libDir, type, libMode);
            // Settings must reach the factory before it creates the handler and the providers.
            factory.SetSettings(m_libSettings);

            // This call also stores the new DAO controller in the factory, and
            // CreateNotificationProviders below hands that controller to the providers, so these
            // calls must stay in this order.
            m_protocolHandler = factory.CreateProtocolHandler(libKey, type, libMode);
            // The updater runs each queued command through this handler's Execute.
            m_updater = new CDtUpdater(m_protocolHandler);
            m_notificationProviders = factory.CreateNotificationProviders(m_libDir, m_updater);
            m_libKey = libKey;

            CDtDbmLogging.LogFunctionEnd(libKey);
        }

        #endregion コンストラクタ

        #region 共通メソッド群

        /// <summary>
        /// 初期化テーブルを作成します。
        /// </summary>
        public void Initialize()
        {
            m_protocolHandler.InitializeTables();
        }

        /// <summary>
        /// 通知提供部を開始(全て更新モード) します。 スレッドセーフです。
        /// </summary>
        /// <param name="connected">DB に接続されているかどうか</param>
        public void StartNewNotificationProviders(bool connected)
        {
            // Cleared before starting, so IsFirstNotificationProviders reports false even while
            // StartNew is still running.
            m_protocolHandler.IsFirstNotificationProviders = false;
            m_notificationProviders.StartNew(connected);
        }

        /// <summary>
        /// 通知提供部を開始(更新モード) します。 スレッドセーフです。
        /// </summary>
        /// <param name="connected">DB に 接続されているかどうか</param>
        public void StartNotificationProviders(bool connected)
        {
            m_notificationProviders.StartUpdate(connected);
        }

        /// <summary>
        /// 通知提供部を開始(更新モード) します。 スレッドセーフです。
        /// </summary>
        /// <param name="connected">DB に 接続されているかどうか</param>
        public void StartNotificationProvidersByCrawlTargetSetting(bool connected)
        {
            m_notificationProviders.StartUpdateByCrawlTargetSetting(connected);
        }

        /// <summary>
        /// 通知提供部の処理対象フォルダのキャッシュ情報を不正状態に設定し、次の更新処理では更新モードとします。 スレッドセーフです。
        /// </summary>
        /// <param name="connected">DB に接続されているかどうか</param>
        public void SetInvalidCacheToUpdate(bool connected)
        {
            m_notificationProviders.SetInvalidCacheToUpdate(connected);
        }

        /// <summary>
        /// 通知提供部を停止させます。 スレッドセーフです。
        /// </summary>
        public void StopNotificationProviders()
        {
            // Null-checked because Dispose sets the field to null; after that, stopping does
            // nothing.
            if (m_notificationProviders != null)
            {
                m_notificationProviders.Stop();
            }
        }

        /// <summary>
        /// 通信タイプの制御コマンドを操作するメソッドです。 スレッドセーフです。
        /// </summary>
        /// <param name="msg">アクションの情報</param>
        public void Update(CDtMessage msg)
        {
            // cmd is null when the creator gave no template for this message type; it is still
            // queued as is.
            CDtDaoCommand cmd = m_protocolHandler.MsgToCmd(msg);
            // Start is called on every update; CDtUpdater.Enqueue also calls the base Start again
            // before queuing.
            m_updater.Start();
            m_updater.Enqueue(cmd);
        }

        /// <summary>
        /// ライブラリ独自設定ファイルを削除します。ライブラリで起動している更新系スレッドを終了してから、独自設定ファイルを削除します。
        /// スレッドセーフです。
        /// </summary>
        public void Delete()
        {
            StopNotificationProviders();
            // Waiting for the updater ensures no queued command runs while the tables are being
            // disposed.
            m_updater.StopWait();

            m_protocolHandler.DisposeTables();
            // Only the tables and the settings file are removed here; the handler, updater and
            // providers stay undisposed until Dispose.
            m_libSettings.Remove();
        }

        /// <summary>
        /// ライブラリのモードを切り替えます。ライブラリで起動している更新系スレッドを終了してから、切り替えます。 スレッドセーフです。
        /// </summary>
        /// <param name="libraryMode">ライブラリの動作モード</param>
        public void Change(int libraryMode)
        {
            StopNotificationProviders();
            m_updater.StopWait();

            // Tables are disposed under the old handler before it is told the new mode and
            // released.
            m_protocolHandler.DisposeTables();
            m_protocolHandler.ChangeLibrary(libraryMode);
            m_notificationProviders.Dispose();
            // Providers are disposed before the handler, whose disposal also disposes the DAO
            // controller the providers were given.
            m_protocolHandler.Dispose();
            m_updater.Dispose();

            // The rebuild repeats the constructor's order with the new mode but reuses the stored
            // m_libSettings, which were obtained for the mode given at construction.
            CDtLibraryTypeFactory factory = CDtLibraryTypeFactoryLoader.Load(m_type);
            factory.SetSettings(m_libSettings);
            m_protocolHandler = factory.CreateProtocolHandler(m_libKey, m_type, libraryMode);
            m_updater = new CDtUpdater(m_protocolHandler);
            m_notificationProviders = factory.CreateNotificationProviders(m_libDir, m_updater);
        }

        /// <summary>
        /// ライブラリのパラメータを更新します。
        /// </summary>
        /// <param name="type">メッセージタイプ</param>
        /// <param name="data">更新データ</param>
        /// <param name="settings">システム設定</param>
        public void ChangeParameter(DtMessageType type, object data, CDtDbmSettings settings)
        {
            if (settings == null)
            {
                // A null settings argument is ignored without any error.
                return;
            }

            CDtDbmLibrarySettings retSettings = m_protocolHandler.ChangeParameter(m_libKey, type, data, settings);
            // A non-null result replaces the stored settings and is pushed to the shared factory
            // and to the running providers; the handler and the updater are not recreated.
            if (retSettings != null)
            {
                CDtLibraryTypeFactory factory = CDtLibraryTypeFactoryLoader.Load(m_type);
                m_libSettings = retSettings;
                factory.SetSettings(m_libSettings);
                m_notificationProviders.UpdateSetting(retSettings);
            }
        }

        #endregion 共通メソッド群

        #region IDisposable メンバ

        /// <summary>
        /// ライブラリで使用しているリソースを解放します。 このメソッドを呼び出した後は、ライブラリは利用できません
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable メンバ

        #region protected

        /// <summary>
        /// ライブラリで使用しているリソースを解放します。 このメソッドを呼び出した後は、ライブラリは利用できません
        /// </summary>
        /// <param name="disposing">Isposableはdisposingがtrueの場合、マネージリソースの解放、
        ///  falseの時はアンマネージリソースの解放を行います、今回は一種類のみ。</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Providers are stopped and the updater drained before anything is disposed, so no
                // queued command reaches the handler after its controller is released.
                if (m_notificationProviders != null)
                {
                    StopNotificationProviders();
                }

                if (m_updater != null)
                {
                    m_updater.StopWait();
                }

                if (m_notificationProviders != null)
                {
                    m_notificationProviders.Dispose();
                }

                // Each field is nulled after disposal, so a second Dispose skips every step.
                m_notificationProviders = null;

                if (m_protocolHandler != null)
                {
                    m_protocolHandler.Dispose();
                }

                m_protocolHandler = null;

                if (m_updater != null)
                {
                    m_updater.Dispose();
                }

                m_updater = null;
            }
        }

        #endregion protected
    }
}
