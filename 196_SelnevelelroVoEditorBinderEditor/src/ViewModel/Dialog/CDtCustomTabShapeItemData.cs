using System;
using System.ComponentModel;
using System.Text;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    ///     Provides behavior for CDtCustomTabShapeItemData class.
    /// </summary>
    public class CDtCustomTabShapeItemData : INotifyPropertyChanged
    {
        #region private variable

        private bool _isSelected;

        #endregion private variable

        #region constructor

        /// <summary>
        ///     default constructor
        /// </summary>
        private CDtCustomTabShapeItemData()
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="i_id"></param>
        public CDtCustomTabShapeItemData(Guid i_id)
        {
            // The log name comes from the runtime type, so a derived class logs under its own
            // name.
            var message = GetType().Name + "." + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(message, "Argument1 = {0}", i_id);
                // Id is set only here. The private setter and the hidden default constructor mean
                // every instance carries the Guid it was created with.
                Id = i_id;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(message);
            }
        }

        #endregion constructor
        
        #region public accessor

        /// <summary>
        ///     Gets or sets TabShapeId property.
        /// </summary>
        /// <value>
        ///     Guid.
        /// </value>
        public Guid Id { get; private set; }

        /// <summary>
        ///     Gets or sets IsSelected property.
        /// </summary>
        /// <value>
        ///     boolean.
        /// </value>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // PropertyChanged is raised only on an actual change.
                if (_isSelected == value)
                    return;

                _isSelected = value;
                // Only IsSelected notifies. Later changes to Id or TabName are not reported to
                // bindings.
                onPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        ///     Gets or sets TabName property.
        /// </summary>
        /// <value>
        ///     string.
        /// </value>
        public string TabName { get; set; }

        #endregion public accessor

        #region public method

        /// <summary>
        /// To string this instance
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var szStringBuilder = new StringBuilder();

            szStringBuilder.Append("Id: ").Append(Id);
            szStringBuilder.Append(", IsSelected: ").Append(IsSelected);
            szStringBuilder.Append(", TabName: ").Append(TabName);

            return szStringBuilder.ToString();
        }

        #endregion public method

        #region event definition

        /// <summary>
        ///     To update bound document property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion event definition

        #region function calling event

        /// <summary>
        ///     Calling onPropertyChanged method.
        /// </summary>
        /// <param name="i_propertyName">
        ///     Property name.
        /// </param>
        private void onPropertyChanged(string i_propertyName)
        {
            // With no handler attached, nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
        }

        #endregion function calling event
    }
}
