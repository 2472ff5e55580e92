/*
 * Wraps deletion of one registered stamp as a deferred command. Construction records only the
 * agent and the stamp ID, and the agent's DeleteRegisterStampData receives that ID only when
 * CDtExecutor.Execute runs DoAction.
 */
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.ExtraDataOperate
{
    /// <summary>
    /// スタンプの削除を行うオペレーションクラスです。
    /// </summary>
    internal class CDtDeleteRegisterStampOperate : CDtExtraDataOperate
    {
        /// <summary>
        /// 削除対象のスタンプIDです。
        /// </summary>
        private string m_deleteTargetId;

        /// <summary>
        /// このクラスの起動はスタンプファイルを使用しますので、
        /// 既定の処理は使用禁止です。
        /// </summary>
        private CDtDeleteRegisterStampOperate()
            : base(null)
        {
        }

        /// <summary>
        /// 本クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_deleteTargetId">スタンプのID</param>
        public CDtDeleteRegisterStampOperate(CDtFacadeAccessAgent i_facadeAccessAgent, string i_deleteTargetId)
            : base(i_facadeAccessAgent)
        {
            // The ID is stored as given, with no null or empty check in this class.
            this.m_deleteTargetId = i_deleteTargetId;
        }

        /// <summary>
        /// スタンプの削除を実施します。
        /// </summary>
        protected override void DoAction()
        {
            // Each execution sends the same deletion request again with the same ID.
            this.m_facadeAccessAgent.DeleteRegisterStampData(this.m_deleteTargetId);
        }
    }
}
