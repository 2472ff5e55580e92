using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// This class is an argument class for jumping to a sticky note.
    /// </summary>
    public class CDtJumpStickyNoteEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the page index of the jump page
        /// </summary>
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the annotation ID of the jump annotation
        /// </summary>
        public uint AnnotationId { get; set; }
    }
}
