using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Editor.Image.Editor.EditingMode;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Image.Editor
{
    /// <summary>
    /// Image编辑管理类
    /// </summary>
    public class CDtImageEditor : IDisposable
    {
        /// <summary>
        /// Image编辑器插件名
        /// </summary>
        public const string IMAGE_EDITOR_PLUGIN_NAME = "ImageEditor";

        /// <summary>
        /// 模块集合
        /// </summary>
        private Collection<CDtEditingMode> m_editModeCollection;

        /// <summary>
        /// 释放完毕的标志位
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// CDtImageEditingMode操作对象
        /// </summary>
        private CDtEditingMode m_ImageEditMode;

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtImageEditor()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [System.CLSCompliant(false)]
        public CDtImageEditor(CDtEditorParameter i_editorParameter)
        {
        }

        /// <summary>
        /// 获取编辑模式List
        /// </summary>
        /// <returns>
        /// 返回编辑模式List
        /// </returns>
        [System.CLSCompliant(false)]
        public Collection<CDtEditingMode> GetEditModeList()
        {
            // Built once; later calls return the same collection and the same mode instance.
            if (m_editModeCollection == null)
            {
                m_ImageEditMode =  new CDtImageEditingMode(IMAGE_EDITOR_PLUGIN_NAME);
                // Hooks the image mode's application menu callback into its ribbon information.
                m_ImageEditMode.RibbonInfo.GetRibbonApplicationMenuItemList = getImageModeRibbonApplicationMenuItemList;
                
                m_editModeCollection = new Collection<CDtEditingMode>();
                m_editModeCollection.Add(m_ImageEditMode);
            }
            return m_editModeCollection;
        }

        /// <summary>
        /// 取得Image的ApplicationMenuItemList
        /// </summary>
        /// <returns>Image的ApplicationMenuItemList</returns>
        private List<CDtApplicationMenuItemData> getImageModeRibbonApplicationMenuItemList()
        {
            // A new empty list on each call, so the image mode adds no application menu items.
            return new List<CDtApplicationMenuItemData>();
        } 

        #region IDispose
        /// <summary>
        /// Releases the unmanaged resources used by the Object and optionally releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Object and optionally releases the managed resources.
        /// </summary>
        /// <param name="i_isDisposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // A second Dispose call returns here.
            if (m_disposed)
            {
                return;
            }
            if (i_isDisposing)
            {
                if (m_editModeCollection != null)
                {
                    // The cast requires every edit mode in the collection to implement
                    // IDisposable; otherwise it throws InvalidCastException.
                    foreach (CDtEditingMode editMode in m_editModeCollection)
                    {
                        ((IDisposable)editMode).Dispose();
                    }
                    m_editModeCollection.Clear();
                    // Once nulled, a later GetEditModeList call would build a fresh collection,
                    // since it only checks for null.
                    m_editModeCollection = null;
                }
            }
            m_disposed = true;
        }
        #endregion
    }
}
