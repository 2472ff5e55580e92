using System;
using System.Globalization;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// CDtPreviewEditArgs is a class that manages to operate edit preview.
    /// </summary>
    [Serializable()]
    public class CDtPreviewEditArgs : IDtCommandArgs
    {
       /// <summary>
        /// Constructor.
        /// </summary>
        public CDtPreviewEditArgs()
        {
        }

        /// <summary>
        /// Gets or sets the type of edit.
        /// </summary>
        public DtPreviewEditType EditType 
        {
            // Until set, EditType has its enum default. Both flags default to false, meaning no
            // save confirmation and the window stays open.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value whether to display a confirmation dialog at saving.
        /// </summary>
        public bool IsConfirmSaveMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value whether to close edit preview window after saving.
        /// </summary>
        public bool IsClose
        {
            get;
            set;
        }

        /// <summary>
        /// It returns the content of the object in string format.
        /// </summary>
        /// <returns>string information</returns>
        public override string ToString()
        {
            // IsClose is left out here, but ToCommandLogString includes it.
            return string.Format(
                CultureInfo.InvariantCulture,
                "CDtPreviewEditArgs EditType={0} IsConfirmSaveMessage={1}",
                EditType,
                IsConfirmSaveMessage);
        }
        /// <summary>
        /// It returns the content of the object in string format.
        /// </summary>
        /// <returns>string information</returns>
        public string ToCommandLogString()
        {
            return string.Format(
                  CultureInfo.InvariantCulture,
                  "EditType:{0} IsConfirmSaveMessage:{1} IsClose:{2}",
                  EditType,
                  IsConfirmSaveMessage,
                  IsClose);
        }
    }
}
