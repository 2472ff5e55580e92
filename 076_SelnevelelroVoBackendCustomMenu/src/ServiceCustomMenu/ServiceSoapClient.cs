namespace Selnevel.elroVo.Backend.CustomMenu
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Client of the device's custom menu service (the service reference's generated client):
    /// a plain WCF client over the binding and endpoint that the caller gives. A call to an
    /// endpoint where no service answers fails as WCF reports it (EndpointNotFoundException, a
    /// CommunicationException).
    /// </summary>
    public class ServiceSoapClient : ClientBase<ServiceSoap>, ServiceSoap
    {
        /// <summary>
        /// The service's XML namespace (that of its contract and data types).
        /// </summary>
        public const string SERVICE_NAMESPACE = "http://tempuri.org/";

        /// <summary>
        /// Creates a client for the given binding and endpoint.
        /// </summary>
        /// <param name="binding">Binding.</param>
        /// <param name="remoteAddress">The service's endpoint.</param>
        public ServiceSoapClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Gets the applications and functions that the device offers.
        /// </summary>
        /// <param name="seqNo">Sequence number of the call.</param>
        /// <returns>The applications and their functions.</returns>
        public FunctionResult getFunction(string seqNo)
        {
            return base.Channel.getFunction(seqNo);
        }

        /// <summary>
        /// Gets the ability information of one function.
        /// </summary>
        /// <param name="seqNo">Sequence number of the call.</param>
        /// <param name="appName">Application name.</param>
        /// <param name="appId">Application ID.</param>
        /// <param name="functionName">Function name.</param>
        /// <param name="ability">Ability.</param>
        /// <returns>The function's ability information.</returns>
        public FunctionAbilityResult getFunctionAbilityInfo(string seqNo, string appName, string appId, string functionName, string ability)
        {
            return base.Channel.getFunctionAbilityInfo(seqNo, appName, appId, functionName, ability);
        }

        /// <summary>
        /// Adds a button to the device's custom menu.
        /// </summary>
        /// <param name="seqNo">Sequence number of the call.</param>
        /// <param name="appName">Application name.</param>
        /// <param name="appId">Application ID.</param>
        /// <param name="addButtonInfo">The button.</param>
        /// <returns>Whether the button was added, with the device's detail text.</returns>
        public AddButtonResult addButton(string seqNo, string appName, string appId, AddButtonInfo addButtonInfo)
        {
            return base.Channel.addButton(seqNo, appName, appId, addButtonInfo);
        }
    }
}
