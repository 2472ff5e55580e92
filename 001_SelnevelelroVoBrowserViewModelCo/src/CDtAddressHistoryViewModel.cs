using System.Globalization;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// アドレス履歴モデルクラスです。
    /// </summary>
    public class CDtAddressHistoryViewModel : CDtViewModelBase
    {
        #region variables
        private string m_address = null;
        private string m_rootAddress = null;
        private bool m_isChecked = false;
        private DtViewItemInfoType m_viewItemInfoType = default(DtViewItemInfoType);

        #endregion

        #region プロパティ

        /// <summary>
        /// 表示用文字列を取得します。
        /// </summary>
        public string Header
        {
            get
            {
                // WPF reads a single underscore as an access key marker, so doubling it shows the
                // address text unchanged. Address must be set before Header is read.
                return this.Address.Replace("_", "__"); //< You must call replace the _ character with the __ character if you want to allow _ in the text.
            }
        }

        /// <summary>
        /// アドレスを取得・設定します。
        /// </summary>
        public string Address
        {
            get
            {
                return m_address;
            }
            set
            {
                m_address = value;

                // Header is derived from Address, so both notifications are raised.
                NotifyPropertyChanged("Address");
                NotifyPropertyChanged("Header");
            }
        }

        /// <summary>
        /// アドレスを取得・設定します。
        /// </summary>
        public string RootAddress
        {
            get
            {
                return m_rootAddress;
            }
            set
            {
                // Raises no change notification. The value is set before the entry joins the
                // history and is only compared afterwards.
                m_rootAddress = value;
            }
        }

        /// <summary>
        /// 選択状態属性を取得・設定します。
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return m_isChecked;
            }
            set
            {
                m_isChecked = value;

                NotifyPropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// ビュー情報タイプを取得・設定します。
        /// </summary>
        public DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return m_viewItemInfoType;
            }
            set
            {
                m_viewItemInfoType = value;
            }
        }

        #endregion

        /// <summary>
        /// ToString() のオーバーライド。
        /// </summary>
        /// <returns>オーバーライド結果。</returns>
        public override string ToString()
        {
            return
                string.Format(
                    CultureInfo.InvariantCulture,
                    "base[{0}] Address:{1} IsChecked:{2}",
                    base.ToString(),
                    this.m_address,
                    this.m_isChecked);
        }
    }
}
