/*
 * Holds one row of error-file data as a file name and a status string. It raises PropertyChanged,
 * as WPF data binding expects, only when a value actually changes. The two public constants are
 * the property names passed in those events, and they also label the fields in ToString's output.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
	/// <summary>
	/// エラーファイルデータクラス
	/// </summary>
	public class CDtErrorFileData : INotifyPropertyChanged
	{
		#region 定数管理
		/// <summary>プロパティID: ファイル名</summary>
		public static readonly string	PROPERTY_NAME_FILE_NAME				=	"FileName";
		/// <summary>プロパティID: ステータス</summary>
		public static readonly string	PROPERTY_NAME_STATUS					=	"Status";

		#endregion

		#region プロパティ
		/// <summary>ファイル名属性</summary>
		private string	_fileName;

		/// <summary>ステータス属性</summary>
		private string	_status;

		/// <summary>
		/// 属性値の変更を検知して、変更の実行
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtErrorFileData()
		{
		}
		#endregion

		#region メソッド
		/// <summary>
		/// オブジェクトの文字列表現を返します。
		/// </summary>
		/// <remarks>オーバーライドしないと、型名が返却される</remarks>
		/// <returns>オブジェクトの文字列表現</returns>
		public override string ToString()
		{
			// Example: with FileName "a.txt" and Status "NG" this returns "FileName: a.txt Status:
			// NG". A null field is formatted as empty text.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture,
				PROPERTY_NAME_FILE_NAME+": {0} "+PROPERTY_NAME_STATUS+": {1}",
				_fileName, _status);
		}
		
		/// <summary>
		/// 値の変更を検知して、保存処理を行える
		/// </summary>
		/// <param name="i_information">属性名</param>
		private void OnPropertyChanged(string i_information)
		{
			// Checks for subscribers first, because invoking an event with no handlers attached
			// would throw NullReferenceException.
			if (null != this.PropertyChanged)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
			}
		}

		#endregion

		#region プロパティー
		/// <summary>ファイル名</summary>
		public string FileName
		{
			get { return this._fileName; }
			set
			{
				// string.Equals compares ordinally and accepts null on either side, so assigning
				// the same text again, or null over null, raises no event.
				if (false==string.Equals(this._fileName, value))
				{
					this._fileName = value;
					OnPropertyChanged(PROPERTY_NAME_FILE_NAME);
				}
			}
		}

		/// <summary>ステータス</summary>
		public string Status
		{
			get { return this._status; }
			set
			{
				// Follows the same rule as FileName: the value is stored and the event is raised
				// only on a real change.
				if (false==string.Equals(this._status, value))
				{
					this._status = value;
					OnPropertyChanged(PROPERTY_NAME_STATUS);
				}
			}
		}
		#endregion

    }
}
