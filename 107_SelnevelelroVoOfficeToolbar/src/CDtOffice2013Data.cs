namespace Selnevel.elroVo.OfficeToolbar
{
	/// <summary>
	/// Office2013の情報を格納するクラス
	/// </summary>
	/// <remarks>
	/// このクラスは単独で動作しない。Excel、PowerPoint、Wordと共用することを前提としているクラスである
	/// </remarks>
	internal class CDtOffice2013Data : CDtOfficeBaseData
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_appDatas"></param>
		public CDtOffice2013Data(CDtAbstractAppData[] i_appDatas)
			: base(i_appDatas)
		{ }

		/// <summary>
		/// Officeが使用するPIAアセンブリのバージョンを取得する
		/// </summary>
		/// <returns>Officeが使用するPIAアセンブリのバージョン</returns>
		public override string GetPiaAssmblyVersion()
		{
			// Four-part version used in the assembly name of the PIA.
			return "15.0.0.0";
		}

		/// <summary>
		/// レジストリに記録されているバージョンを取得する
		/// </summary>
		/// <returns>15.0</returns>
		public override string GetRegistryVersionValue()
		{
			// Must match the version subkey under SOFTWARE\\Microsoft\\Office. It is read during
			// the base constructor.
			return "15.0";
		}
	}
}
