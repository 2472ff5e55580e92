using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// DALVINIAUndoManagerクラス
	/// </summary>
	public class CIwDALVINIAUndoManager
	{
		/// <summary>
		/// ログ機能への参照
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );

		/// <summary>
		/// Holds the engine undo-manager pointer; null means nothing is attached. The shown code
		/// never frees it, and Detach hands it back to the caller.
		/// </summary>
		unsafe private DALVINIA.ICNPLUndoManager* m_dalviniaUndoManager;

		/// <summary>
		/// コンストラクタ
		/// <br>指定したICNPLUndoManager型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。</br>
		/// </summary>
		/// <param name="i_dalviniaUndoManager">ICNPLUndoManager構造体のポインタ</param>
		unsafe public CIwDALVINIAUndoManager( DALVINIA.ICNPLUndoManager* i_dalviniaUndoManager )
		{
			// 初期化
			m_dalviniaUndoManager	= null;

			const string sFuncName = "CIwDALVINIAUndoManager.CIwDALVINIAUndoManager";
        
			// Attach throws ArgumentNullException on a null pointer. The exception leaves the
			// constructor after the end is logged.
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// Unmanagedポインタのアタッチ
				Attach( i_dalviniaUndoManager );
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
		unsafe public CIwDALVINIAUndoManager()
		{
			// 初期化
			m_dalviniaUndoManager		= null;

			// Leaves the pointer null, so Attach must be called before the instance refers to any
			// native object.
			const string sFuncName = "CIwDALVINIAUndoManager.CIwDALVINIAUndoManager";
        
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

		/// <summary>
		/// ICNPLUndoManagerのポインタをアタッチ
		/// </summary>
		/// <param name="i_attachUndoManager">アタッチするCNPLUndoManagerへのポインタ</param>
		unsafe public void Attach( DALVINIA.ICNPLUndoManager* i_attachUndoManager )
		{
			// A pointer is accepted only once. Null raises ArgumentNullException, and attaching
			// while one is held raises InvalidOperationException, so a held pointer is never
			// replaced in place.
			const string sFuncName = "CIwDALVINIAUndoManager.Attach";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// 引数が有効なら
				if( null != i_attachUndoManager )
				{
					// 未アタッチの状態なら
					if( null == this.m_dalviniaUndoManager )
					{
						// ページポインタをコピー
						this.m_dalviniaUndoManager	= i_attachUndoManager;
					}
					else
					{
						// To replace the pointer, call Detach first.
						throw new InvalidOperationException();
					}
				}
				else
				{
					throw new ArgumentNullException( "i_attachUndoManager" );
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
		/// ICNPLUndoManagerのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe public DALVINIA.ICNPLUndoManager* Detach()
		{
			// Returns the held pointer and clears the field, so the wrapper can be attached again.
			// Detaching with nothing attached throws InvalidOperationException.
			const string sFuncName = "CIwDALVINIAUndoManager.Detach";
			DALVINIA.ICNPLUndoManager* dt	= null;
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// アタッチされていたら
				if( null != this.m_dalviniaUndoManager )
				{
					// ポインタ退避
					dt	= m_dalviniaUndoManager;

					// ポインタにnullをセット
					this.m_dalviniaUndoManager	= null;
				}
				else
				{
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

		/// <summary>
		/// UnmanagedCoreのポインタが有効か検証
		/// </summary>
		unsafe private void verifyAccessUnmanagedInstance()
		{
			// Throws InvalidOperationException when no pointer is attached, before any native
			// access is tried.
			InvalidOperationException wrapperEx = null;

			try
			{
				// 引数が無効な場合
				if( null == m_dalviniaUndoManager )
				{
					wrapperEx = new InvalidOperationException();
					throw wrapperEx;
				}
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
			}
		}

		/// <summary>
		/// CNPLエラーを、対応する例外に変換し、スローする。
		/// </summary>
		/// <param name="i_errorCode">CNPLエラーコード(CNPLDLLStateenumerator.hのCNPL_XXX_ERROR)</param>
		/// <param name="i_detailedErrorCode">内部エラー情報値
		///        <para>iW-PDFで不正な状態が起こった場合など、</para>
		///        <para>さらに詳しいエラー情報が必要になった場合に設定するのに用いる。</para>
		///        <para>ほとんどのCNPLでは、使われない。(0のまま)</para> </param>
		/// <exception cref="CIwAPIException">i_errorCodeに対応する例外</exception>
		private static void throwDalviniaError( ushort i_errorCode, uint i_detailedErrorCode )
		{
			try
			{
				// The engine's 16-bit code is cast straight to IwErrorCode, so both must keep the
				// same numbers. Every path ends in an exception.
				IwErrorCode errorCode = (IwErrorCode)i_errorCode;
				throw new CIwAPIException( errorCode, i_detailedErrorCode );
			}
			catch( Exception ex )
			{
				throw ex;
			}
			finally
			{
			}
		}
		#region Undo manager

		/// <summary>
		/// Takes back the last recorded edit. The area it changed is given back.
		/// </summary>
		/// <param name="o_left">Set to left.</param>
		/// <param name="o_top">Set to top.</param>
		/// <param name="o_right">Set to right.</param>
		/// <param name="o_bottom">Set to bottom.</param>
		public unsafe void Undo(ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
		{
		    const string mname = "CIwDALVINIAUndoManager.Undo";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int left, top, right, bottom;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->Undo(out left, out top, out right, out bottom, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        o_left = left;
		        o_top = top;
		        o_right = right;
		        o_bottom = bottom;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Does again the last edit taken back. The area it changed is given back.
		/// </summary>
		/// <param name="o_left">Set to left.</param>
		/// <param name="o_top">Set to top.</param>
		/// <param name="o_right">Set to right.</param>
		/// <param name="o_bottom">Set to bottom.</param>
		public unsafe void Redo(ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
		{
		    const string mname = "CIwDALVINIAUndoManager.Redo";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int left, top, right, bottom;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->Redo(out left, out top, out right, out bottom, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        o_left = left;
		        o_top = top;
		        o_right = right;
		        o_bottom = bottom;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname);
		    }
		}

		/// <summary>
		/// Tells whether a command can be used now (undo and redo need history, paste a copy).
		/// </summary>
		/// <param name="i_editCommand">The command.</param>
		/// <returns>True when it can.</returns>
		public unsafe bool CanUseCommand(IwEditCommand i_editCommand)
		{
		    const string mname = "CIwDALVINIAUndoManager.CanUseCommand";
		    bool result = false;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        int canUse;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->CanUseCommand((int)i_editCommand, out canUse, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        result = canUse != 0;
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Forgets the undo and redo history.
		/// </summary>
		public unsafe void ResetUndo()
		{
		    const string mname = "CIwDALVINIAUndoManager.ResetUndo";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->ResetUndo(out detailedErrorCode);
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
		/// Gets the page Undo would change.
		/// </summary>
		/// <returns>The page.</returns>
		public unsafe NSCIwDALVINIAPage.CIwDALVINIAPage GetUndoPage()
		{
		    const string mname = "CIwDALVINIAUndoManager.GetUndoPage";
		    NSCIwDALVINIAPage.CIwDALVINIAPage result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        IntPtr page;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->GetHistoryPage(0, out page, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        result = new NSCIwDALVINIAPage.CIwDALVINIAPage((DALVINIA.ICNPLPage*)page);
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets the page Redo would change.
		/// </summary>
		/// <returns>The page.</returns>
		public unsafe NSCIwDALVINIAPage.CIwDALVINIAPage GetRedoPage()
		{
		    const string mname = "CIwDALVINIAUndoManager.GetRedoPage";
		    NSCIwDALVINIAPage.CIwDALVINIAPage result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        IntPtr page;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->GetHistoryPage(1, out page, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        result = new NSCIwDALVINIAPage.CIwDALVINIAPage((DALVINIA.ICNPLPage*)page);
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets the pages of the undo history, the latest edit first.
		/// </summary>
		/// <returns>The page numbers.</returns>
		public unsafe int[] GetUndoPageList()
		{
		    const string mname = "CIwDALVINIAUndoManager.GetUndoPageList";
		    int[] result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->GetHistoryPageList(0, out result, out detailedErrorCode);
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
		/// Gets the pages of the redo history, the latest edit first.
		/// </summary>
		/// <returns>The page numbers.</returns>
		public unsafe int[] GetRedoPageList()
		{
		    const string mname = "CIwDALVINIAUndoManager.GetRedoPageList";
		    int[] result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->GetHistoryPageList(1, out result, out detailedErrorCode);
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
		/// Starts recording an edit: the pages it changes are kept as they were.
		/// </summary>
		/// <param name="i_editCommand">The command the edit does.</param>
		public unsafe void BeginEditObject(IwEditCommand i_editCommand)
		{
		    const string mname = "CIwDALVINIAUndoManager.BeginEditObject";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->BeginEditObject((int)i_editCommand, out detailedErrorCode);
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
		/// Stops recording an edit without keeping it (its changes stay).
		/// </summary>
		public unsafe void CancelEditObject()
		{
		    const string mname = "CIwDALVINIAUndoManager.CancelEditObject";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->CancelEditObject(out detailedErrorCode);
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
		/// Ends recording an edit and keeps it for Undo.
		/// </summary>
		public unsafe void EndEditObject()
		{
		    const string mname = "CIwDALVINIAUndoManager.EndEditObject";
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->EndEditObject(out detailedErrorCode);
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
		/// Gets what the edit Undo would take back changed: per page the page, the first annotation changed and its quads.
		/// </summary>
		/// <returns>One entry per page.</returns>
		public unsafe CIwHistoryInfo[] GetUndoInfo()
		{
		    const string mname = "CIwDALVINIAUndoManager.GetUndoInfo";
		    CIwHistoryInfo[] result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        IntPtr[] pages;
		        uint[] annotationIds;
		        int[][] quads;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->GetHistoryInfo(0, out pages, out annotationIds, out quads, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        result = new CIwHistoryInfo[pages.Length];
		        for (int index = 0; index < pages.Length; index++)
		        {
		            result[index] = new CIwHistoryInfo();
		            result[index].DALVINIAPage = pages[index] == IntPtr.Zero ? null : new NSCIwDALVINIAPage.CIwDALVINIAPage((DALVINIA.ICNPLPage*)pages[index]);
		            result[index].AnnotationID = annotationIds[index];
		            result[index].MarkupTextQuad = CIwDALVINIAConvert.ToQuadInfos(quads[index]);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets what the edit Redo would take back changed: per page the page, the first annotation changed and its quads.
		/// </summary>
		/// <returns>One entry per page.</returns>
		public unsafe CIwHistoryInfo[] GetRedoInfo()
		{
		    const string mname = "CIwDALVINIAUndoManager.GetRedoInfo";
		    CIwHistoryInfo[] result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        IntPtr[] pages;
		        uint[] annotationIds;
		        int[][] quads;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->GetHistoryInfo(1, out pages, out annotationIds, out quads, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        result = new CIwHistoryInfo[pages.Length];
		        for (int index = 0; index < pages.Length; index++)
		        {
		            result[index] = new CIwHistoryInfo();
		            result[index].DALVINIAPage = pages[index] == IntPtr.Zero ? null : new NSCIwDALVINIAPage.CIwDALVINIAPage((DALVINIA.ICNPLPage*)pages[index]);
		            result[index].AnnotationID = annotationIds[index];
		            result[index].MarkupTextQuad = CIwDALVINIAConvert.ToQuadInfos(quads[index]);
		        }
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
		    }
		    return result;
		}

		/// <summary>
		/// Gets what was last copied or cut in the document.
		/// </summary>
		/// <returns>The copy info.</returns>
		public unsafe CIwDALVINIACopyInfo GetLastCopyInfo()
		{
		    const string mname = "CIwDALVINIAUndoManager.GetLastCopyInfo";
		    CIwDALVINIACopyInfo result = null;
		    try
		    {
		        s_logger.LogFunctionStart(mname);
		        verifyAccessUnmanagedInstance();
		        IntPtr copyInfo;
		        uint detailedErrorCode;
		        ushort errorCode = m_dalviniaUndoManager->GetLastCopyInfo(out copyInfo, out detailedErrorCode);
		        if (errorCode != 0)
		        {
		            throwDalviniaError(errorCode, detailedErrorCode);
		        }
		        result = new CIwDALVINIACopyInfo((DALVINIA.ICNPLCopyInfo*)copyInfo);
		    }
		    finally
		    {
		        s_logger.LogFunctionEnd(mname, "Return = {0}", result);
		    }
		    return result;
		}

		#endregion Undo manager

	}
}
