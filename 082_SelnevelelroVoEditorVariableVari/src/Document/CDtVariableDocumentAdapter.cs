/*
 * Wraps a page-lookup function, so layout-editing code can fetch a variable page by index without
 * holding the document; the lookup runs again on every call.
 */
using System;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Document {
    /// <summary>
    /// 出力レイアウト編集用のVariableDocumentAdapterです
    /// </summary>
    internal class CDtVariableDocumentAdapter {
        private Func<int, CDtVariablePage> m_GetVariablePageDelegate;

        internal CDtVariableDocumentAdapter(Func<int, CDtVariablePage> getVariablePage) {
            m_GetVariablePageDelegate = getVariablePage;
        }
        internal CDtVariablePage GetVariablePage(int pageIndex) {
            return m_GetVariablePageDelegate(pageIndex);
        }
    }
}
