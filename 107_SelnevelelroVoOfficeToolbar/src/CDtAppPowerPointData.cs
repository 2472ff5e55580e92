/*
 * Supplies the PowerPoint constants used by CDtAbstractAppData. These are two registry key
 * templates whose {0} takes an Office version, the executable name joined to the registry Path
 * value, and an interop assembly-qualified name. PowerPoint entries count when a version's support
 * list is built, but IsOtkLoaderCorrect skips them.
 */
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.elroVo.OfficeToolbar
{
	/// <summary>
	/// PowerPointの情報を格納するクラス
	/// </summary>
	/// <remarks>
	/// このクラスは単独で動作しない。Officeと共用することを前提としているクラスである
	/// </remarks>
	internal class CDtAppPowerPointData : CDtAbstractAppData
	{
		/// <summary>
		/// PowerPointのレジストリキーを返す
		/// </summary>
		/// <returns>PowerPointのレジストリキー</returns>
		protected override String GetAppRegisteredKey()
		{
			return "SOFTWARE\\Microsoft\\Office\\{0}\\PowerPoint\\InstallRoot";
		}
		protected override String GetAppRegisteredKey64()
		{
			// Fallback template, read only when the key above is absent; using it sets the shared
			// WOW64 flag.
			return "SOFTWARE\\Wow6432Node\\Microsoft\\Office\\{0}\\PowerPoint\\InstallRoot";
		}

		/// <summary>
		/// PowerPointの実行可能ファイル名を取得する
		/// </summary>
		/// <returns>PowerPointの実行可能ファイル名。本処理では、"POWERPNT.EXE"が返る。</returns>
		public override string GetExeFileName()
		{
			return "POWERPNT.EXE";
		}

		/// <summary>
		/// 各アプリを表すPIAのアセンブリ名を返す
		/// </summary>
		/// <param name="i_officeVersion"></param>
		/// <returns></returns>
		public override string GetPiaAssmblyFullName(string i_officeVersion)
		{
			return "Microsoft.Office.Interop.PowerPoint.Application, Microsoft.Office.Interop.PowerPoint, Version="
				+ i_officeVersion
				+ ", Culture=neutral, PublicKeyToken=71e9bce111e9429c";
		}
	}
}
