using Selnevel.iW.Common.Library.Log;
namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
	/// <summary>
	/// elroVo Editor common processor - 定数クラス
	/// </summary>
	/// <creation date="2011/12/15" />
	internal static class CDtDefines
	{
		#region Constants

		/// <summary>
		/// モジュールID
		/// </summary>
		internal const string MODULE_ID = "ICP";

		/// <summary>
		/// コンポーネントID
		/// </summary>
		public const string COMPONENT_ID = "IntegrateEditor";

		#endregion

		#region Properties

		/// <summary>
		/// ロガー
		/// </summary>
		internal static CIwLogger Logger
		{
			// Looked up from CIwLogManager by MODULE_ID on every access instead of being held in a
			// field.
			get { return CIwLogManager.GetLogger(MODULE_ID); }
		}

		#endregion
	}
}
