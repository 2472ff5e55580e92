/*
 * Read-only carrier for a move request: the page index, the indexes of the objects to move, and
 * the horizontal and vertical displacement that LE_MoveObjectsCommand.taskAction passes to the
 * model.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class LE_MoveObjectsEventArgs : EventArgs
    {
        private int pageIndex;
        /// <summary>
        /// The list is stored by reference and not copied, so changes the caller makes before the
        /// task runs are seen by the command.
        /// </summary>
        private IList<int> objectIndexes;
        private double x_Displacement;
        private double y_Displacement;

        public LE_MoveObjectsEventArgs(int pageIndex, IList<int> objectIndexes, double x_Displacement, double y_Displacement)
        {
            this.pageIndex = pageIndex;
            this.objectIndexes = objectIndexes;
            this.x_Displacement = x_Displacement;
            this.y_Displacement = y_Displacement;
        }

        public int PageIndex
        {
            get { return pageIndex; }
        }

        public IList<int> ObjectIndexes
        {
            get { return objectIndexes; }
        }

        public double X_Displacement
        {
            get { return x_Displacement; }
        }

        public double Y_Displacement
        {
            get { return y_Displacement; }
        }
    }
}
