using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// This class expresses a host of DSA.
	/// </summary>
	public class CDtHostData
	{
		/// <summary>
		/// Logger of CDtHostData.
		/// </summary>
		static private CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");
		/// <summary>
		/// Returns a list of the host.
		/// </summary>
		public IList<string> HostList{get{return m_hostList;}}

		/// <summary>
		/// This variable stores a list of the host.
		/// </summary>
		private IList<string> m_hostList = new List<string>();

		/// <summary>
		/// Returns a value of DtHostConvertStatus.
		/// </summary>
		public DtHostConvertStatus Status{get; set;}

		/// <summary>
		/// Returns an instance of the Exception thrown in the plug-in.
		/// </summary>
		public System.Exception OccurredExcepton{get; set;}

		/// <summary>
		/// Returns a PluginId.
		/// </summary>
		public string PluginID{get; set;}

		/// <summary>
		/// Determine whether the host is match.
		/// </summary>
		/// <param name="i_path"></param>
		/// <returns></returns>
		public virtual bool IsMatchHost(string i_path)
		{
			// A null or empty path is logged and counts as no match instead of throwing.
			if(string.IsNullOrEmpty(i_path))
			{
				s_logger.LogWarning("Parameter is null or empty");
				return false;
			}

			// GetHost yields null for anything that is not an absolute URI, so relative or
			// malformed paths never match.
			string host = GetHost(i_path);
			if(string.IsNullOrEmpty(host))
			{
				return false;
			}

			// Comparison is ordinal and ignores case; an empty HostList never matches.
			foreach(string hostAddress in this.HostList)
			{
				// When the host is also the same comparison of capital and small letters, it returns True.
				if(host.Equals(hostAddress, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// To get an own host from a path,to return.
		/// </summary>
		/// <param name="i_path">It's a path of convert search or convert search setting.</param>
		/// <returns>
		/// It's a own host.
		/// </returns>
		public virtual string GetHost(string i_path)
		{
			if(string.IsNullOrEmpty(i_path))
			{
				s_logger.LogWarning("Parameter is null or empty");
				return null;
			}

			string host = null;
			Uri uri = null;
			// DnsSafeHost gives an IPv6 host without its brackets, so HostList entries have to be
			// written the same way to match.
			if(Uri.TryCreate(i_path, UriKind.Absolute, out uri))
			{
				host = uri.DnsSafeHost;
			}

			return host;
		}

		/// <summary>
		/// Replaces a host of a path.
		/// </summary>
		/// <param name="i_path">It's a path of convert search or convert search setting .</param>
		/// <returns>List<string> : It's a new path.</returns>
		public virtual IList<string> ReplaceHost(string i_path)
		{
			// Every rejected input gives a new empty list, never null.
			if(string.IsNullOrEmpty(i_path))
			{
				s_logger.LogWarning("Parameter is null or empty");
				return new List<string>();
			}

			IList<string> strList = new List<string>();

			Uri uri = null;
			if(!Uri.TryCreate(i_path, UriKind.Absolute, out uri))
			{
				return new List<string>();
			}

			// TryCreate also accepts inputs such as a rooted Windows path, which becomes a file
			// URI whose text does not begin with its scheme. Such paths are rejected by the check
			// below.
			string scheme = uri.Scheme;
			// When i_path is no relative pass,it returns Empty list.
			if(!i_path.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
			{
				return new List<string>();
			}

			// The builder is reused, so only the host changes between iterations; scheme, port,
			// path and query stay those of i_path. Results follow HostList order.
			UriBuilder builder = new UriBuilder(uri);
			// DSA of the host of i_path outputs Uri that replaced a path added to HostList sequentially and is added to list .
			foreach(string host in this.HostList)
			{
				builder.Host = host;

				// UriFormat.Unescaped argument does the same processing as stringFullBuilder.Path + stringFullBuilder.Query by Uri Class.
				Uri baseUri = builder.Uri;
				// Unescaped decodes percent-encoded characters in the returned string.
				string baseFullUri = baseUri.GetComponents(UriComponents.AbsoluteUri,UriFormat.Unescaped);
				strList.Add(baseFullUri);

				// For HTTP and HTTPS, a further URI built from the host and port is added.
				if(baseUri.Scheme == Uri.UriSchemeHttp || baseUri.Scheme == Uri.UriSchemeHttps)
				{
					// If the default port is used, an update is added to strList.
					if (baseUri.IsDefaultPort)
					{
						string basePath = baseUri.Scheme + "://" + baseUri.GetComponents(UriComponents.Host, UriFormat.Unescaped);
						string changedHost = baseUri.Scheme + "://" +baseUri.GetComponents(UriComponents.HostAndPort, UriFormat.Unescaped);
						string portChangedUri = baseFullUri.Replace(basePath,changedHost);
						strList.Add(portChangedUri);
					}
				}
			}

			return strList;
		}

		/// <summary>
		/// Overrides a standard ToString method.
		/// </summary>
		/// <returns>Members of a constant are returned.</returns>
		public override string ToString()
		{
			// Example output: "HostList[0]=h1,Status=...,OccurredException=...,PluginID=p," with a
			// trailing comma. Only the exception's type name is included, not its message.
			StringBuilder description = new StringBuilder();
			try
			{
				for (int index = 0; index < m_hostList.Count; index++ )
				{
					// Format string of member variable was output to investigate list number 0 origin.
					description.AppendFormat(CultureInfo.CurrentCulture, "HostList[{0}]={1},", index, m_hostList[index]);
				}
			
				description.AppendFormat(CultureInfo.CurrentCulture, "Status={0},", this.Status.ToString());

				if (this.OccurredExcepton != null)
				{
					description.AppendFormat(CultureInfo.CurrentCulture, "OccurredException={0},", this.OccurredExcepton.GetType().FullName);
				}
				else
				{
					description.Append("OccurredException=(null),");
				}

				description.AppendFormat(CultureInfo.CurrentCulture, "PluginID={0},", this.PluginID);
			}
			catch (IndexOutOfRangeException e)
			{
				description.Append(e.Message);
			}
	
			return description.ToString();
		}
	}
}
