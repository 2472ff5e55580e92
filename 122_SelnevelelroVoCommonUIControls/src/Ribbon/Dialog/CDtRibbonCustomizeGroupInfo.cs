/*
 * Describes one ribbon group in the customization tree. On top of the base state it holds the
 * group's controls in a lazily created collection, a link to its tab, visibility, a default-group
 * flag, KeyTips for the group and its launcher button, and an image kept as an untyped object.
 * GetGroupImageSource turns that object into a WPF ImageSource on demand. CopyTo builds a copy
 * with fresh control instances whose ParentGroup points at the new group, and it leaves ParentTab
 * null so the tab's CopyTo can attach the copy to its own new tab. DeepClone wraps CopyTo to
 * produce a brand-new instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// カスタマイズ用グループ情報
    /// </summary>
    public class CDtRibbonCustomizeGroupInfo : CDtRibbonCustomizeBaseInfo
    {
        /// <summary>
        /// リボンコントロール情報一覧
        /// </summary>
        private ObservableCollection<CDtRibbonCustomizeControlInfo> _controls;

        /// <summary>
        /// リボンタブ情報
        /// </summary>
        private CDtRibbonCustomizeTabInfo _parentTab;
        /// <summary>
        /// 表示非表示
        /// </summary>
        private bool _isVisible;

        /// <summary>
        /// リボングループにデフォルトで追加されているグループか
        /// </summary>
        private bool _isAddDefaultGroup = false;

        /// <summary>
        /// KeyTip
        /// </summary>
	    private string _keyTip;

        /// <summary>
        /// 画像
        /// </summary>
        private object _imageSource;

        /// <summary>
        /// グループ起動ボタンのKeyTip
        /// </summary>
        private string _launcherButtonKeyTip;

        /// <summary>
        /// リボンコントロール情報一覧を取得します。
        /// </summary>
        public ObservableCollection<CDtRibbonCustomizeControlInfo> Controls
        {
            get 
            {
                // The collection is created on first read, so Controls never returns null and
                // CopyTo can add to a target's list without checks.
                if (this._controls == null)
                {
                    this._controls = new ObservableCollection<CDtRibbonCustomizeControlInfo>();
                }
                return this._controls; 
            }
        }

        /// <summary>
        /// リボンタブ情報を取得または設定します。
        /// </summary>
        public CDtRibbonCustomizeTabInfo ParentTab
        {
            get
            {
                return this._parentTab;
            }
            set
            {
                // Only a tab that differs according to object.Equals raises PropertyChanged, so
                // assigning null over null is silent.
                if (!object.Equals(this._parentTab, value))
                {
                    this._parentTab = value;
                    this.NotifyPropertyChanged("ParentTab");
                }
            }
        }

        /// <summary>
        /// 表示非表示を取得または設定します。
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return this._isVisible;
            }
            set
            {
                // This notifies only on change, unlike the tab's IsVisible, which notifies on
                // every set. The dialog's Space-key handler flips this value.
                if (!object.Equals(this._isVisible, value))
                {
                    this._isVisible = value;
                    this.NotifyPropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>
        /// リボングループにデフォルトで追加されているグループかどうか
        /// </summary>
        public bool IsAddDefaultGroup
        {
            get
            {
                return this._isAddDefaultGroup;
            }
            set
            {
                // This setter notifies on every assignment, with no equality check.
                this._isAddDefaultGroup = value;
                this.NotifyPropertyChanged("IsAddDefaultGroup");
            }
        }

        /// <summary>
        /// KeyTip
        /// </summary>
        public string KeyTip
        {
            get
            {
                return this._keyTip;
            }
            set
            {
                // The setters for KeyTip and LauncherButtonKeyTip raise no PropertyChanged.
                this._keyTip = value;
            }
        }

        /// <summary>
        /// 画像情報
        /// </summary>
        public object ImageSource
        {
            get
            {
                return this._imageSource;
            }
            set
            {
                if (!object.Equals(this._imageSource, value))
                {
                    this._imageSource = value;
                    this.NotifyPropertyChanged("ImageSource");
                }
            }
        }

        /// <summary>
        /// グループ起動ボタンのKeyTip
        /// </summary>
        public string LauncherButtonKeyTip
        {
            get
            {
                return this._launcherButtonKeyTip;
            }
            set
            {
                this._launcherButtonKeyTip = value;
            }
        }

        /// <summary>
        /// 取得を遅延させるコントロールであることを示す値です。
        /// </summary>
        internal bool IsDelayResourceControl
        {
            // CopyTo does not transfer this auto-property, so a clone starts with false.
            get;
            set;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtRibbonCustomizeGroupInfo()
        {
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>ToString</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "Use CurrentCulture")]
        public override string ToString()
        {
            // Controls.Count is read through the field, so a group whose Controls was never read
            // reports 0 and its collection is not created.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                 "[{0}, IsVisible: {1}, ImageSource: {2}, IsAddDefaultGroup: {3}, KeyTip: {4}, Controls.Count: {5}]",
                                 base.ToString(), this._isVisible, this._imageSource, this._isAddDefaultGroup, this._keyTip, (this._controls != null) ? this._controls.Count : 0);
        }
        /// <summary>
        /// GroupImageSourceの取得
        /// </summary>
        /// <returns>GroupImageSource</returns>
        public ImageSource GetGroupImageSource()
        {
            // Stays null, and null is returned, when ImageSource is null.
            ImageSource imageSource = null;
            // ImageSourceが空でない場合、pack URI、パス、byte[]のいずれの場合も、ImageSourceに変換する
            if (this.ImageSource != null)
            {
                // ここで、Stringからcastする場合のみ、取得できないです、理由はなしです。
                if (this.ImageSource is string)
                {
                    // A string is parsed with the Uri constructor and loaded into a BitmapImage.
                    // The result is non-null, so the converter fallback below is skipped.
                    imageSource = new BitmapImage(new Uri(this.ImageSource as string));
                }
                else
                {
                    // An object that already is an ImageSource is returned as is. Anything else,
                    // such as a byte array, leaves the result null here.
                    imageSource = this.ImageSource as ImageSource;
                }

                if (imageSource == null)
                {
                    // ImageSourceConverter handles the remaining kinds, such as byte arrays,
                    // streams and Uri objects. For a kind it does not support, ConvertFrom throws.
                    ImageSourceConverter converter = new ImageSourceConverter();
                    imageSource = converter.ConvertFrom(this.ImageSource) as ImageSource;
                }
            }
            return imageSource;
        }

        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="i_groupInfo">対象リボングループ情報</param>
        /// <exception cref="ArgumentNullException">i_groupInfoがnull参照の場合</exception>
        public void CopyTo(CDtRibbonCustomizeGroupInfo i_groupInfo)
        {

            if (i_groupInfo == null)
            {
                throw new ArgumentNullException("i_groupInfo");
            }

            // base copy
            base.CopyTo(i_groupInfo);
            // my copy
            i_groupInfo.IsVisible = this.IsVisible;
            i_groupInfo.IsAddDefaultGroup = this.IsAddDefaultGroup;
            i_groupInfo.KeyTip = this.KeyTip;
            i_groupInfo.LauncherButtonKeyTip = this.LauncherButtonKeyTip;
            i_groupInfo.ImageSource = this.ImageSource;

            // Each control is copied into a new instance and re-parented to the target. Existing
            // entries in the target's Controls are kept and the copies appended, so copying 3
            // controls into a group that already holds 2 leaves it with 5.
            foreach (CDtRibbonCustomizeControlInfo controlInfo in this.Controls)
            {
                CDtRibbonCustomizeControlInfo newControlInfo = new CDtRibbonCustomizeControlInfo();
                controlInfo.CopyTo(newControlInfo);
                // This is set after controlInfo.CopyTo, because that method never touches
                // ParentGroup.
                newControlInfo.ParentGroup = i_groupInfo;
                i_groupInfo.Controls.Add(newControlInfo);
            }
            // Clearing ParentTab detaches the copy from any tab. CDtRibbonCustomizeTabInfo.CopyTo
            // sets the new tab only after this call returns, so the link survives.
            i_groupInfo.ParentTab = null;

        }

        /// <summary>
        /// Deep Copyを行い、ディープコピーされたRibbonCustomizeGroupInfo情報を返します。
        /// </summary>
        /// <returns>
        /// ディープコピーされたRibbonCustomizeGroupInfo情報
        /// </returns>
        public CDtRibbonCustomizeGroupInfo DeepClone()
        {
            // Because the clone starts empty, its Controls holds exactly the copied controls and
            // its ParentTab is null.
            CDtRibbonCustomizeGroupInfo groupInfo = new CDtRibbonCustomizeGroupInfo();
            this.CopyTo(groupInfo);
            return groupInfo;
        }
    }
}
