/*
 * Holds the data displayed by the settings dialog: an optional template name, a list of setting
 * strings and three icon sizes. The constructor starts with an empty name and an empty list. The
 * icons start as null until a caller sets them.
 */
using Selnevel.elroVo.Binder.PrintTemplate;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;

namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    public class CDtTemplateSettingsAuthenticationData
    {
        public string TemplateName { get; set; }
        /// <summary>
        /// Created once in the constructor and exposed without a setter, so callers fill this same
        /// collection in place. Because it is an ObservableCollection, bound views see the items as
        /// they are added.
        /// </summary>
        private ObservableCollection<CDtSettingString> _templateSettingStringList;
        public ObservableCollection<CDtSettingString> TemplateSettingStringList
        {
            get
            {
                return _templateSettingStringList;
            }
        }
        public ImageSource LargeIconImage { get; set; }
        public ImageSource MiddleIconImage { get; set; }
        public ImageSource SmallIconImage { get; set; }

        public CDtTemplateSettingsAuthenticationData()
        {
            try
            {
                DtExDefine.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // An empty name is the signal the dialog uses to hide its template name row.
                TemplateName = string.Empty;
                _templateSettingStringList = new ObservableCollection<CDtSettingString>();
            }
            finally
            {
                DtExDefine.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        public override string ToString()
        {
            // The collection is printed through its own ToString, so the log shows the collection
            // object rather than each setting string.
            return string.Format(CultureInfo.CurrentCulture,
                "TemplateName: {0} " +
                "TemplateSettingStringList: {1} " +
                "LargeIconImage: {2} MiddleIconImage: {3} SmallIconImage: {4}",
                TemplateName, TemplateSettingStringList, LargeIconImage, MiddleIconImage, SmallIconImage);
        }
    }
}
