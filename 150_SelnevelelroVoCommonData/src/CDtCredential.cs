using System;
using System.Net;

namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>
	/// ICredentialsの拡張クラスです。
	/// </para>
	/// </summary>
	public class CDtCredential : ICredentials
	{
		/// <summary>
		/// <para>CheckPasswordAndServerConnectionメソッドのWNET API(WNetAddConnection2W)呼び出し成功時の返ってくる値を代わりに返すメソッドの
		/// 引数の値(ログインユーザー名・パスワードが正しくサーバーへの接続も正しく行われた場合の値)です。
		/// </para>
		/// </summary>
		public const int WNETRESULT_NOERROR = 0;
        
        private string m_userName;
        private string m_password;
        private string m_domain;
		/// <summary>
		/// Only stored. The three-argument constructor defaults it to WNETRESULT_NOERROR (0), and
		/// GetWNetResult returns it unchanged.
		/// </summary>
		private int m_wnetResult;

		/// <summary>
		/// <para>コンストラクタ CDtCredentialです。
		/// </para>
		/// </summary>
		/// <param name="i_userName">
		/// <para>ユーザー名
		/// </para>
		/// </param>
		/// <param name="i_password">
		/// <para>パスワード
		/// </para>
		/// </param>
		/// <param name="i_domain">
		/// <para>ドメイン
		/// </para>
		/// </param>
		public CDtCredential(string i_userName, string i_password, string i_domain)
			: this(i_userName, i_password, i_domain, CDtCredential.WNETRESULT_NOERROR)
		{
		}

		/// <summary>
		/// <para>コンストラクタ CDtCredentialです。
		/// </para>
		/// </summary>
		/// <param name="i_userName">
		/// <para>ユーザー名
		/// </para>
		/// </param>
		/// <param name="i_password">
		/// <para>パスワード
		/// </para>
		/// </param>
		/// <param name="i_domain">
		/// <para>ドメイン
		/// </para>
		/// </param>
		/// <param name="wnetResult">
		/// <para>CheckPasswordAndServerConnectionメソッド を正常に完了した場合に返す値
		/// </para>
		/// </param>
		public CDtCredential(string i_userName, string i_password, string i_domain, int wnetResult)
			: base()
		{
			this.m_userName = i_userName;
			this.m_password = i_password;
            this.m_domain = i_domain;
			this.m_wnetResult = wnetResult;
		}

		/// <summary>
		/// <para>認証アカウントの文字列を返します。
		/// </para>
		/// </summary>
		/// <returns>
		/// <para>認証アカウントの文字列
		/// </para>
		/// </returns>
		public string GetAccount()
		{
			string account = this.m_userName;
			if (!string.IsNullOrEmpty(this.m_domain))
			{
				account = this.m_domain + @"\" + account;
			}
			return account;
		}

		public NetworkCredential GetCredential(Uri uri, string authType)
		{
			// A new NetworkCredential is built on every call. Its GetCredential returns that same
			// instance whatever uri and authType are.
			NetworkCredential result = new NetworkCredential(this.m_userName, this.m_password, this.m_domain);
			return result.GetCredential(uri, authType);
		}

		/// <summary>
		/// <para>CheckPasswordAndServerConnectionメソッドで接続した際に返された値を返します。
		/// </para>
		/// </summary>
		public int GetWNetResult()
		{
			return this.m_wnetResult;
		}
	}
}
