namespace Selnevel.elroVo.OfficeToolbar
{
	/// <summary>
	/// Office2016の情報を格納するクラス
	/// </summary>
	/// <remarks>
	/// このクラスは単独で動作しない。Excel、PowerPoint、Wordと共用することを前提としているクラスである
	/// </remarks>
	internal class CDtOffice2016Data : CDtOfficeBaseData
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_appDatas"></param>
		public CDtOffice2016Data(CDtAbstractAppData[] i_appDatas)
			: base(i_appDatas)
		{ }

		/// <summary>
		/// Officeが使用するPIAアセンブリのバージョンを取得する
		/// </summary>
		/// <returns>Officeが使用するPIAアセンブリのバージョン</returns>
		public override string GetPiaAssmblyVersion()
		{
			// Four-part version used in the assembly name of the PIA.
			return "16.0.0.0";
		}

		/// <summary>
		/// レジストリに記録されているバージョンを取得する
		/// </summary>
		/// <returns>16.0</returns>
		public override string GetRegistryVersionValue()
		{
			// Must match the version subkey under SOFTWARE\\Microsoft\\Office. It is read during
			// the base constructor.
			return "16.0";
		}
	}
}
