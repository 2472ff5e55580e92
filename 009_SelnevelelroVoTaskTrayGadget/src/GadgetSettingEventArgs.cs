/*
 * Carries the information passed with a gadget settings event: an owner window, a list of printers
 * to add and a list of printers to remove. Callers fill the lists through SetAddPrinterList and
 * SetRemovePrinterList, and readers get them back through the read-only AddPrinterList and
 * RemovePrinterList properties. ToString reports only how many entries each list holds.
 */
namespace Selnevel.elroVo.TaskTray.Gadget
{
    using System;
    using System.Collections.Generic;
    #region Using
    using System.Globalization;
    using System.Windows;
    #endregion

    /// <summary>
    /// ガジェットダイアログ情報クラス
    /// </summary>
    public class GadgetSettingEventArgs : EventArgs
    {
        /// <summary>
        /// AddPrinterList
        /// </summary>
        private IList<CDtPrinterData> m_addPrinterList = null;

        /// <summary>
        /// Owner
        /// </summary>
        public Window Owner
        {
            // Holds null until a caller assigns a window; nothing in this class reads or checks
            // it.
            get;
            set;
        }

        /// <summary>
        /// AddPrinterList
        /// </summary>
        public IList<CDtPrinterData> AddPrinterList
        {
            get
            {
                // Returns the same list object last passed to SetAddPrinterList, or null if it was
                // never called.
                return this.m_addPrinterList;
            }
        }

        /// <summary>
        /// SetAddPrinterList
        /// </summary>
        /// <param name="i_printerList">i_printerList</param>
        public void SetAddPrinterList(IList<CDtPrinterData> i_printerList)
        {
            // Keeps the caller's reference rather than a copy, so later changes to that list show
            // through AddPrinterList; passing null clears it.
            this.m_addPrinterList = i_printerList;
        }

        /// <summary>
        /// RemovePrinterList
        /// </summary>
        private IList<CDtPrinterData> m_removePrinterList = null;

        /// <summary>
        /// RemovePrinterList
        /// </summary>
        public IList<CDtPrinterData> RemovePrinterList
        {
            get
            {
                // Returns the same list object last passed to SetRemovePrinterList, or null if it
                // was never called.
                return this.m_removePrinterList;
            }
        }

        /// <summary>
        /// SetRemovePrinterList
        /// </summary>
        /// <param name="i_printerList">i_printerList</param>
        public void SetRemovePrinterList(IList<CDtPrinterData> i_printerList)
        {
            // Works like SetAddPrinterList: keeps the reference as given, and null clears it.
            this.m_removePrinterList = i_printerList;
        }
        //------------------------------------------------------------------
        //		constructor/destructor
        //------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public GadgetSettingEventArgs()
        {
        }

        //------------------------------------------------------------------
        //		public member method
        //------------------------------------------------------------------
        /// <summary>
        /// 内容を文字列化します
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Null and empty lists both print as 0. For example, three printers to add and no
            // remove list gives "addList=[3], removeList=[0]".
            return string.Format(
                CultureInfo.CurrentCulture,
                "addList=[{0}], removeList=[{1}]",
                (this.m_addPrinterList != null && this.m_addPrinterList.Count > 0) ? this.m_addPrinterList.Count.ToString(CultureInfo.InvariantCulture) : "0",
                (this.m_removePrinterList != null && this.m_removePrinterList.Count > 0) ? this.m_removePrinterList.Count.ToString(CultureInfo.InvariantCulture) : "0");
        }
    }
}
