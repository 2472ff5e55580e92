/*
 * Wraps a move of one registered stamp as a deferred command. Construction stores the stamp ID and
 * a DtMoveStampDataType value. DoAction, invoked through CDtExecutor.Execute, passes both to the
 * agent's MoveRegisterStampData, which decides what the move type means.
 */
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.ExtraDataOperate
{
    /// <summary>
    /// スタンプの移動を行うオペレーションクラスです。
    /// </summary>
    internal class CDtMoveRegisterStampOperate : CDtExtraDataOperate
    {
        /// <summary>
        /// スタンプの移動先のIDです。
        /// </summary>
        private string m_targetStampId;

        /// <summary>
        /// スタンプの移動タイプです。
        /// </summary>
        private DtMoveStampDataType m_moveType;

        /// <summary>
        /// このクラスの起動はスタンプファイルを使用しますので、
        /// 既定の処理は使用禁止です。
        /// </summary>
        private CDtMoveRegisterStampOperate()
            : base(null)
        {
        }

        /// <summary>
        /// 本クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_targetStampId">スタンプのID</param>
        /// <param name="i_moveType">スタンプの移動タイプ</param>
        public CDtMoveRegisterStampOperate(CDtFacadeAccessAgent i_facadeAccessAgent, string i_targetStampId, DtMoveStampDataType i_moveType)
            : base(i_facadeAccessAgent)
        {
            // Neither value is validated here. A null ID, or an enum value outside the declared
            // members, is stored as given and reaches the agent unchanged.
            this.m_targetStampId = i_targetStampId;
            this.m_moveType = i_moveType;
        }

        /// <summary>
        /// スタンプの移動
        /// </summary>
        protected override void DoAction()
        {
            // Only the ID and the move type go to the agent. This class keeps no earlier position,
            // so it cannot reverse a move by itself.
            this.m_facadeAccessAgent.MoveRegisterStampData(this.m_targetStampId, this.m_moveType);
        }
    }
}
