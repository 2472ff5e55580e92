using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using System;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// 通知提供部のベースクラス
    /// </summary>
    public abstract class CDtNotificationProviders : IDisposable
    {
        #region ライブラリの種別により実装が異なるメソッド

        /// <summary>
        /// 通知提供部を開始(DB に 格納数が0件であれば実体がある場合は新規登録モード、更新モードで更新) します。 なお、マルチスレッド実行はしません。
        /// </summary>
        /// <param name="connected">DB に 接続されているかどうか</param>
        public abstract void StartNew(bool connected);

        /// <summary>
        /// 通知提供部を開始(DB に 項目はあるが、格納データがない場合は、新規モード、更新モードで更新) します。 なお、マルチスレッド実行はしません。
        /// </summary>
        /// <param name="connected">DB に 接続されているかどうか</param>
        public abstract void StartUpdate(bool connected);

        /// <summary>
        /// 通知提供部を停止させます。
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// 通知提供部を中断させます。
        /// </summary>
        public abstract void Suspend();

        /// <summary>
        /// 通知提供部を再開させます。
        /// </summary>
        public abstract void Resume();

        #endregion ライブラリの種別により実装が異なるメソッド

        #region protected プロパティ

        /// <summary>
        /// ライブラリが保持しているディレクトリのパスにアクセスできるためのプロパティです。
        /// </summary>
        protected string Dir
        {
            get;
            set;
        }

        /// <summary>
        /// DAO コントローラへの参照にアクセスできるためのプロパティです。
        /// </summary>
        protected CDtDaoController Controller
        {
            // This is the same controller the library's protocol handler was built with, as passed
            // by CDtLibraryTypeFactory.
            get;
            set;
        }

        /// <summary>
        /// 本クラスより更新用クラスにアクセスできるためのプロパティです。
        /// </summary>
        protected CDtUpdater Updater
        {
            // Commands queued on this updater run on its worker thread through the library's
            // protocol handler.
            get;
            set;
        }

        /// <summary>
        /// ライブラリ独自設定ファイル情報にアクセスできるためのプロパティです。
        /// 製品固有の設定に関してはSettings(Ex.. CDmSmbSettings)にアクセスできるためのプロパティです。
        /// </summary>
        protected CDtDbmLibrarySettings Settings
        {
            // This class sets it only in the constructor. The base UpdateSetting leaves it
            // unchanged, so subclasses must override UpdateSetting to pick up new settings.
            get;
            set;
        }

        #endregion protected プロパティ

        #region protected コンストラクタ

        /// <summary>
        /// Protectedコンストラクタです。
        /// </summary>
        /// <param name="dir">ライブラリの配置先ディレクトリ</param>
        /// <param name="controller">DAO コントローラ</param>
        /// <param name="updater">更新用クラスのインスタンス</param>
        /// <param name="settings">独自設定ファイルの設定情報</param>
        protected CDtNotificationProviders(string dir, CDtDaoController controller, CDtUpdater updater, CDtDbmLibrarySettings settings)
        {
            // Values are stored exactly as the factory passed them.
            this.Dir = dir;
            this.Controller = controller;
            this.Updater = updater;
            this.Settings = settings;
        }

        #endregion protected コンストラクタ

        #region 種別に依存しないメソッド(別途実装が必要な場合は、doverrideすること)

        /// <summary>
        /// 通知提供部を開始(事前にキャッシュを不正状態に設定している前提 本メソッドでは強制的に更新モード)します。
        /// </summary>
        /// <param name="connected">DB に接続されているかどうか</param>
        public virtual void StartUpdateByCrawlTargetSetting(bool connected)
        {
            // no action
        }

        /// <summary>
        /// 通知提供部の処理対象フォルダのキャッシュ情報を不正状態に設定し、次の更新処理では更新モードとします。
        /// </summary>
        /// <param name="connected">DB に接続されているかどうか</param>
        public virtual void SetInvalidCacheToUpdate(bool connected)
        {
            // no action
        }

        /// <summary>
        /// ライブラリ独自設定ファイルを更新します。
        /// </summary>
        /// <param name="i_settings">独自設定ファイルの更新情報</param>
        public virtual void UpdateSetting(CDtDbmLibrarySettings i_settings)
        {
            // no action
        }
        #endregion 種別に依存しないメソッド(別途実装が必要な場合は、doverrideすること)

        #region IDisposable メンバ
        /// <summary>
        /// NotificationProviders(CDtNotificationProviders 基底クラス)のIDisposable実装
        /// </summary>
        public void Dispose()
        {
            // The base Dispose(bool) releases nothing, so only subclass overrides free resources.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// メソッドとライブラリで使用しているリソースを解放するメソッドです。このメソッドを呼び出した後は、ライブラリは利用できません
        /// </summary>
        /// <param name="disposing">マネージリソースを解放する場合は true</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion IDisposable メンバ
    }
}
