/*
 * Holds the image editor's shared constants: a logger for its channel plus the module, component,
 * mode, ribbon tab and glossary file identifiers that other classes read.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Image.Editor 
{
    static class CDtDefines
    {
        #region 频道定义

        /// <summary>
        ///  Logger频道
        /// </summary>
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger("IME");
        #endregion

        #region 其他定义

        public const string MODULE_ID = "IME";
        #endregion

        internal const string IMAGE_COMPONENT_ID = "ImageEditor";

        internal const string IMAGE_MODE_KEY = "Image";

        /// <summary>
        /// Used both as the scan ribbon view model's tab ID and as the tab key in the ribbon
        /// descriptor.
        /// </summary>
        internal const string SCAN_RIBBONTAB_KEY = "ScanRibbonTab";

        internal const string IMAGE_GLOSSARY_FILE_NAME = "gl_elrovo_image_editor.xaml";
    }
}
