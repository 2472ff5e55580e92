/*
 * A bindable list item holding a name, a selected flag and an integer ID. Each setter compares the
 * new value with the stored one and raises PropertyChanged, through OnPropertyChanged, only on a
 * real change. The constructor does nothing but log its entry and exit.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    public class CDtItemControlData : INotifyPropertyChanged
    {
        #region Field
        /// <summary>
        /// These strings are passed as the PropertyChangedEventArgs name, so each must stay equal
        /// to the name of the property it reports, or bound controls will not refresh.
        /// </summary>
        public const string PROPERTY_NAME_NAME = "Name";
        public const string PROPERTY_NAME_SELECTED = "Selected";
        public const string PROPERTY_NAME_ID = "ID";

        private string m_name;
        private bool m_selected;
        private int m_ID;

        #endregion

        #region Constructor
        public CDtItemControlData()
        {
            try
            {
                // The log name is built by reflection, such as "CDtItemControlData..ctor". The
                // finally block writes the end entry even if the start entry throws.
                CDtPdfSettingCommon.Logger.LogFunctionStart(
                (MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name));
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogFunctionEnd((MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name));
            }
        }
        #endregion

        #region 公開プロパティ

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string i_info)
        {
            try
            {
                CDtPdfSettingCommon.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().Name);
                // With no subscribers the event is null, so the check skips raising it.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(i_info));
                }
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                // The static string.Equals accepts null on either side. Changing null to "" counts
                // as a change and raises the event, while assigning the same text again raises
                // nothing.
                if (!string.Equals(m_name, value))
                {
                    m_name = value;
                    OnPropertyChanged(PROPERTY_NAME_NAME);
                }
            }
        }

        /// <summary>
        /// 選択状態かどうか
        /// </summary>
        public bool Selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                // object.Equals compares the boxed values, so setting the same bool again fires no
                // notification. The ID setter below works the same way.
                if (!object.Equals(m_selected, value))
                {
                    m_selected = value;
                    OnPropertyChanged(PROPERTY_NAME_SELECTED);
                }
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                if (!object.Equals(m_ID, value))
                {
                    m_ID = value;
                    OnPropertyChanged(PROPERTY_NAME_ID);
                }
            }
        }
        #endregion
    }
}
