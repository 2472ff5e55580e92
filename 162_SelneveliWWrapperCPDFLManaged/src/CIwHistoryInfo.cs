/*
 * Holds one page entry of an undo or redo history query. It carries the page wrapper, which
 * CIwDALVINIAUndoManager leaves null when the engine gives no page. It also carries the first
 * changed annotation's id and the quads converted from the engine's raw values. The properties
 * only store and return.
 */
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// Common.csにて定義されるHistoryInfo構造体のマネージドクラス
	/// </summary>
	public class CIwHistoryInfo
	{
		private NSCIwDALVINIAPage.CIwDALVINIAPage	m_dalviniaPage;
		private uint						m_ulAnnotationID;
		private Common.CIwQuadInfo[]		m_quads;

		/// <summary>
		/// 対象ページ情報
		/// </summary>
		public NSCIwDALVINIAPage.CIwDALVINIAPage	DALVINIAPage
		{
			set
			{
				this.m_dalviniaPage	= value;
			}
			get
			{
				return( this.m_dalviniaPage );
			}
		}

		/// <summary>
		/// 対象アノテーションID
		/// </summary>
		public uint							AnnotationID
		{
			set
			{
				this.m_ulAnnotationID	= value;
			}
			get
			{
				return( this.m_ulAnnotationID );
			}
		}

		/// <summary>
		/// マークアップテキストを示すレタングル情報配列へのポインタ
		/// </summary>
		public Common.CIwQuadInfo[]			MarkupTextQuad
		{
			set
			{
				this.m_quads	= value;
			}
			get
			{
				return( this.m_quads );
			}
		}
	}
}
