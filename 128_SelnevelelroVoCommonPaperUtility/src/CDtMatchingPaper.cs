using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ComponentModel;

namespace Selnevel.elroVo.Common.PaperUtility
{

    ///<summary>
    ///    CDtMatchingPaper has a boolean variable IsSelected apart from its base CDtPaper
    ///</summary>
    public class CDtMatchingPaper : CDtPaper, INotifyPropertyChanged
    {
        /// <summary>
        /// Matching paper IsSelected constant
        /// </summary>
        public const string MATCHING_PAPAER_IS_SELECTED = "IsSelected";

        /// <summary>
        /// PropertyChanged event, derived from INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Private variable to store IsSelected property
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether IsSelected property of the paper.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Raised on every assignment, even when the value stays the same.
                NotifyPropertyChanged(MATCHING_PAPAER_IS_SELECTED);
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtMatchingPaper class.
        /// </summary>
        ///<param name="i_paper">Paper object</param>
        public CDtMatchingPaper(CDtPaper i_paper): base(CheckPaper(i_paper).PaperID, 
            i_paper.PaperName)
        {
        }

        /// <summary>
        /// Validates the paper passed to the constructor.
        /// </summary>
        /// <param name="i_paper">Paper object</param>
        /// <returns>The same paper object</returns>
        private static CDtPaper CheckPaper(CDtPaper i_paper)
        {
            // Runs inside the base-constructor argument list, so a null paper is rejected with
            // ArgumentNullException before PaperID or PaperName is read.
            if (null == i_paper)
            {
                throw new ArgumentNullException("i_paper");
            }

            return i_paper;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// <returns>A string that represents the current object</returns>
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture,
                "Base: {0} IsSelected: {1}",
                base.ToString(),
                IsSelected);
        }

        /// <summary>
        /// Object equality check. This method overrides base class Equals method
        /// to perform the checking.
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if objects are the same, false if not.</returns>
        public override bool Equals(object obj)
        {
            bool result = false;

            CDtMatchingPaper matchingPaper = obj as CDtMatchingPaper;

            if (null != matchingPaper)
            {
                CDtPaper basePaper = matchingPaper as CDtPaper;
                // Both the base paper data and the selection must match; a plain CDtPaper or a
                // null argument never equals a matching paper.
                result = base.Equals(basePaper) &&
                    matchingPaper.IsSelected.Equals(IsSelected);
            }

            return result;
        }

        /// <summary>
        /// Method to return hash code for this object
        /// </summary>
        /// <returns>hash code</returns>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1303:DoNotPassLiteralsAsLocalizedParameters",
            Justification = "This is a internal field, Should not be localized.")]
        public override int GetHashCode()
        {
            // Selection flips only the lowest bit, because true hashes to 1 and false to 0; a base
            // hash of 6 gives 7 when selected and 6 when not. Toggling IsSelected changes the
            // hash, so an entry held in a hashed collection is no longer found after the change.
            return base.GetHashCode() ^ IsSelected.GetHashCode();
        }

        /// <summary>
        /// If the property changed, notify the UI.
        /// </summary>
        /// <param name="propertyName">The name of the property to update.</param>
        protected void NotifyPropertyChanged(String propertyName)
        {
            // The handler is copied first so a subscriber removed after the null check cannot
            // cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
