/*
 * Reports the outcome of a header/footer favorite settings import as five failure flags plus the
 * IDs that were added. The flags start false, and only code in the same assembly can set them;
 * ImportFile in the manager assigns every one at the end of a run. IsSuccess folds the five flags
 * into one answer, so a new failure flag has an effect on success only if it is added to that
 * chain as well.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnevel.elroVo.Binder.Common
{
	/// <summary>
	/// ヘッダーフッターのお気に入りの設定のインポート処理の結果を規定するクラス
	/// </summary>
	public class CDtHeaderFooterCustomSettingsImportResult
	{
		#region プロパティ
		/// <summary>
		/// 処理が成功したかどうかを取得します.
		/// </summary>
		public bool IsSuccess
		{
			// Each check runs only while the result is still true. The value is true only when all
			// five flags are false, and ImportedDataIds is not consulted.
			get
			{
				bool _returnValue = true;
				if (_returnValue)
				{
					_returnValue = (this.IsUpperMajorVersion == false);
				}
				if (_returnValue)
				{
					_returnValue = (this.IsNotExistCanImportData == false);
				}
				if (_returnValue)
				{
					_returnValue = (this.IsUpperLimitDataCount == false);
				}
				if (_returnValue)
				{
					_returnValue = (this.IsEmptyExportFile == false);
				}
				if (_returnValue)
				{
					_returnValue = (this.IsOverHeaderFooterCustomSettingsNameMaxLength == false);
				}
				return _returnValue;
			}
		}
		/// <summary>
		/// オーバーバージョン判定を取得します.
		/// </summary>
		public bool IsUpperMajorVersion
		{
			get;
			// The internal setters make the result read-only outside its assembly.
			internal set;
		}
		/// <summary>
		/// インポート可能なヘッダーフッターのお気に入りの設定のデータが存在しないかどうかを取得します.
		/// </summary>
		public bool IsNotExistCanImportData
		{
			get;
			internal set;
		}
		/// <summary>
		/// 上限数を超えているかどうかを取得します.
		/// </summary>
		public bool IsUpperLimitDataCount
		{
			get;
			internal set;
		}
		/// <summary>
		/// インポートファイルの情報が空なのかどうかを取得します.
		/// </summary>
		public bool IsEmptyExportFile
		{
			// ImportFile raises this together with IsNotExistCanImportData when the file holds no
			// entries, so that case trips two flags.
			get;
			internal set;
		}
		/// <summary>
		/// 設定の名称が、インポートする環境の最大長を超えたかどうかを取得します.
		/// </summary>
		public bool IsOverHeaderFooterCustomSettingsNameMaxLength
		{
			// Set when a clashing name, once a number is appended, exceeds the name length limit.
			// In that case ImportFile imports nothing at all.
			get;
			internal set;
		}
		/// <summary>
		/// インポートされたデータのIDリストを取得します.
		/// </summary>
		public IList<Guid> ImportedDataIds
		{
			// Null only as left by this constructor; ImportFile always assigns a list, which is
			// empty when nothing was imported. For renamed entries these are the new IDs, not the
			// ones in the file.
			get;
			internal set;
		}
		#endregion
		#region インスタンス生成
		/// <summary>
		/// デフォルトコンストラクタです
		/// </summary>
		public CDtHeaderFooterCustomSettingsImportResult()
		{
			this.IsUpperMajorVersion = false;
			this.IsNotExistCanImportData = false;
			this.IsUpperLimitDataCount = false;
			this.IsEmptyExportFile = false;
			this.IsOverHeaderFooterCustomSettingsNameMaxLength = false;

			this.ImportedDataIds = null;
		}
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
				"IsNotExistCanImportData",
				this.IsNotExistCanImportData);
			_builder.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				", {0}: {1}",
				"IsUpperLimitDataCount",
				this.IsUpperLimitDataCount);
			_builder.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				", {0}: {1}",
				"IsEmptyExportFile",
				this.IsEmptyExportFile);
			_builder.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				", {0}: {1}",
				"IsOverHeaderFooterCustomSettingsNameMaxLength",
				this.IsOverHeaderFooterCustomSettingsNameMaxLength);
			// The ID list prints through its own ToString, which yields the list type, not the
			// IDs.
			_builder.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				", {0}: {1}",
				"ImportedDataIds",
				this.ImportedDataIds);

			return _builder.ToString();
		}
		/// <summary>
		/// 指定したオブジェクトが、現在のオブジェクトと等しいかどうかを判断します。
		/// </summary>
		public override bool Equals(object obj)
		{
			bool _returnValue = true;

			CDtHeaderFooterCustomSettingsImportResult _info = obj as CDtHeaderFooterCustomSettingsImportResult;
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
				_returnValue = this.IsNotExistCanImportData.Equals(_info.IsNotExistCanImportData);
			}
			if (_returnValue)
			{
				_returnValue = this.IsUpperLimitDataCount.Equals(_info.IsUpperLimitDataCount);
			}
			if (_returnValue)
			{
				_returnValue = this.IsEmptyExportFile.Equals(_info.IsEmptyExportFile);
			}
			if (_returnValue)
			{
				_returnValue = this.IsOverHeaderFooterCustomSettingsNameMaxLength.Equals(_info.IsOverHeaderFooterCustomSettingsNameMaxLength);
			}
			if (_returnValue)
			{
				if (this.ImportedDataIds == null)
				{
					_returnValue = (_info.ImportedDataIds == null);
				}
				else
				{
					// List<Guid> does not override Equals, so two results match here only when
					// they share one list instance.
					_returnValue = this.ImportedDataIds.Equals(_info.ImportedDataIds);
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

			// Each flag contributes 1 or 0, so true flags cancel in pairs. With only the first two
			// true, 1^1 gives 0, the same as all false.
			_returnValue = _returnValue ^ (this.IsUpperMajorVersion.GetHashCode());
			_returnValue = _returnValue ^ (this.IsNotExistCanImportData.GetHashCode());
			_returnValue = _returnValue ^ (this.IsUpperLimitDataCount.GetHashCode());
			_returnValue = _returnValue ^ (this.IsEmptyExportFile.GetHashCode());
			_returnValue = _returnValue ^ (this.IsOverHeaderFooterCustomSettingsNameMaxLength.GetHashCode());
			_returnValue = _returnValue ^ (this.ImportedDataIds == null ? 0 : this.ImportedDataIds.GetHashCode());

			return _returnValue;
		}
		#endregion
	}
}
