/*
 * Wraps an annotation editor so a host editor framework can use it through a plugin interface.
 * Initialize stores the parameter, GetEditMode creates the editor from it on first use, and the
 * ribbon menu list is built from that editor's editing modes. Dispose releases the editor and
 * clears both fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.Editor;

namespace Selnevel.elroVo.Editor.Annotation.Plugin
{
    /// <summary>
    /// Annotationエディタプラグインクラス。
    /// </summary>
    [CDtEditorPluginExport("AnnotationEditor", 5.0D)]
    public class CDtAnnotationPlugin : IDtEditorPlugin, IDisposable
    {
        /// <summary>Annotationエディタクラス</summary>
        private CDtAnnotationEditor m_annotationEditor;

        /// <summary>エディタパラメータ</summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>
        ///  編集モードリストを取得します。
        /// </summary>
        /// <returns>編集モードリスト</returns>
        [System.CLSCompliant(false)]
        public Collection<CDtEditingMode> GetEditMode()
        {
            // The editor is created lazily on the first call and reused afterwards, so Initialize
            // must run first for it to receive the stored parameter.
            if (m_annotationEditor == null)
            {
                m_annotationEditor = new CDtAnnotationEditor(m_editorParameter);
            }

            return m_annotationEditor.GetEditModeList();
        }

        /// <summary>
        /// 指定されたパラメータでプラグインを初期化します。
        /// </summary>
        /// <param name="i_editorParameter">プラグインに渡すパラメータ</param>
        [System.CLSCompliant(false)]
        public void Initialize(CDtEditorParameter i_editorParameter)
        {
            this.m_editorParameter = i_editorParameter;
        }

        /// <summary>
        /// リボンのアプリケーションボタン生成用リストの一覧から追加を行う。
        /// </summary>
        /// <returns>アプリケーションメニューリスト</returns>
        [System.CLSCompliant(false)]
        public IList<CDtApplicationMenuItemData> GetRibbonApplicationMenuItemList()
        {
            Collection<CDtApplicationMenuItemData> itemList = new Collection<CDtApplicationMenuItemData>();

            // The item built from this fixed key is always placed first, ahead of any items
            // contributed by the editing modes.
            CDtApplicationMenuItemData saveAndCloseItem = new CDtApplicationMenuItemData("GL_ANO_0000_1001", true);
            itemList.Add(saveAndCloseItem);

            // This reads the editor field without creating it, so GetEditMode must have been
            // called first; items are appended in mode order, then each mode's own order, with no
            // duplicate check.
            foreach (CDtEditingMode editingMode in this.m_annotationEditor.GetEditModeList())
            {
                foreach (CDtApplicationMenuItemData item in editingMode.RibbonInfo.GetRibbonApplicationMenuItemList())
                {
                    itemList.Add(item);
                }
            }

            return itemList;
        }

        /// <summary>
        /// Annotationエディタプラグインの終了処理。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Annotationエディタプラグインの終了処理。
        /// </summary>
        /// <param name="i_isDisposing">Disposeフラグ</param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // Only the explicit Dispose path releases anything; a false flag leaves both fields as
            // they are.
            if (i_isDisposing)
            {
                if (this.m_annotationEditor != null)
                {
                    this.m_annotationEditor.Dispose();
                    // Clearing the field after disposing makes a second Dispose call skip the
                    // editor instead of disposing it twice.
                    this.m_annotationEditor = null;
                }

                this.m_editorParameter = null;
            }
        }
    }
}
