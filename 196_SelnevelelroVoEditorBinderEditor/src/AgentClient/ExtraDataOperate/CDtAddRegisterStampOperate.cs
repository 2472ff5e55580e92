/*
 * Wraps one stamp addition as a deferred command. The constructor only captures the facade agent
 * and the stamp data, and nothing reaches the agent until CDtExtraDataOperate.CDtExecutor.Execute
 * calls DoAction, which hands the stored data to AddRegisterStampData.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.ExtraDataOperate
{
    /// <summary>
    /// スタンプの追加を行うオペレーションクラスです。
    /// </summary>
    internal class CDtAddRegisterStampOperate : CDtExtraDataOperate
    {
        /// <summary>
        /// 追加対象のスタンプデータです。
        /// </summary>
        private CDtStampData m_addStampData;

        /// <summary>
        /// このクラスの起動はスタンプファイルを使用しますので、
        /// 既定の処理は使用禁止です。
        /// </summary>
        private CDtAddRegisterStampOperate()
            : base(null)
        {
        }

        /// <summary>
        /// 本クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_addStampData">スタンプのデータ</param>
        public CDtAddRegisterStampOperate(CDtFacadeAccessAgent i_facadeAccessAgent, CDtStampData i_addStampData)
            : base(i_facadeAccessAgent)
        {
            // The data is kept by reference and not checked for null here, so the object's state
            // at execution time is what gets added.
            this.m_addStampData = i_addStampData;
        }

        /// <summary>
        /// スタンプのの追加を行います。
        /// </summary>
        protected override void DoAction()
        {
            // Nothing guards against repeats: executing the same instance twice passes the same
            // data twice.
            this.m_facadeAccessAgent.AddRegisterStampData(this.m_addStampData);
        }
    }
}
