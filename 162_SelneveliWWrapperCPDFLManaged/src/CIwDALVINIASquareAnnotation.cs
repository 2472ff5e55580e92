/*
 * Binds an engine square annotation to the annotation base class by storing its pointer in the
 * inherited field, cast to the general annotation type. Detach gives the pointer back cast to the
 * square type. Only binding, release and ToString are defined here; other annotation behaviour
 * comes from the base class. Each step logs its start and end to the "PDM" logger.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;
using ST = System.Runtime.InteropServices;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// CIwDALVINIASquareAnnotation クラス
	/// </summary>
	public class CIwDALVINIASquareAnnotation : CIwDALVINIAAnnotation
	{
		#region ログ機能
		/// <summary>
		/// ログ機能への参照
		/// </summary>
		internal static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );
		#endregion //ログ機能

		/// <summary>
		/// コンストラクタ
		/// <br>指定したCNPLSquareAnnotation型のポインタ(unmanaged)から管理クラスのインスタンスを生成します。</br>
		/// </summary>
		/// <param name="_poDALVINIASquareAnnotaion">DALVINIASquareAnnotation構造体へのポインタ</param>
		unsafe public CIwDALVINIASquareAnnotation( DALVINIA.ICNPLSquareAnnotation* _poDALVINIASquareAnnotaion)

		{
			const string sFuncName = "CIwDALVINIASquareAnnotation.CIwDALVINIASquareAnnotation";
        
			// A null pointer makes construction fail through Attach with ArgumentNullException,
			// and the end is still logged as the exception leaves.
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// Unmanagedポインタのアタッチ
				Attach( _poDALVINIASquareAnnotaion );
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
		public CIwDALVINIASquareAnnotation()

		{
			const string sFuncName = "CIwDALVINIASquareAnnotation.CIwDALVINIASquareAnnotation";
        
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
		/// typeof gives this class's name even for derived instances.
		/// </summary>
		public override string ToString()
		{
			Type t = null;
			t = typeof( CIwDALVINIASquareAnnotation );
			string strClassName = ( t.FullName );

			return( strClassName );
		}
		#endregion	// Public Function Methods

		/// <summary>
		/// ICNPLSquareAnnotationのポインタをアタッチ
		/// </summary>
		/// <param name="_poDALVINIASquareAnnotaion">アタッチするSquare Annotationへのポインタ</param>
		unsafe public void Attach( DALVINIA.ICNPLSquareAnnotation* _poDALVINIASquareAnnotaion)
		{
			const string sFuncName = "CIwDALVINIASquareAnnotation.Attach";
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// 引数が有効
				if( null != _poDALVINIASquareAnnotaion)
				{
					// 未アタッチの状態なら
					if( null == this.m_poDALVINIAAnnotation )
					{
						// ポインタをコピー
						this.m_poDALVINIAAnnotation	= (DALVINIA.ICNPLAnnotation*)_poDALVINIASquareAnnotaion;
					}
					else
					{
						// The inherited field is shared with the base class, so any pointer
						// already in it blocks this attach.
						throw new InvalidOperationException();
					}
				}
				else
				{
					// A null pointer is rejected, and the inherited field keeps its earlier value.
					throw new ArgumentNullException( "_poDALVINIASquareAnnotaion");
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
		/// ICNPLSquareAnnotationのポインタをデタッチ
		/// </summary>
		/// <returns>Unmanagedポインタ</returns>
		unsafe public DALVINIA.ICNPLSquareAnnotation* Detach()
		{
			const string sFuncName = "CIwDALVINIASquareAnnotation.Detach";
			// The cast back is valid only for a pointer that was attached as a square annotation.
			DALVINIA.ICNPLSquareAnnotation* dt	= null;
        
			try
			{
				//関数スタート
				s_logger.LogFunctionStart( sFuncName );

				// アタッチされていたら
				if( null != this.m_poDALVINIAAnnotation)
				{
					// ポインタ退避
					dt	= (DALVINIA.ICNPLSquareAnnotation*)m_poDALVINIAAnnotation;
					
					// ポインタにnullをセット
					this.m_poDALVINIAAnnotation	= null;
				}
				else
				{
					// With nothing attached, Detach throws instead of returning null.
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
	}
}
