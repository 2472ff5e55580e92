/*
 * Holds four read-only flags for a property detail: whether it is required, visible, editable by
 * the system and editable by the user.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// PropertyDetail parameters
    /// </summary>
    public class CDtPropertyDetailParameter
    {
        private bool m_isRequired;
        private bool m_isVisible;
        private bool m_isSystemEditable;
        private bool m_isUserEditable;

        public bool IsRequired
        {
            get { return m_isRequired; }
        }
        public bool IsVisible
        {
            get { return m_isVisible; }
        }
        public bool IsSystemEditable
        {
            get { return m_isSystemEditable; }
        }
        public bool IsUserEditable
        {
            get { return m_isUserEditable; }
        }

        /// <summary>
        /// Private, so an instance can only be created with all four flags given.
        /// </summary>
        private CDtPropertyDetailParameter()
        {
        }
        /// <summary>
        /// The flags are set only here and have no setters, so an instance never changes after
        /// construction.
        /// </summary>
        public CDtPropertyDetailParameter(bool i_isRequired, bool i_isVisible, bool i_isSystemEditable, bool i_isUserEditable)
        {
            this.m_isRequired = i_isRequired;
            this.m_isVisible = i_isVisible;
            this.m_isSystemEditable = i_isSystemEditable;
            this.m_isUserEditable = i_isUserEditable;
        }


    }
}
