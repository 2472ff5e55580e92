/*
 * Holds a width, a page name and a paper name as bindable state. Each setter raises a change
 * notification through the base class only when the new value differs from the stored one.
 * ToString joins the base text with all three values.
 */
using System.Text;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    /// ペーパー名とページ名を保持する ViewModel
    /// </summary>
    public class CDtNameViewModel : CDtViewModelBase
    {
        /// <summary>　クラス名称　</summary>
        private const string CLASS_NAME = "CDtNameViewModel";

        /// <summary>
        /// 幅
        /// </summary>
        private double _width;

        /// <summary>
        /// ページ名
        /// </summary>
        private string _pageName;

        /// <summary>
        /// ペーパー名
        /// </summary>
        private string _paperName;

        /// <summary>
        /// 幅の取得・設定を行います
        /// </summary>
        public double Width
        {
            get { return this._width; }
            set
            {
                // The check uses !=, so assigning NaN while NaN is stored still counts as a change
                // and raises the notification again.
                if (this._width != value)
                {
                    this._width = value;
                    this.NotifyPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// ページ名の取得・設定を行います
        /// </summary>
        public string PageName
        {
            get { return this._pageName; }

            set
            {
                // The static string.Equals compares ordinally and accepts nulls. Setting null over
                // null is no change, but setting an empty string over null is a change and
                // notifies.
                if (!string.Equals(this._pageName, value))
                {
                    this._pageName = value;
                    this.NotifyPropertyChanged("PageName");
                }
            }
        }

        /// <summary>
        /// ペーパー名の取得・設定を行います
        /// </summary>
        public string PaperName
        {
            get { return this._paperName; }
            set
            {
                // The same null-tolerant ordinal comparison as PageName applies here. Reassigning
                // an equal string raises nothing.
                if (!string.Equals(this._paperName, value))
                {
                    this._paperName = value;
                    this.NotifyPropertyChanged("PaperName"); 
                }
            }
        }

        /// <summary>
        /// <c>CDtNameViewModel</c>クラスのデフォルトのインスタンスを生成します。
        /// </summary>
        public CDtNameViewModel()
        {
        }

        /// <summary>
        /// 値を取得します。
        /// </summary>
        /// <returns>値</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("Base: ").Append(base.ToString());
            builder.Append(" Width: ").Append(this.Width);
            // A null name appends nothing, so the label is followed by an empty value rather than
            // the text "null".
            builder.Append(" PageName: ").Append(this.PageName);
            builder.Append(" PaperName: ").Append(this.PaperName);

            return builder.ToString();
        }
    }
}
