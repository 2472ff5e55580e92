/*
 * Shared constants for the toolbar dialog, plus two static values that are filled lazily: a logger
 * fetched under the "UTB" name and the product edition. Each value starts empty in a private
 * static field. Its property getter fills it on first access, so callers only read the properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.ToolBarDialog
{
    internal static class CDtDefines
    {
        public const double     LISTBOX_ITEM_HEIGTH      = 24d;
        public const string     ALL_TOOLBARITEM_DROP     = "ELROVO_ALL_TOOLBARITEM";
        public const string     CUSTOMIZE_TOOLBARITEM_DROP = "ELROVO_CUSTOMIZE_TOOLBARITEM";
        public const string     BROWSER_MESSAGE_FILE_NAME = "ms_elrovo_browser.xml";
        public const string     SHARE_GLOSSARY_FILE_NAME = "gl_elrovo_share.xaml";
        /// <summary>
        /// Because the field is static readonly, every caller shares one Point value and the field
        /// itself can't be reassigned.
        /// </summary>
        public static readonly Point DEFAULT_POINT = new Point(-10000, -10000);

        #region Property

        public static Selnevel.iW.Common.Library.Log.CIwLogger Logger
        {
            get
            {
                // The logger is fetched on the first read and kept in s_logger, so later reads
                // return the same instance without calling GetLogger again.
                if (( s_logger == null ))
                {
                    s_logger = Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("UTB");

                }
                return s_logger;
            }
        }


        internal static bool IsStandardEdition
        {
            get
            {
                // None also marks the edition as not yet read, so GetEdition runs on first
                // access and again on every access while the edition really is None.
                if (s_EditionType == Selnevel.iW.Common.Library.Data.EditionType.None)
                {
                    s_EditionType = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetEdition();
                }
                // Every edition other than standard, None included, counts as not standard.
                if (s_EditionType != Selnevel.iW.Common.Library.Data.EditionType.Standard)
                {
                    // StandardEdition以外の場合はFalse
                    return false;
                }
                // Reached only when the cached edition is exactly Standard.
                return true;
            }
        }



        #endregion

        #region メンバ変数

        private static Selnevel.iW.Common.Library.Log.CIwLogger s_logger = null;
        private static Selnevel.iW.Common.Library.Data.EditionType s_EditionType = Selnevel.iW.Common.Library.Data.EditionType.None;
        #endregion
    }
}
