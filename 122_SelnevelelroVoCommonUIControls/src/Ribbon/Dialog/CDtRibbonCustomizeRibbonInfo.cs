/*
 * Forms the root of the customization tree: a ribbon that holds its tabs in a lazily created
 * collection, plus a minimized flag and a version string, on top of the base state. CopyTo copies
 * these values and builds fresh tab copies whose ParentRibbon points at the target. Each tab in
 * turn copies its groups, and each group its controls. As a result DeepClone yields a full tree
 * that shares no tab, group or control node with the source.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
namespace Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog
{
    /// <summary>
    ///  カスタマイズ用リボン情報
    /// </summary>
    public class CDtRibbonCustomizeRibbonInfo : CDtRibbonCustomizeBaseInfo
    {
        /// <summary>
        /// リボンタブ情報一覧
        /// </summary>
        private ObservableCollection<CDtRibbonCustomizeTabInfo> _tabs;

        /// <summary>
        /// 折りたたみ状態か
        /// </summary>
        private bool _isMinimized;

        /// <summary>
        /// リボンビューの情報バージョン番号
        /// </summary>
        private string _version;

        /// <summary>
        /// リボンタブ情報一覧を取得または設定します。
        /// </summary>
        public ObservableCollection<CDtRibbonCustomizeTabInfo> Tabs
        {
            get 
            {
                if (this._tabs == null)
                {
                    // The collection is created on first read, so Tabs never returns null.
                    this._tabs = new ObservableCollection<CDtRibbonCustomizeTabInfo>();
                }
                return this._tabs; 
            }
        }

        /// <summary>
        /// 折りたたみ状態かどうか
        /// </summary>
        public bool IsMinimized
        {
            get
            {
                return this._isMinimized;
            }
            set
            {
                // IsMinimized notifies on every assignment, while the Version setter below raises
                // no notification at all.
                this._isMinimized = value;
                this.NotifyPropertyChanged("IsMinimized");
            }
        }

        /// <summary>
        /// リボンビューの情報バージョン番号
        /// </summary>
        public string Version
        {
            get
            {
                return this._version;
            }
            set
            {
                this._version = value;
            }
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
       public CDtRibbonCustomizeRibbonInfo()
        {
            try
            {
                // The constructor only logs its start and end, so each new instance, DeepClone
                // included, writes two log entries.
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);


            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>ToString</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "Use CurrentCulture"),
         SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "5", Justification = "Use CurrentCulture")]
         public override string ToString()
         {
             // Tabs.Count is read through the field, so a ribbon whose Tabs was never read reports
             // 0 and its collection is not created.
             return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                 "[{0}, IsMinimized: {1}, Version: {2}, Tabs.Count: {3}]",
                                 base.ToString(), this._isMinimized, this._version, (this._tabs != null) ? this._tabs.Count : 0);
        }

         /// <summary>
         /// Copy
         /// </summary>
         /// <param name="i_ribbonInfo">対象リボン情報</param>
         /// <exception cref="ArgumentNullException">i_ribbonInfoがnull参照の場合</exception>
         public void CopyTo(CDtRibbonCustomizeRibbonInfo i_ribbonInfo)
         {
             if (i_ribbonInfo == null)
             {
                 throw new ArgumentNullException("i_ribbonInfo");
             }
             // リボンインフォのコピー
             // base copy
             base.CopyTo(i_ribbonInfo);
             // my copy
             i_ribbonInfo.Version = this.Version;
             i_ribbonInfo.IsMinimized = this.IsMinimized;
             // Tab copies are appended to whatever the target already holds. tabInfo.CopyTo leaves
             // ParentRibbon null, so it is set here afterwards. For example, 4 tabs with 3 groups
             // each produce 4 new tab instances and 12 new group instances.
             foreach (CDtRibbonCustomizeTabInfo tabInfo in this.Tabs)
             {
                 CDtRibbonCustomizeTabInfo newTabInfo = new CDtRibbonCustomizeTabInfo();
                 tabInfo.CopyTo(newTabInfo);
                 newTabInfo.ParentRibbon = i_ribbonInfo;
                 i_ribbonInfo.Tabs.Add(newTabInfo);         }
         }

         /// <summary>
         /// Deep Copyを行い、ディープコピーされたRibbonCustomizeRibbonInfo情報を返します。
         /// </summary>
         /// <returns>
         /// ディープコピーされたRibbonCustomizeRibbonInfo情報
         /// </returns>
         public CDtRibbonCustomizeRibbonInfo DeepClone()
         {
             // Because the clone starts empty, the result holds only the copied tabs. Its
             // constructor logs just like any other new instance.
             CDtRibbonCustomizeRibbonInfo ribbonInfo = new CDtRibbonCustomizeRibbonInfo();
             this.CopyTo(ribbonInfo);
             return ribbonInfo;
         }
    }
}
