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
			// The pointer is stored in the inherited annotation field. A null argument makes
			// Attach throw ArgumentNullException, and the exception leaves after the end is
			// logged.
			const string sFuncName = "CIwDALVINIAFreeTextAnnotation.CIwDALVINIAFreeTextAnnotation";
        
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
			// Attaches nothing; Attach must be called before the inherited pointer refers to a
			// native object.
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
		/// typeof names this class, so a derived class would still print this name.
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
			// Stores the free-text pointer in the base-class field as an ICNPLAnnotation pointer.
			// The cast changes only the pointer type, not the address. A null argument, or a
			// pointer already held in the base field, raises an exception.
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
						InvalidOperationException wrapperEx = new InvalidOperationException();
						throw wrapperEx;
					}
				}
				else
				{
					ArgumentNullException wrapperEx = new ArgumentNullException( "_poDALVINIAFreeTextAnnotation");
					throw wrapperEx;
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
			// The base field is cast back to the free-text type. The result is only a free-text
			// pointer if it was attached as one. The field is cleared, and detaching with nothing
			// held throws InvalidOperationException.
			const string sFuncName = "CIwDALVINIAFreeTextAnnotation.Detach";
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
					InvalidOperationException wrapperEx = new InvalidOperationException();
					throw wrapperEx;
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
