namespace Selnevel.elroVo.Common.Data
{
	/// <summary>
	/// <para>属性拡張情報を表すクラスです。
	/// </para>
	/// </summary>
	public class CDtItemPropertyExtensionInfo
	{
		/// <summary>
		/// <para>正規表現パターン
		/// </para>
		/// </summary>
		public string RegexPattern
		{
			get;
			set;
		}

		/// <summary>
		/// <para>デフォルト値
		/// </para>
		/// </summary>
		public object DefaultValue
		{
			// Typed as object, so callers must cast it to the value type the property actually
			// uses.
			get;
			set;
		}

		/// <summary>
		/// <para>表示名
		/// </para>
		/// </summary>
		public string DisplayName
		{
			get;
			set;
		}
	}
}
