/*
 * Base for per-library-type handlers that turn incoming messages into DAO commands and run them
 * against the database. A command template is built once per message type by the assigned creator
 * and cached. For each message the template is cloned, and the subclass fills the copy through the
 * abstract MsgToCmd overload. Execute hands commands to the DAO controller and, when a database
 * error counts as recoverable, starts a database recovery before rethrowing. Disposal releases the
 * cached templates and the controller.
 */
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// ライブラリ通信プロトコルの制御ベースクラスです。
    /// </summary>
    public abstract class CDtDBManagerProtocolHandler : IDisposable
    {
        #region 動作に必須な変数・プロパティ

        /// <summary>
        /// DAO 操作用のコントローラ
        /// </summary>
        private CDtDaoController m_daoController;

        /// <summary>
        /// メッセージタイプごとのDAO コマンドを保持します。
        /// </summary>
        private Dictionary<DtMessageType, CDtDaoCommand> m_daoCommands = new Dictionary<DtMessageType, CDtDaoCommand>();

        /// <summary>
        /// DAO コマンドを生成するクラスです。
        /// </summary>
        private CDtDaoCommandCreater m_cmdCreater;

        /// <summary>
        /// DAO コマンドを生成するクラスです。
        /// </summary>
        internal CDtDaoCommandCreater DaoCommandCreater
        {
            get { return m_cmdCreater; }
            // Must be assigned before the first MsgToCmd, because GetDaoCommand calls the creator
            // through this field on a cache miss; CDtLibraryTypeFactory assigns it right after
            // constructing the handler.
            set { m_cmdCreater = value; }
        }

        #endregion 動作に必須な変数・プロパティ

        #region 動作に必須なメソッド

        /// <summary>
        /// コマンドのメッセージに対応した、DAO コマンドを取得します。
        /// </summary>
        /// <param name="type">メッセージの種別</param>
        /// <returns>DAO コマンド</returns>
        private CDtDaoCommand GetDaoCommand(DtMessageType type)
        {
            // The check and the add run under one lock, so two threads asking for a new type at
            // once create only one template and Add never meets a duplicate key.
            lock (m_daoCommands)
            {
                if (m_daoCommands.ContainsKey(type))
                {
                    return m_daoCommands[type];
                }

                CDtDaoCommand command = m_cmdCreater.CreateDaoCommand(type);
                m_daoCommands.Add(type, command);

                return command;
            }
        }

        #endregion 動作に必須なメソッド

        #region 動作に必須なメソッド(ライブラリで抽象的に実装する部分)

        /// <summary>
        /// DAO コマンドの作成及び、その他関連する処理を制御します。
        /// </summary>
        /// <param name="msg">アクションの情報</param>
        /// <param name="cmd">DAO コマンド</param>
        /// <returns>DAO コマンド</returns>
        public abstract CDtDaoCommand MsgToCmd(CDtMessage msg, CDtDaoCommand cmd);

        /// <summary>
        /// テーブルを作成する処理を制御します。
        /// </summary>
        public abstract void InitializeTables();

        /// <summary>
        /// テーブルを解放する処理を制御します。
        /// </summary>
        public abstract void DisposeTables();

        #endregion 動作に必須なメソッド(ライブラリで抽象的に実装する部分)

        #region プロパティ

        /// <summary>
        /// 新規DBが生成されたか(生成直後の状態) を取得します。
        /// </summary>
        public bool IsFirstNotificationProviders
        {
            get
            {
                return m_isFirstNotificationProviders;
            }
            internal set
            {
                // CDtLibraryInstance sets this to false when the new-mode start begins, so later
                // reads no longer report a freshly created database.
                m_isFirstNotificationProviders = value;
            }
        }

        /// <summary>
        /// 独自設定ファイル情報にアクセスできるためのプロパティです。
        /// 製品固有の設定に関してはSettings(Ex.. CDmSmbSettings)にアクセスできるためのプロパティです。
        /// </summary>
        protected CDtDbmLibrarySettings Settings
        {
            get;
            set;
        }

        #endregion プロパティ

        #region EXPORT CLIENT対応で追加
        /// <summary>
        /// flag of new db create
        /// </summary>
        private bool m_isFirstNotificationProviders = true;
        #endregion EXPORT CLIENT対応で追加

        #region コンストラクタ

        /// <summary>
        /// protedted コンストラクタです。
        /// </summary>
        /// <param name="daoController">DAO 操作用のコントローラ</param>
        /// <param name="settings">独自設定設定情報</param>
        protected CDtDBManagerProtocolHandler(CDtDaoController daoController, CDtDbmLibrarySettings settings)
        {
            if (daoController == null)
            {
                throw new ArgumentNullException("daoController");
            }

            this.m_daoController = daoController;
            // Replaces the field's initial true with the controller's own report, e.g. false when
            // the controller did not create a new database; settings is stored without a null
            // check.
            m_isFirstNotificationProviders = m_daoController.IsCreatedNewDB;
            Settings = settings;
        }

        #endregion コンストラクタ

        #region 通信プロトコル制御用コア関数

        /// <summary>
        /// DAO を操作するCDtDaoController に引き渡して、操作するメソッドです。
        /// リカバリ対象となる例外が発生した場合にはDB リカバリを開始します。
        /// </summary>
        /// <param name="cmd">DAO コマンド</param>
        public void Execute(CDtDaoCommand cmd)
        {
            try
            {
                m_daoController.Execute(cmd);
            }
            catch (DbException ex)
            {
                // Only DbException is examined here; any other exception passes through untouched.
                // Recovery runs only for errors the controller classifies as recoverable, and the
                // error is rethrown either way.
                if (CDtDaoController.NeedRecoveryException(ex))
                {
                    // リカバリ対象の例外であれば、DB リカバリ
                    m_daoController.RecoveryDb();
                }

                // 呼び出し元に例外をthrow する
                throw;
            }
        }

        /// <summary>
        /// メッセージを DAO コマンドに変換するメソッドです。
        /// サブクラスでメッセージを解釈してDAOコマンドを作成するメソッドです。
        /// </summary>
        /// <param name="msg">アクションの情報</param>
        /// <returns>DAO コマンド</returns>
        internal CDtDaoCommand MsgToCmd(CDtMessage msg)
        {
            CDtDaoCommand baseCmd = this.GetDaoCommand(msg.MessageType);

            // No template for this message type means there is nothing to run, so null is returned
            // and the subclass overload is not called.
            if (baseCmd == null)
            {
                return baseCmd;
            }

            // The template is cloned so the subclass can fill per-message values without altering
            // the shared copy that later messages of the same type start from.
            CDtDaoCommand cmd = (CDtDaoCommand)baseCmd.Clone();

            return this.MsgToCmd(msg, cmd);
        }
        #endregion 通信プロトコル制御用コア関数

        #region IDisposable メンバ

        /// <summary>
        /// CDtDBManagerProtocolHandlerのIDisposabke実装
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 本メソッド、子孫クラスでも使用しているDAO OBJECTを開放させます。
        /// </summary>
        /// <param name="disposing">マネージリソースを解放する場合は true</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the cached templates are disposed here; clones returned by MsgToCmd are not
                // tracked in this cache.
                if (m_daoCommands != null)
                {
                    foreach (CDtDaoCommand cmd in m_daoCommands.Values)
                    {
                        if (cmd != null)
                        {
                            cmd.Dispose();
                        }
                    }

                    m_daoCommands.Clear();
                }

                // With the dictionary null, a later GetDaoCommand would throw on lock(null), so
                // the handler must not be used after disposal.
                m_daoCommands = null;

                if (m_daoController != null)
                {
                    // The controller received in the constructor is owned by the handler and
                    // disposed with it.
                    m_daoController.Dispose();
                }
            }
        }

        #endregion IDisposable メンバ

        #region ライブラリを変更する場合

        /// <summary>
        /// ライブラリのモードを切り替えます。
        /// </summary>
        /// <param name="libraryMode">ライブラリの動作モード</param>
        public virtual void ChangeLibrary(int libraryMode)
        {
        }

        /// <summary>
        /// ライブラリのパラメータを更新します。
        /// </summary>
        /// <param name="libKey">ライブラリキー</param>
        /// <param name="type">メッセージタイプ</param>
        /// <param name="data">更新データ</param>
        /// <param name="settings">システム設定</param>
        /// <returns>設定するライブラリの設定情報</returns>
        public virtual CDtDbmLibrarySettings ChangeParameter(
            string libKey, DtMessageType type, object data, CDtDbmSettings settings)
        {
            // Null means there is no settings change; CDtLibraryInstance.ChangeParameter then
            // leaves its stored settings and its providers as they are.
            return null;
        }

        #endregion ライブラリを変更する場合

    }
}
