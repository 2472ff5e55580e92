/*
 * Bundles the inputs for one prepress layout step into a single parameter object, models an
 * imposition setting compared by value, and models an integer rectangle whose width and height
 * come from its edges. CDtLayoutParam is filled once through its constructor. Most of its
 * properties have private setters, but the stamp-decoration flag, the page colour priority, the
 * front-cover remake flag and the document-back colour flag stay writable on the shared instance.
 * CDtLayoutImposition overrides Equals and GetHashCode together so that equal values hash alike.
 * CDtPdfRectangle treats Bottom as the lower edge, so a positive height means Top lies above
 * Bottom.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.Binder.Common;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Binder.Prepress
{
	#region 内部データ管理など
	/// <summary>
	/// Prepress作成パラメータ
	/// </summary>
	internal class CDtLayoutParam
	{
		internal CDtBinderFileData BinderFileData { get; private set; }
		internal CDtTreePosition TreePosition { get; private set; }
		internal IList<CDtPrepress> PrepressList { get; private set; }
		internal CDtHeaderFooterDecorationManager HeaderFooterDecorationManager { get; private set; }
		internal CDtPrepressCreatorSettingsManager PrepressCreatorSettingsManager { get; private set; }
		/// <summary>
		/// One of four properties with a public setter, so it can be changed after construction by
		/// anything holding this instance.
		/// </summary>
		internal bool IsNecessaryToColorSettingInDocumentBack { get; set; }
		internal bool IsBookletPrint { get; private set; }
		internal double DecorationScale { get; private set; }
		internal CDtDecorationStampCreator DecorationStampCreator { get; private set; }

		//電子スタンプ貼付/仕上げ仕様追加対応
		internal bool IsAddedStampDecolation { get; set; }
		
		//仕上げ仕様追加対応 160926
		internal CDtPrepress Prepress { get; private set; }
		
		//仕上げ仕様追加対応 160926
		internal CDtLayoutedPage LayoutedPage { get; private set; }
		//メモリ低減対応(Pdf出力対応)画像容量追加 2017/05/22
		internal CDtPage Page { get; private set; }

		internal DtColorSetteingsPriority PageColorSetteingsPriority { get; set; }

		internal bool NeedRemakeFrontCoverHeaderFooter { get; set; }


		//仕上げ仕様追加対応 160926
		internal CDtLayoutParam(CDtBinderFileData i_binderFileData,
			CDtPrepressCreatorSettingsManager i_prepressCreatorSettingsManager,
			CDtHeaderFooterDecorationManager i_headerFooterDecorationManager,
			CDtDecorationStampCreator i_decorationStampCreator,
			bool i_isBookletPrint,
			double i_decorationScale,
			IList<CDtPrepress> i_prepressList,
			CDtPrepress i_prepress,
			CDtLayoutedPage i_layoutedPage,
			CDtPage i_page,
			CDtTreePosition i_treePosition,
			bool i_isAddedStampDecolation,
			DtColorSetteingsPriority i_pageColorSetteingsPriority,
			bool i_needRemakeFrontCoverHeaderFooter,
			bool i_isNecessaryToColorSettingInDocumentBack
			)
		{
			//Argument Check is not necessary

			this.BinderFileData = i_binderFileData;
			// No argument is checked, so any reference may be null and any value is stored as
			// given; the prepress list is stored by reference, so later changes to that list show
			// through PrepressList.
			this.TreePosition = i_treePosition;
			this.PrepressList = i_prepressList;
			this.HeaderFooterDecorationManager = i_headerFooterDecorationManager;
			this.PrepressCreatorSettingsManager = i_prepressCreatorSettingsManager;
			this.IsNecessaryToColorSettingInDocumentBack = i_isNecessaryToColorSettingInDocumentBack;
			this.IsBookletPrint = i_isBookletPrint;
			this.DecorationScale = i_decorationScale;
			this.DecorationStampCreator = i_decorationStampCreator;
			this.Prepress = i_prepress;
			this.LayoutedPage = i_layoutedPage;
			//電子スタンプ貼付/仕上げ仕様追加対応
			this.IsAddedStampDecolation = i_isAddedStampDecolation;
			//メモリ低減対応(Pdf出力対応)画像容量追加 2017/05/22
			this.Page = i_page;

			this.PageColorSetteingsPriority = i_pageColorSetteingsPriority;

			this.NeedRemakeFrontCoverHeaderFooter = i_needRemakeFrontCoverHeaderFooter;
		}
	}

	/// <summary>
	/// レイアウトイメージ
	/// </summary>
	internal class CDtLayoutImposition
	{
		public DtImpositionFlag ImpositionFlag { get; set; }
		public int VerticalOffset { get; set; }
		public int HorizontalOffset { get; set; }
		
		public CDtLayoutImposition( )
		{
			// A new instance is None with both offsets 0, so two new instances are Equal and give
			// the same hash code.
			this.ImpositionFlag = DtImpositionFlag.None;
			this.VerticalOffset = 0;
			this.HorizontalOffset = 0;
		}
		
		/// <summary>
		/// オブジェクトの値チェック
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			bool retVal = true;

			// The checks are chained through retVal: once one fails, the later ones are skipped,
			// and a null or non-CDtLayoutImposition argument returns false before wk's members are
			// read.
			CDtLayoutImposition wk = obj as CDtLayoutImposition;
			if (wk == null)
			{
				retVal = false;
			}
			if (retVal)
			{
				retVal = (this.ImpositionFlag == wk.ImpositionFlag);
			}
			if (retVal)
			{
				retVal = (this.VerticalOffset == wk.VerticalOffset);
			}
			if (retVal)
			{
				retVal = (this.HorizontalOffset == wk.HorizontalOffset);
			}
			return retVal;
		}

		/// <summary>
		/// ハッシュ値を取得する
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			int hashCode = 0;
			// XOR combines the three member hashes, so instances that are Equal always hash alike;
			// the order of the terms has no effect, e.g. offsets (3, 5) and (5, 3) with the same
			// flag give the same value.
			hashCode ^= this.ImpositionFlag.GetHashCode();
			hashCode ^= VerticalOffset.GetHashCode();
			hashCode ^= HorizontalOffset.GetHashCode();

			return hashCode;
		}

		/// <summary>
		/// オブジェクトのダンプ文字列を返す。
		/// </summary>
		/// <returns>ダンプ文字列</returns>
		public override string ToString()
		{
			// Formats name/value pairs with the current culture, including the base ToString, for
			// dump output.
			return Selnevel.iW.Common.Library.Log.CIwToStringFormatter.Format(
				System.Globalization.CultureInfo.CurrentCulture,
				"Base", base.ToString(),
				"ImpositionFlag", ImpositionFlag,
				"VerticalOffset", VerticalOffset,
				"HorizontalOffset", HorizontalOffset
				);
		}
	}
	#endregion

	#region 内部構造体
	/// <summary>
	/// PDFの大きさを表す
	/// </summary>
	public class CDtPdfRectangle
	{
		/// <summary>
		/// 左
		/// </summary>
		public int Left { get; set; }
		/// <summary>
		/// 右
		/// </summary>
		public int Right { get; set; }
		/// <summary>
		/// 上
		/// </summary>
		public int Top { get; set; }
		/// <summary>
		/// 下
		/// </summary>
		public int Bottom { get; set; }

		/// <summary>
		/// 幅
		/// </summary>
		public int Width
		{
			get
			{
				// Width is derived from the edges rather than stored; checked arithmetic throws
				// OverflowException instead of wrapping.
				return checked(this.Right - this.Left);
			}
			set
			{
				// Setting Width keeps Left and moves Right, e.g. Left 100 with Width 50 gives
				// Right 150.
				this.Right = checked(this.Left + value);
			}
		}

		/// <summary>
		/// 高さ
		/// </summary>
		public int Height
		{
			get
			{
				// Height is Top minus Bottom, so the vertical axis grows upward; a rectangle with
				// Top below Bottom has a negative Height.
				return checked(this.Top - this.Bottom);
			}
			set
			{
				// Setting Height keeps Bottom and moves Top, e.g. Bottom 20 with Height 30 gives
				// Top 50.
				this.Top = checked(this.Bottom + value);
			}
		}

		/// <summary>
		/// 左 (Double)
		/// </summary>
		public double DLeft
		{
			get
			{
				// The D* properties are read-only views converted through
				// CIwTypeConverter.FixedToDouble; to change a position, set the int edges.
				return Selnevel.iW.Common.Library.Data.CIwTypeConverter.FixedToDouble(this.Left);
			}
		}
		/// <summary>
		/// 上 (Double)
		/// </summary>
		public double DTop
		{
			get
			{
				return Selnevel.iW.Common.Library.Data.CIwTypeConverter.FixedToDouble(this.Top);
			}
		}
		/// <summary>
		/// 右 (Double)
		/// </summary>
		public double DRight
		{
			get
			{
				return Selnevel.iW.Common.Library.Data.CIwTypeConverter.FixedToDouble(this.Right);
			}
		}
		/// <summary>
		/// 下 (Double)
		/// </summary>
		public double DBottom
		{
			get
			{
				return Selnevel.iW.Common.Library.Data.CIwTypeConverter.FixedToDouble(this.Bottom);
			}
		}

		/// <summary>
		/// 構造体の初期化処理
		/// </summary>
		public CDtPdfRectangle()
		{}

		/// <summary>
		/// 構造体の初期化処理
		/// </summary>
		/// <param name="i_x">X位置</param>
		/// <param name="i_y">Y位置</param>
		/// <param name="i_width">幅</param>
		/// <param name="i_height">高さ</param>
		public CDtPdfRectangle(int i_x, int i_y, int i_width, int i_height)
		{
			// (i_x, i_y) is the lower-left corner, e.g. (10, 20, 100, 50) gives Left 10, Bottom
			// 20, Right 110, Top 70; the checked sums throw on overflow.
			this.Left = i_x;
			this.Bottom = i_y;
			this.Right = checked(this.Left + i_width);
			this.Top = checked(this.Bottom + i_height);
		}

		/// <summary>
		/// 文字列への変換
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Uses the current culture, so the digits can vary with the thread's culture settings.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Left: {1} Right: {2} Top: {3} Bottom: {4}",
				base.ToString(), this.Left, this.Right, this.Top, this.Bottom);
		}
	}
	#endregion
}
