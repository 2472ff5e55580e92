using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// It is a class to contain the context information.
    /// </summary>
    public class CDtContextData
    {
        /// <summary>
        /// This is the status of context menu information event trigger.
        /// MouseUp (mouse button up when the context menu is opened by this mouse down)
        /// The rest is written in the other.
        /// </summary>
        DtContextTriggerType m_contextTriggerType;

        /// <summary>
        /// Paste destination that you can get by mouse target.<BR>
        /// It keeps the type of file or item pointed with the mouse.
        /// </summary>
        DtMouseOverItemType m_mouseOverType;

        /// <summary>
        /// This is the object that stores the selection item when the context of the drop-down was caught.
        /// </summary>
        Object m_contextItem = null;

        /// <summary>
        /// Constructor with no parameters
        /// </summary>
        public CDtContextData()
        {
        }

        /// <summary>
        /// OverLoad constructor
        /// </summary>
        /// <param name="i_triggerType">type of catch context menu</param>
        /// <param name="i_mouseOverType">Where mouse pointing to type</param>
        public CDtContextData(DtContextTriggerType i_triggerType, DtMouseOverItemType i_mouseOverType)
        {
            // Trigger and mouse-over type can be set only here. The parameterless constructor
            // leaves both at their enum defaults.
            m_contextTriggerType = i_triggerType;
            m_mouseOverType = i_mouseOverType;
        }

        /// <value>
        /// Setting or getting item is selected.
        /// </value>
        public object Item
        {
            get
            {
                // Item is the only member that can change after construction; it is null until
                // set.
                return m_contextItem;
            }
            set
            {
                m_contextItem = value;
            }
        }

        /// <value>
        /// Acquire the status of the context event trigger.
        /// </value>
        public DtContextTriggerType TriggerType
        {
            get
            {
                return m_contextTriggerType;
            }
        }

        /// <value>
        /// Returns an instance of the paste destination.
        /// </value>
        public DtMouseOverItemType MouseOverType
        {
            get
            {
                return m_mouseOverType;
            }
        }
    }
}
