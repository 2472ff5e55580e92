/*
 * Describes one ribbon control inside the customization tree. On top of the shared base state it
 * adds its owning group, an optional dynamic-control view model, a KeyTip, an image, a lazily
 * created list of child controls and a link to a parent control. The group's CopyTo creates a
 * fresh instance per control, calls this CopyTo, then sets ParentGroup itself. It has to, because
 * this CopyTo copies only the base values, DynamicControl, IsDynamic, KeyTip and ImageSource.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// カスタマイズ用コントロール情報
    /// </summary>
    public class CDtRibbonCustomizeControlInfo : CDtRibbonCustomizeBaseInfo
    {
        /// <summary>
        /// リボングループ
        /// </summary>
        private CDtRibbonCustomizeGroupInfo _parentGroup;
        /// <summary>
        /// リボン動的コントロールViewModel
        /// </summary>
        private CDtRibbonDynamicControlViewModelBase _dynamicControl;
        /// <summary>
        /// リボン動的コントロールか
        /// </summary>
        private bool _isDynamic = false;
        /// <summary>
        /// KeyTip
        /// </summary>
        private string _keyTip;

        /// <summary>
        /// 画像
        /// </summary>
        private object _imageSource;

        /// <summary>
        /// サブコントロールリスト(リボンビルド用)
        /// </summary>
        private ObservableCollection<CDtRibbonCustomizeControlInfo> _subControls;

        /// <summary>
        /// リボンコントロールのParent情報
        /// </summary>
        private CDtRibbonCustomizeControlInfo _parentControl;

        /// <summary>
        /// 親リボングループ情報を取得します。
        /// </summary>
        public CDtRibbonCustomizeGroupInfo ParentGroup
        {
            get
            {
                return this._parentGroup;
            }
            set
            {
                // This setter notifies on every assignment with no equality check. DynamicControl
                // and ParentControl behave the same way.
                this._parentGroup = value;
                this.NotifyPropertyChanged("ParentGroup");
            }
        }

        /// <summary>
        /// リボン動的コントロールViewModelを取得します。
        /// 動的コントロールでない場合はnull
        /// </summary>
        public CDtRibbonDynamicControlViewModelBase DynamicControl
        {
            get
            {
                return this._dynamicControl;
            }
            set
            {
                // Nothing here keeps this value in step with IsDynamic. Each is set separately,
                // and CopyTo copies both.
                this._dynamicControl = value;
                this.NotifyPropertyChanged("DynamicControl");
            }
        }

        /// <summary>
        /// 動的コントロールか
        /// </summary>
        public bool IsDynamic
        {
            get
            {
                return this._isDynamic;
            }
            set
            {
                // This is a plain store with no PropertyChanged, so a binding to IsDynamic only
                // sees the value present when it first reads it.
                this._isDynamic = value;
            }
        }

        /// <summary>
        /// 取得を遅延させるコントロールであることを示す値です。
        /// </summary>
        internal bool IsDelayResourceControl 
        {
            // CopyTo does not transfer this auto-property, so a copied control starts with false.
            get;
            set;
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
                // The KeyTip setter raises no PropertyChanged.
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
        /// 子コントロールリスト
        /// </summary>
        public ObservableCollection<CDtRibbonCustomizeControlInfo> SubControls
        {
            get
            {
                // The list is created on first read, so SubControls never returns null. A control
                // whose list is never read holds no collection.
                if (this._subControls == null)
                {
                    this._subControls = new ObservableCollection<CDtRibbonCustomizeControlInfo>();
                }
                return this._subControls;
            }
        }

        /// <summary>
        /// 親コントロール情報
        /// </summary>
        public CDtRibbonCustomizeControlInfo ParentControl
        {
            get
            {
                return this._parentControl;
            }
            set
            {
                this._parentControl = value;
                this.NotifyPropertyChanged("ParentControl");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
         public CDtRibbonCustomizeControlInfo()
        {
        }
        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="i_controlInfo">対象リボンコントロール情報</param>
        /// <exception cref="ArgumentNullException">i_controlInfoがnull参照の場合</exception>
        public void CopyTo(CDtRibbonCustomizeControlInfo i_controlInfo)
        {
            if (i_controlInfo == null)
            {
                throw new ArgumentNullException("i_controlInfo");
            }
            // base copy
            base.CopyTo(i_controlInfo);
            // my copy
            i_controlInfo.DynamicControl = this.DynamicControl;
            // DynamicControl is assigned directly. SubControls, ParentControl, ParentGroup and
            // IsDelayResourceControl are not copied, so the target keeps its own values for them.
            i_controlInfo.IsDynamic = this.IsDynamic;
            i_controlInfo.KeyTip = this.KeyTip;
            i_controlInfo.ImageSource = this.ImageSource;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>ToString</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "Use CurrentCulture"),
         SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Use CurrentCulture")]
        public override string ToString()
        {
            // The base string is nested inside, so a non-dynamic control with no KeyTip prints as
            // [[...base fields...], IsDynamic: False, KeyTip: ].
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                                 "[{0}, IsDynamic: {1}, KeyTip: {2}]", 
                                 base.ToString(), this._isDynamic, this._keyTip);
        }
    }
}
