/*
 * Holds one color entry for a print-settings item list: a Color plus a flag that marks
 * user-defined entries. Each setter passes its property name to the inherited OnPropertyChanged
 * only when the value really changes. CreateCustomColorItem is the factory for user-defined
 * entries; it fills in the color, a fixed Name key and IsCustom, with a start and end log call
 * around the work.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;


namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    #region CDtColorItemData class
    /// <summary>
    /// Defines data structure of this color item 
    /// </summary>
    public class CDtColorItemData : CDtPrintSettingsBasicItemData
    {
        #region Member fields
        /// <summary>
        /// _color
        /// </summary>
        private Color _color;

        /// <summary>
        /// _isCustom
        /// </summary>
        private bool _isCustom;
        #endregion

        #region Member variables
        /// <summary>
        /// _color
        /// </summary>
        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                // object.Equals boxes both colors and uses Color's own equality, which compares
                // name and kind as well as ARGB, so replacing a named color with an unnamed one of
                // the same ARGB still counts as a change and notifies.
                if (false == object.Equals(_color, value))
                {
                    _color = value;
                    OnPropertyChanged(PROPERTY_NAME_COLOR);
                }
            }
        }

        /// <summary>
        /// _isCustom
        /// </summary>
        public bool IsCustom
        {
            get
            {
                return _isCustom;
            }
            set
            {
                if (false == object.Equals(_isCustom, value))
                {
                    _isCustom = value;
                    OnPropertyChanged(PROPERTY_NAME_IS_CUSTOM);
                }
            }
        }
        #endregion

        #region Construction and deconstruction methods
        /// <summary>
        /// Color starts at Color.Empty and IsCustom at false, so any non-empty color and IsCustom =
        /// true set by the factory differ from the defaults and each one notifies.
        /// </summary>
        public CDtColorItemData()
        {
        }
        #endregion
        #region Generic methods
        /// <summary>
        /// Override ToString method
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} " + PROPERTY_NAME_COLOR + ": {1} " + PROPERTY_NAME_IS_CUSTOM + ": {2}"
                                                                           , base.ToString(), Color, IsCustom);
        }

        /// <summary>
        /// Create custom color item
        /// </summary>
        /// <param name="i_color">Color of custom item</param>
        /// <returns>Returns custom item itself</returns>
        public static CDtColorItemData CreateCustomColorItem(Color i_color)
        {
            CDtColorItemData item = null;

            // The finally block writes the end log even when construction or a setter throws; the
            // exception still propagates, and the logged item is then null or only partly filled.
            try
            {
                //Output log
                CDtDefines.Logger.LogFunctionStart("CDtColorItemData." + MethodBase.GetCurrentMethod().Name
                                                  , "Argument1 = {0}", i_color);

                item = new CDtColorItemData();
                item.Color = i_color;
                // Name gets one fixed key string rather than a color description, so every custom
                // item carries the same Name; for example CreateCustomColorItem(Color.Red) yields
                // Color = Red, this Name and IsCustom = true.
                item.Name = "COLOR_SELECT_PANE_COMBO_BOX_ITEM_USER_SETTING";
                item.IsCustom = true;
            }
            finally
            {
                //Output log
                CDtDefines.Logger.LogFunctionEnd("CDtColorItemData." + MethodBase.GetCurrentMethod().Name
                                                                       , "Return = {0}", item);
            }

            return item;
        }

        #endregion

        #region Property name strings
        public static readonly string PROPERTY_NAME_COLOR = "Color";         //!< Color property name
        public static readonly string PROPERTY_NAME_IS_CUSTOM = "IsCustom";  //!< IsCustom property name
        #endregion Property name strings
    }
    #endregion
}
