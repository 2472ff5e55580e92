/*
 * Holds one tab-format entry for a combo box list. It keeps a tab custom data object fixed at
 * construction, plus an ID, a separator flag and an enabled flag that callers set afterward.
 * Equality and hashing use the base data and those three properties. The tab custom data takes no
 * part in either and is only handed back by GetTabCustomData.
 */
using System;
using System.Text;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>タブ形状の明細データを保持するクラスです。</summary>
    public class CDtTabFormatItemData : CDtPrintSettingsBasicItemData, IDtBindingCustomizeEnabledComboBoxData, IBindingSeparatorComboBoxData
	{
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="i_tabCustomData">タブカスタムデータです。</param>
		public CDtTabFormatItemData( Selnevel.elroVo.Binder.Common.CDtTabCustomData i_tabCustomData )
		{
			// The argument is stored as given, null included; nothing here validates it.
			m_tabCustomData = i_tabCustomData;
		}
		/// <summary>
		/// 文字列に変換します。
		/// </summary>
		/// <returns>クラスの文字表現</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			// The output looks like
			// "base:<base>,CustomTabDataId:<guid>,IsSeparator:False,IsEnabled:True,". The tab
			// custom data is not included.
			sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "base:{0},", base.ToString());
			sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "CustomTabDataId:{0},", this.CustomTabDataId);
			sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "IsSeparator:{0},", this.IsSeparator);
			sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "IsEnabled:{0},", this.IsEnabled);

			return sb.ToString();
		}
		/// <summary>
		/// 比較関数です。
		/// </summary>
		/// <param name="obj">比較する値です。</param>
		/// <returns>引数が自分と等しい時にTrueを返します。</returns>
		public override bool Equals( Object obj )
		{
			// The checks run in order and each one is skipped once result is false: runtime type,
			// base equality, CustomTabDataId, IsSeparator, then IsEnabled. Entries differing only
			// in their tab custom data compare equal.
			bool result = true;

			// もし引数がNullもしくはタイプが違う場合はFalseを返します。
			if( ( obj == null ) || ( this.GetType() != obj.GetType() ) )
			{
				result = false;
			}
			else
			{
				// キャスト
				CDtTabFormatItemData cmp = obj as CDtTabFormatItemData;

				// 比較する瞬間にキャストしたら失敗していた場合は
				// もうこの時点でFalseを返します。
				if( result && cmp == null )
				{
					result = false;
				}

				// 親クラスの Equals を呼び出します。
				if( result && !base.Equals( obj ) )
				{
					result = false;
				}

				// メンバーの比較
				if( result && cmp.CustomTabDataId != this.CustomTabDataId )
				{
					result = false;
				}

				if( result && cmp.IsSeparator != this.IsSeparator )
				{
					result = false;
				}

				if( result && cmp.IsEnabled != this.IsEnabled )
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// ハッシュ値を取得する関数です。
		/// </summary>
		/// <returns>自クラスのハッシュ値。</returns>
		public override int GetHashCode()
		{
			// The hash XORs together the base hash, the ID's hash and both flags' hashes. For
			// example, IsSeparator true (hash 1) with IsEnabled false (hash 0) contributes 1 ^ 0 =
			// 1 on top of the base and ID parts.
			int result = 0;

			result ^= base.GetHashCode();
			if( null != this.CustomTabDataId )
			{
				result ^= this.CustomTabDataId.GetHashCode();
			}

			result ^= this.IsSeparator.GetHashCode();
			result ^= this.IsEnabled.GetHashCode();

			return result;
		}

		/// <summary>タブ形状識別情報を取得します。</summary>
		/// <returns>CDtTabCustomData</returns>
		public Selnevel.elroVo.Binder.Common.CDtTabCustomData GetTabCustomData()
		{
			// This returns the object from the constructor, which no property setter replaces.
			return m_tabCustomData;
		}
		/// <summary>カスタマイズボタンに表示するタブ形状内容を取得・設定します。</summary>
		public Guid CustomTabDataId
		{
			get;
			set;
		}
		/// <summary>セパレータかどうかを取得・設定します。</summary>
		/// <returns>true:セパレータ/false:セパレータ以外</returns>
		public bool IsSeparator
		{
			get;
			set;
		}
		/// <summary>カスタマイズボタンの状態を取得・設定します。</summary>
		public bool IsEnabled
		{
			get;
			set;
		}
		#region member
		/// <summary>タブ形状カスタムデータのクラスです。</summary>
		private Selnevel.elroVo.Binder.Common.CDtTabCustomData m_tabCustomData;
		#endregion
	}
}
