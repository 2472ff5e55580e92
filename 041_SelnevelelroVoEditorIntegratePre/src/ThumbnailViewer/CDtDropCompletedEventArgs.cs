using System;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer {
    /// <summary>Event arguments part of drop completion</summary>
    public class CDtDropCompletedEventArgs : EventArgs {
        /// <summary>DragDropEffects format</summary>
        public DragDropEffects Effects { get; set; }

        /// <summary>constructor</summary>
        public CDtDropCompletedEventArgs() {
            // Starts at None, so a drop that never sets Effects reports that nothing was done.
            this.Effects = DragDropEffects.None;
        }

        /// <summary>Convert to string</summary>
        /// <returns>Converted string </returns>
        public override string ToString() {
            // For log output, formatted with the current culture.
            return string.Format( CultureInfo.CurrentCulture, "Efeects: {0}, Effects: {1}", base.ToString(), this.Effects );
        }
    }
}
