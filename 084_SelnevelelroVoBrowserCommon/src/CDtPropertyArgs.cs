using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Property information that deliver from browser to each of editing windows.
    /// </summary>
    public class CDtPropertyArgs
    {
        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="i_propertyRequestType">Request type to editing window.</param>
        public CDtPropertyArgs(DtPropertyRequestType i_propertyRequestType)
        {
            // The request type is fixed here and read-only afterwards. PropertyId, Value and
            // PropertyPaneData stay null until the caller sets them.
            m_propertyRequestType = i_propertyRequestType;
        }

        /// <summary>
        /// Gets DtPropertyRequestType
        /// </summary>
        public DtPropertyRequestType PropertyRequestType
        {
            get 
            {
                return m_propertyRequestType;
            }
        }

        public string PropertyId
        {
            get;
            set;
        }

        public Object Value
        {
            get;
            set;
        }

        public CDtPropertyPaneData PropertyPaneData 
        {
            get;
            set;
        }

        DtPropertyRequestType m_propertyRequestType;
    }
}
