/*
 * Carries what the drop helper needs about a single drop: the drag data from the source, the item
 * under the pointer, whether the drop falls after that item, and the chosen effect. The drop
 * methods read TargetItemType, TargetItemIndex and IsDropToAfterTarget to resolve a position,
 * DragData to recover the source indexes and editor ID, and TargetDropEffects to choose between
 * move and copy.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.DragDrop
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Windows;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

    /// <summary> Drag&amp;Drop using Document item Drag infomation class. </summary>
    internal class CDtDocumentItemDragInformation
    {
        #region Constants.

        /// <summary> CDtDocumentItemDragInformation </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentItemDragInformation";

        #endregion

        #region ConstructorProperties.

        /// <summary> Drag data. </summary>
        public IDataObject DragData
        {
            get;
            set;
        }

        /// <summary> Target item type. </summary>
        public DtItemType TargetItemType
        {
            get;
            set;
        }

        /// <summary> Target item index. </summary>
        public int TargetItemIndex
        {
            get;
            set;
        }

        /// <summary> Whether Drop to after target. </summary>
        public bool IsDropToAfterTarget
        {
            get;
            set;
        }

        /// <summary> Drag affected effects. </summary>
        public DragDropEffects TargetDropEffects
        {
            get;
            set;
        }

        /// <summary> Target TreeView item data. </summary>
        public CDtItemData TargetTreeViewItemData
        {
            get;
            set;
        }
        #endregion

        #region Constructors.

        /// <summary>
        /// Temination constructor.
        /// </summary>
        public CDtDocumentItemDragInformation()
        {
            // The defaults describe a drop on no item with no effect. TargetItemIndex -1 is never
            // read for a None target, which the drop helpers map to the end of the chapter list or
            // to page position (0, 0), and an effect of None gives inside drops a null result.
            this.DragData = null;
            this.TargetItemType = DtItemType.None;
            this.TargetItemIndex = -1;
            this.IsDropToAfterTarget = false;
            this.TargetDropEffects = DragDropEffects.None;
            this.TargetTreeViewItemData = null;
        }
        #endregion

        #region Methods - Public.

        /// <summary>
        /// ToString.
        /// </summary>
        /// <returns>String.</returns>
        public override string ToString()
        {
            // Lists every property for log output; DragData and TargetTreeViewItemData are
            // formatted through their own ToString, and a null one appears as empty text.
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            builder.AppendFormat(CultureInfo.CurrentCulture, ", DragData:{0}", this.DragData);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", TargetItemType:{0}", this.TargetItemType);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", TargetItemIndex:{0}", this.TargetItemIndex);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", IsDropToAfterTarget:{0}", this.IsDropToAfterTarget);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", TargetDropEffects:{0}", this.TargetDropEffects);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", TargetTreeViewItemData:{0}", this.TargetTreeViewItemData);
            return builder.ToString();
        }
        #endregion
    }
}
