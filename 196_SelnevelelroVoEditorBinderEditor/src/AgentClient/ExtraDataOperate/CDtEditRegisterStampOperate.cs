/*
 * Wraps the editing of one registered stamp as a deferred command, pairing the replacement stamp
 * data with the ID of the stamp it targets. The constructor only stores both values.
 * CDtExecutor.Execute later calls DoAction, which forwards them together to the agent's
 * EditRegisterStampData.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.ExtraDataOperate
{
    /// <summary>
    /// スタンプの編集を行うオペレーションクラスです。
    /// </summary>
    internal class CDtEditRegisterStampOperate : CDtExtraDataOperate
    {
        /// <summary>
        /// 編集対象のスタンプデータです。
        /// </summary>
        private CDtStampData m_editStampData;

        /// <summary>
        /// 編集対象のスタンプIDです。
        /// </summary>
        private string m_editTargetId;

        /// <summary>
        /// このクラスの起動はスタンプファイルを使用しますので、
        /// 既定の処理は使用禁止です。
        /// </summary>
        private CDtEditRegisterStampOperate()
            : base(null)
        {
        }

        /// <summary>
        /// 本クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_editStampData">スタンプのデータ</param>
        /// <param name="i_editTargetId">スタンプのID</param>
        public CDtEditRegisterStampOperate(CDtFacadeAccessAgent i_facadeAccessAgent, CDtStampData i_editStampData, string i_editTargetId)
            : base(i_facadeAccessAgent)
        {
            // Both values are stored without null checks. The data object is kept by reference, so
            // changes made to it before execution are what the agent receives.
            this.m_editStampData = i_editStampData;
            this.m_editTargetId = i_editTargetId;
        }

        /// <summary>
        /// スタンプの編集を行います
        /// </summary>
        protected override void DoAction()
        {
            // Data and ID reach the agent in a single call, so one cannot be applied without the
            // other.
            this.m_facadeAccessAgent.EditRegisterStampData(this.m_editStampData, this.m_editTargetId);
        }
    }
}
