using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using Microsoft.Win32;
using System.ServiceModel.Syndication;

namespace Selnevel.elroVo.Feeder
{
	/// <summary>
	/// Feederの状態をあらわす列挙型
	/// </summary>
	public enum DtState
	{
		/// <summary>
		/// 状態が定まっていない
		/// </summary>
		None,

		/// <summary>
		/// 未読の状態
		/// </summary>
		UnRead,

		/// <summary>
		/// 既読の状態
		/// </summary>
		Read,
	}
	/// <summary>
	/// 機材向けの利用形態の区分をあらわす列挙型
	/// </summary>
	public enum DtUsageType
	{
		/// <summary>
		/// 利用形態情報が取得できていない場合
		/// </summary>
		NONE,

		/// <summary>
		/// N/Aの場合
		/// </summary>
		BOTH,

		/// <summary>
		/// ST or OM or SP の場合
		/// </summary>
		OMLY,

	}

	/// <summary>
	/// Feederの起動形態をあらわす列挙型
	/// </summary>
	public enum DtFeederLaunchType
	{
		/// <summary>
		/// 起動形態が定まっていない
		/// </summary>
		NONE,
		/// <summary>
		/// Feed処理が自動起動されている
		/// </summary>
		AUTO,
		/// <summary>
		/// Feedが手動起動されている
		/// </summary>
		MANUAL,
	}

	/// <summary>
	/// 個別ページに対するフラグ
	/// </summary>
	public enum DtItemStateType
	{
		/// <summary>
		/// 状態が定まっていない
		/// </summary>
		None,

		/// <summary>
		/// 未読の状態
		/// </summary>
		UnRead,

		/// <summary>
		/// 既読の状態
		/// </summary>
		Read,
	}
}
