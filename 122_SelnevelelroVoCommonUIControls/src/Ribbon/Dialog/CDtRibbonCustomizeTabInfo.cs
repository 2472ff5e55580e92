/*
 * Describes one ribbon tab in the customization tree: its groups in a lazily created collection, a
 * link to the owning ribbon, visibility and a KeyTip, on top of the base state. CopyTo copies
 * these and creates a fresh group copy for each group, with ParentTab pointing at the target. It
 * then leaves the target's own ParentRibbon null for the ribbon's CopyTo to set.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    ///  カスタマイズ用タブ情報
    /// </summary>
    public class CDtRibbonCustomizeTabInfo : CDtRibbonCustomizeBaseInfo
    {
        /// <summary>
        /// リボングループ情報一覧
        /// </summary>
        private ObservableCollection<CDtRibbonCustomizeGroupInfo> _groups;

        /// <summary>
        /// リボン情報
        /// </summary>
        private CDtRibbonCustomizeRibbonInfo _parentRibbon;
        /// <summary>
        /// 表示非表示
        /// </summary>
        private bool _isVisible;

        /// <summary>
        /// KeyTip
        /// </summary>
        private string _keyTip;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtRibbonCustomizeTabInfo()
        {
        }
        /// <summary>
        /// リボングループ情報一覧を取得します。
        /// </summary>
        public ObservableCollection<CDtRibbonCustomizeGroupInfo> Groups
        {
            get
            {
                if (this._groups == null)
                {
                    // The collection is created on first read, so Groups never returns null.
                    this._groups = new ObservableCollection<CDtRibbonCustomizeGroupInfo>();
                }
                return this._groups;
            }
        }

        /// <summary>
        /// リボン情報
        /// </summary>
        public CDtRibbonCustomizeRibbonInfo ParentRibbon
        {
            get
            {
                return this._parentRibbon;
            }
            set
            {
                this._parentRibbon = value;
                this.NotifyPropertyChanged("ParentRibbon");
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
                // This notifies on every assignment, unlike the group's IsVisible. The dialog's
                // Space-key handler flips this value when a tab is selected.
                this._isVisible = value;
                this.NotifyPropertyChanged("IsVisible");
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
                // The KeyTip setter raises no PropertyChanged.
                this._keyTip = value;
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>ToString</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "Use CurrentCulture")]
        public override string ToString()
        {
            // The output also includes the inherited IsContextual and IsModal flags. A tab whose
            // Groups was never read reports 0 groups without the collection being created.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                 "[{0}, IsVisible: {1}, KeyTip: {2}, Groups.Count: {3}, IsContextual: {4}, IsModal: {5}]",
                                 base.ToString(), this._isVisible, this._keyTip, (this._groups != null) ? this._groups.Count : 0, this.IsContextual, this.IsModal);
        }
        /// <summary>
        /// Copy
        /// </summary>
        /// <param name="i_tabInfo">対象リボンタブ情報</param>
        /// <exception cref="ArgumentNullException">i_tabInfoがnull参照の場合</exception>
        public void CopyTo(CDtRibbonCustomizeTabInfo i_tabInfo)
        {
            if (i_tabInfo == null)
            {
                throw new ArgumentNullException("i_tabInfo");
            }

            // base copy
            base.CopyTo(i_tabInfo);
            // my copy
            i_tabInfo.IsVisible = this.IsVisible;
            i_tabInfo.KeyTip = this.KeyTip;
            // Group copies are appended after any groups the target already has. Each
            // groupInfo.CopyTo ends by clearing ParentTab, so ParentTab is assigned only after
            // that call returns.
            foreach (CDtRibbonCustomizeGroupInfo groupInfo in this.Groups)
            {
                CDtRibbonCustomizeGroupInfo newGroupInfo = new CDtRibbonCustomizeGroupInfo();
                groupInfo.CopyTo(newGroupInfo);

                newGroupInfo.ParentTab = i_tabInfo;
                i_tabInfo.Groups.Add(newGroupInfo);
            }
            // Clearing ParentRibbon detaches the copied tab from any ribbon.
            // CDtRibbonCustomizeRibbonInfo.CopyTo assigns the new ribbon once this method returns.
            i_tabInfo.ParentRibbon = null;
        }

    }
}
