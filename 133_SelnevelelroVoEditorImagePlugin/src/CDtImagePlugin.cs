using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Image.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Image.Plugin
{
    /// <summary>
    /// This class is object to plug-in of Editor, Editor side.
    /// </summary>
    [CDtEditorPluginExport("ImageEditor", 7)]
    public class CDtImagePlugin : IDtEditorPlugin, IDisposable
    {
        /// <summary>
        /// This class is object to application.
        /// </summary>
        private CDtImageEditor m_imageEditor;
        
        /// <summary>
        /// This object is holding all the path information.
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>
        /// Get of the Edit mode.
        /// </summary>
        /// <returns> Edit mode </returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Microsoft Visual Studio Web Foundation does not support simple data type, so can not be used.")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Microsoft Visual Studio Web Foundation does not support simple data type, so can not be used.")]
        [CLSCompliant(false)]
        public Collection<CDtEditingMode> GetEditMode()
        {
            // The editor is built only here, on the first call, from the parameter stored by
            // Initialize, so Initialize must run first; later calls reuse the same editor.
            if (this.m_imageEditor == null)
            {
                this.m_imageEditor = new CDtImageEditor(this.m_editorParameter);
            }

            return this.m_imageEditor.GetEditModeList();
        }

        /// <summary>
        /// Initialize.
        /// </summary>
        /// <param name="i_editorParameter">
        /// <para>path information</para>
        /// <para>i_editorParameter != null</para>
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Method of externally published, it is completely checking the arguments in the repercussion method.")]
        [CLSCompliant(false)]
        public void Initialize(CDtEditorParameter i_editorParameter)
        {
            // Only the reference is kept; an editor already created keeps the parameter it was
            // built with.
            this.m_editorParameter = i_editorParameter;
        }

        /// <summary>
        /// Get application menu item.
        /// </summary>
        /// <returns>List of application menu item</returns>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Microsoft Visual Studio Web Foundation does not support simple data type, so can not be used.")]
        [CLSCompliant(false)]
        public IList<CDtApplicationMenuItemData> GetRibbonApplicationMenuItemList()
        {
            // Items are flattened in mode order, then item order, and duplicates are kept.
            var retList = new Collection<CDtApplicationMenuItemData>();

            // The editor is created only in GetEditMode, so that must have run before this method.
            foreach (var mode in this.m_imageEditor.GetEditModeList())
            {
                foreach (var item in mode.RibbonInfo.GetRibbonApplicationMenuItemList())
                {
                    retList.Add(item);
                }
            }

            return retList;
        }

        /// <summary>
        /// Release resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release resources.
        /// </summary>
        /// <param name="i_isDisposing">Whether disposing or not</param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // Only managed references are released, so the finalizer path does nothing.
            if (i_isDisposing)
            {
                if (this.m_imageEditor != null)
                {
                    this.m_imageEditor.Dispose();
                    // Clearing the field lets a repeated Dispose skip this block, and a later
                    // GetEditMode would build a new editor.
                    this.m_imageEditor = null;
                }

                this.m_editorParameter = null;
            }
        }
    }
}
