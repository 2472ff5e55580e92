/*
 * Bundles a host name with the two certificate callbacks SslStream takes, so SslStreamFactory can
 * pass them as one object. Setters are public but getters internal, so code outside this assembly
 * can configure an instance but not read it back.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Selnevel.elroVo.CPCA.Common.Packet {
	public class SslCertificateVerifier {
		public string HostName { internal get; set; }
		public RemoteCertificateValidationCallback RemoteCertificateValidationCallback { internal get; set; }
		public LocalCertificateSelectionCallback LocalCertificateSelectionCallback { internal get; set; }

		/// <summary>
		/// Stores the three values as given, without null checks. SslStreamFactory later hands the
		/// callbacks straight to SslStream and the host name to AuthenticateAsClient.
		/// </summary>
		public SslCertificateVerifier(
			string i_hostName,
			RemoteCertificateValidationCallback i_remoteCertificateValidationCallback,
			LocalCertificateSelectionCallback i_localCertificateSelectionCallback) {
			this.HostName = i_hostName;
			this.RemoteCertificateValidationCallback = i_remoteCertificateValidationCallback;
			this.LocalCertificateSelectionCallback = i_localCertificateSelectionCallback;
		}

		/// <summary>
		/// Both presets are shared static instances whose properties keep public setters, so
		/// changing one changes it for every user.
		/// </summary>
		public static readonly SslCertificateVerifier IgnoreVerifier = new SslCertificateVerifier(
			"ignore",
			delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) { return true; },
			delegate (object sender, string targetHost, X509CertificateCollection localCertificates, X509Certificate remoteCertificate, string[] acceptableIssuers) { return null; });

		public static readonly SslCertificateVerifier SimpleDeviceVerifier = new SslCertificateVerifier(
			"simple",
			delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) { return certificate.Issuer.Contains("Selnevel") && certificate.Subject.Contains("Selnevel"); },
			delegate (object sender, string targetHost, X509CertificateCollection localCertificates, X509Certificate remoteCertificate, string[] acceptableIssuers) { return null; });
	}
}
