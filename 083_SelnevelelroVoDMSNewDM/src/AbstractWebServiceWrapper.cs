/*
 * Wraps four SOAP proxies (Lists, UserGroup, Versions and a document service) for one site,
 * building each with the site path, credentials, timeout and connection group held by this object
 * and its CDtDMSWrapper base. Each proxy property creates its proxy on first read and returns that
 * same instance afterwards. ServerTimeout and IFVersion must therefore be set before that first
 * read, because later changes do not reach a proxy that already exists. Dispose releases whichever
 * proxies were created and then passes the call to the base class.
 */
using System;
using System.Net;

using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>
	/// 旧DMサーバ用WebServiceのラッパークラス
	/// </summary>
	[CDtClassId(
		(byte)4,	// Protocol
		(byte)3,	// Category
		(byte)1)	// Major
	]
	internal class AbstractWebServiceWrapper : CDtDMSWrapper, IDisposable
	{
		/// <summary>
		/// Listsサービスのプロキシクラス
		/// </summary>
		private Selnevel.elroVo.DMS.NewDM.Lists.Lists lists;		// Lists
		/// <summary>
		/// UserGroupサービスのプロキシクラス
		/// </summary>
		private Selnevel.elroVo.DMS.NewDM.UserGroup.UserGroup userGroup;		// UserGroup
		/// <summary>
		/// Versionsサービスのプロキシクラス
		/// </summary>
		private Selnevel.elroVo.DMS.NewDM.Versions.Versions versions;		// Versions
		/// <summary>
		/// WebServiceServiceサービスのプロキシクラス
		/// WebDocumentService.asmx: WebDocumentServiceTrans.asmx
		/// </summary>
		private Selnevel.elroVo.DMS.NewDM.WebDocumentService.WebDocumentService webDocumentSerive;		// WebServiceService
		/// <summary>
		/// Dispose呼び出しフラグ
		/// </summary>
		private bool m_disposed = false;

		/// <summary>
		/// Leaves IFVersion null, so the document service URL ends in "/_vti_bin/" unless IFVersion
		/// is assigned before WebDocumentSerive is first read.
		/// </summary>
		protected AbstractWebServiceWrapper(string i_sitePath, ICredentials i_credentials, int i_serverTimeout, string i_connectionGroupName)
				: base(i_sitePath, i_credentials, i_connectionGroupName)
		{
			this.ServerTimeout = i_serverTimeout;
		}

		/// <summary>
		/// IFVersion is the endpoint file name appended under /_vti_bin/ for the document service,
		/// for example "WebDocumentService.asmx".
		/// </summary>
		protected AbstractWebServiceWrapper(string i_sitePath, ICredentials i_credentials, int i_serverTimeout, string i_ifVersion, string i_connectionGroupName)
				: base(i_sitePath, i_credentials, i_connectionGroupName)
		{
			this.ServerTimeout = i_serverTimeout;
			this.IFVersion = i_ifVersion;
		}
		protected int ServerTimeout { get; set; }

		public string IFVersion { get; set; }

		/// <summary>
		/// Created on first access and cached in the lists field; UserGroup, Versions and
		/// WebDocumentSerive follow the same pattern with their own fields.
		/// </summary>
		protected Selnevel.elroVo.DMS.NewDM.Lists.Lists Lists
		{
			get
			{
				if (this.lists == null)
				{
					this.lists = this.CreateListsService();
				}
				return this.lists;
			}
		}

		protected Selnevel.elroVo.DMS.NewDM.UserGroup.UserGroup UserGroup
		{
			get
			{
				if (this.userGroup == null)
				{
					this.userGroup = this.CreateUserGroupService();
				}
				return this.userGroup;
			}
		}

		protected Selnevel.elroVo.DMS.NewDM.Versions.Versions Versions
		{
			get
			{
				if (this.versions == null)
				{
					this.versions = this.CreateVersionsService();
				}
				return this.versions;
			}
		}

		public Selnevel.elroVo.DMS.NewDM.WebDocumentService.WebDocumentService WebDocumentSerive
		{
			get
			{
				if (this.webDocumentSerive == null)
				{
					this.webDocumentSerive = this.CreateWebDocumentSerive();
				}
				return this.webDocumentSerive;
			}
		}

		private static string TrimSlash(string i_src)
		{
			string result = i_src;

			if (i_src != null)
			{
				result = result.TrimEnd(System.IO.Path.AltDirectorySeparatorChar);
			}
			return result;
		}

		/// <summary>
		/// All four factory methods configure their proxy the same way except for the URL. The
		/// timeout, credentials and connection group come from this wrapper, and authenticated
		/// connections are shared within that group.
		/// </summary>
		private Lists.Lists CreateListsService()
		{
			return new Lists.Lists() 
			{
				Url = TrimSlash(this.SitePath) + "/_vti_bin/Lists.asmx",
				Timeout = this.ServerTimeout,
				Credentials = this.Credential,
				UnsafeAuthenticatedConnectionSharing = true ,
				ConnectionGroupName = this.ConnectionGroupName
			};
		}

		private UserGroup.UserGroup CreateUserGroupService()
		{
			return new UserGroup.UserGroup() 
			{
				Url = TrimSlash(this.SitePath) + "/_vti_bin/UserGroup.asmx",
				Timeout = this.ServerTimeout,
				Credentials = this.Credential,
				UnsafeAuthenticatedConnectionSharing = true ,
				ConnectionGroupName = this.ConnectionGroupName
			};
		}

		private Versions.Versions CreateVersionsService()
		{
			return new Versions.Versions() 
			{
				Url = TrimSlash(this.SitePath) + "/_vti_bin/Versions.asmx",
				Timeout = this.ServerTimeout,
				Credentials = this.Credential,
				UnsafeAuthenticatedConnectionSharing = true ,
				ConnectionGroupName = this.ConnectionGroupName
			};
		}

		/// <summary>
		/// The endpoint name comes from IFVersion, formatted with the invariant culture, instead of
		/// being fixed like the other three.
		/// </summary>
		private WebDocumentService.WebDocumentService CreateWebDocumentSerive()
		{
			return new WebDocumentService.WebDocumentService() 
			{
				Url = TrimSlash(this.SitePath) + string.Format(System.Globalization.CultureInfo.InvariantCulture, "/_vti_bin/{0}", this.IFVersion),
				Timeout = this.ServerTimeout,
				Credentials = this.Credential,
				UnsafeAuthenticatedConnectionSharing = true ,
				ConnectionGroupName = this.ConnectionGroupName
			};
		}

		/// <summary>
		/// クラスリソースを破棄します
		/// </summary>
		/// <param name="disposing">アンマネージオブジェクトも含めて消去するか</param>
		protected override void Dispose(bool disposing)
		{
			// m_disposed makes repeated calls dispose the proxies only once. base.Dispose sits in
			// finally, so it runs on every call, even if a proxy's Dispose throws.
			try
			{
				if (!this.m_disposed)
				{
					// With disposing false, only the flag is set and the proxies are left
					// untouched.
					if (disposing)
					{
						// マネージリソースを破棄
						if (this.lists != null)
						{
							this.lists.Dispose();
						}
						if (this.userGroup != null)
						{
							this.userGroup.Dispose();
						}
						if (this.versions != null)
						{
							this.versions.Dispose();
						}
						if (this.webDocumentSerive != null)
						{
							this.webDocumentSerive.Dispose();
						}
					}

					this.m_disposed = true;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
