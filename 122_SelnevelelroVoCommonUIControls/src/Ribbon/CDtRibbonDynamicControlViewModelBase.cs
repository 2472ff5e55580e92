using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Windows.Media;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// A base model class that can be used when working with tab dynamically.
    /// </summary>
    public class CDtRibbonDynamicControlViewModelBase : CDtViewModelBase
    {
        #region IDynamicRibbonControl

        /// <summary>
        /// Gets or sets the unique key of Tab item. In most of case,
        /// this is a resource key for button when compile.
        /// </summary>
        public virtual string Id { get; set; }

       	/// <summary>Gets or sets the RibbonControlDescription. RibbonToolTipFooterDescription</summary>
		public virtual string Description
		{
			get;
			set;
		}

		/// <summary>Gets the IconImageSource. RibbonToolTipImageSource RibbonControlLargeImageSource RibbonControlSmallImageSource</summary>
		public virtual ImageSource IconImageSource
		{
			// Null unless a derived type overrides it. The same holds for IconSmallImageSource.
			get
            {
                return null;
            }
        }

		/// <summary>Gets the IconSmallImageSource. RibbonControlSmallImageSource</summary>
		public virtual ImageSource IconSmallImageSource
		{
			get
            {
                return null;
            }
        }

		/// <summary>Gets or sets the RibbonControlLabel. RibbonToolTipTitle</summary>
		public virtual string DisplayName
		{
			get;
			set;
		}

		/// <summary>Gets or sets the RibbonControlBackgroundColor. RibbonControlLargeImageSource RibbonControlSmallImageSource</summary>
		public virtual System.Drawing.Color Color
		{
			// This is a System.Drawing color, not a WPF media color.
			get;
			set;
		}

		/// <summary>Gets or sets the RibbonControlTooltipFooterImageSource. RibbonToolTipFooterImageSource</summary>
		public virtual ImageSource ToolTipImageSource
		{
			get;
			set;
		}

		/// <summary>Gets or sets the KeyGestureKey.</summary>
		public virtual KeyGesture ShortcutKey
		{
			// Nothing in this class keeps ShortcutKey and ShortcutKeyText in step; each is set on
			// its own.
			get; set;
        }

        /// <summary>Gets or sets the RibbonControlKeyTips. RibbonToolTipFooterTitle RibbonToolTipTitle</summary>
        public virtual string ShortcutKeyText
        {
            get;
            set;
        }

        /// <summary>
        /// A command that can be used to deal with down event of the
        /// Tab item
        /// </summary>
        public virtual ICommand Command
        {
            get;
            set;
        }

        /// <summary>
        /// A list of resources that will be applied automatically when the tab item is selected. Each item must 
        /// be exact name of the design resource in main resource dictionary for the product.
        /// </summary>
        public virtual IList<string> ContextResourceList
        {
            get
            {
                // Returns a new empty collection on every call, so items added to the result are
                // lost. Derived types override this to supply real entries.
                return new Collection<string>();
            }
        }
        #endregion
        #region Object

        /// <summary>
        /// Override the function due to the requirement that the content of this view model 
        /// should be identified and debugged easily in log. As a result, some important 
        /// information may be included.
        /// </summary>
        /// <returns>The inner information of variable.</returns>
        public override string ToString()
        {
            // Aggregate throws on an empty sequence, so null and empty lists get their own text.
            // Otherwise items are joined as "[a, b]". The getter is read up to three times here.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "base:[{0}], Id:{1}, DisplayName:{2}, Color:{3}, ShortcutKeyText:{4}, ContextResourceList:{5}",
                                                                                        base.ToString(),
                                                                                        this.Id,
                                                                                        this.DisplayName,
                                                                                        this.Color,
                                                                                        this.ShortcutKeyText,
                                                                                        this.ContextResourceList == null ? "(null)" :
                                                                                            this.ContextResourceList.Count <= 0 ? "(Count: 0)" :
                                                                                                "[" + this.ContextResourceList.Aggregate((x, y) => x + ", " + y) + "]"
                                );
        }

        #endregion
    }
}
