/*
 * Builds the option lists offered for fonts, font colors and stamp encircle types, each as a new
 * list of CDtAlternativeItem entries holding an ID and a display name. Every method logs its start
 * and, from a finally block, its end together with the list, so a list cut short by an exception
 * is still logged. Font options come from the font manager, color options from a fixed table, and
 * encircle options from the enum's members.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.FontManager;


namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility
{
	internal static class CDtAlternativeUtility
	{
		/// <summary>
		/// ログクラス名
		/// </summary>
		private const String LOG_CLASS_NAME = "CDtAlternativeUtility";

		/// <summary>
		/// フォント選択肢 リスト取得
		/// </summary>
		/// <returns>フォント選択肢リスト</returns>
		internal static IList<CDtAlternativeItem> GetFontAlternative()
		{
			//選択肢リストのインスタンス化
			IList<CDtAlternativeItem> alternativeItemList = new List<CDtAlternativeItem>();

			// Nothing is caught here, so a failure from the font manager reaches the caller after
			// the end has been logged.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetFontAlternative");

				// The result keeps the font manager's order; an empty list from it yields an empty
				// option list without error.
				IList<CDtFontMatchingData> FontMatchingDataIDs = CDtFontManager.GetMachingFontList();
				foreach (CDtFontMatchingData FontMatchingDataID in FontMatchingDataIDs)
				{
					//選択肢のインスタンス化
					CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

					//選択肢の設定1:フォントのIDを設定
					alternativeItem.ID = FontMatchingDataID;
					//選択肢の設定2:フォント名称を現在言語文言で取得して設定
					alternativeItem.Name = FontMatchingDataID.CurrentCultureFontName;

					//選択肢をリストに格納
					alternativeItemList.Add(alternativeItem);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetFontAlternative", "Return = {0}", alternativeItemList);
			}

			return alternativeItemList;
		}

		/// <summary>
		/// フォント色 設定可能色 リスト取得
		/// </summary>
		/// <returns>フォント色 設定可能色リスト</returns>
		internal static IList<CDtAlternativeItem> GetFontColorAlternative()
		{
			IList<CDtAlternativeItem> alternativeItemList = new List<CDtAlternativeItem>();
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetFontColorAlternative");

				// Sixteen fixed colors; their order here is the order of the options returned.
				Color[] colorList  =	{   Color.Black,    //Color.FromArgb(0, 0, 0);
										Color.Maroon,   //Color.FromArgb(128, 0, 0);
										Color.Green,    //Color.FromArgb(0, 128, 0);
										Color.Olive,    //Color.FromArgb(128, 128, 0);
										Color.Navy,     //Color.FromArgb(0, 0, 128);
										Color.Purple,   //Color.FromArgb(128, 0, 128);
										Color.Teal,     //Color.FromArgb(0, 128, 128);
										Color.Gray,     //Color.FromArgb(128, 128, 128);
										Color.Silver,   //Color.FromArgb(192, 192, 192);
										Color.Red,      //Color.FromArgb(255, 0, 0);
										Color.Lime,     //Color.FromArgb(0, 255, 0);
										Color.Yellow,   //Color.FromArgb(255, 255, 0);
										Color.Blue,     //Color.FromArgb(0, 0, 255);
										Color.Fuchsia,  //Color.FromArgb(255, 0, 255);
										Color.Aqua,     //Color.FromArgb(0, 255, 255);
										Color.White};   //Color.FromArgb(255, 255, 255); 

				foreach (Color FontColor in colorList)
				{
					CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

                    //設定可能な色を追加
					alternativeItem.ID = FontColor;     //Color型（構造体）が登録されるので注意
					// Colors get no display name; the Color value stored in ID is the only data
					// identifying the option.
					alternativeItem.Name = string.Empty;
					alternativeItemList.Add(alternativeItem);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetFontColorAlternative", "Return = {0}", alternativeItemList);
			}

			return alternativeItemList;
		}

		/// <summary>
		/// スタンプの囲み 選択肢リスト取得
		/// </summary>
		/// <returns>スタンプの囲み選択肢リスト</returns>
		internal static IList<CDtAlternativeItem> GetStampEncicleAlternative()
		{
			//選択肢リストのインスタンス化
			List<CDtAlternativeItem> alternativeItemList = new List<CDtAlternativeItem>();

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".getStampEncicleAlternative");

				// Enum.GetValues returns every defined member sorted by underlying value, so the
				// options follow that order.
				Array stampEncicleTypes = Enum.GetValues(typeof(DtStampEncircleType));
				// An enum with no members throws InvalidOperationException rather than returning
				// an empty list.
				if (stampEncicleTypes.Length > 0)
				{
                    foreach (DtStampEncircleType stampEncicleType in stampEncicleTypes)
						{
							//選択肢のインスタンス化
							CDtAlternativeItem alternativeItem = new CDtAlternativeItem();

							//選択肢の設定1：スタンプの囲み種別を選択肢のIDに設定
							alternativeItem.ID = (Int32)stampEncicleType;
							//選択肢の設定2：文言無し
							alternativeItem.Name = String.Empty;

							//選択肢をリストに格納
							alternativeItemList.Add(alternativeItem);
						}
					}
					else
					{
						throw new InvalidOperationException("スタンプの囲みの選択肢取得に失敗しました。");
					}
			}
			finally
			{
				// The logged method name starts with a lowercase g, so searches in the log must
				// use that spelling.
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".getStampEncicleAlternative", "Return = {0}", alternativeItemList);
			}

			return alternativeItemList;
		}
	}
}
