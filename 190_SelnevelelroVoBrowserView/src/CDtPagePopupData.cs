/*
 * Holds the page popup's open flag, current page and total page as bindable state. Each setter
 * stores the value and raises PropertyChanged with the property's name only when the value
 * actually differs, so bound views refresh without redundant notifications.
 */
using System.ComponentModel;
namespace Selnevel.elroVo.Browser.View
{
	public class CDtPagePopupData : INotifyPropertyChanged
	{
		private bool m_isOpenPagePopup;

		private int m_currentPage;

		private int m_totalPage;

		public bool IsOpenPagePopup
		{
			get
			{
				return this.m_isOpenPagePopup;
			}
			set
			{
				if (this.m_isOpenPagePopup != value)
				{
					this.m_isOpenPagePopup = value;
					OnPropertyChanged("IsOpenPagePopup");
				}
			}
		}

		public int CurrentPage
		{
			get
			{
				return this.m_currentPage;
			}
			set
			{
				if (this.m_currentPage != value)
				{
					this.m_currentPage = value;
					OnPropertyChanged("CurrentPage");
				}
			}
		}

		public int TotalPage
		{
			get
			{
				return this.m_totalPage;
			}
			set
			{
				if (this.m_totalPage != value)
				{
					this.m_totalPage = value;
					OnPropertyChanged("TotalPage");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string i_info)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged((object)this, new PropertyChangedEventArgs(i_info));
			}
		}

		/// <summary>
		/// Current page is assigned before total page, so listeners see the current page change
		/// first. A value equal to the stored one raises nothing.
		/// </summary>
		public void SetPagePopup(int i_currentPage, int i_totalPage)
		{
			CurrentPage = i_currentPage;
			TotalPage = i_totalPage;
		}
	}
}
