/*
 * Wraps one stamp record for display in a stamp list box. The view binds to a title, a stamp icon,
 * a stamp-type icon and a visibility flag, each read live from the wrapped CDtStampData. Icons
 * come from application resources chosen by the stamp and stamp-type values. Only IsVisible can be
 * changed through the item; it writes straight into the wrapped record and raises PropertyChanged,
 * while the other properties never notify.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// Single line view model for Binding List on DtListBox
    /// </summary>
    internal sealed class CDtStampListItem : INotifyPropertyChanged
    {
        #region Member
        #region MemberVariable
        /// <summary>
        /// This is null until StampData is set. Every getter below falls back to an empty or null
        /// result in that case.
        /// </summary>
        private CDtStampData _stampData = null;
        #endregion
        #endregion

        #region Event
        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor and Destructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public CDtStampListItem() { }

        #endregion

        #region Property
        /// <summary>
        /// stamp data
        /// </summary>
        public CDtStampData StampData
        {
            get
            {
                return _stampData;
            }
            // Assigning a new record raises no PropertyChanged, so views already bound to Title,
            // Stamp, StampType or IsVisible do not re-read them on their own.
            set
            {
                _stampData = value;
            }
        }

        /// <summary>
        /// title
        /// </summary>
        public string Title
        {
            get
            {
                if (_stampData == null)
                {
                    return string.Empty;
                }

                return _stampData.Name;
            }
        }

        /// <summary>
        /// stamp image
        /// </summary>
        public ImageSource Stamp
        {
            get
            {
                ImageSource stampImageSource = null;

                if (_stampData != null)
                {
                    // Only the default stamp gets an icon. Any other stamp value, a missing
                    // resource, or a resource that is not an ImageSource leaves the result null.
                    if (_stampData.Stamp == Stamps.Default)
                    {
                        stampImageSource = Application.Current.TryFindResource("StampListDefaultIcon") as ImageSource;
                    }
                }

                return stampImageSource;
            }
        }

        /// <summary>
        /// stamp type image
        /// </summary>
        public ImageSource StampType
        {
            get
            {
                ImageSource typeImageSource = null;

                if (_stampData != null)
                {
                    // The image, text, date-seal and name-seal stamp types each map to their own
                    // list icon; any other type value yields null.
                    if (_stampData.StampType == StampTypes.ImageStamp)
                    {
                        typeImageSource = Application.Current.TryFindResource("StampListImageIcon") as ImageSource;
                    }
                    else if (_stampData.StampType == StampTypes.TextStamp)
                    {
                        typeImageSource = Application.Current.TryFindResource("StampListTextIcon") as ImageSource;
                    }
                    else if (_stampData.StampType == StampTypes.DateSealStamp)
                    {
                        typeImageSource = Application.Current.TryFindResource("StampListDaySealIcon") as ImageSource;
                    }
                    else if (_stampData.StampType == StampTypes.NameSealStamp)
                    {
                        typeImageSource = Application.Current.TryFindResource("StampListNameSealIcon") as ImageSource;
                    }
                }

                return typeImageSource;
            }
        }

        /// <summary>
        /// stamp is visible
        /// </summary>
        public bool IsVisible
        {
            get
            {
                bool isVisble = false;

                if(_stampData != null)
                {
                    isVisble = _stampData.IsVisible;
                }

                return isVisble;
            }

            set
            {
                // The write is skipped when no record is wrapped or the flag already matches.
                // Otherwise the change goes into the wrapped record itself, so any other holder of
                // the same CDtStampData sees it too.
                if (_stampData != null && value != _stampData.IsVisible)
                {
                    _stampData.IsVisible = value;
                    NotifyPropertyChanged("IsVisible");
                }
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Notify Property Changed
        /// </summary>
        /// <param name="property">property</param>
        private void NotifyPropertyChanged(string property)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }
}
