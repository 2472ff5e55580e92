/*
 * Supplies the Excel constants used by CDtAbstractAppData. These are two registry key templates
 * whose {0} takes an Office version, the executable name appended to the registry Path value, and
 * an interop assembly-qualified name built from a version string.
 */
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.elroVo.OfficeToolbar
{
	/// <summary>
	/// Excelの情報を格納するクラス
	/// </summary>
	/// <remarks>
	/// このクラスは単独で動作しない。Officeと共用することを前提としているクラスである
	/// </remarks>
	internal class CDtAppExcelData : CDtAbstractAppData
	{
		/// <summary>
		/// Excelのレジストリキーを返す
		/// </summary>
		/// <returns>Excelのレジストリキー</returns>
		protected override String GetAppRegisteredKey()
		{
			return "SOFTWARE\\Microsoft\\Office\\{0}\\Excel\\InstallRoot";
		}
		protected override String GetAppRegisteredKey64()
		{
			// Tried only when the first key is missing; resolving through it sets the shared WOW64
			// flag on CDtAbstractOfficeToolbar.
			return "SOFTWARE\\Wow6432Node\\Microsoft\\Office\\{0}\\Excel\\InstallRoot";
		}

		/// <summary>
		/// Excelの実行可能ファイル名を取得する
		/// </summary>
		/// <returns>Excelの実行可能ファイル名。本処理では、"EXCEL.EXE"が返る。</returns>
		public override string GetExeFileName()
		{
			return "EXCEL.EXE";
		}

		/// <summary>
		/// 各アプリを表すPIAのアセンブリ名を返す
		/// </summary>
		/// <param name="i_officeVersion"></param>
		/// <returns></returns>
		public override string GetPiaAssmblyFullName(string i_officeVersion)
		{
			return "Microsoft.Office.Interop.Excel.Application, Microsoft.Office.Interop.Excel, Version="
				+ i_officeVersion
				+ ", Culture=neutral, PublicKeyToken=71e9bce111e9429c";
		}
	}
}
