/*
 * Tracks the current drop's ID and insert-mark rectangle, and decides whether the view should
 * scroll to the mark. All three Update overloads go through the two-argument one, which compares
 * the new values with the stored ones and sets CanScrollToInsertMark.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
	/// <summary>
	/// ドロップした挿入データ.
	/// </summary>
	internal class CDtInsertMarkData
	{
		/// <summary>ログクラス名.</summary>
		private const string LOG_CLASS_NAME = "CDtInsertMarkData";

		/// <summary>
		/// ドロップ挿入データの挿入マーク箇所.
		/// </summary>
		private Rect m_insertMarkArea;

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		internal CDtInsertMarkData()
		{
			// Starting from Rect.Empty and Guid.Empty, the first Update with any other ID counts
			// as a new drop.
			this.m_insertMarkArea = Rect.Empty;
			this.DropDataID = Guid.Empty;
			this.CanScrollToInsertMark = true;
		}

		/// <summary>
		/// ドロップ挿入データのID.
		/// </summary>
		internal Guid DropDataID
		{
			get;
			private set;
		}

		/// <summary>
		/// 画面外へ移動する可能性がある否か.
		/// </summary>
		internal bool CanScrollToInsertMark
		{
			get;
			set;
		}

		/// <summary>
		/// オブジェクトの表現文字列.
		/// </summary>
		/// <returns>オブジェクトの文字列表現</returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString()) +
				string.Format(CultureInfo.CurrentCulture, " DropDataID: {0}", this.DropDataID) +
				string.Format(CultureInfo.CurrentCulture, " CanScrollToInsertMark: {0}", this.CanScrollToInsertMark);
		}

		/// <summary>
		/// ドロップ挿入の情報を更新.
		/// </summary>
		/// <param name="i_dropDataID">ドロップ挿入データのID</param>
		public void Update(Guid i_dropDataID)
		{
			// Keeps the stored area. With the same ID this gives no scroll; with a new ID the area
			// is reset to Rect.Empty.
			this.Update(i_dropDataID, this.m_insertMarkArea);
		}

		/// <summary>
		/// ドロップ挿入の情報を更新.
		/// </summary>
		/// <param name="i_insertMarkArea">ドロップ挿入データの挿入マーク箇所</param>
		public void Update(Rect i_insertMarkArea)
		{
			// Keeps the stored ID, so only a change in the rectangle can turn scrolling on.
			this.Update(this.DropDataID, i_insertMarkArea);
		}

		/// <summary>
		/// ドロップ挿入の情報を更新.
		/// </summary>
		/// <param name="i_dropDataID">ドロップ挿入データのID</param>
		/// <param name="i_insertMarkArea">ドロップ挿入データの挿入マーク箇所</param>
		public void Update(Guid i_dropDataID, Rect i_insertMarkArea)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					"CDtInsertMarkData.Update",
					"Argument1 = {0} : Argument2 = {1}",
					i_dropDataID,
					i_insertMarkArea);
				// 同じ挿入データIDで挿入マーク箇所が変わらない場合は、スクロールを行わない
				bool hasCanScrollToInsertMark = false;
				Rect insertMarkArea = i_insertMarkArea;
				// Same ID and an equal rectangle leave hasCanScrollToInsertMark false; the same ID
				// with a moved rectangle sets it true.
				if (this.DropDataID.Equals(i_dropDataID))
				{
					// 挿入マーク箇所が変わった場合はスクロールを行う
					if (!this.m_insertMarkArea.Equals(i_insertMarkArea))
					{
						hasCanScrollToInsertMark = true;
					}
				}
				else
				{
					// 新しいDropDataIDの入場要求は、常にスクロール動作が必要
					hasCanScrollToInsertMark = true;
					// A new ID stores Rect.Empty instead of the passed area. A following Update
					// with a non-empty rectangle for the same ID therefore counts as a change and
					// scrolls again.
					insertMarkArea = Rect.Empty;
				}

				this.m_insertMarkArea = insertMarkArea;
				this.DropDataID = i_dropDataID;
				// Written on every call, so a repeated update with unchanged values clears a true
				// flag set by an earlier call.
				this.CanScrollToInsertMark = hasCanScrollToInsertMark;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtInsertMarkData.Update");
			}
		}
	}
}
