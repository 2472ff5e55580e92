/*
 * Holds the state that every node of the ribbon customization tree shares, as bindable properties
 * on top of CDtViewModelBase: an ID, a mode, label text or a label resource key, and flags for
 * label customization, expansion, selection, customization, contextual and modal. Each setter
 * stores its field and raises NotifyPropertyChanged with the property name. ID, Label,
 * LabelResourceKey, IsExpanded and IsSelected raise it only when the value changes, while Mode and
 * the remaining flags raise it on every assignment. CopyTo moves all ten values into another
 * instance through those setters. The ribbon, tab, group and control subclasses call it first from
 * their own CopyTo, then copy their extra members.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    /// リボンViewのカスタマイズ情報の基底クラス
    /// </summary>
    public abstract class CDtRibbonCustomizeBaseInfo : CDtViewModelBase
    {
        /// <summary>
        /// id
        /// </summary>
        private string _id;

        /// <summary>
        /// モード情報
        /// </summary>
        private string _mode;

        /// <summary>
        /// ラベル文字列
        /// </summary>
        private string _label;

       /// <summary>
        /// ラベル文章リソースキー
        /// </summary>
        private string _labelResourceKey;


        /// <summary>
        /// ラベル変更
        /// </summary>
        private bool _isLabelCustomize;

        /// <summary>
        /// 展開しているか
        /// </summary>
        private bool _isExpanded;

        /// <summary>
        /// 選択されているか
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// カスタマイズしているか
        /// </summary>
        private bool _isCustomize;

        /// <summary>
        /// ContextualTabGroupに含まれているか
        /// </summary>
        private bool _isContextual;

        /// <summary>
        /// モーダル要素か
        /// </summary>
        private bool _isModal;

        /// <summary>
        /// Constructor
        /// リボンビュー情報
        /// </summary>
        protected CDtRibbonCustomizeBaseInfo()
        {
        }

        /// <summary>
        /// リボンID
        /// </summary>
        public string ID
        {
            get
            {
                return this._id;
            }
            set
            {
                // The static string.Equals treats two nulls as equal and does not throw on a null
                // argument, so assigning the same text or null over null raises no notification.
                if (!string.Equals(this._id, value))
                {
                    this._id = value;
                    // The name passed here must match the property name exactly, because bindings
                    // match the PropertyChanged notification by that string.
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// モード情報
        /// </summary>
        public string Mode
        {
            get
            {
                return this._mode;
            }
            set
            {
                // There is no equality check here, unlike ID and Label, so assigning the current
                // mode again still raises PropertyChanged.
                this._mode = value;
                this.NotifyPropertyChanged("Mode");
            }
        }

        /// <summary>
        /// ラベル文章
        /// </summary>
        public string Label
        {
            get
            {
                return this._label;
            }
            set
            {
                if (!string.Equals(this._label, value))
                {
                    this._label = value;
                    this.NotifyPropertyChanged("Label");
                }
            }
        }

        /// <summary>
        /// ラベル文章リソースキー
        /// </summary>
        public string LabelResourceKey
        {
            get
            {
                return this._labelResourceKey;
            }
            set
            {
                if (!string.Equals(this._labelResourceKey, value))
                {
                    this._labelResourceKey = value;
                    this.NotifyPropertyChanged("LabelResourceKey");
                }
            }
        }

        /// <summary>
        /// ラベルが変更されたか
        /// </summary>
        public bool IsLabelCustomize
        {
            get
            {
                return this._isLabelCustomize;
            }
            set
            {
                // This setter always notifies, even when the value is unchanged. IsCustomize,
                // IsContextual and IsModal behave the same way.
                this._isLabelCustomize = value;
                this.NotifyPropertyChanged("IsLabelCustomize");
            }
        }


        /// <summary>
        /// 展開しているかどうか
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this._isExpanded;
            }
            set
            {
                // object.Equals boxes both bools and compares them by value. For example, setting
                // true while the field is already true skips the notification.
                if (!object.Equals(this._isExpanded, value))
                {
                    this._isExpanded = value;
                    this.NotifyPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// 選択されているかどうか
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                // The same change-only rule as IsExpanded applies, so re-applying the current
                // selection state raises nothing.
                if (!object.Equals(this._isSelected, value))
                {
                    this._isSelected = value;
                    this.NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// カスタマイズしているかどうか
        /// </summary>
        public bool IsCustomize
        {
            get
            {
                return this._isCustomize;
            }
            set
            {
                this._isCustomize = value;
                this.NotifyPropertyChanged("IsCustomize");
            }
        }

        /// <summary>
        /// ContextualTabGroupに含まれているか
        /// </summary>
        public bool IsContextual
        {
            get
            {
                return this._isContextual;
            }
            set
            {
                this._isContextual = value;
                this.NotifyPropertyChanged("IsContextual");
            }
        }

        /// <summary>
        /// モーダル要素かどうか
        /// </summary>
        public bool IsModal
        {
            get
            {
                return this._isModal;
            }
            set
            {
                this._isModal = value;
                this.NotifyPropertyChanged("IsModal");
            }
        }
        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="i_baseInfo">対象インスタンス</param>
        /// <exception cref="ArgumentNullException">i_baseInfoがnull参照の場合</exception>
        public void CopyTo(CDtRibbonCustomizeBaseInfo i_baseInfo)
        {
            // A null target is rejected before anything is written, so the call either copies
            // everything or nothing.
            if (i_baseInfo == null)
            {
                throw new ArgumentNullException("i_baseInfo");
            }

            // Every value goes through the target's public setters, so the target raises
            // PropertyChanged as it is filled. The flags are written before ID, Mode, Label and
            // LabelResourceKey, so a listener on a flag still sees the target's old ID at that
            // moment.
            i_baseInfo.IsLabelCustomize = this.IsLabelCustomize;
            i_baseInfo.IsExpanded = this.IsExpanded;
            i_baseInfo.IsSelected = this.IsSelected;
            i_baseInfo.IsCustomize = this.IsCustomize;
            i_baseInfo.IsContextual = this.IsContextual;
            i_baseInfo.IsModal = this.IsModal;
            i_baseInfo.ID = this.ID;
            i_baseInfo.Mode = this.Mode;
            i_baseInfo.Label = this.Label;
            i_baseInfo.LabelResourceKey = this.LabelResourceKey;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>ToString</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "Use CurrentCulture")]
        public override string ToString()
        {
            // This reads the fields directly and puts base.ToString() first. A null field formats
            // as empty text, so an instance with ID "tab1" and no mode prints as [<base text>,
            // ID:tab1, Mode:, Label:..., LabelResourceKey:..., IsCustomize:False]. Only
            // IsCustomize of the flags is included.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                 "[{0}, ID:{1}, Mode:{2}, Label:{3}, LabelResourceKey:{4}, IsCustomize:{5}]",
                                 base.ToString(), this._id,this._mode, this._label, this._labelResourceKey, this._isCustomize);

        }
    }
}
