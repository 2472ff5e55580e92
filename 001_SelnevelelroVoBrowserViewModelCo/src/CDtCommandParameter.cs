/*
 * Describes one command request: the command id, the browser it is aimed at, whether the request
 * is synchronized across panes, whether the browser raised it itself, and a list of target items.
 * The constructor overloads chain from the shortest. Each one sets a single extra field on top of
 * the field initializers. The generic subclass adds one typed argument object. Its ToString turns
 * that argument into a log fragment; the base class logs nothing.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{

    #region CDtCommandParameter

    /// <summary>
    /// コマンド実行用パラメータ
    /// </summary>
    public class CDtCommandParameter
    {
        #region 宣言

        /// <summary> Id </summary>
        private DtCommandId m_id;

        /// <summary>面同期か否か</summary>
        private bool m_isSync;
  
        /// <summary>対象アイテムリスト</summary>
        private IList<IDtViewItemInfo> m_targetItems;

        /// <summary>対象ブラウザタイプ</summary>
        private DtBrowserType m_browserType = DtBrowserType.MainBrowser;

        /// <summary>コマンドIDが指定したブラウザによって引き起こされたかどうか</summary>
        /// <remarks>CDtBrowserPaneCommand.ExecuteFocusActivationを実行なら、falseで取得有り</remarks>
        private bool m_isFocus = true;

        #endregion

        #region プロパティ
        /// <summary>コンストラクタ</summary>
        /// <param name="i_id"></param>
        public CDtCommandParameter(DtCommandId i_id)
        {
            // Only the id is set here. Sync stays false, the browser type stays MainBrowser and
            // focus stays true, all from the field initializers.
            m_id = i_id;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_id"></param>
        /// <param name="i_isSync"></param>
        public CDtCommandParameter(DtCommandId i_id, bool i_isSync)
            : this(i_id)
        {
            // The shorter overload runs first, so the id is already set when the sync flag is
            // stored.
            m_isSync = i_isSync;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_id"></param>
        /// <param name="i_browserType"></param>
        /// <param name="i_isSync"></param>
        public CDtCommandParameter(DtCommandId i_id, DtBrowserType i_browserType, bool i_isSync)
            : this(i_id, i_isSync)
        {
            // Overloads that take a browser type replace the MainBrowser default. BrowserType also
            // stays writable through its property after construction.
            m_browserType = i_browserType;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_id"></param>
        /// <param name="i_browserType"></param>
        /// <param name="i_isSync"></param>
        /// <param name="i_isFocus"></param>
        public CDtCommandParameter(DtCommandId i_id, DtBrowserType i_browserType, bool i_isSync, bool i_isFocus)
            : this(i_id, i_browserType, i_isSync)
        {
            // This four-argument overload is the only way to make IsFocus false, because the
            // property has no setter.
            m_isFocus = i_isFocus;
        }

        /// <summary>Id</summary>
        public DtCommandId Id
        {
            get { return m_id; }
        }

        /// <summary>対象ブラウザタイプ</summary>
        public DtBrowserType BrowserType
        {
            get { return m_browserType; }
            // Unlike Id, IsSync and IsFocus, the browser type can be changed after construction.
            set { m_browserType = value; }
        }

        /// <summary>isSync</summary>
        public bool IsSync
        {
            get { return m_isSync; }
        }
        
        /// <summary>対象アイテムリスト</summary>
        public IList<IDtViewItemInfo> TargetItems
        {
            get
            {
                // The list is created on first read, so TargetItems never returns null. Callers
                // add to the returned collection rather than assigning a new one.
                if (null == m_targetItems)
                {
                    m_targetItems = new Collection<IDtViewItemInfo>();
                }
                return m_targetItems;
            }
        }

        /// <summary>callingId</summary>
        public DtCommandId CallingId { get; set; }

        /// <summary>コマンドIDが指定したブラウザによって引き起こされたかどうか</summary>
        public bool IsFocus
        {
            get { return m_isFocus; }
        }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列取得</summary>
        public override string ToString()
        {
            // The non-generic parameter contributes no log text. Only CDtCommandParameter<TArgs>
            // reports its argument.
            return string.Empty;
        }

        #endregion
    }

    #endregion

    #region CDtCommandParameter<TArgs>

    /// <summary>
    /// ジェネリック化コマンド実行用パラメータ
    /// </summary>
    public class CDtCommandParameter<TArgs> : CDtCommandParameter
    {
        #region 宣言
        /// <summary>TArgs</summary>
        private TArgs m_args;

        #endregion

        #region プロパティ

        /// <summary>コンストラクタ</summary>
        /// <param name="i_id"></param>
        /// <param name="i_args"></param>
        public CDtCommandParameter(DtCommandId i_id, TArgs i_args)
            : base(i_id)
        {
            // The argument is stored once and exposed read-only through Args; other overloads
            // differ only in which base constructor they chain to.
            m_args = i_args;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_id"></param>
        /// <param name="i_isSync"></param>
        /// <param name="i_args"></param>
        public CDtCommandParameter(DtCommandId i_id, bool i_isSync, TArgs i_args)
            : base(i_id, i_isSync)
        {
            m_args = i_args;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_id"></param>
        /// <param name="i_browserType"></param>
        /// <param name="i_isSync"></param>
        /// <param name="i_args"></param>
        public CDtCommandParameter(DtCommandId i_id, DtBrowserType i_browserType, bool i_isSync, TArgs i_args)
            : base(i_id, i_browserType, i_isSync)
        {
            m_args = i_args;
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_id"></param>
        /// <param name="i_browserType"></param>
        /// <param name="i_isSync"></param>
        /// <param name="i_isFocus"></param>
        /// <param name="i_args"></param>
        public CDtCommandParameter(DtCommandId i_id, DtBrowserType i_browserType, bool i_isSync, bool i_isFocus, TArgs i_args)
            : base(i_id, i_browserType, i_isSync, i_isFocus)
        {
            m_args = i_args;
        }

        /// <summary>Args</summary>
        public TArgs Args
        {
            get { return m_args; }
        }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列取得</summary>
        public override string ToString()
        {
            // A null argument produces an empty string before any type test is attempted.
            if (null == m_args)
            {
                return string.Empty;
            }

            // Arguments that implement IDtCommandArgs supply their own log text, and this test
            // runs before the int/enum test. For example, a CDtOpenArgs yields
            // Args[OpenTriggerType:… Address:…].
            IDtCommandArgs args = m_args as IDtCommandArgs;
            if (null != args)
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Args[{0}]",
                    args.ToCommandLogString()
                );
            }

            // Only int and enum values are printed directly. An int 5 gives Args[5], and an enum
            // gives Args[MemberName], because Enum.ToString returns the member name.
            if (m_args is int || m_args is Enum)
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Args[{0}]",
                    m_args.ToString()
                );
            }

            // Any other argument type, such as a string or a class that does not implement
            // IDtCommandArgs, is left out of the log.
            return string.Empty;
        }

        #endregion
    }

    #endregion
}
