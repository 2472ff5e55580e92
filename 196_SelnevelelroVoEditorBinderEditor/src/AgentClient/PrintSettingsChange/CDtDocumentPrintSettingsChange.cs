/*
 * Represents one change to the document-level print conditions as a command object that covers
 * seven operation types. Each constructor overload fits one DtOperationType, throws
 * ArgumentException for any other, and fills only the fields that type needs. All other fields
 * keep their defaults (null, false, or the enum's default). DoAction switches on the stored type,
 * makes the single matching facade call with those fields, and then queues a capability cache
 * check job with a null argument. The two Set overloads differ only in whether a conflict-result
 * callback is supplied, and DoAction picks the agent overload by checking that callback for null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
namespace Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange
{
    /// <summary>
    /// 「文書」印刷条件変更を実装するクラスです。
    /// </summary>
    internal class CDtDocumentPrintSettingsChange : CDtPrintSettingsChange
    {
        /// <summary>
        /// 操作を実行するにあたって必要なパラメータのみを保持する場合に使用します。
        /// </summary>
        internal enum DtOperationType
        {
            /// <summary>
            /// その他の「文書」印刷条件を設定します、但し制限のテーブルに定義されていない値は設定出来ません。
            /// </summary>
            Set,

            /// <summary>
            /// その他の「文書」印刷条件を設定します、但し制限のテーブルに定義されていない値も設定可能です。
            /// </summary>
            MultipleSet,

            /// <summary>
            /// ユーザーが選択している印刷モードを変更する
            /// </summary>
            SetPrintMode,

            /// <summary>
            /// その他の「文書」印刷条件をデフォルト値に戻します。
            /// </summary>
            Reset,

            /// <summary>
            /// プリントテンプレートを適用する
            /// </summary>
            ApplyPrintTemplate,

            /// <summary>
            /// スタンプを変更する
            /// </summary>
            ApplyStamp,

            /// <summary>
            /// プレビュー表示をモノクロで行うか否かを選択する
            /// </summary>
            SetPreviewWithColorMode
        }

        /// <summary>
        /// Operationの実行にあたって何の操作を行うのかを格納します。
        /// </summary>
        private DtOperationType m_operationType;

        /// <summary>
        /// 設定/解除の対象となる印刷条件の属性をキーに、再設定する値をバリューに持つコレクションです。
        /// </summary>
        private KeyValuePair<DtAttribute, object> m_targetAttributeValue;

        /// <summary>
        /// 設定/解除の対象となる印刷条件の属性をキーに、再設定する値をバリューに持つコレクションです。
        /// </summary>
        private IDictionary<DtAttribute, object> m_targetAttributeValueList;

        /// <summary>
        /// 変更するモードです。
        /// </summary>
        private DtPrintMode m_printMode;

        /// <summary>
        /// プレビューをモノクロで行うときはfalse
        /// </summary>
        private bool m_previewWithColorMode;

        /// <summary>
        /// 印刷テンプレート設定です。
        /// </summary>
        private IDtPrintSettings m_templatePrintSettings;

        /// <summary>
        /// 印刷テンプレートが編集不可な印刷/プレビューサービス依存プリント テンプレートであるか。
        /// </summary>
        private bool m_isPresetTemplate;

        /// <summary>
        /// 候補が更新されたスタンプ項目一覧です。
        /// </summary>
        private ObservableCollection<CDtStampItemData> m_stampItemDataList;

        /// <summary>
        /// 印刷条件の整合をとる処理の結果判定の際に使用する Callback メソッドのデリゲートです。  
        /// </summary>
        private CDtFacadeAccessAgent.DocumentConflictResultCallback m_documentConflictResultCallback;

        /// <summary>
        /// IDtPrintSettings.IsAutoPaperOrient.
        /// </summary>
        private bool m_isAutoPaperOrient;

        /// <summary>
        /// 既定処理は使用不可。
        /// </summary>
        private CDtDocumentPrintSettingsChange()
            : base(null)
        {
        }

        /// <summary>
        /// 「文書」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">実行する Operation</param>
        /// <param name="i_targetAttribute">設定/解除の対象となる印刷条件の属性</param>
        /// <param name="i_targetAttributeValue">対象の印刷条件属性に再設定する値</param>
        /// <param name="i_documentConflictResultCallback">印刷条件の整合をとる処理の結果判定の際に使用する Callback メソッドのデリゲート</param>
        internal CDtDocumentPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent, 
            DtOperationType i_operationType,
            DtAttribute i_targetAttribute,
            object i_targetAttributeValue,
            CDtFacadeAccessAgent.DocumentConflictResultCallback i_documentConflictResultCallback)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.Set != i_operationType)
            {
                // Two overloads accept Set, one with a callback and one without. Both reject any
                // other type, so, for instance, a MultipleSet command can never be built with a
                // single pair and a null dictionary.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            this.m_operationType = i_operationType;
            // Attribute and value are paired in one KeyValuePair so DoAction reads both from a
            // single field. The value is held as an object and is not type-checked against the
            // attribute here.
            this.m_targetAttributeValue = 
                new KeyValuePair<DtAttribute, object>(i_targetAttribute, i_targetAttributeValue);
            // May be null. DoAction then calls the two-argument SetApplyDocumentValue, exactly as
            // for the overload without a callback.
            this.m_documentConflictResultCallback = i_documentConflictResultCallback;
        }

        /// <summary>
        /// 「文書」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">実行する Operation</param>
        /// <param name="i_targetAttribute">設定/解除の対象となる印刷条件の属性</param>
        /// <param name="i_targetAttributeValue">対象の印刷条件属性に再設定する値</param>
        internal CDtDocumentPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            DtOperationType i_operationType,
            DtAttribute i_targetAttribute,
            object i_targetAttributeValue)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.Set != i_operationType)
            {
                // Same type check as the callback overload, since both build a Set command.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            this.m_operationType = i_operationType;
            this.m_targetAttributeValue =
                new KeyValuePair<DtAttribute, object>(i_targetAttribute, i_targetAttributeValue);
            // Explicitly null, which sends DoAction down the two-argument SetApplyDocumentValue
            // branch.
            this.m_documentConflictResultCallback = null;
        }

        /// <summary>
        /// 「文書」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>        
        /// <param name="i_operationType">実行する Operation</param>
        /// <param name="i_attributeList">設定/解除の対象となる印刷条件の属性をキーに、再設定する値をバリューに持つコレクション</param>
        internal CDtDocumentPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            DtOperationType i_operationType,
            IDictionary<DtAttribute, object> i_attributeList)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.MultipleSet != i_operationType)
            {
                // The dictionary overload is reserved for MultipleSet, which sets several
                // attributes in one agent call rather than one command per attribute.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            this.m_operationType = i_operationType;
            // Stored by reference, without a copy or a null check. Entries the caller adds or
            // removes before execution change what SetApplyDocumentValues receives, and a null
            // dictionary is passed to the agent as is.
            this.m_targetAttributeValueList = i_attributeList;
        }

        /// <summary>
        /// 「文書」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">Operation type that contains at DtOperationType</param>
        /// <param name="i_printMode">設定するモード</param>
        internal CDtDocumentPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            DtOperationType i_operationType,
            DtPrintMode i_printMode)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.SetPrintMode != i_operationType)
            {
                // Only SetPrintMode may carry a DtPrintMode. The value itself is not checked
                // against the enum's members.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            this.m_operationType = i_operationType;
            // Only DoAction's SetPrintMode case reads this field. It stays at the enum default for
            // every other type.
            this.m_printMode = i_printMode;
        }

        /// <summary>
        /// 「文書」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">Operation type that contains at DtOperationType</param>
        /// <param name="i_previewWithColorMode">プレビューをモノクロで行うときはfalse</param>
        internal CDtDocumentPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            DtOperationType i_operationType,
            bool i_previewWithColorMode)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.SetPreviewWithColorMode != i_operationType)
            {
                // Only SetPreviewWithColorMode fits this single-bool overload. The flag is stored
                // without checks and forwarded unchanged.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            this.m_operationType = i_operationType;
            // Only the SetPreviewWithColorMode case reads this field. It stays false for every
            // other type.
            this.m_previewWithColorMode = i_previewWithColorMode;
        }

        /// <summary>
        /// 「文書」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">実行する Operation</param>
        internal CDtDocumentPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            DtOperationType i_operationType)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.Reset != i_operationType)
            {
                // Reset needs no data beyond the agent. Any other type is rejected, so a Reset
                // command never carries values meant for another operation.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            // No other field is set, so DoAction's Reset case relies on nothing but the agent.
            this.m_operationType = i_operationType;
        }

        /// <summary>
        /// 「文書」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">実行する Operation</param>
        /// <param name="i_templatePrintSettings">設定するプリントテンプレートの設定</param>
        /// <param name="i_isPresetTemplate">印刷テンプレートが編集不可な印刷/プレビューサービス依存プリント テンプレートであるか</param>
        /// <param name="i_isAutoPaperOrient">テンプレートの用紙向きを自動決定するモードか</param>
        internal CDtDocumentPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            DtOperationType i_operationType,
            IDtPrintSettings i_templatePrintSettings,
            bool i_isPresetTemplate,
            bool i_isAutoPaperOrient)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.ApplyPrintTemplate != i_operationType)
            {
                // Only ApplyPrintTemplate fits this overload. A null template settings object is
                // not rejected here and reaches the agent as is.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            this.m_operationType = i_operationType;
            // The template settings, preset flag and auto-orientation flag are set only by this
            // overload. For every other type they remain null, false and false.
            this.m_templatePrintSettings = i_templatePrintSettings;
            this.m_isPresetTemplate = i_isPresetTemplate;
            this.m_isAutoPaperOrient = i_isAutoPaperOrient;
            // The callback is set to null for this type. DoAction's ApplyPrintTemplate case does
            // not read it either.
            this.m_documentConflictResultCallback = null;
        }

        /// <summary>
        /// 「文書」印刷条件の変更を行うオペレーションコマンドクラスのインスタンスを
        /// 初期化します。
        /// </summary>
        /// <param name="i_facadeAccessAgent">ファサードエージェント</param>
        /// <param name="i_operationType">実行する Operation</param>
        /// <param name="i_stampItemDataList">候補が更新されたスタンプ項目一覧</param>
        internal CDtDocumentPrintSettingsChange(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            DtOperationType i_operationType,
            ObservableCollection<CDtStampItemData> i_stampItemDataList)
            : base(i_facadeAccessAgent)
        {
            // 使用するコンストラクタの条件チェック
            if (DtOperationType.ApplyStamp != i_operationType)
            {
                // Only ApplyStamp may carry a stamp item collection.
                throw new ArgumentException("変更操作種別が不正", "i_operationType");
            }

            this.m_operationType = i_operationType;
            // Kept by reference, so UpdateDocumentStampData receives the same ObservableCollection
            // the caller passed, including any item changes made before execution.
            this.m_stampItemDataList = i_stampItemDataList;
            this.m_documentConflictResultCallback = null;
        }

        /// <summary>
        /// コマンドに設定された情報に従った処理を行います。
        /// </summary>
        protected override void DoAction()
        {
            // The stored type selects exactly one agent call. No member changes m_operationType
            // after construction, so repeated executions repeat the same call.
            switch (this.m_operationType)
            {
                case DtOperationType.Set:
                    // Only the Set case looks at the callback, and only to choose between the two
                    // SetApplyDocumentValue overloads.
                    if (this.m_documentConflictResultCallback != null)
                    {
                        // Hands the callback on together with the key and value. How and when it
                        // is invoked is up to SetApplyDocumentValue.
                        this.m_facadeAccessAgent.SetApplyDocumentValue(
                            this.m_targetAttributeValue.Key, this.m_targetAttributeValue.Value, this.m_documentConflictResultCallback);
                    }
                    else
                    {
                        this.m_facadeAccessAgent.SetApplyDocumentValue(
                            this.m_targetAttributeValue.Key, this.m_targetAttributeValue.Value);
                    }

                    break;

                case DtOperationType.MultipleSet:
                    // All entries go to the agent in one call. An empty dictionary is forwarded
                    // too, since nothing here checks its count.
                    this.m_facadeAccessAgent.SetApplyDocumentValues(this.m_targetAttributeValueList);
                    break;

                case DtOperationType.SetPrintMode:
                    this.m_facadeAccessAgent.SetApplyPrintMode(this.m_printMode);
                    break;

                case DtOperationType.SetPreviewWithColorMode:
                    this.m_facadeAccessAgent.SetPreviewWithColorMode(this.m_previewWithColorMode);
                    break;

                case DtOperationType.Reset:
                    // Uses no field of this object besides the agent.
                    this.m_facadeAccessAgent.ResetPrintSetting();

                    break;

                case DtOperationType.ApplyPrintTemplate:
                    // The three values come from the ApplyPrintTemplate constructor and are passed
                    // in the same order they were received.
                    this.m_facadeAccessAgent.ApplyPrintTemplate(
                        this.m_templatePrintSettings, this.m_isPresetTemplate, this.m_isAutoPaperOrient);

                    break;

                case DtOperationType.ApplyStamp:
                    // The collection is forwarded as stored, so it reflects its contents at
                    // execution time, not at construction.
                    this.m_facadeAccessAgent.UpdateDocumentStampData(this.m_stampItemDataList);
                    break;

                default:
                    // Reached only for a type outside the seven cases, which no constructor here
                    // can store. Throwing also skips the cache check job below.
                    throw new InvalidOperationException("変更操作種別が不正");
            }

            // Runs after every branch that completes, so every document print condition change
            // queues a capability cache check. An exception from the agent call skips it.
            m_facadeAccessAgent.AddCapabilityCacheCheckJob(null);
        }
    }
}
