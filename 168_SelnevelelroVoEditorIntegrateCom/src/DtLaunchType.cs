namespace Selnevel.elroVo.Editor.Integrate.Common
{
	/// <summary>
	/// 起動タイプ (derived by CDtStartupInformation from the command type)
	/// </summary>
	public enum DtLaunchType
	{
		/// <summary>なし (a command that neither edits nor outputs)</summary>
		None,

		/// <summary>不明 (before the command line is parsed)</summary>
		Unknown,

		/// <summary>編集起動</summary>
		EditorLaunch,

		/// <summary>出力 (印刷/FAX) 起動</summary>
		Output,

		/// <summary>起動中のエディタから別ウィンドウで開く</summary>
		EachWindow,

		/// <summary>プレビューからの起動をローカルのファイル(初心者向けマニュアル)で開き直す</summary>
		LocalByLocalRefresh
	}
}
