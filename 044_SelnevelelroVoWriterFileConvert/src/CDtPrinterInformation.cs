using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Writer.FileConvert
{
	/// <summary>
	/// プリンタ情報を保持しているクラスです。
	/// </summary>
	internal class CDtPrinterInformation
	{
		#region プロパティ

		/// <summary>
		/// プリンタ名
		/// </summary>
		internal string PrinterName
		{
			get { return _printerName; }
			// The setters accept any value, including null. Only the constructor guarantees
			// non-null strings.
			set { _printerName = value; }
		}

		/// <summary>
		/// ドライバ名
		/// </summary>
		internal string DriverName
		{
			get { return _driverName; }
			set { _driverName = value; }
		}

		/// <summary>
		/// ポート名
		/// </summary>
		internal string PortName
		{
			get { return _portName; }
			set { _portName = value; }
		}

		/// <summary>
		/// ドライバタイプ
		/// </summary>
		internal int DriverType
		{
			get { return _driverType; }
			set { _driverType = value; }
		}

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtPrinterInformation()
		{
			// All strings start as "" rather than null, and DriverType starts at 0, until a setter
			// changes them.
			try
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
				// 初期化
				_printerName = "" ;
				_driverName = "" ;
				_portName = "";
				_driverType = 0;
			}
			finally
			{
				//--------------------------
				//	Logging
				//--------------------------
				CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
			}
		}

		#endregion

		#region メンバ変数

		/// <summary>
		/// プリンタ名
		/// </summary>
		private string _printerName ;

		/// <summary>
		/// ドライバ名
		/// </summary>
		private string _driverName ;

		/// <summary>
		/// ポート名
		/// </summary>
		private string _portName;

		/// <summary>
		/// ドライバタイプ
		/// </summary>
		private int _driverType;

		#endregion

	}
}
