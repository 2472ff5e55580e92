using Selnevel.elroVo.Binder.Common;
using System.ComponentModel;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// EncircleType is a plain auto-property and raises no change notification, so bound views do
    /// not see later changes to it.
    /// </summary>
    public class CDtEncircleItem : CDtPrintSettingsBasicItemData
    {
        #region Member variables
        /// <summary>
        /// Gets or sets the encircle kind of the item.
        /// </summary>
        public DtStampEncircleType EncircleType { get; set; }
        #endregion Member variables

        #region Construction and deconstruction methods

        /// <summary>
        /// Default constructor for this encircle data
        /// </summary>
        public CDtEncircleItem() { }

        #endregion Construction and deconstruction methods
    }
}
