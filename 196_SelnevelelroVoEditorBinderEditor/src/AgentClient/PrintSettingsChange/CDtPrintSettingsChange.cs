using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange
{
    /// <summary>
    /// 印刷設定の変更を抽象化する抽象クラス。
    /// <pre>
    /// 印刷設定画面の表示内容をもとにDocumentModelの状態を変更する操作をカプセル化し、
    /// CDtExecutorを介して変更を実行する。
    /// <example>
    /// internal class CDtChangePrintLayout : CDtPrintSettingsChange
    /// </example>
    /// </pre>
    /// </summary>
    internal abstract class CDtPrintSettingsChange
    {
        /// <summary>
        /// CDtFacadeAccessAgentのインスタンスを設定します。
        /// </summary>
        protected CDtFacadeAccessAgent m_facadeAccessAgent;

        /// <summary>
        /// 印刷設定の変更処理を行います。
        /// </summary>
        protected abstract void DoAction();

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        private CDtPrintSettingsChange()
        {
        }

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードアクセスエージェント</param>
        /// <exception cref="ArgumentNullException">i_facadeAccessAgentがnullの場合</exception>
        internal CDtPrintSettingsChange(CDtFacadeAccessAgent i_facadeAccessAgent)
        {
            // Derived classes call m_facadeAccessAgent without checking it, so a null agent is
            // rejected here. A private constructor that passes null therefore always throws.
            if (i_facadeAccessAgent == null)
            {
                throw new ArgumentNullException("i_facadeAccessAgent");
            }

            m_facadeAccessAgent = i_facadeAccessAgent;
        }

        /// <summary>
        /// 印刷設定の変更操作を行うクラスです。<see cref="CDtPrintSettingsChange"/> の派生クラスを利用します。
        /// 処理終了後に<see cref="CDtSaveManager.ModifiedExceptUndoRedo()">
        /// ModifiedExceptUndoRedo()</see>
        /// を呼び出します。</summary>
        public static class CDtExecutor
        {
            /// <summary>
            /// 印刷設定の操作変更を実施し、ドキュメント編集中にセットします。
            /// </summary>
            /// <param name="i_printSettingsChange">実行する<see cref="CDtPrintSettingsChange"/> </param>
            /// <param name="i_saveManager">実行する <see cref="CDtSaveManager"/></param>
            public static void Execute(CDtPrintSettingsChange i_printSettingsChange, CDtSaveManager i_saveManager)
            {
                // The document is marked modified only after DoAction returns. If DoAction throws,
                // ModifiedExceptUndoRedo is not called. A null i_printSettingsChange throws
                // NullReferenceException before anything changes.
                i_printSettingsChange.DoAction();
                i_saveManager.ModifiedExceptUndoRedo();
            }
        }
    }
}
