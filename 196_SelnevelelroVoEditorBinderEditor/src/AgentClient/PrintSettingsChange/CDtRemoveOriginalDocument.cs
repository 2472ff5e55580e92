using System;
using System.Globalization;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange
{
    /// <summary>
    /// Documentの印刷設定情報を更新するため、印刷設定パネルのアクセスエージェント。
    /// </summary>
    /// <example>
    /// CDtRemoveOriginalDocument removeOrigDoc = new CDtRemoveOriginalDocument(facadeAccessAgent, docName);
    /// </example>
    internal class CDtRemoveOriginalDocument : CDtPrintSettingsChange
    {
        /// <summary>
        /// 元ドキュメント名を保持するフィールド変数
        /// </summary>
        string m_originalDocument;

        /// <summary>
        /// 初期化処理を行います。<br/>
        /// ※i_facadeAccessAgentをnullで初期化しているため、
        /// ArgumentNullExceptionも発生しています。
        /// </summary>
        private CDtRemoveOriginalDocument()
            : base(null)
        {
        }

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <param name="i_facadeAccessAgent">
        /// アクセスエージェント
        /// </param>
        /// <param name="i_originalDocument">
        /// 元ドキュメント名
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     i_facadeAccessAgentがnullの場合
        /// </exception>
        public CDtRemoveOriginalDocument (CDtFacadeAccessAgent i_facadeAccessAgent, string i_originalDocument)
            : base(i_facadeAccessAgent)
        {
            // The name is not checked for null or empty. It is stored as given and passed to
            // RemoveOriginalDocument.
            m_originalDocument = i_originalDocument;
        }

        /// <summary>
        /// CDtRemoveOriginalDocumentの文字列表現を取得
        /// </summary>
        /// <returns>出力文字列</returns>
        public override string ToString()
        {
            // base.ToString() gives the default object form, the full type name, because
            // CDtPrintSettingsChange does not override it. A null name formats as an empty string.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}, m_originalDocument: {1}", base.ToString(), m_originalDocument);
        }

        /// <summary>
        /// ドキュメント情報の変更処理を行います。
        /// </summary>
        protected override void DoAction()
        {
            // Unlike CDtPagePrintSettingsChange, this change queues no capability check job.
            m_facadeAccessAgent.RemoveOriginalDocument(m_originalDocument);
        }
    }
}
