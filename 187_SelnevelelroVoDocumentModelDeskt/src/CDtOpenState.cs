/*
 * Holds the state of an opened binder or PDF: its file format version and the operations the user
 * may perform. A new instance starts at the current version with no authority.
 */
using System.Text;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
	/// <summary>バインダー、PDFのオープン状態クラス</summary>
	public class CDtOpenState
	{
		/// <summary>Binderのフォーマットを取得を取得する</summary>
		public DtFileVersionState FileVersionState { get; set; }

		/// <summary>オープンしたバインダーにユーザーがどのような操作を行えるかどうか</summary>
		public DtAuthorityState AuthorityState { get; set; }

		/// <summary>
		/// 初期化処理
		/// </summary>
		public CDtOpenState()
		{
			this.FileVersionState = DtFileVersionState.Current;
			this.AuthorityState = DtAuthorityState.None;
		}

		/// <summary>
		/// Format text for display.
		/// </summary>
		/// <returns>Formatted string</returns>
		public override string ToString()
		{
			var returnValue = new StringBuilder();

			// A new instance renders as "Base: <full type name>, FileVersionState: Current,
			// AuthorityState: None", formatted with the current culture.
			returnValue.AppendFormat(
				System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0}",
				base.ToString());
			returnValue.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", FileVersionState: {0}", FileVersionState);
			returnValue.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", AuthorityState: {0}", AuthorityState);

			return returnValue.ToString();
		}
	}
}
