/*
 * Event data for dialog changes: the old and new values, the source and the dynamic control, all
 * as untyped objects.
 */
using System;


namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    public class CDtDialogEventArgs : EventArgs
    {
        public object OldValue { get; set; }
        public object NewValue { get; set; }
        public object Source { get; set; }
        public object DynamicControl { get; set; }
    }
}
