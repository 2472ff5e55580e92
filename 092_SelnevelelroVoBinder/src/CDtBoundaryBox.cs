/*
 * Describes a print boundary box with integer edges and a box type, for a coordinate system where
 * Top is above Bottom, so Height is Top minus Bottom. Intersect shrinks this box in place to the
 * overlap with another box, and Union grows it in place to cover both. Each reports whether any
 * edge changed. The constructors, Intersect and Union log their start and end, and the copy
 * constructor and both operations throw ArgumentNullException on a null argument.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
	/// 印刷領域を指定するオブジェクトを定義します。
	/// </summary>
    public class CDtBoundaryBox
	{
		#region [PROPERTIES]
		/// <summary>
        /// 印刷領域の種類を設定 or 取得します。
		/// </summary>
		public DtBoundaryBoxType BoxType { get; set; }

		/// <summary>
        /// 左の座標値を設定 or 取得します。
		/// </summary>
		public Int32 Left { get; set; }

		/// <summary>
        /// 上の座標値を設定 or 取得します。
		/// </summary>
		public Int32 Top { get; set; }

		/// <summary>
        /// 下の座標値を設定 or 取得します。
		/// </summary>
		public Int32 Bottom { get; set; }

		/// <summary>
        /// 右の座標値を設定 or 取得します。
		/// </summary>
		public Int32 Right { get; set; }

		/// <summary>
        /// 印刷領域の横幅を取得します。
		/// </summary>
		public Int32 Width
		{
			// Width is Right minus Left; Left 10 and Right 110 give 100.
			get { return this.Right - this.Left; }
		}

		/// <summary>
        /// 印刷領域の縦幅を取得します。
		/// </summary>
		public Int32 Height
		{
			// Height is Top minus Bottom, so Top must be above Bottom for a positive value; Top
			// 200 and Bottom 50 give 150.
			get { return this.Top - this.Bottom; }
		}
		#endregion [PROPERTIES]


        #region [METHODS]
        #region [PUBLIC]
        /// <summary>
        /// CDtBoundaryBoxのコンストラクタです。
        /// </summary>
        public CDtBoundaryBox()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
				this.Left = 0;					// 左の座標値
				this.Top = 0;					// 上の座標値
				this.Right = 0;					// 右の座標値
				this.Bottom = 0;				// 下の座標値
				// A default box is all zeros with CropBox, so its Width and Height are 0.
				this.BoxType = DtBoundaryBoxType.CropBox;	// 印刷領域のタイプ
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

        /// <summary>
        /// CDtBoundaryBoxのコンストラクタです。
        /// </summary>
        /// <param name="i_left">Ｉ：左の座標値</param>
        /// <param name="i_top">Ｉ：上の座標値</param>
        /// <param name="i_right">Ｉ：右の座標値</param>
        /// <param name="i_bottom">Ｉ：下の座標値</param>
        /// <param name="i_boxType">Ｉ：印刷領域のタイプ</param>
        public CDtBoundaryBox(Int32 i_left, Int32 i_top, Int32 i_right, Int32 i_bottom, DtBoundaryBoxType i_boxType)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
										, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_left, i_top, i_right, i_bottom, i_boxType);
				this.Left = i_left;				// 左の座標値
				this.Top = i_top;				// 上の座標値
				this.Right = i_right;			// 右の座標値
				this.Bottom = i_bottom;			// 下の座標値
				this.BoxType = i_boxType;		// 印刷領域のタイプ
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

        /// <summary>
        /// CDtBoundaryBoxのコンストラクタです。
        /// </summary>
        /// <param name="i_boundaryBox">Ｉ：コピー元のCDtBoundaryBoxオブジェクト</param>
        public CDtBoundaryBox(CDtBoundaryBox i_boundaryBox)
		{
			try
			{	
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
												, "Argument1 = {0}", i_boundaryBox);
				// A null source is logged and rejected before any edge is copied.
				if (i_boundaryBox == null)
				{
					// コピー元のオブジェクトが未設定であれば、エラー
					ArgumentNullException ex = new ArgumentNullException("i_boundaryBox");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				this.Left = i_boundaryBox.Left;				// 左の座標値
				this.Top = i_boundaryBox.Top;				// 上の座標値
				this.Right = i_boundaryBox.Right;			// 右の座標値
				this.Bottom = i_boundaryBox.Bottom;			// 下の座標値
				this.BoxType = i_boundaryBox.BoxType;		// 印刷領域のタイプ
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		public bool Intersect(CDtBoundaryBox i_boundaryBox)
		{
			bool result = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
												, "Argument1 = {0}", i_boundaryBox);
				if (i_boundaryBox == null)
				{
					// 対象のオブジェクトが未設定であれば、エラー
					ArgumentNullException ex = new ArgumentNullException("i_boundaryBox");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				// Each edge moves inward to the other box's edge only if that edge is tighter. For
				// this = (L0, T100, R100, B0) and other = (L50, T80, R150, B-10), Left becomes 50
				// and Top becomes 80, Right and Bottom stay, and the result is true.
				if (this.Left < i_boundaryBox.Left)
				{
					this.Left = i_boundaryBox.Left;
					result = true;
				}
				if (this.Top > i_boundaryBox.Top)
				{
					this.Top = i_boundaryBox.Top;
					result = true;
				}
				if (this.Right > i_boundaryBox.Right)
				{
					this.Right = i_boundaryBox.Right;
					result = true;
				}
				if (this.Bottom < i_boundaryBox.Bottom)
				{
					this.Bottom = i_boundaryBox.Bottom;
					result = true;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
												, "Return = {0}", result);
			}
			// Returns false when this box already lies inside the other box, and in that case it
			// is left unchanged.
			return result;
		}

		public bool Union(CDtBoundaryBox i_boundaryBox)
		{
			bool result = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
												, "Argument1 = {0}", i_boundaryBox);
				if (i_boundaryBox == null)
				{
					// 対象のオブジェクトが未設定であれば、エラー
					ArgumentNullException ex = new ArgumentNullException("i_boundaryBox");
					CDtDefines.LOGGER.LogError("{0}", ex.Message);
					throw ex;
				}
				// Each edge moves outward only if the other box reaches further. For this = (L0,
				// T100, R100, B0) and other = (L50, T120, R80, B-10), Top becomes 120 and Bottom
				// becomes -10, and the result is true.
				if (this.Left > i_boundaryBox.Left)
				{
					this.Left = i_boundaryBox.Left;
					result = true;
				}
				if (this.Top < i_boundaryBox.Top)
				{
					this.Top = i_boundaryBox.Top;
					result = true;
				}
				if (this.Right < i_boundaryBox.Right)
				{
					this.Right = i_boundaryBox.Right;
					result = true;
				}
				if (this.Bottom > i_boundaryBox.Bottom)
				{
					this.Bottom = i_boundaryBox.Bottom;
					result = true;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name
												, "Return = {0}", result);
			}
			// Returns false when the other box already lies inside this one, and in that case
			// nothing changes.
			return result;
		}

      
        /// <summary>
        /// オブジェクトの文字列を返します。
        /// </summary>
        /// <returns>オブジェクトの文字列です。</returns>
        public override string ToString()
		{                 
			// Width and Height are computed from the edges at the time of the call, not stored
			// values.
			return string.Format(CultureInfo.CurrentCulture,
				"Left : {0} Top : {1} Right : {2} Bottom :{3} Width : {4} Height : {5} BoxType : {6}",
				Left, Top, Right, Bottom, Width, Height, BoxType);
		}
		#endregion [PUBLIC]
        #endregion [METHODS]
    }
}
