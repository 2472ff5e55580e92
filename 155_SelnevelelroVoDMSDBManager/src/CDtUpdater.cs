using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.Utility.DBManager;
using System.Data.Common;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// 更新スレッドのベースクラスです。本ライブラリでは、実行すスレッドは各製品共通です。
    /// </summary>
    public class CDtUpdater : CDtPoolingQue<CDtDaoCommand>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="protocolHandler">ライブラリ 通信プロトコル制御クラス</param>
        public CDtUpdater(CDtDBManagerProtocolHandler protocolHandler)
            : base("Updater", 1000 * 60 * 3)
        {
            // Each dequeued command is handed to dispatchCommand on the worker thread.
            this.SetAction(this.dispatchCommand);
            m_protocolHandler = protocolHandler;
        }

        /// <summary>
        /// 通知提供部より呼び出されるメソッドです。
        /// DAO パラメータ群をプロトコルハンドラに引き渡します。
        /// </summary>
        /// <param name="cmd">パラメータ群</param>
        private void dispatchCommand(CDtDaoCommand cmd)
        {
            // メッセージとして渡された値を使用して、DAO を操作
            m_protocolHandler.Execute(cmd);
        }

        /// <summary>
        /// プロトコルハンドラが DAO を操作するためのメソッドです。
        /// 本クラスのプール処理を呼び出し、プールします。
        /// </summary>
        /// <param name="cmd">更新コマンド</param>
        public void Enqueue(CDtDaoCommand cmd)
        {
            // Starting before every enqueue means callers need not start the updater first;
            // CDtLibraryInstance.Update also calls Start.
            base.Start();
            base.Enqueue(cmd);
        }

        /// <summary>
        /// プロトコルハンドラ
        /// </summary>
        private CDtDBManagerProtocolHandler m_protocolHandler;
    }
}
