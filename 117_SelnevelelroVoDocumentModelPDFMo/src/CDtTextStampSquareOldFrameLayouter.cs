using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
	/// <summary>
	/// テキストスタンプの位置・サイズ計算（レガシー式四角枠用）
	/// </summary>
	internal class CDtTextStampSquareOldFrameLayouter : CDtTextStampOldFramelessLayouter
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtTextStampSquareOldFrameLayouter()
			: base(StampBoxTypes.Square)
		{
		}
		#endregion
	}
}
