/*
 * Exposes a variable editor to the host as a plugin: the host hands over its parameter through
 * Initialize, and GetEditMode then builds the editor on its first call and returns that editor's
 * editing modes. No application menu items are contributed. Dispose releases the editor and drops
 * the stored parameter.
 */
using System;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableEditor;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Editor.Variable.Plugin
{
    [CDtEditorPluginExport("Variable Editor", 6d)]
    public class CDtVariablePlugin : IDtEditorPlugin, IDisposable
    {
        private const string VARIABLE_EDITOR_PLUGIN_NAME = "Variable Editor";

        private CDtEditorParameter m_editorParameter;

        private CDtVariableEditor m_variableEditor = null;

        public Collection<CDtEditingMode> GetEditMode()
        {
            if (m_variableEditor == null)
            {
                // The parameter is captured only here, so GetEditMode must follow Initialize; a
                // later Initialize does not reach an editor already built.
                m_variableEditor = new CDtVariableEditor(VARIABLE_EDITOR_PLUGIN_NAME, m_editorParameter);
            }
            return m_variableEditor.GetEditModeCollection();
        }

        public IList<CDtApplicationMenuItemData> GetRibbonApplicationMenuItemList()
        {
            return new List<CDtApplicationMenuItemData>();
        }

        public void Initialize(CDtEditorParameter i_editorParameter)
        {
            m_editorParameter = i_editorParameter;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool i_isDisposing)
        {
            if (i_isDisposing)
            {
                if (m_variableEditor != null)
                {
                    m_variableEditor.Dispose();
                    // Nulling the field makes repeated Dispose calls harmless, but a later
                    // GetEditMode would build a new editor with a null parameter.
                    m_variableEditor = null;
                }
                m_editorParameter = null;
            }
        }
    }
}
