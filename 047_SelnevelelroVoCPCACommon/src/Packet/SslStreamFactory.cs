/*
 * Supplies the stream a connection talks over. TcpStreamFactory returns the client's network
 * stream, and SslStreamFactory wraps it in an SslStream after a client handshake.
 */
using System.IO;
using System.Net.Security;
using System.Net.Sockets;

namespace Selnevel.elroVo.CPCA.Common.Packet {

	class TcpStreamFactory : StreamFactory {
		private TcpClient Client { get; set; }

		public TcpStreamFactory(TcpClient i_client) {
			this.Client = i_client;
		}

		public Stream GetStream() {
			return this.Client.GetStream();
		}
	}

	class SslStreamFactory : StreamFactory {
		private TcpClient Client { get; set; }
		private SslCertificateVerifier CertVerifier { get; set; }

		public SslStreamFactory(TcpClient i_client, SslCertificateVerifier i_verifier) {
			this.Client = i_client;
			this.CertVerifier = i_verifier;
		}

		/// <summary>
		/// Each call builds a new SslStream and blocks on the handshake. leaveInnerStreamOpen is
		/// false, so disposing the result also closes the network stream.
		/// </summary>
		public Stream GetStream() {
			SslStream sslStream = new SslStream(this.Client.GetStream(), false, this.CertVerifier.RemoteCertificateValidationCallback, this.CertVerifier.LocalCertificateSelectionCallback);
			sslStream.AuthenticateAsClient(this.CertVerifier.HostName);

			return sslStream;
		}
	}
}
