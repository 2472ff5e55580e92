using System.Collections.Generic;
using System.Windows.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Arguments for changing the Z order of objects.
    /// </summary>
    public class LE_ChangeZOrderEventArgs : System.EventArgs
    {
        /// <summary>
        /// Page Index
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Object Indexes
        /// </summary>
        private IList<int> objectIndexes;

        /// <summary>
        /// Type Of Order
        /// </summary>
        private OrderType orderType;

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_ChangeZOrderEventArgs"/> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="objectIndexes">The object indexes.</param>
        /// <param name="orderType">Type of the order.</param>
        public LE_ChangeZOrderEventArgs(int pageIndex, IList<int> objectIndexes, OrderType orderType)
        {
            // The page index is stored without a range check.
            this.pageIndex = pageIndex;
            // The list is kept by reference. The command copies it with ToArray only when the task
            // runs.
            this.objectIndexes = objectIndexes;
            this.orderType = orderType;
        }

        /// <summary>
        /// Gets the index of the page.
        /// </summary>
        /// <value>
        /// The index of the page.
        /// </value>
        public int PageIndex
        {
            get { return pageIndex; }
        }

        /// <summary>
        /// Gets the object indexes.
        /// </summary>
        /// <value>
        /// The object indexes.
        /// </value>
        public IList<int> ObjectIndexes
        {
            get { return objectIndexes; }
        }

        /// <summary>
        /// Gets the order type.
        /// </summary>
        public OrderType _OrderType
        {
            // The order type is forwarded unchanged to ChangeZOrder.
            get { return orderType; }
        }
    }
}
