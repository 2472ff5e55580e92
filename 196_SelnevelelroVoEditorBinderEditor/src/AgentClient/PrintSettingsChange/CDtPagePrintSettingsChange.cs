/*
 * Changes per-page print settings through the facade access agent in one of four modes: clear all,
 * apply, remove one attribute, or set one attribute. Each constructor accepts exactly one mode and
 * rejects any other, so the fields stored always match the mode. DoAction picks the facade call
 * from the mode and then always queues a capability cache check job. DoAction is protected and is
 * run by the nested CDtExecutor in CDtPrintSettingsChange. That executor calls
 * ModifiedExceptUndoRedo on the save manager afterwards. The private parameterless constructor
 * passes null to the base, which throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange
{
    /// <summary>
    /// ページ印刷設定変更クラス
    /// </summary>
    /// <example>
    ///   CDtPrintSettingsChange pageAllClear = new CDtPagePrintSettingsChange(facadeAccessAgent, CDtPagePrintSettingsChange.DtOperationType.Clear);
    /// </example>
    internal class CDtPagePrintSettingsChange : CDtPrintSettingsChange
    {
        /// <summary>
        /// ページ編集の変更操作を定義する列挙型。
        /// </summary>
        internal enum DtOperationType
        {
            /// <summary>
            /// ページのDPAT設定をクリアします。
            /// </summary>
            Clear,

            /// <summary>
            /// 指定ページに対して設定を適用します。
            /// </summary>
            Apply,

            /// <summary>
            /// 指定ページから指定属性値を削除します。
            /// </summary>
            Remove,

            /// <summary>
            /// 指定ページに対して指定属性値を設定します。
            /// </summary>
            Set
        }

        /// <summary>
        /// 変更操作を設定します。
        /// </summary>
        private DtOperationType m_operationType;

        /// <summary>
        /// 現在のページのインデックスを設定します。
        /// </summary>
        private int m_currentPageIndex;

        /// <summary>
        /// 対象属性と属性値のベアを設定します。
        /// </summary>
        private KeyValuePair<DtAttribute, object> m_targetAttributeValue;

        /// <summary>
        /// 対象ページのインデックスリストを設定します。
        /// </summary>
        private IList<int> m_targetPageIndexList;

        /// <summary>
        /// インスタンスの初期化を行います。
        /// </summary>
        /// <exception cref="ArgumentNullException">i_facadeAccessAgentがnullの場合</exception>
        private CDtPagePrintSettingsChange()
            : base(null)
        {
        }

        /// <summary>
        /// インスタンスの初期化を行います。Clear操作専用。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードアクセスエージェント</param>
        /// <param name="i_operationType">変更操作種別</param>
        /// <exception cref="ArgumentNullException">i_facadeAccessAgentがnullの場合</exception>
        /// <exception cref="ArgumentException">i_operationTypeがDtOperationType.Clear以外の場合</exception>
        internal CDtPagePrintSettingsChange(CDtFacadeAccessAgent i_facadeAccessAgent, CDtPagePrintSettingsChange.DtOperationType i_operationType)
            : base(i_facadeAccessAgent)
        {
            // The two-argument constructor only allows Clear. For example, passing Apply here
            // throws ArgumentException, so the wrong overload cannot create a half-filled object.
            if (i_operationType != CDtPagePrintSettingsChange.DtOperationType.Clear)
            {
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            // Clear needs no page index or list, so those fields stay at 0 and null.
            m_operationType = i_operationType;
        }

        /// <summary>
        /// インスタンスの初期化を行います。Apply操作専用。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードアクセスエージェント</param>
        /// <param name="i_operationType">変更操作種別</param>
        /// <param name="i_currentPageIndex">現在のページインデックス</param>
        /// <param name="i_targetPageIndexList">変更対象のページインデックスリスト</param>
        /// <exception cref="ArgumentNullException">i_facadeAccessAgentがnullの場合、
        ///                                         i_targetPageIndexListがnullの場合</exception>
        /// <exception cref="ArgumentException">i_operationTypeがDtOperationType.Apply以外の場合</exception>
        internal CDtPagePrintSettingsChange(CDtFacadeAccessAgent i_facadeAccessAgent, CDtPagePrintSettingsChange.DtOperationType i_operationType, int i_currentPageIndex, IList<int> i_targetPageIndexList)
            : base(i_facadeAccessAgent)
        {
            // Only Apply is accepted here; Remove and Set have their own overloads with attribute
            // arguments.
            if (i_operationType != CDtPagePrintSettingsChange.DtOperationType.Apply)
            {
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            // The list is checked for null because it is copied below. The current page index is
            // not checked.
            if (i_targetPageIndexList == null)
            {
                throw new ArgumentNullException("i_targetPageIndexList");
            }

            m_operationType = i_operationType;
            m_currentPageIndex = i_currentPageIndex;
            // The list is copied, so later changes to the caller's list do not affect this change.
            // For example, clearing it after construction still leaves the original indices here.
            m_targetPageIndexList = new List<int>(i_targetPageIndexList);
        }

        /// <summary>
        /// インスタンスの初期化を行います。Remove操作専用。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードアクセスエージェント</param>
        /// <param name="i_operationType">変更操作種別</param>
        /// <param name="i_currentPageIndex">現在のページインデックス</param>
        /// <param name="i_targetPageIndexList">変更対象のページインデックスリスト</param>
        /// <param name="i_targetAttribute">変更対象の属性値</param>
        /// <exception cref="ArgumentNullException">
        ///   i_facadeAccessAgentがnullの場合、
        ///   i_targetPageIndexListがnullの場合
        /// </exception>
        /// <exception cref="ArgumentException">i_operationTypeがDtOperationType.Remove以外の場合</exception>
        internal CDtPagePrintSettingsChange(CDtFacadeAccessAgent i_facadeAccessAgent, CDtPagePrintSettingsChange.DtOperationType i_operationType, int i_currentPageIndex, IList<int> i_targetPageIndexList, DtAttribute i_targetAttribute)
            : base(i_facadeAccessAgent)
        {
            // Only Remove is accepted by this overload.
            if (i_operationType != CDtPagePrintSettingsChange.DtOperationType.Remove)
            {
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            // The null check comes after the mode check, so a wrong mode is reported first even if
            // the list is also null.
            if (i_targetPageIndexList == null)
            {
                throw new ArgumentNullException("i_targetPageIndexList");
            }

            m_operationType = i_operationType;
            m_currentPageIndex = i_currentPageIndex;
            // The list is copied here, as in the Apply overload.
            m_targetPageIndexList = new List<int>(i_targetPageIndexList);
            // Remove needs only the attribute, so the value half of the pair is null and DoAction
            // reads only its Key.
            m_targetAttributeValue = new KeyValuePair<DtAttribute, object>(i_targetAttribute, null);
        }

        /// <summary>
        /// インスタンスの初期化を行います。Set操作専用。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードアクセスエージェント</param>
        /// <param name="i_operationType">変更操作種別</param>
        /// <param name="i_currentPageIndex">現在のページインデックス</param>
        /// <param name="i_targetPageIndexList">変更対象のページインデックス</param>
        /// <param name="i_targetAttribute">変更対象の属性値</param>
        /// <param name="i_targetAttributeValue">変更対象の属性値</param>
        /// <exception cref="ArgumentNullException">
        ///   i_facadeAccessAgentがnullの場合、
        ///   i_targetPageIndexListがnullの場合
        /// </exception>
        /// <exception cref="ArgumentException">i_operationTypeがDtOperationType.Set以外の場合</exception>
        internal CDtPagePrintSettingsChange(CDtFacadeAccessAgent i_facadeAccessAgent, CDtPagePrintSettingsChange.DtOperationType i_operationType, int i_currentPageIndex, IList<int> i_targetPageIndexList, DtAttribute i_targetAttribute, object i_targetAttributeValue)
            : base(i_facadeAccessAgent)
        {
            // Only Set is accepted by this overload.
            if (i_operationType != CDtPagePrintSettingsChange.DtOperationType.Set)
            {
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            // A null list is rejected before any field is assigned.
            if (i_targetPageIndexList == null)
            {
                throw new ArgumentNullException("i_targetPageIndexList");
            }

            m_operationType = i_operationType;
            m_currentPageIndex = i_currentPageIndex;
            // The list is copied here, as in the other overloads.
            m_targetPageIndexList = new List<int>(i_targetPageIndexList);
            // The attribute value may be null; nothing here checks it before it reaches the facade
            // call.
            m_targetAttributeValue = new KeyValuePair<DtAttribute, object>(i_targetAttribute, i_targetAttributeValue);
        }

        /// <summary>
        /// ページ編集の変更処理を行います。
        /// </summary>
        /// <exception cref="InvalidOperationException">変更操作種別が不正な場合</exception>
        protected override void DoAction()
        {
            // The stored mode is fixed by the constructor, so each object runs exactly one of the
            // four facade calls.
            switch (m_operationType)
            {
                case DtOperationType.Clear:
                    // Clear ignores the page index and list and clears the settings of every page.
                    m_facadeAccessAgent.ClearAllPagePrintSettings();
                    break;
                case DtOperationType.Apply:
                    // Apply passes the current page index together with the target indices.
                    m_facadeAccessAgent.ApplyPageValue(m_currentPageIndex, m_targetPageIndexList);
                    break;

                case DtOperationType.Remove:
                    // Remove passes no current page index, only the targets and the attribute key.
                    m_facadeAccessAgent.RemoveApplyPageValue(m_targetPageIndexList, m_targetAttributeValue.Key);
                    break;

                case DtOperationType.Set:
                    // Set passes the current index, the targets, the attribute and its value.
                    m_facadeAccessAgent.SetApplyPageValue(m_currentPageIndex, m_targetPageIndexList, m_targetAttributeValue.Key, m_targetAttributeValue.Value);
                    break;

                default:
                    // Reached only for a value outside the four named members, since every
                    // constructor pins the mode to a named member.
                    throw new InvalidOperationException("変更操作種別が不正");
            }

            // Queued after any of the four operations, with a null argument. It is skipped if the
            // facade call throws or the mode is invalid.
            m_facadeAccessAgent.AddCapabilityCacheCheckJob(null);
        }
    }
}
