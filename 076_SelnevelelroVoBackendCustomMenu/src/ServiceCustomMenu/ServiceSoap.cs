namespace Selnevel.elroVo.Backend.CustomMenu
{
    using System.ServiceModel;

    /// <summary>
    /// The custom menu service's contract: the operations that CDtCustomMenuButton calls on it
    /// through ServiceSoapClient (SOAP 1.2, XML-serialized messages).
    /// </summary>
    [ServiceContract(Namespace = ServiceSoapClient.SERVICE_NAMESPACE, ConfigurationName = "ServiceCustomMenu.ServiceSoap")]
    [XmlSerializerFormat]
    public interface ServiceSoap
    {
        /// <summary>
        /// Gets the applications and functions that the device offers.
        /// </summary>
        /// <param name="seqNo">Sequence number of the call.</param>
        /// <returns>The applications and their functions.</returns>
        [OperationContract(Action = ServiceSoapClient.SERVICE_NAMESPACE + "getFunction", ReplyAction = "*")]
        FunctionResult getFunction(string seqNo);

        /// <summary>
        /// Gets the ability information (icons, button schema, device setting) of one function.
        /// </summary>
        /// <param name="seqNo">Sequence number of the call.</param>
        /// <param name="appName">Application name.</param>
        /// <param name="appId">Application ID.</param>
        /// <param name="functionName">Function name.</param>
        /// <param name="ability">Ability.</param>
        /// <returns>The function's ability information.</returns>
        [OperationContract(Action = ServiceSoapClient.SERVICE_NAMESPACE + "getFunctionAbilityInfo", ReplyAction = "*")]
        FunctionAbilityResult getFunctionAbilityInfo(string seqNo, string appName, string appId, string functionName, string ability);

        /// <summary>
        /// Adds a button to the device's custom menu.
        /// </summary>
        /// <param name="seqNo">Sequence number of the call.</param>
        /// <param name="appName">Application name.</param>
        /// <param name="appId">Application ID.</param>
        /// <param name="addButtonInfo">The button.</param>
        /// <returns>Whether the button was added, with the device's detail text.</returns>
        [OperationContract(Action = ServiceSoapClient.SERVICE_NAMESPACE + "addButton", ReplyAction = "*")]
        AddButtonResult addButton(string seqNo, string appName, string appId, AddButtonInfo addButtonInfo);
    }
}
