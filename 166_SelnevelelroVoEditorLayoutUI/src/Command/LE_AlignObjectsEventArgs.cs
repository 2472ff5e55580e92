using System.Collections.Generic;
using System.Windows.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Arguments for aligning objects.
    /// </summary>
    public class LE_AlignObjectsEventArgs : System.EventArgs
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
        /// Object Alignment Type
        /// </summary>
        private ObjectAlignmentType alignmentType;

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_AlignObjectsEventArgs"/> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="objectIndexes">The object indexes.</param>
        /// <param name="alignmentType">Type of the alignment.</param>
        public LE_AlignObjectsEventArgs(int pageIndex, IList<int> objectIndexes, ObjectAlignmentType alignmentType)
        {
            // The page index is stored without a range check.
            this.pageIndex = pageIndex;
            // The list is kept by reference, not copied, and the command passes it on to the model
            // as it is.
            this.objectIndexes = objectIndexes;
            this.alignmentType = alignmentType;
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
        /// Gets the type of the alignment.
        /// </summary>
        /// <value>
        /// The type of the alignment.
        /// </value>
        public ObjectAlignmentType AlignmentType
        {
            // The alignment type is forwarded unchanged to AlignObjects.
            get { return alignmentType; }
        }
    }
}
