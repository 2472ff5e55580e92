using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    /// <summary>
    /// drop event argument
    /// </summary>
    internal class CDtDropCompletedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets or sets the data list.
        /// </summary>
        /// <value>The data list.</value>
        public IList<CDtMultiSelectTreeViewItemData> DataList { get; set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public CDtMultiSelectTreeViewItemData SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the index of the insert.
        /// </summary>
        /// <value>The index of the insert.</value>
        public int InsertIndex { get; set; }

        #endregion

        #region Construct & Destruct

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDropCompletedEventArgs"/> class.
        /// </summary>
        public CDtDropCompletedEventArgs()
        {
            // InsertIndex starts at -1, which is outside any valid list position, so a handler can
            // tell "not set" from an insert at position 0.
            this.DataList = null;
            this.SelectedItem = null;
            this.InsertIndex = -1;
        }

        #endregion

        #region NotifyChanged

        /// <summary>
        /// override ToString method, get the string information about this instance
        /// </summary>
        /// <returns>string, the string information about this instance</returns>
        public override string ToString()
        {
            // Formats with the current culture, so the number in InsertIndex follows the user's
            // locale settings.
            return string.Format(CultureInfo.CurrentCulture, 
                "Base: {0}, DataList: {1}, SelectedItem: {2}, InsertIndex: {3}", 
                base.ToString(), 
                this.DataList, 
                this.SelectedItem, 
                this.InsertIndex);
        }

        #endregion


    }
}
