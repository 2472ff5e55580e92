/*
 * Holds a name, an arbitrary tag, a separator flag and a CDtDateSettingsData for one item, and
 * each setter raises PropertyChanged only when an Equals check shows the value really changed. All
 * notifications go through onPropertyChanged, which wraps the event in the logger's local start
 * and end entries. DisplayName has no field of its own and is recomputed from the name on every
 * read, so the Name setter announces it as well. The parameterless constructor sets an empty name
 * and a new date settings object, while the two-argument constructor stores only the name and flag
 * passed in.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    public class CDtItemData : INotifyPropertyChanged
    {
        //追加フィールド
        private String _name;
        private Object _tag;
        private Boolean _isSeparator;

        //イベント
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 日付登録ファイル
        /// </summary>
        private CDtDateSettingsData _dateSettingsData;

        //プロパティー
        public CDtDateSettingsData DateSettingsData
        {
            get
            {
                return _dateSettingsData;
            }
            set
            {
                // object.Equals defers to the type's Equals override, so assigning an equal but
                // distinct settings object raises nothing and keeps the old instance.
                if (!object.Equals(_dateSettingsData, value))
                {
                    _dateSettingsData = value;
                    onPropertyChanged("DateSettingsData");
                }
            }
        }

        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The static String.Equals is ordinal and case-sensitive, so "Item" to "item"
                // counts as a change, and null and an empty string are different values.
                if (!String.Equals(_name, value))
                {
                    _name = value;
                    onPropertyChanged("Name");
                    // DisplayName is derived from _name, so listeners on it would not refresh
                    // without this second notification.
                    onPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// "_"をエスケープ("_"を2つに変換する)
        /// </summary>
        public String DisplayName
        {
            get
            {
                // Null or empty names come back unchanged; otherwise each underscore is doubled,
                // so "a_b" reads "a__b" and "__" becomes "____".
                var result = _name;
                if (!String.IsNullOrEmpty(result))
                {
                    result = result.Replace("_", "__");
                }
                return result;
            }
        }

        public Object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                if (!Object.Equals(_tag, value))
                {
                    _tag = value;
                    onPropertyChanged("Tag");
                }
            }
        }

        public Boolean IsSeparator
        {
            get
            {
                return _isSeparator;
            }
            set
            {
                if (!Object.Equals(_isSeparator, value))
                {
                    _isSeparator = value;
                    onPropertyChanged("IsSeparator");
                }
            }
        }

        //コンストラクタ
        public CDtItemData()
        {
            try
            {
                // GetType() gives the runtime type and GetCurrentMethod() the constructor, so a
                // derived class logs under its own name with ".ctor".
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null, null);

                _name = String.Empty;
                _isSeparator = false;
                _dateSettingsData = new CDtDateSettingsData();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        public CDtItemData(String i_name, Boolean i_separator)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                 "Argument1 = {0} : Argument2 = {1}", i_name, i_separator);
                _name = i_name;
                _isSeparator = i_separator;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Tag is left out of this text, and DateSettingsData appears through its own ToString.
        /// </summary>
        public override String ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}, Name: {1}, IsSeparator: {2}, DisplayName: {3}, DateSettingsData: {4} ",
                                 base.ToString(), Name, IsSeparator, DisplayName, DateSettingsData);
        }

        /// <summary>
        /// PropertyChangedイベントを発生させる
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        private void onPropertyChanged(String i_propertyName)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                         "Argument1 = {0}", i_propertyName);

                // With no subscribers the event is null and nothing is raised; the name is passed
                // as given, so it must match the property name exactly for name-based listeners to
                // react.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

    }
}
