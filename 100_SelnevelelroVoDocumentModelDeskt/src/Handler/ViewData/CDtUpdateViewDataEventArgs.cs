/*
 * Carries the payload of a view-data update event: a kind and an untyped data object. They start
 * as DtUpdateViewDataEventKind.None and null, and ToString writes both alongside the base type's
 * text.
 */
using System;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.ViewData
{
	internal class CDtUpdateViewDataEventArgs : EventArgs
	{
		#region 公開プロパティ(Public Property)

		public DtUpdateViewDataEventKind EventKind { get; set; }

		public Object EventData { get; set; }

		#endregion


		#region 公開メソッド(Public Method)

		public CDtUpdateViewDataEventArgs()
		{
			EventKind = DtUpdateViewDataEventKind.None;
			EventData = null;
		}

		/// <summary>
		/// 自クラスの文字情報を返します。
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return String.Format(
				System.Globalization.CultureInfo.CurrentCulture,
				"Base: {0}, EventKind: {1}, EventData: {2}",
				base.ToString(),
				EventKind,
				EventData);
		}


		#endregion

	}
}
