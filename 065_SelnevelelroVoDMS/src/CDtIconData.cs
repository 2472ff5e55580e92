using System;
using System.Globalization;
using System.Linq;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// This is a class to manage icon data.
    /// </summary>
    public class CDtIconData
    {
        #region default constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtIconData"/> class.
        /// Default constructor is prohibitted.
        /// </summary>
        private CDtIconData()
        {
        }

        #endregion

        /// <summary>
        /// It's a constructor.
        /// </summary>
        /// <param name="i_path">the url.</param>
        public CDtIconData(string i_path)
        {
            // IsUserIcon starts false and changes only through its setter.
            this.Path = i_path;
            this.IsUserIcon = false;
        }

        /// <summary>
        /// Gets the Url value.
        /// </summary>
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the IsUserIcon value.
        /// </summary>
        public bool IsUserIcon
        {
            get;
            set;
        }

        #region Object override

        /// <summary>
        /// Overrides a standard ToString method.
        /// </summary>
        /// <returns>Member of a constant is returned.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same whatever the current locale.
            return string.Format(CultureInfo.InvariantCulture, "Url=[{0}],IsUserIcon=[{1}]", this.Path, this.IsUserIcon);
        }

        /// <summary>
        /// Overrides a standard Equals method.
        /// </summary>
        /// <param name="obj">Other objects to compare.</param>
        /// <returns>If Url and IsUserIcon of initialization are thrown into a constructor,an instance is same,becomes True.
        /// And if it's not given into initialization from a constructor,IsUserIcon becomes False.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A subclass instance can compare equal when both values match; null and other types
            // give false.
            CDtIconData other = obj as CDtIconData;
            if (other == null)
            {
                return false;
            }

            // Path uses ordinal, case-sensitive string equality, so two null paths count as equal.
            if (this.Path == other.Path)
            {
                return this.IsUserIcon == other.IsUserIcon;
            }

            return false;
        }

        /// <summary>
        /// Overrides a standard GetHashCode method.
        /// </summary>
        /// <returns>Value that shows the Hash value of this instance . </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
