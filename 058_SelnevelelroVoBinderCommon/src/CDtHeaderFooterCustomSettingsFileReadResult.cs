/*
 * Carries the result of reading a header/footer favorite settings file: two version flags and the
 * list of settings, all fixed at construction because every setter is private. The manager in this
 * document reads IsUpperMajorVersion to refuse an import and takes the list as the entries to
 * load. It does not read IsUpperMinorVersion, which is only stored, printed and compared.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnevel.elroVo.Binder.Common
{
	/// <summary>
	/// ヘッダーフッターのお気に入りの設定ファイルの読み込み結果を規定するクラスです.
	/// </summary>
	public class CDtHeaderFooterCustomSettingsFileReadResult
	{
		#region インスタンス生成
		/// <summary>
		/// デフォルトコンストラクタです.
		/// </summary>
		private CDtHeaderFooterCustomSettingsFileReadResult()
		{
		}

		/// <summary>
		/// オーバーバージョン判定, オーバーマイナーバージョン判定, ヘッダーフッターのお気に入りの設定情報リストを指定して初期化するコンストラクタです.
		/// </summary>
		/// <param name="i_isUpperMajorVersion">オーバーバージョン判定</param>
		/// <param name="i_isUpperMinorVersion">オーバーマイナーバージョン判定</param>
		/// <param name="i_headerFooterCustomSettingsList">ヘッダーフッターのお気に入りの設定情報リスト</param>
		public CDtHeaderFooterCustomSettingsFileReadResult(
			bool i_isUpperMajorVersion,
			bool i_isUpperMinorVersion,
			IList<CDtHeaderFooterCustomSettings> i_headerFooterCustomSettingsList)
		{
			IsUpperMajorVersion = i_isUpperMajorVersion;
			IsUpperMinorVersion = i_isUpperMinorVersion;

			// A null list becomes an empty one. The property is therefore never null after this
			// constructor, and callers such as ImportFile read Count without a null check.
			if (i_headerFooterCustomSettingsList == null)
			{
				HeaderFooterCustomSettingsList = new List<CDtHeaderFooterCustomSettings>();
			}
			else
			{
				// The entries are copied into a new list, so later changes to the caller's list do
				// not reach this result. The settings objects themselves are shared, not cloned.
				HeaderFooterCustomSettingsList = new List<CDtHeaderFooterCustomSettings>(i_headerFooterCustomSettingsList);
			}
		}
		#endregion
		#region プロパティ
		/// <summary>
		/// オーバーバージョン判定を取得します.
		/// </summary>
		public bool IsUpperMajorVersion { get; private set; }
		/// <summary>
		/// オーバーマイナーバージョン判定を取得します.
		/// </summary>
		public bool IsUpperMinorVersion { get; private set; }
		/// <summary>
		/// ヘッダーフッターのお気に入りの設定情報リストを取得します.
		/// </summary>
		public IList<CDtHeaderFooterCustomSettings> HeaderFooterCustomSettingsList { get; private set; }
		#endregion
		#region Object
		/// <summary>
		/// オブジェクトを説明する String を返します。
		/// </summary>
		public override string ToString()
		{
			StringBuilder _builder = new StringBuilder();


			_builder.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0}",
				base.ToString());

			_builder.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				", {0}: {1}",
				"IsUpperMajorVersion",
				this.IsUpperMajorVersion);
			_builder.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				", {0}: {1}",
				"IsUpperMinorVersion",
				this.IsUpperMinorVersion);
			// The list is formatted with its own ToString, which for List<T> gives the type name
			// rather than the entries.
			_builder.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				", {0}: {1}",
				"HeaderFooterCustomSettingsList",
				this.HeaderFooterCustomSettingsList);

			return _builder.ToString();
		}
		/// <summary>
		/// 指定したオブジェクトが、現在のオブジェクトと等しいかどうかを判断します。
		/// </summary>
		public override bool Equals(object obj)
		{
			bool _returnValue = true;

			CDtHeaderFooterCustomSettingsFileReadResult _info = obj as CDtHeaderFooterCustomSettingsFileReadResult;
			if (_info == null)
			{
				_returnValue = false;
			}
			if (_returnValue)
			{
				_returnValue = this.IsUpperMajorVersion.Equals(_info.IsUpperMajorVersion);
			}
			if (_returnValue)
			{
				_returnValue = this.IsUpperMinorVersion.Equals(_info.IsUpperMinorVersion);
			}
			if (_returnValue)
			{
				if (this.HeaderFooterCustomSettingsList == null)
				{
					_returnValue = (_info.HeaderFooterCustomSettingsList == null);
				}
				else
				{
					// List<T> does not override Equals, so this compares references. Two results
					// match here only when they hold the very same list instance.
					_returnValue = this.HeaderFooterCustomSettingsList.Equals(_info.HeaderFooterCustomSettingsList);
				}
			}

			return _returnValue;
		}
		/// <summary>
		/// 既定のハッシュ関数として機能します。
		/// </summary>
		public override int GetHashCode()
		{
			int _returnValue = 0;

			// A bool hashes to 1 or 0, so two true flags cancel. Both true gives 1^1=0, the same
			// as both false. The list part then adds the hash of the list reference.
			_returnValue = _returnValue ^ (this.IsUpperMajorVersion.GetHashCode());
			_returnValue = _returnValue ^ (this.IsUpperMinorVersion.GetHashCode());
			_returnValue = _returnValue ^ (this.HeaderFooterCustomSettingsList == null ? 0 : this.HeaderFooterCustomSettingsList.GetHashCode());

			return _returnValue;
		}
		#endregion
	}
}
