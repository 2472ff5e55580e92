namespace Selnevel.elroVo.Common.Scan.Twain
{
	/// <summary>
	/// スキャン設定の親ウィンドウ情報クラス
	/// </summary>
	public class DT_SCAN_SETTING_OWNER_INFO
	{
		/// <summary>
		/// Both default to 0 and are set from TOP and LEFT pipe messages.
		/// </summary>
		private double m_top;
		private double m_left;

		/// <summary>
		/// 親ウィンドウの上端位置
		/// </summary>
		public double Top
		{
			get { return m_top; }
			set { m_top = value; }
		}

		/// <summary>
		/// 親ウィンドウの左端位置
		/// </summary>
		public double Left
		{
			get { return m_left; }
			set { m_left = value; }
		}

		/// <summary>
		/// new
		/// </summary>
		public DT_SCAN_SETTING_OWNER_INFO()
		{
		}
	}
}
