using Selnevel.elroVo.Browser.Common;
using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Information class for passing zoom setting value.
    /// </summary>
    [Serializable()]
    public class CDtZoomSettingArgs
    {
        /// <summary>
        /// Gets or sets zoom setting value.
        /// </summary>
        public DtZoomSettingType ZoomType { get; set; } = DtZoomSettingType.None;

        /// <summary>
        /// Gets or sets the zoom percentage for zoom setting 'Manual'.
        /// </summary>
        public int ZoomValue { get; set; } = 100;

        /// <summary>
        /// Gets or sets a preview window.
        /// </summary>
        public DtPreviewWindow PreviewWindow { get; set; } = DtPreviewWindow.None;

        /// <summary>
        /// Gets or sets a value indicating whether to use prospect Standard View.
        /// </summary>
        public bool IsUseStandardView { get; set; } = true;

        /// <summary>
        /// Gets or sets the prospect Standard view zoom ratio for zoom setting 'Manual'.
        /// </summary>
        public int StandardViewZoomValue { get; set; } = 100;

        /// <summary>
        /// Gets or sets a value indicating whether to use prospect Standard View width.
        /// </summary>
        public bool IsUseStandardViewWidth { get; set; } = true;

        /// <summary>
        /// Gets or sets the prospect Standard view zoom ratio for zoom setting 'Manual'.
        /// </summary>
        public int StandardViewWidthZoomValue { get; set; } = 100;
    }
}
