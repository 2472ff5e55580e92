/*
 * Wraps a save of the registered stamps as a deferred command that carries no data of its own. It
 * holds only the agent from the base class and calls SaveRegisterStampData when
 * CDtExecutor.Execute runs it.
 */
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.ExtraDataOperate
{
    /// <summary>
    /// スタンプの保存を行うオペレーションクラスです。
    /// </summary>
    internal class CDtSaveRegisterStampOperate : CDtExtraDataOperate
    {
        /// <summary>
        /// このクラスの起動はスタンプファイルを使用しますので、
        /// 既定の処理は使用禁止です。
        /// </summary>
        private CDtSaveRegisterStampOperate()
            : base(null)
        {
        }

        /// <summary>
        /// 本クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        public CDtSaveRegisterStampOperate(CDtFacadeAccessAgent i_facadeAccessAgent)
            : base(i_facadeAccessAgent)
        {
        }

        /// <summary>
        /// スタンプの保存を実施します。
        /// </summary>
        protected override void DoAction()
        {
            // No arguments are passed, so what gets saved depends entirely on the agent's state at
            // the moment this runs.
            this.m_facadeAccessAgent.SaveRegisterStampData();
        }
    }
}
