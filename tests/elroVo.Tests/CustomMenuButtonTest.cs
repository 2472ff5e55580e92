using System;
using System.ServiceModel;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Backend.WLS.WCFAccess.SECURITY;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The device's custom menu service (076) where no device answers: the device is found to offer no custom
    /// menu service, the sign-in steps refuse to run before it is found, and a call to the service fails as a call to
    /// an unreachable service does.
    /// </summary>
    public class CustomMenuButtonTest
    {
        [Fact]
        public void ADeviceThatDoesNotAnswerOffersNoCustomMenuService()
        {
            Assert.False(CDtCustomMenuButton.HasCustomMenuService("127.0.0.1"));

            CDtCustomMenuButton button = new CDtCustomMenuButton();
            Assert.False(button.PrepareCustomMenuService("127.0.0.1"));
            Assert.Throws<InvalidOperationException>(() => button.GetWLSPolicy());
        }

        [Fact]
        public void ACallToTheServiceWhereNoneAnswersFailsAsUnreachable()
        {
            ServiceSoapClient client = new ServiceSoapClient(
                new ClientSamlHttpBinding(5000, false, false, false),
                new EndpointAddress("http://127.0.0.1:9/custommenu_ws"));
            try
            {
                Assert.ThrowsAny<CommunicationException>(() => client.getFunction("1"));
            }
            finally
            {
                client.Abort();
            }
        }
    }
}
