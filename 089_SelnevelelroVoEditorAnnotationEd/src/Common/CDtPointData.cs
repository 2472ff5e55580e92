/*
 * Holds an ID and an X/Y coordinate pair as a bindable object. Each property setter stores the new
 * value and raises PropertyChanged with the matching name constant, but only when the value
 * actually changes. The constructors write the fields directly, so creating an instance raises no
 * notifications. Clone makes an independent copy with the same values. Function entry and exit are
 * logged through CDtDefines.LOGGER.
 */
using System;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    /// <summary>
    /// CDtPointData
    /// </summary>
    internal class CDtPointData : INotifyPropertyChanged
    {
        /// <summary> プロパティ名（ID）</summary>
        internal const string PROPERTY_NAME_ID = "ID";

        /// <summary> プロパティ名（X）</summary>
        internal const string PROPERTY_NAME_X = "X";

        /// <summary> プロパティ名（Y）</summary>
        internal const string PROPERTY_NAME_Y = "Y";

        #region Private Member

        /// <summary>ID</summary>
        private int _id;

        /// <summary>X</summary>
        private double _x;

        /// <summary>Y</summary>
        private double _y;
        #endregion

        #region Public Delegate

        /// <summary>Property change notification</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Property(get/set)

        #region public Property
        /// <summary>Gets or sets ID value</summary>
        public int ID
        {
            get
            {
                return this._id;
            }

            set
            {
                // The equality check means assigning the current value raises no event.
                if (this._id != value)
                {
                    this._id = value;
                    // The event is raised after the field is stored, so handlers that read ID see
                    // the new value.
                    this.OnPropertyChanged(CDtPointData.PROPERTY_NAME_ID);
                }
            }
        }

        /// <summary>Gets or sets the X value</summary>
        public double X
        {
            get
            {
                return this._x;
            }

            set
            {
                // Because NaN != NaN is true, assigning NaN raises PropertyChanged every time,
                // even when X is already NaN.
                if (this._x != value)
                {
                    this._x = value;
                    // The event uses the name constant, which must match the property name for
                    // bindings to update.
                    this.OnPropertyChanged(CDtPointData.PROPERTY_NAME_X);
                }
            }
        }

        /// <summary>Gets or sets the Y value</summary>
        public double Y
        {
            get
            {
                return this._y;
            }

            set
            {
                // Same guard as X; it behaves the same way for NaN.
                if (this._y != value)
                {
                    this._y = value;
                    this.OnPropertyChanged(CDtPointData.PROPERTY_NAME_Y);
                }
            }
        }

        #endregion
        #endregion

        #region Constructers
        /// <summary>Initialise a new instance of the CDtPointData class.</summary>
        internal CDtPointData() : this(0, 0, 0)
        {
        }

        /// <summary>Initialise a new instance of the CDtPointData class.</summary>
        /// <param name="i_id">ID</param>
        /// <param name="i_x">X coordinate</param>
        /// <param name="i_y">Y coordinate</param>
        internal CDtPointData(int i_id, double i_x, double i_y)
        {
            try
            {
                // The arguments are logged before assignment. The finally block logs the exit even
                // if an exception is thrown.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_id, i_x, i_y);
                // The backing fields are set directly, bypassing the setters, so construction
                // raises no PropertyChanged.
                this._id = i_id;
                this._x = i_x;
                this._y = i_y;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        /// <summary>Convert the conten of CDtPointData to the string</summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Appending a double uses the current culture, so you get text such as "ID : 3, X :
            // 1.5, Y : 2" here, but a decimal comma under some cultures.
            builder.Append("ID : ").Append(this.ID);
            builder.Append(", X : ").Append(this.X);
            builder.Append(", Y : ").Append(this.Y);

            return builder.ToString();
        }

        /// <summary>Function to clone data</summary>
        /// <returns>Cloned CDtPointData</returns>
        public CDtPointData Clone()
        {
            // This goes through the constructor, so the copy is logged and starts with no
            // PropertyChanged subscribers. Handlers attached to the original are not carried over.
            return new CDtPointData(this.ID, this.X, this.Y);
        }

        #region protected methods

        /// <summary>Function for PropertyChanged event firing</summary>
        /// <param name="i_information">Name of the changed property</param>
        protected void OnPropertyChanged(string i_information)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_information);
                // With no subscribers the event is null and nothing is raised. Otherwise handlers
                // run synchronously on the calling thread before the setter returns.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
                }

            }
            finally
            {
                // The exit log is written even if a handler throws; the exception still reaches
                // the setter's caller.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
