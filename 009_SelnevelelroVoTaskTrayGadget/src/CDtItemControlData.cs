/*
 * Holds one selectable entry for a list in the gadget UI: a display name, an icon, a selection
 * flag and an integer ID. Each setter first compares the old and new value and raises
 * PropertyChanged under the property's own name only when they differ, so bound controls refresh
 * on real changes and assigning the same value again raises nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// Gadget Item
    /// </summary>
    public class CDtItemControlData : INotifyPropertyChanged
    {
        private string m_name;

        private ImageSource m_iconSource;

        private bool m_selected;

        private int m_ID;

        /// <summary>
        /// Notify Property Change.
        /// </summary>
        /// <param name="i_info">Message.</param>
        protected void OnPropertyChanged(string i_info)
        {
            // With no subscribers the event field is null and nothing is raised, which is what
            // happens while an object initializer fills the properties before any binding
            // attaches.
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(i_info));
            }
        }

        #region DATA MEMBER ACCESSORS

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_name;
            }

            set
            {
                // string.Equals treats two nulls as equal and compares the rest by ordinal
                // content, so setting null over null or an identical string raises no event.
                if (!string.Equals(this.m_name, value))
                {
                    this.m_name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// IconSource.
        /// </summary>
        public ImageSource IconSource
        {
            get
            {
                return m_iconSource;
            }

            set
            {
                // object.Equals is true for the same reference or two nulls, and otherwise defers
                // to the image's own Equals, so a different instance counts as a change unless
                // that type says it is equal.
                if (!object.Equals(this.m_iconSource, value))
                {
                    this.m_iconSource = value;
                    this.OnPropertyChanged("IconSource");
                }
            }
        }

        /// <summary>
        /// Selected.
        /// </summary>
        public bool Selected
        {
            get
            {
                return this.m_selected;
            }

            set
            {
                if (!object.Equals(this.m_selected, value))
                {
                    this.m_selected = value;
                    this.OnPropertyChanged("Selected");
                }
            }
        }

        /// <summary>
        /// ID.
        /// </summary>
        public int ID
        {
            get
            {
                return this.m_ID;
            }

            set
            {
                // ID is the key that CDtPDFSettingsData.GetUserSettingItemControlData matches
                // against stored settings; the int is boxed for object.Equals, which still
                // compares by value.
                if (!Object.Equals(this.m_ID, value))
                {
                    this.m_ID = value;
                    this.OnPropertyChanged("ID");
                }
            }
        }
        #endregion

        #region INTERFACE IMPLEMENTATION

        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
