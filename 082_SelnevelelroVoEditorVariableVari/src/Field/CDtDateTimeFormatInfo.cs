// --------------------------------------------------------------- 
// 機能：日時の書式情報を保存する。
// --------------------------------------------------------------- 
using System;
using Selnevel.elroVo.Editor.Variable.Common.Exception ;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>日時フィールドの書式情報保存クラス</summary>
	public class CDtDateTimeFormatInfo
	{
		#region フィールド

		/// <summary>データベースカラム値</summary>
		private DtDateTime m_DateTime ;
		/// <summary>カルチャ名</summary>
		private string m_CultureName ;
		/// <summary>暦クラス名</summary>
		private string m_CalendarClassName ;
		/// <summary>日付コード</summary>
		private string m_DatePattern ;
		/// <summary>時刻コード</summary>
		private string m_TimePattern ;
		/// <summary>午前表示</summary>
		private string m_AMDesignator ;
		/// <summary>午後表示</summary>
		private string m_PMDesignator ;

		#endregion

		#region プロパティ

		/// <summary>データベースカラム値を取得／設定する</summary>
		public DtDateTime DateTime
		{
			// The value is stored as given with no validation, and null is accepted.
			// CDtFieldDecorationSetting is different, because its string setters ignore null.
			get{ return this.m_DateTime ; }
			set{ m_DateTime = value ; }
		}
		/// <summary>カルチャ名を取得／設定する</summary>
		public string CultureName
		{
			get{ return this.m_CultureName ; }
			// The culture and calendar are kept only as names. Nothing in this class resolves them
			// into CultureInfo or Calendar objects.
			set{ m_CultureName = value ; }
		}

		/// <summary>暦クラス名を取得/設定する</summary>
		public string CalendarClassName
		{
			get { return this.m_CalendarClassName; }
			set { m_CalendarClassName = value; }
		}

		/// <summary>日付コードを取得／設定する</summary>
		public string DatePattern
		{
			// The date and time patterns and the AM/PM designators are separate strings. The class
			// does not check that they agree with each other or with the culture name.
			get{ return this.m_DatePattern ; }
			set{ m_DatePattern = value ; }
		}
		/// <summary>時刻コードを取得／設定する</summary>
		public string TimePattern
		{
			get{ return this.m_TimePattern ; }
			set{ m_TimePattern = value ; }
		}
		/// <summary>午前表示を取得／設定する</summary>
		public string AMDesignator
		{
			get{ return this.m_AMDesignator ; }
			set{ m_AMDesignator = value ; }
		}
		/// <summary>午後表示を取得／設定する</summary>
		public string PMDesignator
		{
			get{ return this.m_PMDesignator ; }
			set{ m_PMDesignator = value ; }
		}
		#endregion
	}
}
