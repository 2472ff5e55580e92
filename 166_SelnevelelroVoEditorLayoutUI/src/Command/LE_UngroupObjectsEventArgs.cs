/*
 * Carries one ungroup request to LE_UngroupObjectsCommand: the page, the object indexes to ungroup
 * and the CanUndo flag that is passed on to UngroupObjects. The constructor sets the values once,
 * and the index list is held by reference.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
   public class LE_UngroupObjectsEventArgs : EventArgs
    {
        private int pageIndex;
        private IList<int> objectIndexes;
        private bool canUndo;

        public LE_UngroupObjectsEventArgs(int pageIndex, bool canUndo, IList<int> objectIndexes)
        {
            this.pageIndex = pageIndex;
            this.canUndo = canUndo;
            this.objectIndexes = objectIndexes;
        }

        public int PageIndex
        {
            get { return this.pageIndex; }
        }

        public IList<int> ObjectIndexes
        {
            get { return this.objectIndexes; }
        }

        public bool CanUndo
        {
            get { return this.canUndo; }
        }
    }
}
