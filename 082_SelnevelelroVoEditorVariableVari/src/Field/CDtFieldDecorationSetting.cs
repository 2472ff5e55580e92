// --------------------------------------------------------------- 
// 機能：装飾設定クラス
//       線の色、太さ、スタイル、塗りつぶす色を管理する。
// --------------------------------------------------------------- 

using System.Collections.ObjectModel;
using Selnevel.elroVo.Editor.Variable.Common.Exception;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>装飾設定クラス</summary>
	public class CDtFieldDecorationSetting
	{
		/// <summary>
		/// Holds a single 0 after the parameterless constructor. The field has no initializer, so
		/// it stays null when the five-argument constructor receives null, because the setter
		/// ignores null.
		/// </summary>
		private Collection<double> m_LineStyleCollection ;
		private double m_LinePoint ;
		/// <summary>
		/// LineColor and Background start empty, and their setters ignore null, so neither can
		/// become null.
		/// </summary>
		private string m_LineColor = "" ;
		private string m_Background = "" ;
		/// <summary>
		/// Starts fully opaque at 1. The setter accepts any double with no range check.
		/// </summary>
		private double m_Opacity = 1 ;
		/// <summary>線種</summary>
		public Collection<double> LineStyleCollection
		{
			get { return this.m_LineStyleCollection ; }
			// A null assignment is dropped silently and the previous collection is kept.
			set { if( value != null ) this.m_LineStyleCollection = value ; }
		}

		/// <summary>線太</summary>
		public double LinePoint
		{
			get { return this.m_LinePoint ; }
			set { this.m_LinePoint = value ; }
		}

		/// <summary>線色</summary>
		public string LineColor
		{
			get { return this.m_LineColor ; }
			set { if( value != null ) this.m_LineColor = value ; }
		}

		/// <summary>背景色</summary>
		public string Background
		{
			get { return this.m_Background ; }
			set { if( value != null ) this.m_Background = value ; }
		}

		/// <summary>不透明度</summary>
		public double Opacity
		{
			get { return this.m_Opacity ; }
			set { this.m_Opacity = value ; }
		}

    /// <summary>Constructor</summary>
    public CDtFieldDecorationSetting()
    {
      try
      {
        // The start and end logging sit in try/finally, so the end is logged even when the body
        // throws.
        CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name ) ;
        LineStyleCollection = new Collection<double>() ;
        // The default line style is a one-element collection holding 0.
        LineStyleCollection.Add( 0 ) ;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name ) ;
      }
    }

		/// <summary>
		/// 初期化を行うコンストラクタ
		/// </summary>
		/// <param name="i_LineStyleCollection">線種</param>
		/// <param name="i_LinePoint">線太</param>
		/// <param name="i_LineColor">線色</param>
		/// <param name="i_Background">背景色</param>
    /// <param name="i_Opacity">不透明度</param>
		public CDtFieldDecorationSetting( Collection<double> i_LineStyleCollection , double i_LinePoint , string i_LineColor , string i_Background , double i_Opacity )
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}" , i_LineStyleCollection , i_LinePoint , i_LineColor , i_Background ) ;
        // The collection reference is stored, not copied. An instance made by the copy constructor
        // or by Clone therefore shares the same Collection with its source, and element changes
        // show in both.
        LineStyleCollection  = i_LineStyleCollection ;
        LinePoint            = i_LinePoint ;
        LineColor            = i_LineColor ;
        Background           = i_Background ;
        Opacity              = i_Opacity ;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name ) ;
      }
		}

		/// <summary>
		/// CDtFieldDecorationSetting のクローンを作成する
		/// </summary>
		/// <param name="i_FieldDecorationSetting">CDtFieldDecorationSetting</param>
		public CDtFieldDecorationSetting( CDtFieldDecorationSetting i_FieldDecorationSetting ) : this( i_FieldDecorationSetting.LineStyleCollection , i_FieldDecorationSetting.LinePoint , i_FieldDecorationSetting.LineColor , i_FieldDecorationSetting.Background, i_FieldDecorationSetting.Opacity )
    {
      // The initializer chains to the five-argument constructor, so the copied values go through
      // the same setters. A null source throws NullReferenceException while the initializer reads
      // its properties, before this body runs.
      try
      {
        CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name , "Argument1 = {0}" , i_FieldDecorationSetting ) ;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name ) ;
      }
		}

		#region デストラクタ

		/// <summary>Destructor</summary>
		~CDtFieldDecorationSetting( )
		{
			try
			{
				// As a finalizer this runs on the GC finalizer thread at an unspecified time, and
				// it only writes log entries.
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + System.Reflection.MethodInfo.GetCurrentMethod( ).Name ) ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + System.Reflection.MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		#endregion

		#region 内部メソッド
		/// <summary>Clone</summary>
		/// <returns>Clone したインスタンス</returns>
		internal CDtFieldDecorationSetting Clone( )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + System.Reflection.MethodInfo.GetCurrentMethod( ).Name ) ;
				// Clone is the copy constructor. Scalars and strings are copied, but the
				// line-style collection is shared.
				return ( new CDtFieldDecorationSetting( this ) ) ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + System.Reflection.MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		#endregion
	
		/// <summary>同一設定が判定する</summary>
		/// <param name="i_setting">判定対象の設定</param>
		/// <returns>同一の場合は true，それ以外の場合は false を返す。</returns>
		public bool IsSameSetting( CDtFieldDecorationSetting i_setting )
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + System.Reflection.MethodInfo.GetCurrentMethod( ).Name , "Argument1 = {0}" , i_setting ) ;

				// A null argument raises CDtArgumentException instead of returning false.
				if( i_setting == null )
				{
					throw new CDtArgumentException( "i_setting is null" , "VRL" , System.Reflection.MethodInfo.GetCurrentMethod( ) ) ;
				}

				// The scalars are compared first with exact equality. For example, two settings
				// that differ only in Opacity (1 versus 0.5) return false here without the line
				// styles being checked. Strings compare by value.
				if( i_setting.LinePoint   != this.LinePoint   ||
				    i_setting.LineColor   != this.LineColor   ||
				    i_setting.Background  != this.Background  ||
				    i_setting.Opacity     != this.Opacity )
				{
					return result ;
				}

				// Collections of different lengths are unequal without any element being examined.
				if( i_setting.LineStyleCollection.Count != this.LineStyleCollection.Count )
				{
					return result ;
				}

				// result is set to true before the loop, so two empty collections compare as
				// equal. With {4,2} against {4,3}, index 1 differs, result goes back to false and
				// the loop stops.
				result = true ;
				for( int index = 0 ; index < this.LineStyleCollection.Count ; index++ )
				{
					if( i_setting.LineStyleCollection[index] != this.LineStyleCollection[index] )
					{
						result = false ;
						break ;
					}
				}

				return result ;
			}
			finally
			{
				// The finally block logs the local result, which is still false for the early
				// returns above.
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + System.Reflection.MethodInfo.GetCurrentMethod( ).Name , "Return = {0}" , result ) ;
			}
		}
	}
}
