namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// windowType attribute of the command binding and input binding XML files: which browsers an
    /// entry applies to. The member names are the attribute values.
    /// </summary>
    public enum DtXmlConfigurationFileWindowType
    {
        /// <summary>
        /// Every browser.
        /// </summary>
        All,

        /// <summary>
        /// Agent browsers.
        /// </summary>
        Agent,

        /// <summary>
        /// Agent browsers and the public fax browser.
        /// </summary>
        AgentAndPublic,
    }
}
