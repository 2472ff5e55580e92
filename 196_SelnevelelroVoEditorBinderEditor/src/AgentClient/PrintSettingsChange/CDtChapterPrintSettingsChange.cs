/*
 * Represents one change to the chapter-level print conditions as a command object with two modes.
 * Each constructor accepts exactly one DtOperationType and throws ArgumentException for the other,
 * so DoAction reads only the fields that constructor set. Apply uses the current chapter index and
 * the target index list, and Clear uses neither. After either facade call, DoAction queues a
 * capability cache check job with a null argument, so every successful chapter change is followed
 * by that recheck request.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;

namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange
{
    /// <summary>
    /// 「部」印刷条件変更を実装するクラスです。
    /// </summary>
    internal class CDtChapterPrintSettingsChange : CDtPrintSettingsChange
    {
        /// <summary>
        /// 操作を実行するにあたって必要なパラメータのみを保持する場合に使用します。
        /// </summary>
        internal enum DtOperationType
        {
            /// <summary>
            /// その他の「部」印刷条件を設定するのに制限された値を設定します。
            /// </summary>
            Apply,

            /// <summary>
            /// その他の「部」印刷条件をデフォルト値に戻します。
            /// </summary>
            Clear
        }

        /// <summary>
        /// Operationの実行にあたって何の操作を行うのかを格納します。
        /// </summary>
        private DtOperationType m_operationType;

        /// <summary>
        /// 現在選択中の部のインデックスです。
        /// </summary>
        private int m_currentChapterIndex;

        /// <summary>
        /// 制限された値を設定する対象の部のインデックスリストです。
        /// </summary>
        private IList<int> m_targetChapterIndexList;

        /// <summary>
        /// 既定処理は使用不可。
        /// </summary>
        private CDtChapterPrintSettingsChange()
            : base(null)
        {
        }

        /// <summary>
        /// 「部」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">実行する Operation</param>
        internal CDtChapterPrintSettingsChange(CDtFacadeAccessAgent i_facadeAccessAgent, DtOperationType i_operationType)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.Clear != i_operationType)
            {
                // Clear takes no indexes, so this overload accepts only Clear. Allowing Apply here
                // would leave the index fields at their defaults, 0 and null.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            this.m_operationType = i_operationType;
        }

        /// <summary>
        /// 「部」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">実行する Operation</param>
        /// <param name="i_currentChapterIndex">現在選択中の部インデックス</param>
        /// <param name="i_targetChapterIndexList">制限された値を設定する部リスト</param>
        internal CDtChapterPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent, 
            DtOperationType i_operationType, 
            int i_currentChapterIndex,
            IList<int> i_targetChapterIndexList)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.Apply != i_operationType)
            {
                // Apply needs a current index and a target list, so only Apply may use this
                // overload.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            if (i_targetChapterIndexList == null)
            {
                // Null is rejected because DoAction passes the list straight to ApplyChapterValue.
                // An empty list is accepted.
                throw new ArgumentNullException("i_targetChapterIndexList");
            }

            this.m_operationType = i_operationType;
            // The current index is not range-checked, so a negative value, for example, is stored
            // and forwarded as is.
            this.m_currentChapterIndex = i_currentChapterIndex;
            // The caller's list is copied, so adding or removing indexes after construction does
            // not change what this command applies. The copy keeps order and duplicates: {2, 2, 5}
            // stays three entries.
            this.m_targetChapterIndexList = new List<int>(i_targetChapterIndexList);
        }

        /// <summary>
        /// コマンドに設定された情報に従った処理を行います。
        /// </summary>
        protected override void DoAction()
        {
            // The type is fixed at construction and no member changes it afterwards, so each
            // execution makes the same call.
            switch (this.m_operationType)
            {
                case DtOperationType.Apply:
                    this.m_facadeAccessAgent.ApplyChapterValue(this.m_currentChapterIndex, this.m_targetChapterIndexList);
                    break;

                case DtOperationType.Clear:
                    this.m_facadeAccessAgent.ClearAllChapterPrintSettings();
                    break;

                default:
                    // Reached only if m_operationType holds something other than Apply or Clear,
                    // which the constructors do not allow. Throwing here also skips the cache
                    // check job.
                    throw new InvalidOperationException("変更操作種別が不正");
            }

            // 印刷可能判定キャッシュ化
            m_facadeAccessAgent.AddCapabilityCacheCheckJob(null);
        }
    }
}
