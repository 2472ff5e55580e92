namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// ShowXMLReadAccessFailedMessageDeleagte
    /// </summary>
    internal delegate void ShowXMLReadAccessFailedMessageDeleagte();

    /// <summary>
    /// ShowXMLWriteAccessFailedMessageDeleagte
    /// </summary>
    internal delegate void ShowXMLWriteAccessFailedMessageDeleagte();

    /// <summary>
    /// ShowRetrieveMessageDeleagte
    /// </summary>
    internal delegate void ShowRetrieveMessageDeleagte();
}
