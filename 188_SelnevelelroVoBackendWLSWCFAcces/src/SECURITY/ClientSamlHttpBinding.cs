using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY
{
    /// <summary>
    /// HTTP(S) binding of the device's login token service and of the services called with its
    /// SAML token: SOAP 1.2 text messages with WS-Addressing (August 2004), as the token
    /// requests are written, over HTTP or HTTPS, with one timeout for every step of a call.
    /// </summary>
    public class ClientSamlHttpBinding : Binding
    {
        /// <summary>
        /// Message encoding.
        /// </summary>
        private readonly TextMessageEncodingBindingElement m_encoding;

        /// <summary>
        /// HTTP or HTTPS transport.
        /// </summary>
        private readonly HttpTransportBindingElement m_transport;

        /// <summary>
        /// Creates the binding.
        /// </summary>
        /// <param name="i_timeout">Timeout of each step of a call, in milliseconds.</param>
        /// <param name="i_transferModeIsStreamed">True to stream messages (file data), false to buffer them.</param>
        /// <param name="i_inboundIsSoap11">True for SOAP 1.1 messages, false for SOAP 1.2.</param>
        /// <param name="i_toHttps">True for an https endpoint.</param>
        public ClientSamlHttpBinding(int i_timeout, bool i_transferModeIsStreamed, bool i_inboundIsSoap11, bool i_toHttps)
        {
            TimeSpan timeout = TimeSpan.FromMilliseconds(i_timeout);
            this.OpenTimeout = timeout;
            this.CloseTimeout = timeout;
            this.SendTimeout = timeout;
            this.ReceiveTimeout = timeout;

            m_encoding = new TextMessageEncodingBindingElement(
                i_inboundIsSoap11 ? MessageVersion.Soap11WSAddressingAugust2004 : MessageVersion.Soap12WSAddressingAugust2004,
                System.Text.Encoding.UTF8);

            m_transport = i_toHttps ? new HttpsTransportBindingElement() : new HttpTransportBindingElement();
            m_transport.TransferMode = i_transferModeIsStreamed ? TransferMode.Streamed : TransferMode.Buffered;
            m_transport.MaxReceivedMessageSize = int.MaxValue;
            m_transport.MaxBufferSize = int.MaxValue;
        }

        /// <summary>
        /// URI scheme of the transport (http or https).
        /// </summary>
        public override string Scheme
        {
            get { return m_transport.Scheme; }
        }

        /// <summary>
        /// The binding's elements: the encoding, then the transport.
        /// </summary>
        /// <returns>The elements.</returns>
        public override BindingElementCollection CreateBindingElements()
        {
            BindingElementCollection elements = new BindingElementCollection();
            elements.Add(m_encoding);
            elements.Add(m_transport);
            return elements.Clone();
        }
    }
}
