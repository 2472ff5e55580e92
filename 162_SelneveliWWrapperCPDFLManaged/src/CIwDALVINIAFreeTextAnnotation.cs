/*
 * Wraps an engine free-text annotation, storing its pointer in the base annotation field cast to
 * the general annotation type; each free-text call casts it back before use. Methods edit the text
 * and its runs (spacing, adding, removing, advance widths, hit testing), the inner text rectangle,
 * and the callout line with its end style. They also drive an appearance cycle:
 * WillUpdateAppearance announces changes, UpdateAppearance writes them, and CancelUpdateAppearance
 * drops them. Arrays crossing to the engine go through CIwDALVINIAConvert, and buffers from
 * ToUnmanaged are handed to Release in a finally block. Engine failures become CIwAPIException
 * through the inherited throwDalviniaError.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// CIwDALVINIAFreeTextAnnotation クラス
	/// </summary>
	public class CIwDALVINIAFreeTextAnnotation : CIwDALVINIAAnnotation
	{
		#region ログ機能
		/// <summary>
		/// ログ機能への参照
		/// </summary>
		internal static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );
		#endregion //ログ機能

		/// <summary>
		/// コンストラクタ
		/// <br>指定したICNPLFreeTextAnnotation型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。</br>
		/// </summary>
		/// <param name="_poDALVINIAFreeTextAnnotation">ICNPLFreeTextAnnotation構造体へのポインタ</param>
		unsafe public CIwDALVINIAFreeTextAnnotation( DALVINIA.ICNPLFreeTextAnnotation* _poDALVINIAFreeTextAnnotation)

		{
			const string sFuncName = "CIwDALVINIAFreeTextAnnotation.CIwDALVINIAFreeTextAnnotation";
        
			// Construction depends on Attach, so a null pointer makes the constructor throw
			// ArgumentNullException; the end is still logged.
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// Unmanagedポインタのアタッチ
				Attach( _poDALVINIAFreeTextAnnotation );
			}
			catch( ArgumentNullException ex )
			{
				throw ex;
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
				//関数終了
				s_logger.LogFunctionEnd( sFuncName );
			}

		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CIwDALVINIAFreeTextAnnotation()

		{
			const string sFuncName = "CIwDALVINIAFreeTextAnnotation.CIwDALVINIAFreeTextAnnotation";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

			}
			finally
			{
				//関数終了
				s_logger.LogFunctionEnd( sFuncName );
			}

		}
		#region Public Function Methods
		/// <summary>
		/// typeof names this class explicitly, so even a derived instance reports this class's full
		/// name.
		/// </summary>
		public override string ToString()
		{
			Type t = null;
			t = typeof( CIwDALVINIAFreeTextAnnotation );
			string strClassName = ( t.FullName );

			return( strClassName );
		}
		#endregion	// Public Function Methods

		/// <summary>
		/// ICNPLFreeTextAnnotationのポインタをアタッチ
		/// </summary>
		/// <param name="_poDALVINIAFreeTextAnnotation">アタッチするFreeText Annotationへのポインタ</param>
		unsafe public void Attach( DALVINIA.ICNPLFreeTextAnnotation* _poDALVINIAFreeTextAnnotation)
		{
			const string sFuncName = "CIwDALVINIAFreeTextAnnotation.Attach";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// 引数が有効
				if( null != _poDALVINIAFreeTextAnnotation)
				{
					// 未アタッチの状態なら
					if( null == this.m_poDALVINIAAnnotation )
					{
						// ポインタをコピー
						this.m_poDALVINIAAnnotation	= (DALVINIA.ICNPLAnnotation*)_poDALVINIAFreeTextAnnotation;
					}
					else
					{
						// The base field is shared, and attaching over a pointer already in it is
						// refused, so Detach must come first.
						throw new InvalidOperationException();
					}
				}
				else
				{
					// A null pointer is rejected, and the base field keeps its earlier value.
					throw new ArgumentNullException( "_poDALVINIAFreeTextAnnotation");
				}
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
				//関数終了
				s_logger.LogFunctionEnd( sFuncName );
			}
		}

		/// <summary>
		/// ICNPLFreeTextAnnotationのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe public DALVINIA.ICNPLFreeTextAnnotation* Detach()
		{
			const string sFuncName = "CIwDALVINIAFreeTextAnnotation.Detach";
			// dt receives the base pointer cast back to the free-text type. This is meaningful
			// only when the pointer was attached as a free-text annotation, as this class's Attach
			// does.
			DALVINIA.ICNPLFreeTextAnnotation* dt	= null;
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// アタッチされていたら
				if( null != this.m_poDALVINIAAnnotation)
				{
					// ポインタ退避
					dt	= (DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation;
					
					// ポインタにnullをセット
					this.m_poDALVINIAAnnotation	= null;
				}
				else
				{
					// Detaching an empty wrapper throws, so the returned pointer is never null.
					throw new InvalidOperationException();
				}
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
				//関数終了
				s_logger.LogFunctionEnd( sFuncName );
			}

			return( dt );
		}
		#region FreeText

		/// <summary>
		/// Sets the character spacing of runs of the text (start and end index and spacing of each state).
		/// </summary>
		/// <param name="i_charStateArray">The runs.</param>
		public unsafe void SetCharSpacing(CIwCharState[] i_charStateArray)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.SetCharSpacing";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        // The null check comes first, so ToUnmanaged is never called with null here,
		        // unlike in AddText.
		        if (i_charStateArray == null)
		        {
		            throw new ArgumentNullException("i_charStateArray");
		        }
		        // The converted states must live through the engine call. The inner try therefore
		        // starts only after conversion, and its finally hands them to Release even when
		        // the engine reports an error.
		        IntPtr states = CIwDALVINIAConvert.ToUnmanaged(i_charStateArray);
		        try
		        {
		            uint detailedErrorCode;
		            // The count sent is the managed array length, so the engine is told exactly
		            // how many entries there are; an empty array sends a count of 0.
		            ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->SetCharSpacing((void*)states, i_charStateArray.Length, out detailedErrorCode);
		            if (errorCode != 0)
		            {
		                throwDalviniaError(errorCode, detailedErrorCode);
		            }
		        }
		        finally
		        {
		            CIwDALVINIAConvert.Release(states, i_charStateArray);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Gets the advance width of each character of the text.
		/// </summary>
		/// <returns>The widths.</returns>
		public unsafe IW_DALVINIA_FIXED[] GetCharAdvanceWidth()
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.GetCharAdvanceWidth";
		    IW_DALVINIA_FIXED[] result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int[] widths;
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->GetCharAdvanceWidth(out widths, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // The engine's widths arrive as raw ints and are turned into fixed-point values by
		        // ToFixed, one per entry.
		        result = CIwDALVINIAConvert.ToFixed(widths);
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Removes the text of the annotation.
		/// </summary>
		/// <returns>True when it was removed.</returns>
		public unsafe bool RemoveText()
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.RemoveText";
		    bool result = false;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->RemoveText(out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // Reached only when the engine returned 0. Failures throw, so whenever the method
		        // returns normally it returns true.
		        result = true;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Appends text parts (each a line) with the states of their runs.
		/// </summary>
		/// <param name="i_textArray">The parts.</param>
		/// <param name="i_charStateArray">States of the runs, indexes counted in the parts added.</param>
		/// <param name="i_fontEmbed">Whether the font is embedded.</param>
		/// <returns>True when it was added.</returns>
		public unsafe bool AddText(string[] i_textArray, CIwCharState[] i_charStateArray, bool i_fontEmbed)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.AddText";
		    bool result = false;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        // Unlike SetCharSpacing, a null state array is allowed here: it still passes
		        // through ToUnmanaged and Release, and the count sent is 0.
		        IntPtr states = CIwDALVINIAConvert.ToUnmanaged(i_charStateArray);
		        try
		        {
		            uint detailedErrorCode;
		            // The bool goes to the engine as 1 or 0 because the engine takes an int flag;
		            // the text array is passed unchanged.
		            ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->AddText(i_textArray, (void*)states, i_charStateArray == null ? 0 : i_charStateArray.Length, i_fontEmbed ? 1 : 0, out detailedErrorCode);
		            if (errorCode != 0)
		            {
		                throwDalviniaError(errorCode, detailedErrorCode);
		            }
		            result = true;
		        }
		        finally
		        {
		            CIwDALVINIAConvert.Release(states, i_charStateArray);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets the editor of the objects drawn in the appearance of the annotation with its text.
		/// </summary>
		/// <param name="io_patternMatchingOption">How text objects are matched.</param>
		/// <returns>The editor.</returns>
		public unsafe CIwDALVINIAContentsEditor GetContentsEditor(ref IwPatternMatchingOption io_patternMatchingOption)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.GetContentsEditor";
		    CIwDALVINIAContentsEditor result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        // The option travels both ways: it is sent as an int, the engine may rewrite it,
		        // and the rewritten value reaches the caller only after a successful call. On
		        // failure the caller's variable is left unchanged.
		        int option = (int)io_patternMatchingOption;
		        IntPtr editor;
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->GetContentsEditor(ref option, out editor, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        io_patternMatchingOption = (IwPatternMatchingOption)option;
		        // The editor wraps the pointer the engine returned and is built only after the
		        // status check has passed.
		        result = new CIwDALVINIAContentsEditor(editor);
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Writes the appearance of the annotation (its text and editor objects).
		/// </summary>
		public unsafe void UpdateAppearance()
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.UpdateAppearance";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->UpdateAppearance(out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Drops a pending appearance update (see WillUpdateAppearance).
		/// </summary>
		public unsafe void CancelUpdateAppearance()
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.CancelUpdateAppearance";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->CancelUpdateAppearance(out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Notes that the appearance will be updated after the coming changes.
		/// </summary>
		public unsafe void WillUpdateAppearance()
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.WillUpdateAppearance";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->WillUpdateAppearance(out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Gets the points of the callout line.
		/// </summary>
		/// <returns>The points; empty when the annotation has no callout.</returns>
		public unsafe CIwDALVINIAFixedPoint[] GetCalloutPosition()
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.GetCalloutPosition";
		    CIwDALVINIAFixedPoint[] result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int[] points;
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->GetCalloutPosition(out points, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // The engine gives a flat int array, which ToPoints turns into points; per the
		        // summary, an annotation without a callout yields an empty array.
		        result = CIwDALVINIAConvert.ToPoints(points);
		    }
		    finally
		    {
		        // The cast to object makes the array a single format argument. Without it, a
		        // reference-type array would be taken as the params array itself, and {0} would
		        // show its first element.
		        s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
		    }
		    return result;
		}

		/// <summary>
		/// Sets the callout line (two or three points).
		/// </summary>
		/// <param name="i_pointArray">The points.</param>
		public unsafe void SetCalloutPosition(CIwDALVINIAFixedPoint[] i_pointArray)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.SetCalloutPosition";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        if (i_pointArray == null)
		        {
		            throw new ArgumentNullException("i_pointArray");
		        }
		        uint detailedErrorCode;
		        // ToValues flattens the points into the raw form the engine takes. The summary
		        // allows two or three points, and the engine judges the count.
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->SetCalloutPosition(CIwDALVINIAConvert.ToValues(i_pointArray), out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Gets the style of the end of the callout line.
		/// </summary>
		/// <param name="o_endPointStyle">Set to the style.</param>
		public unsafe void GetCalloutEndStyle(ref IwEndPointStyle o_endPointStyle)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.GetCalloutEndStyle";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int style;
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->GetCalloutEndStyle(out style, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // Written only after a successful call; when the engine fails, the caller's value
		        // stays as it was.
		        o_endPointStyle = (IwEndPointStyle)style;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Sets the style of the end of the callout line.
		/// </summary>
		/// <param name="i_endStyle">The style.</param>
		public unsafe void SetCalloutEndStyle(IwEndPointStyle i_endStyle)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.SetCalloutEndStyle";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->SetCalloutEndStyle((int)i_endStyle, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Sets the sizes of the line ending shapes.
		/// </summary>
		/// <param name="i_defaultSetting">The sizes.</param>
		public unsafe void SetDefaultEndPoint(CIwEndPointSetting i_defaultSetting)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.SetDefaultEndPoint";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        if (i_defaultSetting == null)
		        {
		            throw new ArgumentNullException("i_defaultSetting");
		        }
		        // The setting struct lives on this method's stack. ToUnmanaged fills it through
		        // its address and the engine receives that same address, so it is valid only for
		        // the duration of the call.
		        IW_END_POINT_SETTING setting;
		        i_defaultSetting.ToUnmanaged(&setting);
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->SetDefaultEndPoint(&setting, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Finds the character of the text at a point.
		/// </summary>
		/// <param name="i_positionX">X of the point.</param>
		/// <param name="i_positionY">Y of the point.</param>
		/// <returns>Its index; -1 when no character is there.</returns>
		public unsafe int IsHitChar(IW_DALVINIA_FIXED i_positionX, IW_DALVINIA_FIXED i_positionY)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.IsHitChar";
		    // The engine's out argument replaces this initial -1 on every call, so a miss is
		    // reported as -1 only if the engine writes it.
		    int result = -1;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->IsHitChar(i_positionX, i_positionY, out result, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets the inner rectangle (the text area) of the annotation.
		/// </summary>
		/// <param name="o_innerRect">Filled with the rectangle.</param>
		public unsafe void GetInnerRect(ref CIwDALVINIAFixedRect o_innerRect)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.GetInnerRect";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int left, top, right, bottom;
		        uint detailedErrorCode;
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->GetInnerRect(out left, out top, out right, out bottom, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        // A null rectangle is replaced by a new one, which the ref hands back to the
		        // caller. A non-null one is filled in place, so every other reference to that
		        // object sees the new edges.
		        if (o_innerRect == null)
		        {
		            o_innerRect = new CIwDALVINIAFixedRect();
		        }
		        o_innerRect.Left = left;
		        o_innerRect.Top = top;
		        o_innerRect.Right = right;
		        o_innerRect.Bottom = bottom;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Sets the inner rectangle (the text area); it must lie within the rectangle of the annotation.
		/// </summary>
		/// <param name="i_innerRect">The rectangle.</param>
		public unsafe void SetInnerRect(CIwDALVINIAFixedRect i_innerRect)
		{
		    const string mname = "CIwDALVINIAFreeTextAnnotation.SetInnerRect";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        if (i_innerRect == null)
		        {
		            throw new ArgumentNullException("i_innerRect");
		        }
		        uint detailedErrorCode;
		        // The four edges are passed separately; the summary's rule that the inner
		        // rectangle lie inside the annotation rectangle is left to the engine to enforce.
		        ushort errorCode = ((DALVINIA.ICNPLFreeTextAnnotation*)m_poDALVINIAAnnotation)->SetInnerRect(i_innerRect.Left, i_innerRect.Top, i_innerRect.Right, i_innerRect.Bottom, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		#endregion FreeText

	}
}
