/*
 * Records where a dragged page would be inserted: the page it is dropped relative to, the
 * direction and the before/after choice, and the rectangle in which the insert mark is drawn. It
 * is an internal record with no validation. The constructor leaves TargetPage null and
 * InsertMarkArea as a zero-sized Rect at the origin.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer {
    using DtDirection = Selnevel.elroVo.Editor.Binder.Editor.DtDirection;
    internal class CDtDropTargetData {
        #region constructor

        internal CDtDropTargetData() {
        }

        #endregion

        #region Property

        /// <summary>Target page</summary>
        internal CDtSelectablePageData TargetPage { get; set; }

        /// <summary>Insert location from the target</summary>
        internal DtDirection Direction { get; set; }

        /// <summary>Insert position when horizontal/true: Before the target, false: After the target</summary>
        internal bool IsBefore { get; set; }

        /// <summary>Drop area range</summary>
        internal Rect InsertMarkArea { get; set; }
        #endregion

        /// <summary>toString</summary>
        /// <returns>Converted string </returns>
        public override string ToString() {
            // Each property is formatted separately and appended, which produces a single line for
            // the log.
            return String.Format( CultureInfo.CurrentCulture, "Base: {0}", base.ToString() )
                   + String.Format( CultureInfo.CurrentCulture, " TargetPage: {0}", this.TargetPage )
                   + String.Format( CultureInfo.CurrentCulture, " Direction: {0}", this.Direction )
                   + String.Format( CultureInfo.CurrentCulture, " IsBefore: {0}", this.IsBefore )
                   + String.Format( CultureInfo.CurrentCulture, " InsertMarkArea: {0}", this.InsertMarkArea );
        }

    }
}
