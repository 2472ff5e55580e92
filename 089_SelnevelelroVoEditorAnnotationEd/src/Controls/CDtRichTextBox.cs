/*
 * Extends the WPF RichTextBox into a formatting editor that reports the font, decoration,
 * alignment and line height at the caret or selection through dependency properties, and offers
 * read, write and formatting operations as ICommand properties for a view model to bind. Nested
 * helpers do the work: the range helper reads and applies TextRange values, the logical-tree
 * helper flattens the FlowDocument into CDtRichTextParagraphData and CDtRichTextRunData lists, and
 * the visual-tree helper collects rendered line visuals. OnSelectionChanged and OnTextChanged
 * refresh the selection properties, while m_lastTextFontData remembers the last run's formatting
 * so an emptied document and the first newly typed Run keep it. FlowDocuments loaded under the
 * control have their page padding pinned by a value-changed hook that FinalizeFlowDocument,
 * Terminate or dispatcher shutdown removes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using System.Windows.Media.TextFormatting;
using System.ComponentModel;
using System.Windows.Threading;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Controls
{
    /// <summary>
    /// 機能拡張したRichTextBoxクラスを表します
    /// </summary>
    public class CDtRichTextBox : RichTextBox
    {
        #region Field

        /// <summary>
        /// ドキュメントに設定するデフォルトのページパディング
        /// </summary>
        internal static readonly Thickness DEFALT_DOCUMENT_PAGEPADDING = new Thickness(2.0, 0.0, 2.0, 0.0);

        /// <summary>
        /// 選択テキストのフォントファミリを表します。
        /// </summary>
        public static readonly DependencyProperty SelectionFontFamilyProperty
            = DependencyProperty.Register("SelectionFontFamily", typeof(FontFamily), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択テキストのフォントストレッチを表します。
        /// </summary>
        public static readonly DependencyProperty SelectionFontStretchProperty
            = DependencyProperty.Register("SelectionFontStretch", typeof(FontStretch?), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択テキストのフォントスタイルを表します。
        /// </summary>
        public static readonly DependencyProperty SelectionFontStyleProperty
            = DependencyProperty.Register("SelectionFontStyle", typeof(FontStyle?), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択テキストのフォントウエイトを表します。
        /// </summary>
        public static readonly DependencyProperty SelectionFontWeightProperty
            = DependencyProperty.Register("SelectionFontWeight", typeof(FontWeight?), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択テキストのフォントサイズを表します。
        /// </summary>
        public static readonly DependencyProperty SelectionFontSizeProperty
            = DependencyProperty.Register("SelectionFontSize", typeof(double?), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択テキストのフォント色を表します。
        /// </summary>
        public static readonly DependencyProperty SelectionFontColorProperty
            = DependencyProperty.Register("SelectionFontColor", typeof(Brush), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択テキストのアンダーライン句囲みの有無を表します。
        /// </summary>
        public static readonly DependencyProperty IsSelectionUnderlineProperty
            = DependencyProperty.Register("IsSelectionUnderline", typeof(bool?), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択テキストの打ち消し句囲みの有無を表します。
        /// </summary>
        public static readonly DependencyProperty IsSelectionStrikethroughProperty
            = DependencyProperty.Register("IsSelectionStrikethrough", typeof(bool?), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択段落の段落配置を表します。
        /// </summary>
        public static readonly DependencyProperty SelectionAlignmentProperty
            = DependencyProperty.Register("SelectionAlignment", typeof(TextAlignment?), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// 選択段落の行間を表します。
        /// </summary>
        public static readonly DependencyProperty SelectionLineHeightProperty
            = DependencyProperty.Register("SelectionLineHeight", typeof(double?), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(selectionFontPropertyChanged));

        /// <summary>
        /// コマンドに対する再処理を行うかを表します
        /// </summary>
        public static readonly DependencyProperty IsDeclareChangeBlockProperty
            = DependencyProperty.Register("IsDeclareChangeBlock", typeof(bool), typeof(CDtRichTextBox),
            new FrameworkPropertyMetadata(false, isDeclareChangeBlockPropertyChanged));

        /// <summary>
        ///選択範囲の各テキストの情報を取得します
        /// </summary>
        public static readonly DependencyProperty GetSelectionRichTextActionProperty
            = DependencyProperty.Register("GetSelectionRichTextAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        ///選択範囲の各テキストの情報を設定します
        /// </summary>
        public static readonly DependencyProperty SetSelectionRichTextActionProperty
            = DependencyProperty.Register("SetSelectionRichTextAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        ///全テキストの情報を取得します
        /// </summary>
        public static readonly DependencyProperty GetRichTextActionProperty
            = DependencyProperty.Register("GetRichTextAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        ///全テキストの情報を設定します
        /// </summary>
        public static readonly DependencyProperty SetRichTextActionProperty
            = DependencyProperty.Register("SetRichTextAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        ///全テキストの情報を取得します
        /// </summary>
        public static readonly DependencyProperty GetRichTextDrawingInfoActionProperty
            = DependencyProperty.Register("GetRichTextDrawingInfoAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択テキストのフォントファミリを変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionFontFamilyActionProperty
            = DependencyProperty.Register("ChangeSelectionFontFamilyAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択テキストのフォントストレッチを変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionFontStretchActionProperty
            = DependencyProperty.Register("ChangeSelectionFontStretchAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択テキストのフォントスタイルを変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionFontStyleActionProperty
            = DependencyProperty.Register("ChangeSelectionFontStyleAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択テキストのフォントウエイトを変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionFontWeightActionProperty
            = DependencyProperty.Register("ChangeSelectionFontWeightAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択テキストのフォントサイズを変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionFontSizeActionProperty
            = DependencyProperty.Register("ChangeSelectionFontSizeAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択テキストのフォントカラーを変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionFontColorActionProperty
            = DependencyProperty.Register("ChangeSelectionFontColorAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択テキストのアンダーライン句囲みの有無を変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionUnderlineActionProperty
            = DependencyProperty.Register("ChangeSelectionUnderlineAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択テキストの打ち消し句囲みの有無を変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionStrikethroughActionProperty
            = DependencyProperty.Register("ChangeSelectionStrikethroughAction", typeof(ICommand),
                                            typeof(CDtRichTextBox));

        /// <summary>
        /// 選択段落の段落配置を変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectionAlignmentActionProperty
            = DependencyProperty.Register("ChangeSelectionAlignmentAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// 選択段落の行間を変更します
        /// </summary>
        public static readonly DependencyProperty ChangeSelectLineHeightActionProperty
            = DependencyProperty.Register("ChangeSelectLineHeightAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        ///全テキストを選択を取得します
        /// </summary>
        public static readonly DependencyProperty SelectAllTextActionProperty =
            DependencyProperty.Register("SelectAllTextAction", typeof(ICommand), typeof(CDtRichTextBox));

        /// <summary>
        /// ドキュメント上のRunが空かどうかを表します
        /// </summary>
        private bool m_isRunEmpty = true;

        /// <summary>
        /// OnSelectionChangedイベントを処理中かどうかを表します
        /// </summary>
        private bool m_isOnSelectionChangedHandling;

        /// <summary>
        /// 初期化済みのフロードキュメントを管理します。
        /// </summary>
        private Dictionary<FlowDocument, object> m_initializedFlowDocumentList = new Dictionary<FlowDocument, object>();

        /// <summary>
        /// 一時保持用キャッシュ
        /// </summary>
        private IList<CDtRichTextParagraphData> _selectionParagraphDataCache;

        /// <summary>
        /// 末尾に記述、もしくは空白時の最後に設定したテキストのパラグラフ情報を保持します。
        /// </summary>
        private CDtRichTextParagraphData m_lastTextFontData;

        /// <summary>
        /// 修飾情報が変更されているかどうかを保持します。
        /// </summary>
        private bool m_caretPositionDecorationChanging;

        /// <summary>
        /// ドキュメントに設定するパディング値のプロパティ変更を識別します。
        /// </summary>
        private DependencyPropertyDescriptor m_pagePaddingPropertyDescriptor;

        /// <summary>
        /// OnDispatcherShutdownイベント登録完了キー
        /// </summary>
        private object m_shutdownStartedEventKey;

        /// <summary>
        /// 終了コードが実行されているかを表す
        /// </summary>
        private bool m_terminated = false;

        #endregion

        #region Event

        /// <summary>
        /// 選択テキストのフォントプロパティ変更通知イベント。
        /// </summary>
        /// <remarks>
        /// 文字、段落の書式が変更された場合、発生します。
        /// また、<see cref="CDtRichTextFontPropertyChangedEventArgs.IsInnerPropertyChange"/> によって通知されたプロパティが
        /// <see cref="RichTextBox.OnSelectionChanged"/> 上で変更されたものであるかを判定できます。
        /// </remarks>
        public event EventHandler<CDtRichTextFontPropertyChangedEventArgs> SelectionFontPropertyChanged;

        /// <summary>
        /// ドキュメントのフォントプロパティ変更通知イベント。
        /// </summary>
        public event EventHandler DocumentFontPropertyChanged;

        #endregion

        #region Property

        /// <summary>
        /// 選択テキストのフォントを表します。
        /// </summary>
        public FontFamily SelectionFontFamily
        {
            // Each Selection* property wraps its dependency property. Every registration uses
            // selectionFontPropertyChanged, so any change clears the selection cache and raises
            // SelectionFontPropertyChanged, but only while that event has a subscriber.
            get
            {
                // The as-cast returns null when nothing is stored. updateTextProperties stores
                // null when the selection mixes values, and getSelectionRichText skips null
                // properties.
                return GetValue(SelectionFontFamilyProperty) as FontFamily;
            }
            set
            {
                SetValue(SelectionFontFamilyProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントストレッチを表します。
        /// </summary>
        public FontStretch? SelectionFontStretch
        {
            get
            {
                // Casting with as to FontStretch? yields null for an empty value rather than
                // throwing. This is how a selection with mixed stretches is represented after
                // updateTextProperties.
                return GetValue(SelectionFontStretchProperty) as FontStretch?;
            }
            set
            {
                // Under dependency-property rules, assigning a value equal to the current one does
                // not call selectionFontPropertyChanged, so no event is raised for it.
                SetValue(SelectionFontStretchProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントウエイトを表します。
        /// </summary>
        public FontWeight? SelectionFontWeight
        {
            get
            {
                return GetValue(SelectionFontWeightProperty) as FontWeight?;
            }
            set
            {
                SetValue(SelectionFontWeightProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントスタイルを表します。
        /// </summary>
        public FontStyle? SelectionFontStyle
        {
            get
            {
                return GetValue(SelectionFontStyleProperty) as FontStyle?;
            }
            set
            {
                SetValue(SelectionFontStyleProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントサイズを表します。
        /// </summary>
        public double? SelectionFontSize
        {
            get
            {
                return GetValue(SelectionFontSizeProperty) as double?;
            }
            set
            {
                SetValue(SelectionFontSizeProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォント色を表します。
        /// </summary>
        public Brush SelectionFontColor
        {
            get
            {
                return GetValue(SelectionFontColorProperty) as Brush;
            }
            set
            {
                SetValue(SelectionFontColorProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストの下線句囲みの有無を表します。
        /// </summary>
        public bool? IsSelectionUnderline
        {
            get
            {
                return GetValue(IsSelectionUnderlineProperty) as bool?;
            }
            set
            {
                SetValue(IsSelectionUnderlineProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストの打ち消し句囲みの有無
        /// </summary>
        public bool? IsSelectionStrikethrough
        {
            get
            {
                return GetValue(IsSelectionStrikethroughProperty) as bool?;
            }
            set
            {
                SetValue(IsSelectionStrikethroughProperty, value);
            }
        }

        /// <summary>
        /// 選択段落の段落配置を表します。
        /// </summary>
        public TextAlignment? SelectionAlignment
        {
            get
            {
                return GetValue(SelectionAlignmentProperty) as TextAlignment?;
            }
            set
            {
                SetValue(SelectionAlignmentProperty, value);
            }
        }

        /// <summary>
        /// 選択段落の行間を表します
        /// </summary>
        public double? SelectionLineHeight
        {
            get
            {
                return GetValue(SelectionLineHeightProperty) as double?;
            }
            set
            {
                SetValue(SelectionLineHeightProperty, value);
            }
        }

        /// <summary>
        /// コマンドに対する再処理を行うかどうかを表します
        /// </summary>
        public bool IsDeclareChangeBlock
        {
            get
            {
                // The direct unbox works because the registration gives the property a default of
                // false, so GetValue always returns a bool here.
                return (bool)GetValue(IsDeclareChangeBlockProperty);
            }
            set
            {
                // A binding that drives this property must toggle it true and then false to open
                // and then close one change block, as isDeclareChangeBlockPropertyChanged shows.
                SetValue(IsDeclareChangeBlockProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのプロパティを取得します
        /// </summary>
        public ICommand GetSelectionRichTextAction
        {
            get
            {
                // If no command has been bound or assigned yet, one is created on first read and
                // stored back into the dependency property. Later reads then return the same
                // instance until loadedEventHandler replaces it.
                ICommand command = GetValue(GetSelectionRichTextActionProperty) as ICommand;
                if (command == null)
                {
                    // The command pairs getSelectionRichText with canGetSelectionRichText. Its
                    // parameter must be a List<CDtRichTextParagraphData>, which the execute method
                    // fills.
                    command = new CDtRelayCommand(getSelectionRichText, canGetSelectionRichText);
                    // Storing the new command with SetValue also pushes it to a OneWayToSource or
                    // TwoWay binding, so the bound source receives the instance that the getter
                    // created.
                    SetValue(GetSelectionRichTextActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(GetSelectionRichTextActionProperty, value);
            }
        }
        #region RichTextBox editing control

        /// <summary>
        ///選択テキストの情報を設定します
        /// </summary>
        public ICommand SetSelectionRichTextAction
        {
            get
            {
                ICommand command = GetValue(SetSelectionRichTextActionProperty) as ICommand;
                if (command == null)
                {
                    // The parameter must be an IList<CDtRichTextParagraphData>. It is usually data
                    // returned by GetSelectionRichTextAction, whose runs carry TargetTextRange
                    // values inside this document.
                    command = new CDtRelayCommand(setSelectionRichText, canSetSelectionRichText);
                    SetValue(SetSelectionRichTextActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(SetSelectionRichTextActionProperty, value);
            }
        }

        /// <summary>
        /// 全テキストのプロパティを取得します
        /// </summary>
        public ICommand GetRichTextAction
        {
            get
            {
                ICommand command = GetValue(GetRichTextActionProperty) as ICommand;
                if (command == null)
                {
                    // The execute method appends paragraph data for the whole document to a
                    // List<CDtRichTextParagraphData>. It never leaves that list empty.
                    command = new CDtRelayCommand(getRichText, canGetRichText);
                    SetValue(GetRichTextActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(GetRichTextActionProperty, value);
            }
        }

        /// <summary>
        ///全テキストの情報を設定します
        /// </summary>
        public ICommand SetRichTextAction
        {
            get
            {
                ICommand command = GetValue(SetRichTextActionProperty) as ICommand;
                if (command == null)
                {
                    // Replaces the whole document with content built from an
                    // IList<CDtRichTextParagraphData>. The last run of that data becomes the
                    // remembered formatting for later typing.
                    command = new CDtRelayCommand(setRichText, canSetRichText);
                    SetValue(SetRichTextActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(SetRichTextActionProperty, value);
            }
        }

        /// <summary>
        /// 全テキストの DrawingVisual を取得します
        /// </summary>
        public ICommand GetRichTextDrawingInfoAction
        {
            get
            {
                ICommand command = GetValue(GetRichTextDrawingInfoActionProperty) as ICommand;
                if (command == null)
                {
                    // The parameter must be a List<DrawingVisual>. The line visuals of the current
                    // layout are appended to it.
                    command = new CDtRelayCommand(getRichTextDrawingVisual, canGetRichTextDrawingInfo);
                    SetValue(GetRichTextDrawingInfoActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(GetRichTextDrawingInfoActionProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントファミリを設定します。
        /// </summary>
        public ICommand ChangeSelectionFontFamilyAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionFontFamilyActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a FontFamily. canChangeSelectionFontFamily disables the command for
                    // a null parameter or a collapsed selection, while the execute method itself
                    // also handles the caret case.
                    command = new CDtRelayCommand(changeSelectTextFontFamily, canChangeSelectionFontFamily);
                    SetValue(ChangeSelectionFontFamilyActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionFontFamilyActionProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントストレッチを設定します。
        /// </summary>
        public ICommand ChangeSelectionFontStretchAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionFontStretchActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a boxed FontStretch, because changeSelectTextFontStretch unboxes the
                    // parameter with a direct cast.
                    command = new CDtRelayCommand(changeSelectTextFontStretch, canChangeSelectionFontStretch);
                    SetValue(ChangeSelectionFontStretchActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionFontStretchActionProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントウエイトを設定します。
        /// </summary>
        public ICommand ChangeSelectionFontWeightAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionFontWeightActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a boxed FontWeight. Like the other font commands it is enabled only
                    // while text is selected.
                    command = new CDtRelayCommand(changeSelectTextFontWeight, canChangeSelectionFontWeight);
                    SetValue(ChangeSelectionFontWeightActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionFontWeightActionProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントスタイルを設定します。
        /// </summary>
        public ICommand ChangeSelectionFontStyleAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionFontStyleActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a boxed FontStyle, for example FontStyles.Italic. The can-execute
                    // check looks only at null and at whether the selection is empty.
                    command = new CDtRelayCommand(changeSelectTextFontStyle, canChangeSelectionFontStyle);
                    SetValue(ChangeSelectionFontStyleActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionFontStyleActionProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォントサイズを設定します。
        /// </summary>
        public ICommand ChangeSelectionFontSizeAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionFontSizeActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a boxed double. canChangeSelectionFontSize also disables the command
                    // when every selected character already has that size.
                    command = new CDtRelayCommand(changeSelectTextFontSize, canChangeSelectionFontSize);
                    SetValue(ChangeSelectionFontSizeActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionFontSizeActionProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのフォント色を設定します。
        /// </summary>
        public ICommand ChangeSelectionFontColorAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionFontColorActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a Brush. The can-execute check compares the selection's brush with
                    // the parameter by Object.Equals.
                    command = new CDtRelayCommand(changeSelectTextFontColor, canChangeSelectionFontColor);
                    SetValue(ChangeSelectionFontColorActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionFontColorActionProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストの下線句囲みの有無を設定します。
        /// </summary>
        public ICommand ChangeSelectionUnderlineAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionUnderlineActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a boxed bool. True adds underline and false removes it, for the
                    // selected segments or for the Run at the caret.
                    command = new CDtRelayCommand(changeSelectTextUnderline, canChangeSelectionUnderline);
                    SetValue(ChangeSelectionUnderlineActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionUnderlineActionProperty, value);
            }
        }

        /// <summary>
        /// 選択テキストのの打ち消し句囲みの有無を設定します。
        /// </summary>
        public ICommand ChangeSelectionStrikethroughAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionStrikethroughActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a boxed bool for strikethrough. It works the same way as the
                    // underline command.
                    command = new CDtRelayCommand(changeSelectTextStrikethrough, canChangeSelectionStrikethrough);
                    SetValue(ChangeSelectionStrikethroughActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionStrikethroughActionProperty, value);
            }
        }

        /// <summary>
        /// 選択段落の段落配置を設定します。
        /// </summary>
        public ICommand ChangeSelectionAlignmentAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectionAlignmentActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a boxed TextAlignment. Unlike the font commands it stays enabled
                    // with a collapsed selection and then sets the caret's paragraph.
                    command = new CDtRelayCommand(changeSelectTextAlignment, canChangeSelectionAlignment);
                    SetValue(ChangeSelectionAlignmentActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectionAlignmentActionProperty, value);
            }
        }

        /// <summary>
        /// 選択段落の行間を設定します。
        /// </summary>
        public ICommand ChangeSelectLineHeightAction
        {
            get
            {
                ICommand command = GetValue(ChangeSelectLineHeightActionProperty) as ICommand;
                if (command == null)
                {
                    // Expects a boxed double. With a collapsed selection it sets the caret's
                    // paragraph or, outside any paragraph, the FlowDocument.
                    command = new CDtRelayCommand(changeSelectLineHeight, canChangeSelectLineHeight);
                    SetValue(ChangeSelectLineHeightActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(ChangeSelectLineHeightActionProperty, value);
            }
        }

        /// <summary>
        /// 全テキストを選択を設定します。
        /// </summary>
        public ICommand SelectAllTextAction
        {
            get
            {
                ICommand command = GetValue(SelectAllTextActionProperty) as ICommand;
                if (command == null)
                {
                    // Created without a can-execute delegate. It only calls SelectAll.
                    command = new CDtRelayCommand(selectAllText);
                    SetValue(SelectAllTextActionProperty, command);
                }
                return command;
            }
            set
            {
                SetValue(SelectAllTextActionProperty, value);
            }
        }

        #endregion
        /// <summary>
        /// 内部プロパティの更新を行わないかどうかを示す値を取得または設定します。
        /// </summary>
        public bool IsUnnecessaryInnerPropertyUpdate{ get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// CDtRichTextBoxクラスのインスタンスを生成します
        /// </summary>
        public CDtRichTextBox()
        {
            // loadedEventHandler sets the document's page padding and assigns a fresh instance to
            // every command property each time the control loads.
            Loaded += loadedEventHandler;

            // The PagePadding descriptor is fetched once. InitializeFlowDocument and
            // FinalizeFlowDocument reuse it to add and remove setPagePadding on each document.
            this.m_pagePaddingPropertyDescriptor =
                DependencyPropertyDescriptor.FromProperty(FlowDocument.PagePaddingProperty, typeof(FlowDocument));

            // Adds an implicit FlowDocument Style with a Loaded EventSetter to this control's
            // Resources. Each FlowDocument loading in that scope, including those assigned by
            // setRichText, then reaches flowDocumentLoadedEventHandler.
            CDtRichTextBoxEventSetter.SetLoadedEvent(this, new RoutedEventHandler(flowDocumentLoadedEventHandler), typeof(FlowDocument));

            // Uses the same mechanism for Run. Every Run that loads under this control calls
            // runLoadedEventHandler, which restores remembered decorations and tracks the last
            // run's formatting.
            CDtRichTextBoxEventSetter.SetLoadedEvent(this, new RoutedEventHandler(runLoadedEventHandler), typeof(Run));
        }

        #endregion

        #region Public method

        /// <summary>
        /// 先頭段落の段落配置を取得します。
        /// </summary>
        /// <returns>先頭段落の段落配置</returns>
        public TextAlignment GetFirstParagraphTextAlignment()
        {
            // Left is only a starting value, because both branches below overwrite it.
            TextAlignment alignment = TextAlignment.Left;
            // A document with no blocks falls back to the FlowDocument's own TextAlignment, which
            // setRichText and changeSelectTextAlignment may have set.
            if (this.Document.Blocks.FirstBlock != null)
            {
                //ドキュメントブロックが存在する場合はドキュメントブロック定義から取得
                alignment = this.Document.Blocks.FirstBlock.TextAlignment;
            }
            else
            {
                //ドキュメントブロックが存在していない場合はドキュメント定義から取得
                alignment = this.Document.TextAlignment;
            }
            return alignment;
        }

        /// <summary>
        /// アーカイブされているリソースを開放します
        /// </summary>
        public void Terminate()
        {
            // m_terminated makes the release run once; later calls return without doing anything.
            if (!m_terminated)
            {
                #region 解放対象：FlowDocument

                if (m_initializedFlowDocumentList != null)
                {

                    // The keys are copied into a new list first, because FinalizeFlowDocument
                    // removes entries from m_initializedFlowDocumentList during this loop.
                    foreach (var key in new List<FlowDocument>(m_initializedFlowDocumentList.Keys))
                    {
                        // An exception for one document is swallowed so that the remaining
                        // documents are still finalized.
                        try
                        {
                            this.FinalizeFlowDocument(key);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
                #endregion

                #region 解放対象：イベント

                // イベント解放
                this.Loaded -= loadedEventHandler;

                // イベントセッター解放
                CDtRichTextBoxEventSetter.RemoveLoadedEvent(this, typeof(FlowDocument));
                // Removing the two implicit Styles by their type keys stops FlowDocuments and Runs
                // that load later from reaching the loaded handlers.
                CDtRichTextBoxEventSetter.RemoveLoadedEvent(this, typeof(Run));

                #endregion

                // Set only after all releases, so the guard above skips every step on later calls.
                m_terminated = true;
            }
        }

        /// <summary>
        /// Counts the line visuals found by CDtRichTextBoxVisualTreeHelper. The count is zero when
        /// no FlowDocumentView is in the visual tree yet, for example before layout.
        /// </summary>
        public int GetLineVisualCount()
        {
            //行のVisualを取得
            IList<DrawingVisual> lineVisaulList
                = CDtRichTextBoxVisualTreeHelper.GetLineVisualList(this);
            return lineVisaulList.Count;
        }

        #endregion


        #region Private method

        /// <summary>
        /// 選択テキストの各範囲情報を設定します。(コマンド実行メソッド)
        /// </summary>
        /// <param name="i_parameter">設定先パラメータ</param>
        private void setSelectionRichText(object i_parameter)
        {
            // The parameter must be non-null and implement IList<CDtRichTextParagraphData>. Any
            // other type raises ArgumentException.
            if (i_parameter == null)
            {
                throw new ArgumentNullException("i_parameter");
            }

            // The as-cast to the interface accepts a List or an array. getSelectionRichText is
            // stricter and requires a concrete List.
            IList<CDtRichTextParagraphData> setList = i_parameter as IList<CDtRichTextParagraphData>;
            if (setList == null)
            {
                throw new ArgumentException("パラメータはIList<CDtRichTextParagraphData>型で指定してください", "i_parameter");
            }

            // With a selection, each run's own TargetTextRange is restyled, so different runs can
            // get different fonts. Only family, weight, style and stretch are written here; size,
            // color and decorations are not.
            if (!this.Selection.IsEmpty)// 選択範囲がある場合
            {
                // セットするfontの情報を基にSelectionのFontを変更
                foreach (var paragraph in setList)// 段落ごとに
                {
                    foreach (var run in paragraph.RunList)// RunのListごとに
                    {
                        // Runs without a TargetTextRange are skipped. Data from AnalyseRun always
                        // has one, and data from getSelectionRichText's caret branch has whatever
                        // the run data class defaults to.
                        if (run.TargetTextRange != null)
                        {
                            if (!run.TargetTextRange.IsEmpty)
                            {
                                CDtRichTextBoxRangeHelper.SetSelectionFontFamily(run.TargetTextRange, run.FontFamily);
                                CDtRichTextBoxRangeHelper.SetSelectionFontWeight(run.TargetTextRange, run.FontWeight);
                                CDtRichTextBoxRangeHelper.SetSelectionFontStyle(run.TargetTextRange, run.FontStyle);
                                CDtRichTextBoxRangeHelper.SetSelectionFontStretch(run.TargetTextRange, run.FontStretch);
                            }
                            else // 選択範囲の文字数が無い場合 Run.Inlineじゃなく、Run を直接書き換える。
                            {
                                // An empty range cannot be styled with ApplyPropertyValue, so the
                                // Run at its start is styled directly. This happens only when that
                                // Run has no text; a Run with text is left unchanged.
                                Run selectedRun = run.TargetTextRange.Start.Parent as Run;

                                if (selectedRun != null && string.IsNullOrEmpty(selectedRun.Text))
                                {
                                    selectedRun.FontFamily = run.FontFamily;
                                    selectedRun.FontWeight = run.FontWeight;
                                    selectedRun.FontStyle = run.FontStyle;
                                    selectedRun.FontStretch = run.FontStretch;
                                }
                            }
                        }
                    }
                }
            }
            else // 選択範囲がない場合
            {
                // Without a selection, only the first run of the first paragraph is used. Its
                // values go through the same change methods the commands use, which style the
                // caret's element or the document defaults. An empty list or a first paragraph
                // without runs does nothing.
                if (setList.Count > 0 && setList[0].RunList.Count > 0)
                {
                    CDtRichTextRunData targetRunData = setList[0].RunList[0];
                    this.changeSelectTextFontFamily(targetRunData.FontFamily);
                    this.changeSelectTextFontWeight(targetRunData.FontWeight);
                    this.changeSelectTextFontStyle(targetRunData.FontStyle);
                    this.changeSelectTextFontStretch(targetRunData.FontStretch);
                }
            }
        }

        /// <summary>
        /// 選択テキストの段落プロパティー、フォントプロパティー情報を取得します。(コマンド実行メソッド)
        /// </summary>
        /// <param name="io_parameter">格納先パラメータ</param>
        private void getSelectionRichText(object io_parameter)
        {
            // パラメータチェック
            if (io_parameter == null)
            {
                throw new ArgumentNullException("io_parameter");
            }

            // A concrete List is required because the results are added with AddRange and Add. An
            // IList that is not a List raises ArgumentException.
            List<CDtRichTextParagraphData> param = io_parameter as List<CDtRichTextParagraphData>;
            if (param == null)
            {
                throw new ArgumentException("パラメータはList<CDtRichTextParagraphData>型で指定してください", "io_parameter");
            }

            // A real selection is described run by run from the document. A collapsed caret is
            // described from the Selection* dependency properties instead.
            if (!this.Selection.IsEmpty)
            {
                // The result is cached in _selectionParagraphDataCache until OnSelectionChanged,
                // OnTextChanged or a Selection* property change with a subscriber clears it.
                // Repeated queries for one selection therefore walk the tree only once.
                if (_selectionParagraphDataCache == null)
                {
                    //選択範囲を取得(ドラッグのon｜off　にかかわらず、選択範囲の時は常に再取得されます)
                    TextRange selection = new TextRange(this.Selection.Start, this.Selection.End);
                    //選択範囲のレイアウト情報を取得。
                    _selectionParagraphDataCache = CDtRichTextBoxRangeHelper.GetSelectionParagraphList(selection);
                }
                // The cached objects themselves are added to the caller's list. A caller that
                // edits them edits the cache until it is cleared.
                param.AddRange(_selectionParagraphDataCache);
            }
            else
            {
                // The caret case always yields one paragraph with one run. Each value whose
                // dependency property is null (unset or mixed) keeps whatever default the data
                // classes give it.
                CDtRichTextParagraphData paragraphData = new CDtRichTextParagraphData();
                if (this.SelectionAlignment.HasValue)
                {
                    paragraphData.TextAlignment = this.SelectionAlignment.Value;
                }
                if (this.SelectionLineHeight.HasValue)
                {
                    paragraphData.LineHeight = this.SelectionLineHeight.Value;
                }
                CDtRichTextRunData runData = new CDtRichTextRunData();
                if (this.SelectionFontFamily != null)
                {
                    runData.FontFamily = this.SelectionFontFamily;
                }
                if (this.SelectionFontSize.HasValue)
                {
                    runData.FontSize = this.SelectionFontSize.Value;
                }
                if (this.SelectionFontStretch.HasValue)
                {
                    runData.FontStretch = this.SelectionFontStretch.Value;
                }
                if (this.SelectionFontStyle.HasValue)
                {
                    runData.FontStyle = this.SelectionFontStyle.Value;
                }
                if (this.SelectionFontWeight.HasValue)
                {
                    runData.FontWeight = this.SelectionFontWeight.Value;
                }
                if (this.IsSelectionUnderline.HasValue)
                {
                    runData.IsUnderLine = this.IsSelectionUnderline.Value;
                }
                if (this.IsSelectionStrikethrough.HasValue)
                {
                    runData.IsStrikethrough = this.IsSelectionStrikethrough.Value;
                }
                if (this.SelectionFontColor != null)
                {
                    runData.FontColor = this.SelectionFontColor;
                }
                // The run carries no Text or TargetTextRange, so setSelectionRichText would skip
                // it in its selection branch but use it in its caret branch.
                paragraphData.RunList.Add(runData);
                param.Add(paragraphData);
            }
        }

        /// <summary>
        /// テキストの各範囲情報を取得します。(コマンド実行メソッド)
        /// </summary>
        /// <param name="i_parameter">格納先パラメータ</param>
        private void getRichText(object i_parameter)
        {
            if (i_parameter == null)
            {
                throw new ArgumentNullException("i_parameter");
            }

            List<CDtRichTextParagraphData> paragraphDataList
                = i_parameter as List<CDtRichTextParagraphData>;
            if (paragraphDataList == null)
            {
                throw new ArgumentException("パラメータはList<CDtRichTextParagraphData>型で指定してください", "i_parameter");
            }

            // 行を取得
            IList<CDtRichTextParagraphData> rtbParagraphDataList
                = CDtRichTextBoxLogicalTreeHelper.GetLogicalTree(this);

            // 空の場合には新規要素を追加
            if (rtbParagraphDataList.Count > 0)
            {
                // The logical walk from this control reaches the FlowDocument and yields one entry
                // per top-level Block. Runs of nested blocks are merged into their outer block's
                // entry.
                paragraphDataList.AddRange(rtbParagraphDataList);
            }
            else
            {
                // 空の場合でもドキュメントフォントパラメータは必要な為追加
                CDtRichTextParagraphData paragraphData = getDocumentFontSettings();
                // A document with no blocks still returns one paragraph built from the document's
                // font, alignment and line height. The caller therefore never receives an empty
                // list.
                paragraphDataList.Add(paragraphData);
            }

            // 空の行にはその行のRunDataを追加
            foreach (var paragraph in rtbParagraphDataList)
            {
                // An empty Paragraph has no Run children, so it gets one empty-text run carrying
                // the document font. These are the same objects added to the caller's list above,
                // so the caller sees the added run.
                if (paragraph.RunList.Count == 0)
                {
                    List<CDtRichTextRunData> runDataList = new List<CDtRichTextRunData>();
                    CDtRichTextRunData runData = getRunWithDocumentFontSettings();
                    runDataList.Add(runData);
                    paragraph.SetRunList(runDataList);
                }
            }
        }

        /// <summary>
        /// 設定されているドキュメントのフォント情報から <see cref="CDtRichTextParagraphData"/> を作成します。
        /// </summary>
        /// <returns><see cref="CDtRichTextParagraphData"/></returns>
        private CDtRichTextParagraphData getDocumentFontSettings()
        {
            // Builds the fallback paragraph for an empty document from the FlowDocument's own
            // alignment and line height, with a single empty-text run.
            CDtRichTextParagraphData paragraphDataList
                    = new CDtRichTextParagraphData()
                    {
                        TextAlignment = Document.TextAlignment,
                        LineHeight = Document.LineHeight,
                    };

            List<CDtRichTextRunData> runDataList = new List<CDtRichTextRunData>();

            CDtRichTextRunData runData = new CDtRichTextRunData();
            runData.Text = string.Empty;
            runData.FontFamily = Document.FontFamily;
            runData.FontSize = Document.FontSize;
            runData.FontWeight = Document.FontWeight;
            runData.FontStyle = Document.FontStyle;
            runData.FontStretch = Document.FontStretch;
            runData.FontColor = Document.Foreground;
            // The FlowDocument holds no underline or strikethrough flags of its own. These two
            // come from the remembered last run when one exists and otherwise keep the run data
            // defaults.
            if (this.m_lastTextFontData != null
                && this.m_lastTextFontData.RunList.Count > 0)
            {
                runData.IsUnderLine = this.m_lastTextFontData.RunList[0].IsUnderLine;
                runData.IsStrikethrough = this.m_lastTextFontData.RunList[0].IsStrikethrough;
            }
            runDataList.Add(runData);

            paragraphDataList.SetRunList(runDataList);
            return paragraphDataList;
        }

        /// <summary>
        /// 設定されているドキュメントのフォント情報を持った <see cref="CDtRichTextRunData"/> を作成します。
        /// </summary>
        /// <returns><see cref="CDtRichTextRunData"/></returns>
        private CDtRichTextRunData getRunWithDocumentFontSettings()
        {
            // Gives the same run values as getDocumentFontSettings without the paragraph around
            // them. getRichText uses it to fill empty paragraphs.
            CDtRichTextRunData runData = new CDtRichTextRunData();
                    runData.Text = string.Empty;
                    runData.FontFamily = Document.FontFamily;
                    runData.FontSize = Document.FontSize;
                    runData.FontWeight = Document.FontWeight;
                    runData.FontStyle = Document.FontStyle;
                    runData.FontStretch = Document.FontStretch;
                    runData.FontColor = Document.Foreground;
                    if (this.m_lastTextFontData != null
                        && this.m_lastTextFontData.RunList.Count > 0)
                    {
                        runData.IsUnderLine = this.m_lastTextFontData.RunList[0].IsUnderLine;
                        runData.IsStrikethrough = this.m_lastTextFontData.RunList[0].IsStrikethrough;
                    }
            return runData;
        }

        /// <summary>
        /// テキストの各範囲情報を設定します。(コマンド実行メソッド)
        /// </summary>
        /// <param name="i_parameter">設定先パラメータ</param>
        private void setRichText(object i_parameter)
        {
            if (i_parameter == null)
            {
                throw new ArgumentNullException("i_parameter");
            }

            IList<CDtRichTextParagraphData> richTextDataList
                = i_parameter as IList<CDtRichTextParagraphData>;

            if (richTextDataList == null)
            {
                throw new ArgumentException("パラメータはIList<CDtRichTextParagraphData>型で指定してください", "i_parameter");
            }

            // A new FlowDocument is always built and swapped in. The current document is never
            // edited in place, so undo history tied to it does not carry over.
            FlowDocument inflowDocument = new FlowDocument();

            if (richTextDataList.Count > 0)
            {
                // The last paragraph's last run defines the new document's defaults. Text typed
                // after the content, or into a later emptied document, takes that run's
                // formatting.
                CDtRichTextParagraphData lastParagraphData = richTextDataList.Last();
                //ドキュメントの修飾情報を保持しておく。
                if (lastParagraphData.RunList.Count > 0)
                {
                    // m_lastTextFontData is rebuilt from the last paragraph's line height and
                    // alignment plus the Clone of its last run.
                    CDtRichTextRunData lastRunData = lastParagraphData.RunList.Last().Clone() as CDtRichTextRunData;
                    m_lastTextFontData = new CDtRichTextParagraphData();
                    m_lastTextFontData.LineHeight = lastParagraphData.LineHeight;
                    m_lastTextFontData.TextAlignment = lastParagraphData.TextAlignment;
                    m_lastTextFontData.RunList.Add(lastRunData);

                    // The remembered values become the new document's own font, color, size,
                    // alignment and line height. Decoration flags stay only in m_lastTextFontData.
                    setFontPropertyToFlowDocument(inflowDocument, m_lastTextFontData);

                    // isValidRunList becomes true only for a single paragraph whose run texts join
                    // to an empty string. Then no blocks are added and the document stays empty
                    // with just the defaults above. Example: runs "" and "" give an empty
                    // document, while runs "" and "a" give one Paragraph.
                    bool isValidRunList = false;
                    if (richTextDataList.Count == 1)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        foreach (var runData in richTextDataList[0].RunList)
                        {
                            stringBuilder.Append(runData.Text);
                        }

                        if (string.IsNullOrEmpty(stringBuilder.ToString()))
                        {
                            isValidRunList = true;
                        }
                    }


                    // Content with text is about to be added, so m_isRunEmpty is cleared.
                    // runLoadedEventHandler then leaves the loading Runs' decorations, which come
                    // from convertFrom, as they are.
                    if (!isValidRunList)
                    {
                        m_isRunEmpty = false;

                        foreach (var paragraphData in richTextDataList)
                        {
                            Block block = convertFrom(paragraphData);
                            inflowDocument.Blocks.Add(block);
                        }
                    }
                }
            }

            // The outgoing document's PagePadding hook is removed before Document is replaced. The
            // new document registers itself when its Loaded event reaches
            // flowDocumentLoadedEventHandler. An empty input list, or a last paragraph without
            // runs, still clears the content and leaves m_lastTextFontData unchanged.
            this.FinalizeFlowDocument(Document);
            Document = inflowDocument;
        }

        /// <summary>
        /// 行の DrawingVisual を取得します。(コマンド実行メソッド)
        /// </summary>
        /// <param name="i_parameter">格納先パラメータ</param>
        private void getRichTextDrawingVisual(object i_parameter)
        {
            if (i_parameter == null)
            {
                throw new ArgumentNullException("i_parameter");
            }

            List<DrawingVisual> infoList = i_parameter as List<DrawingVisual>;
            // Null has already been rejected, so this test rejects only other types. It checks the
            // original parameter, not the cast result.
            if (!(i_parameter is List<DrawingVisual>))
            {
                throw new ArgumentException("パラメータはList<DrawingVisual>型で指定してください", "i_parameter");
            }

            //行のVisualを取得
            IList<DrawingVisual> lineVisaulList
                = CDtRichTextBoxVisualTreeHelper.GetLineVisualList(this);
            // The visuals come from the current rendered tree. The list stays unchanged when the
            // control has not been laid out.
            infoList.AddRange(lineVisaulList);
        }

        /// <summary>
        /// <see cref="CDtRichTextParagraphData "/> を <see cref="Block"/>に変換します
        /// </summary>
        /// <param name="i_paragraph">対象の <see cref="CDtRichTextParagraphData"/></param>
        /// <returns>変換後の <see cref="Block"/></returns>
        private static Block convertFrom(CDtRichTextParagraphData i_paragraph)
        {
            // Every paragraph datum becomes a Paragraph with one Run per run datum, in order. No
            // Spans or nested blocks are produced.
            Paragraph block = new Paragraph();
            block.LineHeight = i_paragraph.LineHeight;
            block.TextAlignment = i_paragraph.TextAlignment;

            foreach (var runData in i_paragraph.RunList)
            {
                Run inline = new Run();
                inline.Text = runData.Text;
                inline.FontFamily = runData.FontFamily;
                inline.FontWeight = runData.FontWeight;
                inline.FontStyle = runData.FontStyle;
                inline.FontStretch = runData.FontStretch;
                inline.FontSize = runData.FontSize;
                inline.Foreground = runData.FontColor;
                // Each Run gets its own collection, which stays empty when neither flag is set.
                // Strikethrough is added before underline, and later lookups search by Location,
                // so this order does not affect the flags.
                TextDecorationCollection textDecorationCollection = new TextDecorationCollection();
                if (runData.IsStrikethrough)
                {
                    textDecorationCollection.Add(TextDecorations.Strikethrough);
                }

                if (runData.IsUnderLine)
                {
                    textDecorationCollection.Add(TextDecorations.Underline);
                }
                inline.TextDecorations = textDecorationCollection;

                block.Inlines.Add(inline);
            }

            return block;
        }

        #region コマンド実行可否メソッド

        /// <summary>
        /// 選択テキストの各範囲情報を設定します。(コマンド実行セットメソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canGetSelectionRichText(object i_parameter)
        {
            // The get and set commands are always enabled. Wrong parameters are caught in the
            // execute methods, which throw instead of disabling the command.
            return true;
        }

        /// <summary>
        /// 選択テキストの各範囲情報を設定します。(コマンド実行セットメソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canSetSelectionRichText(object i_parameter)
        {
            return true;
        }

        /// <summary>
        ///  全テキストの情報を取得します。(コマンド実行可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canGetRichText(object i_parameter)
        {
            return true;
        }

        /// <summary>
        ///  全テキストの情報を設定します。(コマンド実行可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canSetRichText(object i_parameter)
        {
            return true;
        }

        /// <summary>
        /// 全テキストの DrawingVisual を取得します。(コマンド実行可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canGetRichTextDrawingInfo(object i_parameter)
        {
            return true;
        }

        /// <summary>
        ///  選択テキストのフォントを設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionFontFamily(object i_parameter)
        {
            // Disabled for a null parameter or a collapsed selection, although
            // changeSelectTextFontFamily also has a caret branch. setSelectionRichText calls that
            // method directly and so bypasses this check.
            bool ret = true;
            ret &= i_parameter != null;
            ret &= !this.Selection.IsEmpty;
            return ret;
        }

        /// <summary>
        ///  選択テキストのフォントストレッチを設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionFontStretch(object i_parameter)
        {
            bool ret = true;
            ret &= i_parameter != null;
            ret &= !this.Selection.IsEmpty;
            return ret;
        }

        /// <summary>
        ///  選択テキストのフォントスタイルを設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionFontStyle(object i_parameter)
        {
            bool ret = true;
            ret &= i_parameter != null;
            ret &= !this.Selection.IsEmpty;
            return ret;
        }

        /// <summary>
        ///  選択テキストのフォントウエイトを設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionFontWeight(object i_parameter)
        {
            bool ret = true;
            ret &= i_parameter != null;
            ret &= !this.Selection.IsEmpty;
            return ret;
        }

        /// <summary>
        ///  選択テキストのフォントサイズを設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionFontSize(object i_parameter)
        {
            // Besides null and an empty selection, the command is disabled when the whole
            // selection already has the requested size.
            bool ret = true;
            ret &= i_parameter != null;
            ret &= !this.Selection.IsEmpty;
            if (ret)
            {
                // A mixed selection gives null, which never equals a double, so it stays enabled.
                // Example: all text at 12 with parameter 12.0 disables the command, while
                // parameter 14.0 enables it. The parameter must be a boxed double for the unbox
                // below.
                double? selectionFontSize = CDtRichTextBoxRangeHelper.GetSelectionFontSize(this.Selection);
                double newSelectionFontSize = (double)i_parameter;
                ret &= !Object.Equals(selectionFontSize, newSelectionFontSize);
            }
            return ret;
        }

        /// <summary>
        ///  選択テキストのフォント色を設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionFontColor(object i_parameter)
        {
            bool ret = true;
            ret &= i_parameter != null;
            ret &= !this.Selection.IsEmpty;
            if (ret)
            {
                // Brush is a DependencyObject, so Object.Equals compares references here. Only the
                // very brush instance already applied disables the command; an equal-colored new
                // brush leaves it enabled.
                var richTextBoxRangeHelper = new CDtRichTextBoxRangeHelper(this.Selection);
                Brush oldForeground = richTextBoxRangeHelper.GetSelectionFontColor();
                Brush newForeground = i_parameter as Brush;
                ret &= !Object.Equals(oldForeground, newForeground);
            }
            return ret;
        }

        /// <summary>
        ///  選択テキストの下線句囲みの有無を設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionUnderline(object i_parameter)
        {
            bool ret = true;
            ret &= i_parameter != null;
            ret &= !this.Selection.IsEmpty;
            if (ret)
            {
                // The decoration object returned through ref is not used; only the nullable flag
                // is compared. Example: a selection with underlined and plain runs reports false,
                // so parameter true enables the command and parameter false disables it.
                object textDecoration = null;
                bool? isUnderline = CDtRichTextBoxRangeHelper.GetIsSelectionUnderline(this.Selection, ref textDecoration);
                bool newIsUnderline = (bool)i_parameter;
                ret &= !Object.Equals(isUnderline, newIsUnderline);
            }
            return ret;
        }

        /// <summary>
        ///  選択テキストの打ち消し句囲みの有無を設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionStrikethrough(object i_parameter)
        {
            bool ret = true;
            ret &= i_parameter != null;
            ret &= !this.Selection.IsEmpty;
            if (ret)
            {
                object textDecoration = null;
                bool? isStrikethrough = CDtRichTextBoxRangeHelper.GetIsSelectionStrikethrough(this.Selection, ref textDecoration);
                bool newIsStrikethrough = (bool)i_parameter;
                ret &= !Object.Equals(isStrikethrough, newIsStrikethrough);
            }
            return ret;
        }

        /// <summary>
        ///  選択段落の段落配置を設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectionAlignment(object i_parameter)
        {
            // A collapsed selection is allowed here, because changeSelectTextAlignment handles the
            // caret's paragraph itself.
            bool ret = true;
            ret &= i_parameter != null;
            if (ret)
            {
                // GetPropertyValue over several paragraphs with different alignments gives null.
                // Null never equals a non-null parameter, so the command stays enabled.
                TextAlignment? oldTextAlignment = CDtRichTextBoxRangeHelper.GetSelectionTextAlignment(this.Selection);
                TextAlignment? newTextAlignment = (TextAlignment?)i_parameter;
                ret &= !Object.Equals(oldTextAlignment, newTextAlignment);
            }
            return ret;
        }

        /// <summary>
        ///  選択段落の行間を設定します。(使用可否メソッド)
        /// </summary>
        /// <param name="i_parameter">判定用パラメータ</param>
        /// <returns>使用可：true 使用不可：false</returns>
        private bool canChangeSelectLineHeight(object i_parameter)
        {
            bool ret = true;
            ret &= i_parameter != null;
            if (ret)
            {
                // Calling Equals on a double? without a value does not throw; it returns false for
                // a non-null parameter, so mixed line heights keep the command enabled. A boxed
                // double equal to the current height disables it.
                ret &= !CDtRichTextBoxRangeHelper.GetSelectionLineHeight(this.Selection).Equals(i_parameter);
            }
            return ret;
        }

        #endregion

        #region Text properties

        /// <summary>
        /// テキストプロパティをプロパティに設定する。
        /// </summary>
        private void updateTextProperties()
        {
            // With a selection every property is read from the TextRange. Values that vary inside
            // the selection come back null and clear the matching dependency property.
            CDtRichTextBoxRangeHelper cursolRangeHelper = null;
            if (!this.Selection.IsEmpty)
            {
                // For a non-empty selection the decoration flags are worked out segment by segment
                // in getIsSelectTextDecorationForSelectionText, not from one range-wide value.
                cursolRangeHelper = new CDtRichTextBoxRangeHelper(this.Selection);
                this.SelectionFontFamily = cursolRangeHelper.GetSelectionFontFamily();
                this.SelectionFontStretch = cursolRangeHelper.GetSelectionFontStretch();
                this.SelectionFontStyle = cursolRangeHelper.GetSelectionFontStyle();
                this.SelectionFontWeight = cursolRangeHelper.GetSelectionFontWeight();
                this.SelectionFontSize = cursolRangeHelper.GetSelectionFontSize();
                this.IsSelectionUnderline = cursolRangeHelper.GetIsSelectionUnderline();
                this.IsSelectionStrikethrough = cursolRangeHelper.GetIsSelectionStrikethrough();
                this.SelectionFontColor = cursolRangeHelper.GetSelectionFontColor();
                this.SelectionAlignment = cursolRangeHelper.GetSelectionTextAlignment();
                this.SelectionLineHeight = cursolRangeHelper.GetSelectionLineHeight();
            }
            else
            {
                // With a collapsed selection the caret's parent element is read directly. Its font
                // values are effective values, including ones inherited from the paragraph or
                // document.
                TextPointer calletPosition = this.CaretPosition;
                TextElement cursolTextElement = calletPosition.Parent as TextElement;
                if (cursolTextElement != null)
                {
                    this.SelectionFontFamily = cursolTextElement.FontFamily;
                    this.SelectionFontStretch = cursolTextElement.FontStretch;
                    this.SelectionFontStyle = cursolTextElement.FontStyle;
                    this.SelectionFontWeight = cursolTextElement.FontWeight;
                    this.SelectionFontSize = cursolTextElement.FontSize;
                    this.SelectionFontColor = cursolTextElement.Foreground;
                    // A Paragraph parent supplies the decoration flags and then its alignment and
                    // line height. When the parent is some other element, such as a Span, the
                    // flags, alignment and line height are not updated.
                    Paragraph paragraph = cursolTextElement as Paragraph;
                    if (paragraph != null)
                    {
                        this.IsSelectionUnderline = CDtRichTextDecorationsSettingHelper.GetIsSelectionTextDecoration(paragraph.TextDecorations, TextDecorationLocation.Underline);
                        this.IsSelectionStrikethrough = CDtRichTextDecorationsSettingHelper.GetIsSelectionTextDecoration(paragraph.TextDecorations, TextDecorationLocation.Strikethrough);
                    }
                    // Inside a Run, the Run's decorations decide the flags. Its parent Paragraph
                    // supplies alignment and line height only when the Run sits directly in a
                    // Paragraph.
                    Run run = cursolTextElement as Run;
                    if (run != null)
                    {
                        paragraph = run.Parent as Paragraph;
                        this.IsSelectionUnderline = CDtRichTextDecorationsSettingHelper.GetIsSelectionTextDecoration(run.TextDecorations, TextDecorationLocation.Underline);
                        this.IsSelectionStrikethrough = CDtRichTextDecorationsSettingHelper.GetIsSelectionTextDecoration(run.TextDecorations, TextDecorationLocation.Strikethrough);
                    }
                    if (paragraph != null)
                    {
                        this.SelectionAlignment = paragraph.TextAlignment;
                        this.SelectionLineHeight = paragraph.LineHeight;
                    }
                }

                // When the caret sits directly in the FlowDocument, as in an empty document,
                // document-level values are used. The decoration flags then come from
                // m_lastTextFontData, since the document stores none. FlowDocument is not a
                // TextElement, so only one of the two branches applies.
                FlowDocument flowDocument = calletPosition.Parent as FlowDocument;
                if (flowDocument != null)
                {
                    this.SelectionFontFamily = flowDocument.FontFamily;
                    this.SelectionFontStretch = flowDocument.FontStretch;
                    this.SelectionFontStyle = flowDocument.FontStyle;
                    this.SelectionFontWeight = flowDocument.FontWeight;
                    this.SelectionFontSize = flowDocument.FontSize;
                    if (this.m_lastTextFontData != null
                        && this.m_lastTextFontData.RunList.Count > 0)
                    {
                        this.IsSelectionUnderline = this.m_lastTextFontData.RunList[0].IsUnderLine;
                        this.IsSelectionStrikethrough = this.m_lastTextFontData.RunList[0].IsStrikethrough;
                    }
                    this.SelectionFontColor = flowDocument.Foreground;
                    this.SelectionAlignment = flowDocument.TextAlignment;
                    this.SelectionLineHeight = flowDocument.LineHeight;
                }
            }
        }

        #endregion

        #region Event method

        /// <summary>
        /// 選択テキストのフォントを設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextFontFamily(object i_parameter)
        {
            // The as-cast turns a non-FontFamily parameter into null. With a selection,
            // SetSelectionFontFamily then throws ArgumentNullException; at the caret the element
            // or document font is set to null.
            FontFamily fontFamily = i_parameter as FontFamily;

            if (!this.Selection.IsEmpty)
            {
                CDtRichTextBoxRangeHelper.SetSelectionFontFamily(this.Selection, fontFamily);
            }
            else
            {
                // adjustStartPointCaretLogicalDirection may run an editing command that moves the
                // caret, so CaretPosition is read only after it.
                adjustStartPointCaretLogicalDirection();

                // Setting the property on the caret's parent element restyles that whole element,
                // such as the entire Run, not just the insertion point.
                TextElement textElement = this.CaretPosition.Parent as TextElement;

                if (textElement != null)
                {
                    textElement.FontFamily = fontFamily;
                }
                else
                {
                    // With no element around the caret, as in an empty document, the document
                    // default changes. SelectionFontFamily is set explicitly because no selection
                    // change will refresh it. DocumentFontPropertyChanged is raised with null
                    // EventArgs, and only from this branch.
                    this.Document.FontFamily = fontFamily;
                    this.SelectionFontFamily = fontFamily;
                    if (DocumentFontPropertyChanged != null)
                    {
                        DocumentFontPropertyChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// 選択テキストのフォントストレッチを設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextFontStretch(object i_parameter)
        {
            if (!this.Selection.IsEmpty)
            {
                // The parameter must be a boxed FontStretch. The unbox throws for null or any
                // other type, in both branches.
                CDtRichTextBoxRangeHelper.SetSelectionFontStretch(this.Selection, (FontStretch)i_parameter);
            }
            else
            {
                adjustStartPointCaretLogicalDirection();

                TextElement textElement = this.CaretPosition.Parent as TextElement;

                if (textElement != null)
                {
                    textElement.FontStretch = (FontStretch)i_parameter;
                }
                else
                {
                    this.Document.FontStretch = (FontStretch)i_parameter;
                    this.SelectionFontStretch = (FontStretch)i_parameter;

                    if (DocumentFontPropertyChanged != null)
                    {
                        DocumentFontPropertyChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// 選択テキストのフォントスタイルを設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextFontStyle(object i_parameter)
        {
            if (!this.Selection.IsEmpty)
            {
                CDtRichTextBoxRangeHelper.SetSelectionFontStyle(this.Selection, (FontStyle)i_parameter);
            }
            else
            {
                adjustStartPointCaretLogicalDirection();

                TextElement textElement = this.CaretPosition.Parent as TextElement;

                if (textElement != null)
                {
                    textElement.FontStyle = (FontStyle)i_parameter;
                }
                else
                {
                    this.Document.FontStyle = (FontStyle)i_parameter;
                    this.SelectionFontStyle = (FontStyle)i_parameter;

                    if (DocumentFontPropertyChanged != null)
                    {
                        DocumentFontPropertyChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// 選択テキストのフォントウエイトを設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextFontWeight(object i_parameter)
        {
            if (!this.Selection.IsEmpty)
            {
                CDtRichTextBoxRangeHelper.SetSelectionFontWeight(this.Selection, (FontWeight)i_parameter);
            }
            else
            {
                adjustStartPointCaretLogicalDirection();

                TextElement textElement = this.CaretPosition.Parent as TextElement;

                if (textElement != null)
                {
                    textElement.FontWeight = (FontWeight)i_parameter;
                }
                else
                {
                    this.Document.FontWeight = (FontWeight)i_parameter;
                    this.SelectionFontWeight = (FontWeight)i_parameter;

                    if (DocumentFontPropertyChanged != null)
                    {
                        DocumentFontPropertyChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// 選択テキストのフォントサイズを設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextFontSize(object i_parameter)
        {
            if (!this.Selection.IsEmpty)
            {
                // The parameter must be a boxed double. Example: boxed int 12 fails the unbox,
                // while 12.0 is applied.
                CDtRichTextBoxRangeHelper.SetSelectionFontSize(this.Selection, (double)i_parameter);
            }
            else
            {
                adjustStartPointCaretLogicalDirection();

                TextElement textElement = this.CaretPosition.Parent as TextElement;

                if (textElement != null)
                {
                    textElement.FontSize = (double)i_parameter;
                }
                else
                {
                    this.Document.FontSize = (double)i_parameter;
                    this.SelectionFontSize = (double)i_parameter;

                    if (DocumentFontPropertyChanged != null)
                    {
                        DocumentFontPropertyChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// 選択テキストのフォント色を設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextFontColor(object i_parameter)
        {
            // A null or non-Brush parameter becomes null. With a selection SetSelectionFontColor
            // rejects it; at the caret the element's or document's Foreground is set to null.
            Brush foreground = i_parameter as Brush;
            if (!this.Selection.IsEmpty)
            {
                CDtRichTextBoxRangeHelper.SetSelectionFontColor(this.Selection, foreground);
            }
            else
            {
                adjustStartPointCaretLogicalDirection();

                TextElement textElement = this.CaretPosition.Parent as TextElement;

                if (textElement != null)
                {
                    textElement.Foreground = foreground;
                }
                else
                {
                    this.Document.Foreground = foreground;
                    this.SelectionFontColor = foreground;

                    if (DocumentFontPropertyChanged != null)
                    {
                        DocumentFontPropertyChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// 選択テキストの下線句囲みの有無を設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextUnderline(object i_parameter)
        {
            // The unbox requires a boxed bool, so a null parameter throws before either branch
            // runs.
            bool isUnderline = (bool)i_parameter;
            if (!this.Selection.IsEmpty)
            {
                // DeclareChangeBlock groups the per-segment updates made by applyTextDecoration
                // into one change. Undo then treats them as a single step, and TextChanged is
                // raised once when the block is disposed.
                using (this.DeclareChangeBlock())
                {
                    CDtRichTextBoxRangeHelper.SetIsSelectionUnderline(this.Selection, isUnderline);
                }
            }
            else
            {
                adjustStartPointCaretLogicalDirection();

                // Only a Run around the caret is edited. A caret directly in a Paragraph or in the
                // document updates only the remembered flags and the property below.
                Run calletRun = this.CaretPosition.Parent as Run;

                if (calletRun != null)
                {
                    TextDecorationCollection modifyTextDecorationCollection =
                        CDtRichTextDecorationsSettingHelper.GetAppliedTextDecoration(calletRun.TextDecorations,
                                                                                    TextDecorationLocation.Underline, isUnderline);

                    calletRun.TextDecorations = modifyTextDecorationCollection;
                }

                // The remembered last-run flag is updated as well, so an emptied document and the
                // next Run loaded into it keep this choice. m_lastTextFontData must already hold a
                // run here, as filled by setRichText, runLoadedEventHandler or OnTextChanged.
                this.m_lastTextFontData.RunList[0].IsUnderLine = isUnderline;
                this.IsSelectionUnderline = isUnderline;
                if (DocumentFontPropertyChanged != null)
                {
                    DocumentFontPropertyChanged(this, null);
                }
            }
        }

        /// <summary>
        /// 選択テキストのの打ち消し句囲みの有無を設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextStrikethrough(object i_parameter)
        {
            bool isStrikethrough = (bool)i_parameter;
            if (!this.Selection.IsEmpty)
            {
                using (this.DeclareChangeBlock())
                {
                    CDtRichTextBoxRangeHelper.SetIsSelectionStrikethrough(this.Selection, isStrikethrough);
                }
            }
            else
            {
                adjustStartPointCaretLogicalDirection();

                Run calletRun = this.CaretPosition.Parent as Run;

                if (calletRun != null)
                {
                    TextDecorationCollection modifyTextDecorationCollection =
                        CDtRichTextDecorationsSettingHelper.GetAppliedTextDecoration(calletRun.TextDecorations,
                                                                                    TextDecorationLocation.Strikethrough, isStrikethrough);

                    calletRun.TextDecorations = modifyTextDecorationCollection;
                }

                this.m_lastTextFontData.RunList[0].IsStrikethrough = isStrikethrough;
                this.IsSelectionStrikethrough = isStrikethrough;

                if (DocumentFontPropertyChanged != null)
                {
                    DocumentFontPropertyChanged(this, null);
                }
            }
        }

        /// <summary>
        /// 選択段落の段落配置を設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectTextAlignment(object i_parameter)
        {
            TextAlignment textAlignment = (TextAlignment)i_parameter;
            if (!this.Selection.IsEmpty)
            {
                CDtRichTextBoxRangeHelper.SetSelectionTextAlignment(this.Selection, textAlignment);
            }
            else
            {
                // CaretPosition.Paragraph finds the enclosing Paragraph even when the caret is
                // inside a Span. Unlike the font methods, no caret adjustment is done first.
                Paragraph paragraph = this.CaretPosition.Paragraph;
                if (paragraph != null)
                {
                    paragraph.TextAlignment = textAlignment;
                }
                else
                {
                    // Only a caret outside any paragraph, as in an empty document, changes the
                    // document default and raises DocumentFontPropertyChanged.
                    this.Document.TextAlignment = textAlignment;
                    this.SelectionAlignment = textAlignment;

                    if (DocumentFontPropertyChanged != null)
                    {
                        DocumentFontPropertyChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// 選択段落の行間を設定します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void changeSelectLineHeight(object i_parameter)
        {
            double lineHeight = (double)i_parameter;

            // There is no separate caret branch. SetSelectionLineHeight handles an empty range
            // itself, and no DocumentFontPropertyChanged is raised in either case.
            CDtRichTextBoxRangeHelper.SetSelectionLineHeight(this.Selection, lineHeight);
        }

        /// <summary>
        /// 全テキストを選択します。(選択仮想メソッド)
        /// </summary>
        /// <param name="i_parameter">選択用パラメータ</param>
        private void selectAllText(object i_parameter)
        {
            // The parameter is ignored. SelectAll triggers OnSelectionChanged, which refreshes the
            // Selection* properties.
            this.SelectAll();
        }

        /// <summary>
        /// #284 UAT_2019/03/14(木)_【Annotation】文字列を選択した状態で、次のスペースにチェックを入れるとデフォルトの線が挿入される
        /// CaretPosition.GetNextInsertionPosition()とCaretPosition.LogicalDirectionを合わせると、選択テキストの装飾が挿入文字のデフォルトに影響する問題への対応
        /// CaretPosition.GetNextInsertionPosition()がnullを返す場合で、CaretPosition.LogicalDirection方向にカーソルを動かせる場合、単語左に移動する
        /// </summary>
        private void adjustStartPointCaretLogicalDirection()
        {
            // GetNextInsertionPosition(Backward) returns null when no insertion position exists
            // before the caret, that is, at the very start of the content.
            TextPointer textPointer = this.CaretPosition.GetNextInsertionPosition(LogicalDirection.Backward);
            if (textPointer == null && this.CaretPosition.LogicalDirection == LogicalDirection.Backward)
            {
                // Only when that happens and the caret's LogicalDirection is Backward is the
                // word-left editing command executed against this control. The caller reads
                // CaretPosition afterwards.
                EditingCommands.MoveLeftByWord.Execute(null, this);
            }
        }
        #endregion

        #endregion

        #region Private trigger event

        /// <summary>
        /// 本影ロード時のイベント
        /// </summary>
        /// <param name="i_sender">発生元</param>
        /// <param name="i_args">引数</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Loaded can occur more than once, for example after the control is removed from and
            // re-added to the tree. Each time it resets the padding and replaces every command, so
            // bound sources receive new instances.
            this.Document.PagePadding = DEFALT_DOCUMENT_PAGEPADDING;

            // Assigning with SetValue replaces the instances the lazy getters may have created. A
            // OneWayToSource or TwoWay binding passes the new ones to its source, while a OneWay
            // binding on the same property would be replaced by this local value.
            GetSelectionRichTextAction = new CDtRelayCommand(getSelectionRichText, canGetSelectionRichText);
            SetSelectionRichTextAction = new CDtRelayCommand(setSelectionRichText, canSetSelectionRichText);
            GetRichTextAction = new CDtRelayCommand(getRichText, canGetRichText);
            SetRichTextAction = new CDtRelayCommand(setRichText, canSetRichText);
            GetRichTextDrawingInfoAction = new CDtRelayCommand(getRichTextDrawingVisual, canGetRichTextDrawingInfo);
            ChangeSelectionFontFamilyAction = new CDtRelayCommand(changeSelectTextFontFamily, canChangeSelectionFontFamily);
            ChangeSelectionFontStretchAction = new CDtRelayCommand(changeSelectTextFontStretch, canChangeSelectionFontStretch);
            ChangeSelectionFontStyleAction = new CDtRelayCommand(changeSelectTextFontStyle, canChangeSelectionFontStyle);
            ChangeSelectionFontWeightAction = new CDtRelayCommand(changeSelectTextFontWeight, canChangeSelectionFontWeight);
            ChangeSelectionFontSizeAction = new CDtRelayCommand(changeSelectTextFontSize, canChangeSelectionFontSize);
            ChangeSelectionFontColorAction = new CDtRelayCommand(changeSelectTextFontColor, canChangeSelectionFontColor);
            ChangeSelectionUnderlineAction = new CDtRelayCommand(changeSelectTextUnderline, canChangeSelectionUnderline);
            ChangeSelectionStrikethroughAction = new CDtRelayCommand(changeSelectTextStrikethrough, canChangeSelectionStrikethrough);
            ChangeSelectionAlignmentAction = new CDtRelayCommand(changeSelectTextAlignment, canChangeSelectionAlignment);
            ChangeSelectLineHeightAction = new CDtRelayCommand(changeSelectLineHeight, canChangeSelectLineHeight);
            SelectAllTextAction = new CDtRelayCommand(selectAllText);
        }

        /// <summary>
        /// ラン ロード時のイベント
        /// </summary>
        /// <param name="i_sender">発生元</param>
        /// <param name="i_e">引数</param>
        private void runLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // The implicit Run style reaches Runs anywhere in this control's resource scope.
            // isChildRun limits handling to Runs directly in a Paragraph of this control's
            // FlowDocument, so Runs in lists, tables or Spans are ignored.
            Run run = i_sender as Run;
            if (run != null && isChildRun(this, run))
            {
                // While the document is flagged empty, a newly loaded Run, such as the first one
                // typed into an empty document, gets the remembered decorations. This happens only
                // when at least one of underline or strikethrough is on.
                if (m_isRunEmpty&&
                    m_lastTextFontData != null
                    && m_lastTextFontData.RunList.Count > 0)
                {
                    if (m_lastTextFontData.RunList[0].IsUnderLine
                        || m_lastTextFontData.RunList[0].IsStrikethrough)
                    {
                        setTextDecorationToRun(run, m_lastTextFontData.RunList[0]);
                    }
                }

                // If this Run is the last inline of the last block, its formatting replaces the
                // remembered last-run data. Any other Run leaves that data alone.
                Paragraph lastParagraph = this.Document.Blocks.LastBlock as Paragraph;
                Run callLastRun = lastParagraph != null ? (lastParagraph.Inlines.LastInline as Run) : null;
                if (run == callLastRun)
                {
                    CDtRichTextRunData runData = CDtRichTextBoxRangeHelper.GetRichTextRunData(callLastRun);
                    if (this.m_lastTextFontData == null)
                    {
                        // m_lastTextFontData can still be null if setRichText never stored data.
                        // Here it is created with only a run, and alignment and line height keep
                        // their defaults.
                        this.m_lastTextFontData = new CDtRichTextParagraphData();
                    }
                    this.m_lastTextFontData.RunList.Clear();
                    this.m_lastTextFontData.RunList.Add(runData);
                }

                // Any handled Run clears the empty flag, so the decoration copy above happens at
                // most once per emptying. OnTextChanged sets the flag again when the content
                // becomes empty.
                m_isRunEmpty = false;
            }
        }

        /// <summary>
        /// ドキュメント ロード時のイベント
        /// </summary>
        /// <param name="i_sender">発生元</param>
        /// <param name="i_e">引数</param>
        private void flowDocumentLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Every FlowDocument that loads in this control's scope is registered here. Repeated
            // loads of the same document only reset its padding.
            FlowDocument flowDocument = i_sender as FlowDocument;
            if (flowDocument != null)
            {
                this.InitializeFlowDocument(flowDocument);
            }
        }

        /// <summary>
        ///  フローコンテンツに設定されたページパディングの値が変更された場合は、ドキュメントパディング値を強制的に上書きします
        /// </summary>
        /// <param name="i_sender">イベント発火元</param>
        /// <param name="i_e">イベント引数</param>
        private void setPagePadding(object i_sender, EventArgs i_e)
        {
            // Called whenever PagePadding changes on a registered document. It puts the value back
            // to DEFALT_DOCUMENT_PAGEPADDING, which is 2 on the left and right and 0 above and
            // below.
            FlowDocument changedFlowDocument = i_sender as FlowDocument;
            if (changedFlowDocument != null)
            {
                // The inequality check stops the loop. Resetting the value fires this handler
                // again, but the second call sees the default and does nothing.
                if (changedFlowDocument.PagePadding != DEFALT_DOCUMENT_PAGEPADDING)
                {
                    changedFlowDocument.PagePadding = DEFALT_DOCUMENT_PAGEPADDING;
                }
            }
        }

        #endregion

        #region Private method

        /// <summary>
        /// <see cref="CDtRichTextParagraphData"/> の情報を <see cref="FlowDocument"/> に設定します。
        /// </summary>
        /// <param name="io_flowDocument"><see cref="CDtRichTextParagraphData"/> の情報を設定する <see cref="FlowDocument"/></param>
        /// <param name="i_richTextParagraphData"><see cref="FlowDocument"/> に設定する <see cref="CDtRichTextParagraphData"/></param>
        private static void setFontPropertyToFlowDocument(FlowDocument io_flowDocument, CDtRichTextParagraphData i_richTextParagraphData)
        {
            // Null data or data without runs leaves the document untouched. Otherwise the first
            // run's font, color and size and the paragraph's alignment and line height become
            // document defaults; decoration flags are not written here.
            if (i_richTextParagraphData != null &&
                i_richTextParagraphData.RunList != null && i_richTextParagraphData.RunList.Count > 0)
            {
                io_flowDocument.FontFamily = i_richTextParagraphData.RunList[0].FontFamily;
                io_flowDocument.FontWeight = i_richTextParagraphData.RunList[0].FontWeight;
                io_flowDocument.FontStyle = i_richTextParagraphData.RunList[0].FontStyle;
                io_flowDocument.FontStretch = i_richTextParagraphData.RunList[0].FontStretch;
                io_flowDocument.Foreground = i_richTextParagraphData.RunList[0].FontColor;
                io_flowDocument.FontSize = i_richTextParagraphData.RunList[0].FontSize;
                io_flowDocument.TextAlignment = i_richTextParagraphData.TextAlignment;
                io_flowDocument.LineHeight = i_richTextParagraphData.LineHeight;
            }
        }

        /// <summary>
        /// <see cref="CDtRichTextParagraphData"/> の情報を <see cref="Run"/> に設定します。
        /// </summary>
        /// <param name="io_targetRun"><see cref="CDtRichTextParagraphData"/> の情報を設定する <see cref="Run"/></param>
        /// <param name="i_richTextRunData"><see cref="Run"/> に設定する <see cref="CDtRichTextParagraphData"/></param>
        private void setTextDecorationToRun(Run io_targetRun, CDtRichTextRunData i_richTextRunData)
        {
            if (i_richTextRunData != null)
            {
                // While this flag is set, OnTextChanged skips all its work, including
                // base.OnTextChanged. The flag is cleared only after the change block is disposed,
                // which is when the deferred TextChanged is raised, so that event is suppressed.
                this.m_caretPositionDecorationChanging = true;
                using (this.DeclareChangeBlock())
                {
                    TextDecorationCollection modifyTextDecorationCollection
                        = io_targetRun.TextDecorations;

                    // Strikethrough is adjusted first, and underline is then adjusted on the
                    // result. Each helper call returns null when its flag needs no change or the
                    // Run has no collection, so the collection from the previous step is kept.
                    TextDecorationCollection bufferTextDecoration
                        = CDtRichTextDecorationsSettingHelper.GetAppliedTextDecoration(
                            modifyTextDecorationCollection, TextDecorationLocation.Strikethrough, i_richTextRunData.IsStrikethrough);
                    if (bufferTextDecoration != null)
                    {
                        modifyTextDecorationCollection = bufferTextDecoration;
                    }

                    TextDecorationCollection bufferUnderlineTextDecoration
                        = CDtRichTextDecorationsSettingHelper.GetAppliedTextDecoration(
                            modifyTextDecorationCollection, TextDecorationLocation.Underline, i_richTextRunData.IsUnderLine);
                    if (bufferUnderlineTextDecoration != null)
                    {
                        modifyTextDecorationCollection = bufferUnderlineTextDecoration;
                    }

                    // The Run is reassigned only when at least one flag changed. Example:
                    // remembered underline on and strikethrough off, on a Run with an empty
                    // collection, gives null for the strikethrough step and an underline-only
                    // collection that is then assigned.
                    if (bufferTextDecoration != null || bufferUnderlineTextDecoration != null)
                    {
                        io_targetRun.TextDecorations = modifyTextDecorationCollection;
                    }
                }
                // Cleared after the using block has ended, so the TextChanged raised when the
                // block closes still sees the flag set.
                this.m_caretPositionDecorationChanging = false;
            }
        }

        /// <summary>
        ///  <see cref="System.Windows.Threading.Dispatcher.ShutdownStarted"/> イベント発火時の処理
        /// </summary>
        /// <param name="i_sender">イベントの呼び出し元</param>
        /// <param name="i_e">イベント発火引数</param>
        private void dispatcherShutdownStarted(object i_sender, EventArgs i_e)
        {
            try
            {
                // Runs the same release as Terminate for every registered document, swallowing
                // each document's exceptions. When the last document is released,
                // FinalizeFlowDocument may already unhook this handler and clear
                // m_shutdownStartedEventKey.
                foreach (var key in new List<FlowDocument>(m_initializedFlowDocumentList.Keys))
                {
                    try
                    {
                        this.FinalizeFlowDocument(key);
                    }
                    catch (System.Exception)
                    {
                    }
                }

            }
            finally
            {
                // The finally block acts only if the key is still set, so the unhook is not
                // repeated after FinalizeFlowDocument has done it.
                if (m_shutdownStartedEventKey != null)
                {
                    // The removal is wrapped in a lambda and passed, with the key stored by
                    // InitializeFlowDocument, to CIwPairAction.ExecuteSecondAction.
                    Action removeDispatcherShutdownStarted = () =>
                    {
                        this.Dispatcher.ShutdownStarted -= dispatcherShutdownStarted;
                    };

                    CIwPairAction.ExecuteSecondAction(m_shutdownStartedEventKey, removeDispatcherShutdownStarted);

                    m_shutdownStartedEventKey = null;
                }
            }
        }

        #endregion

        #region Override

        /// <summary>
        /// カーソルが動いたことを通知します
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            // Re-entry guard. updateTextProperties sets dependency properties whose subscribers
            // may change the selection. A nested call is dropped entirely, including
            // base.OnSelectionChanged.
            if (!m_isOnSelectionChangedHandling)
            {
                try
                {
                    m_isOnSelectionChangedHandling = true;

                    // IsUnnecessaryInnerPropertyUpdate lets a caller suppress the cache clearing
                    // and property refresh, while the SelectionChanged event below still fires.
                    if (!this.IsUnnecessaryInnerPropertyUpdate)
                    {
                        this._selectionParagraphDataCache = null;
                        this.updateTextProperties();
                    }

                    // base.OnSelectionChanged raises SelectionChanged after the refresh, so
                    // subscribers read up-to-date Selection* values.
                    base.OnSelectionChanged(e);
                }
                finally
                {
                    m_isOnSelectionChangedHandling = false;
                }
            }
        }

        /// <summary>
        /// テキスト変更通知を発生させます。
        /// </summary>
        /// <param name="e"> イベント引数</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Skipped entirely while setTextDecorationToRun applies remembered decorations.
            // base.OnTextChanged is skipped too, so TextChanged subscribers see no event for that
            // change.
            if (!this.m_caretPositionDecorationChanging)
            {
                if (!this.IsUnnecessaryInnerPropertyUpdate)
                {
                    // This range over the whole content is empty when ContentStart and ContentEnd
                    // are at the same position.
                    TextRange docTextRange
                            = new TextRange(Document.ContentStart, Document.ContentEnd);
                    if (!docTextRange.IsEmpty)
                    {
                        // When content exists and the document is not flagged empty, the Run at
                        // the last insertion position becomes the remembered last-run data, with
                        // its paragraph's alignment and line height. m_lastTextFontData must
                        // already exist here.
                        if (!this.m_isRunEmpty)
                        {
                            // GetInsertionPosition(Backward) moves ContentEnd back to a caret
                            // position. When the text ends in a Run, that position lies inside it.
                            TextPointer paramTextPointer
                                = docTextRange.End.GetInsertionPosition(LogicalDirection.Backward);
                            if (paramTextPointer != null)
                            {
                                Run lastRun = paramTextPointer.Parent as Run;
                                if (lastRun != null)
                                {
                                    Paragraph paragraph = lastRun.Parent as Paragraph;
                                    this.m_lastTextFontData.TextAlignment = paragraph.TextAlignment;
                                    this.m_lastTextFontData.LineHeight = paragraph.LineHeight;
                                    CDtRichTextRunData runData = CDtRichTextBoxRangeHelper.GetRichTextRunData(lastRun);
                                    this.m_lastTextFontData.RunList.Clear();
                                    this.m_lastTextFontData.RunList.Add(runData);
                                }
                            }
                        }
                    }
                    else if (e != null && e.Changes.Count > 0)
                    {
                        // The content became empty through an actual change. The empty flag is set
                        // and the remembered formatting is written back onto the document, so the
                        // next typed text starts with it; runLoadedEventHandler then restores the
                        // decorations on the first new Run.
                        this.m_isRunEmpty = true;
                        setFontPropertyToFlowDocument(this.Document, this.m_lastTextFontData);
                    }

                    // With a selection, the cached paragraph data is discarded because the text
                    // beneath it changed. With a caret it is kept, since getSelectionRichText
                    // reads the cache only for a selection.
                    if (!this.Selection.IsEmpty)
                    {
                        this._selectionParagraphDataCache = null;
                    }
                    this.updateTextProperties();
                }

                // base.OnTextChanged raises TextChanged after m_lastTextFontData and the
                // Selection* properties have been updated.
                base.OnTextChanged(e);
            }
        }
        #endregion

        #region Nested type

        /// <summary>
        /// 選択範囲のヘルパークラスを表すクラスです
        /// </summary>
        private class CDtRichTextBoxRangeHelper
        {
            /// <summary>
            /// 選択範囲を表すフィールドです  
            /// </summary>
            private TextRange _selection;

            /// <summary>
            /// Holds the TextDecorations value read through the ref parameter of
            /// getIsSelectionTextDecoration. Once filled, later underline or strikethrough queries
            /// on this instance reuse it.
            /// </summary>
            private object _textDecorationsObject;

            /// <summary>
            /// CDtRichTextBoxRangeHelperを生成します  
            /// </summary>
            /// <param name="i_textRange">新たに生成するインスタンスの情報源TextRange</param>
            public CDtRichTextBoxRangeHelper(TextRange i_textRange)
            {
                _selection = i_textRange;
            }

            /// <summary>
            /// 選択テキストのフォントファミリを取得します  
            /// </summary>
            /// <returns>取得したフォントファミリ</returns>
            public FontFamily GetSelectionFontFamily()
            {
                // The instance getters all forward to the static versions with the range given to
                // the constructor.
                return GetSelectionFontFamily(_selection);
            }

            /// <summary>
            /// 選択テキストのフォントストレッチを取得します  
            /// </summary>
            /// <returns>取得したフォントストレッチ</returns>
            public FontStretch? GetSelectionFontStretch()
            {
                return GetSelectionFontStretch(_selection);
            }

            /// <summary>
            /// 選択テキストのフォントウエイトを取得します  
            /// </summary>
            /// <returns>取得したフォントウエイト</returns>
            public FontWeight? GetSelectionFontWeight()
            {
                return GetSelectionFontWeight(_selection);
            }

            /// <summary>
            /// 選択テキストのフォントスタイルを取得します  
            /// </summary>
            /// <returns>取得したフォントスタイル</returns>
            public FontStyle? GetSelectionFontStyle()
            {
                return GetSelectionFontStyle(_selection);
            }

            /// <summary>
            /// 選択テキストのフォントサイズを取得します  
            /// </summary>
            /// <returns>取得したフォントサイズ</returns>
            public double? GetSelectionFontSize()
            {
                return GetSelectionFontSize(_selection);
            }

            /// <summary>
            /// 選択テキストの下線囲みの有無を取得します  
            /// </summary>
            /// <returns>取得した下線囲みの有無に関するデータ</returns>
            public bool? GetIsSelectionUnderline()
            {
                // Underline and strikethrough pass the same field by ref. For a collapsed range,
                // whichever runs first reads the collection and the other reuses it; for a longer
                // range, each segment reads its own value.
                return GetIsSelectionUnderline(_selection, ref _textDecorationsObject);
            }

            /// <summary>
            /// 選択テキストの打ち消し句囲みの有無を取得します  
            /// </summary>
            /// <returns>取得した打ち消し句囲みの有無に関するデータ</returns>
            public bool? GetIsSelectionStrikethrough()
            {
                return GetIsSelectionStrikethrough(_selection, ref _textDecorationsObject);
            }

            /// <summary>
            /// 選択テキストのフォント色を取得します  
            /// </summary>
            /// <returns>取得したフォント色</returns>
            public Brush GetSelectionFontColor()
            {
                return GetSelectionFontColor(_selection);
            }

            /// <summary>
            /// 選択段落の段落配置を取得します  
            /// </summary>
            /// <returns>取得した段落配置</returns>
            public TextAlignment? GetSelectionTextAlignment()
            {
                return GetSelectionTextAlignment(_selection);
            }

            /// <summary>
            /// 選択段落の行間を取得します  
            /// </summary>
            /// <returns>取得した行間</returns>
            public double? GetSelectionLineHeight()
            {
                return GetSelectionLineHeight(_selection);
            }

            /// <summary>
            /// 選択段落のプロパティ情報を取得します（Runは無視する）
            /// </summary>
            /// <param name="i_textRange">取得先要素</param>
            /// <returns>取得したプロパティ情報</returns>
            public static IList<CDtRichTextParagraphData> GetSelectionParagraphList(TextRange i_textRange)
            {
                //戻り値の準備
                IList<CDtRichTextParagraphData> paragraphDataList = new List<CDtRichTextParagraphData>();
                // A null range returns an empty list.
                if (i_textRange != null)
                {
                    //ブロック要素を取得(一部選択段落の考慮が必要なため、開始と終了を取得する)
                    Paragraph startParagraph = i_textRange.Start.Paragraph;
                    // Start.Paragraph and End.Paragraph are null when the position is not inside a
                    // Paragraph. A null start paragraph skips the walk and returns an empty list.
                    Paragraph endParagraph = i_textRange.End.Paragraph;

                    //ブロックを先頭に戻す
                    Block targetBlocl = startParagraph;

                    //インラインの開始要素を取得
                    Run firstRun = i_textRange.Start.Parent as Run;
                    // The walk begins at the Run holding the selection start, so earlier runs of
                    // the first paragraph are left out. If the start is not directly in a Run, the
                    // first paragraph is read from its first inline.
                    Run endRun = i_textRange.End.Parent as Run;
                    Run drawTargetRun = firstRun;

                    //ブロックの行を過去から、現在行目までループ
                    while (targetBlocl != null)
                    {
                        //行の開始要素を取得(ブロック開始時は、行開始位置からではなく、範囲開始位置から取得する)
                        if (drawTargetRun == null)
                        {
                            // After each paragraph drawTargetRun is null, so later paragraphs
                            // restart at their first inline. A first inline that is not a Run
                            // leaves that paragraph with no runs.
                            Paragraph targetParagraph = targetBlocl as Paragraph;
                            if (targetParagraph != null)
                            {
                                if (targetParagraph.Inlines.Count > 0)
                                {
                                    drawTargetRun = targetParagraph.Inlines.FirstInline as Run;
                                }
                            }
                        }

                        CDtRichTextParagraphData paragraphData = new CDtRichTextParagraphData();
                        // Runs are followed through NextInline until the Run holding the selection
                        // end, or until a sibling that is not a Run, such as a Span or LineBreak,
                        // which ends that paragraph early.
                        while (drawTargetRun != null)
                        {
                            CDtRichTextRunData runData = CDtRichTextBoxLogicalTreeHelper.AnalyseRun(drawTargetRun);
                            paragraphData.RunList.Add(runData);

                            // Stopping at endRun keeps the runs after the selection end out of the
                            // last paragraph. In earlier paragraphs endRun is never met, so their
                            // runs are read to the end.
                            if (drawTargetRun.Equals(endRun))
                            {
                                break;
                            }
                            drawTargetRun = drawTargetRun.NextInline as Run;
                        }

                        // Every visited block is recorded with its line height and alignment, even
                        // when no runs were collected from it.
                        paragraphData.LineHeight = targetBlocl.LineHeight;
                        paragraphData.TextAlignment = targetBlocl.TextAlignment;

                        paragraphDataList.Add(paragraphData);

                        //条件を確認して、ループを抜ける。
                        if (targetBlocl.Equals(endParagraph))
                        {
                            // The walk ends at the paragraph holding the selection end. If that
                            // paragraph is never reached, for example when the end lies outside a
                            // Paragraph, it continues through all following sibling blocks.
                            break;
                        }

                        // NextBlock stays among siblings, so paragraphs nested in other blocks are
                        // not visited.
                        targetBlocl = targetBlocl.NextBlock;
                    }

                    // AnalyseRun gives each run a range over the whole Run; here the first and
                    // last ranges are narrowed to the selection. Example: selecting "llo wo"
                    // across runs "Hello" and " world" gives ranges "llo" and " wo", while Text
                    // still holds the full strings. When one run holds the whole selection, both
                    // steps apply to it.
                    if (paragraphDataList.Count > 0)
                    {
                        if (paragraphDataList[0].RunList.Count > 0)
                        {
                            //一致しない場合は選択開始位置まで移動する。
                            TextRange tmpFirstRunTextRange = paragraphDataList[0].RunList[0].TargetTextRange;
                            paragraphDataList[0].RunList[0].TargetTextRange
                                = new TextRange(i_textRange.Start, tmpFirstRunTextRange.End);
                        }

                        if (paragraphDataList.Last().RunList.Count > 0)
                        {
                            //一致しない場合は選択終了位置まであわせる
                            TextRange tmpLastRunTextRange = paragraphDataList.Last().RunList.Last().TargetTextRange;
                            paragraphDataList.Last().RunList.Last().TargetTextRange
                                = new TextRange(tmpLastRunTextRange.Start, i_textRange.End);
                        }
                    }
                }
                return paragraphDataList;
            }

            /// <summary>
            /// 対象の <see cref="Run"/> から<see cref="CDtRichTextRunData"/> を新規に作成して返します
            /// </summary>
            /// <param name="i_run">データ取得先のRun</param>
            /// <returns>取得したデータ</returns>
            public static CDtRichTextRunData GetRichTextRunData(Run i_run)
            {
                // Returns null for a null Run. Unlike AnalyseRun, it sets neither Text nor
                // TargetTextRange.
                CDtRichTextRunData runData = null;
                if (i_run != null)
                {
                    runData = new CDtRichTextRunData();
                    runData.FontFamily = i_run.FontFamily;
                    runData.FontStretch = i_run.FontStretch;
                    runData.FontStyle = i_run.FontStyle;
                    runData.FontWeight = i_run.FontWeight;
                    runData.FontSize = i_run.FontSize;
                    // CloneCurrentValue gives a separate brush with the Run's current values,
                    // whereas AnalyseRun stores the Run's own brush object.
                    runData.FontColor = i_run.Foreground.CloneCurrentValue();
                    runData.IsUnderLine = CDtRichTextDecorationsSettingHelper.GetIsSelectionTextDecoration(i_run.TextDecorations, TextDecorationLocation.Underline);
                    runData.IsStrikethrough = CDtRichTextDecorationsSettingHelper.GetIsSelectionTextDecoration(i_run.TextDecorations, TextDecorationLocation.Strikethrough);
                }
                return runData;
            }

            /// <summary>
            /// 選択テキストのフォントファミリを設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_fontFamily">設定するフォントファミリ</param>
            public static void SetSelectionFontFamily(TextRange i_textRange, FontFamily i_fontFamily)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                if (i_fontFamily == null)
                {
                    throw new ArgumentNullException("i_fontFamily");
                }

                // An empty range is ignored without error. ApplyPropertyValue may split Runs at
                // the range bounds so that only the covered text changes.
                if (!i_textRange.IsEmpty)
                {
                    i_textRange.ApplyPropertyValue(TextElement.FontFamilyProperty, i_fontFamily);
                }
            }

            /// <summary>
            /// 選択テキストのフォントファミリを取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <returns>取得したフォントファミリ</returns>
            public static FontFamily GetSelectionFontFamily(TextRange i_textRange)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                Object property = i_textRange.GetPropertyValue(TextElement.FontFamilyProperty);
                FontFamily ret = null;
                // GetPropertyValue returns DependencyProperty.UnsetValue when the value varies
                // within the range. That case and null both map to null.
                if (property != null && property != DependencyProperty.UnsetValue)
                {
                    ret = property as FontFamily;
                }
                return ret;
            }

            /// <summary>
            /// 選択テキストのフォントスタイルを設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_fontStyle">設定するフォントファミリ</param>
            public static void SetSelectionFontStyle(TextRange i_textRange, FontStyle i_fontStyle)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                if (!i_textRange.IsEmpty)
                {
                    i_textRange.ApplyPropertyValue(TextElement.FontStyleProperty, i_fontStyle);
                }
            }

            /// <summary>
            /// 選択テキストのフォントスタイルを取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <returns>取得したフォントスタイル</returns>
            public static FontStyle? GetSelectionFontStyle(TextRange i_textRange)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                Object property = i_textRange.GetPropertyValue(TextElement.FontStyleProperty);
                FontStyle? ret = null;
                if (property != null && property != DependencyProperty.UnsetValue)
                {
                    // The direct cast unboxes the FontStyle struct. Only null and UnsetValue are
                    // filtered before it.
                    ret = (FontStyle)property;
                }
                return ret;
            }

            /// <summary>
            /// 選択テキストのフォントウエイトを設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_fontWeight">設定するフォントウエイト</param>
            public static void SetSelectionFontWeight(TextRange i_textRange, FontWeight i_fontWeight)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                if (!i_textRange.IsEmpty)
                {
                    i_textRange.ApplyPropertyValue(TextElement.FontWeightProperty, i_fontWeight);
                }
            }

            /// <summary>
            /// 選択テキストのフォントウエイトを取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <returns>取得したフォントウエイト</returns>
            public static FontWeight? GetSelectionFontWeight(TextRange i_textRange)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                Object property = i_textRange.GetPropertyValue(TextElement.FontWeightProperty);
                FontWeight? ret = null;
                if (property != null && property != DependencyProperty.UnsetValue)
                {
                    ret = (FontWeight)property;
                }
                return ret;
            }

            /// <summary>
            /// 選択テキストのフォントストレッチを設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_fontStretch">設定するフォントストレッチ</param>
            public static void SetSelectionFontStretch(TextRange i_textRange, FontStretch i_fontStretch)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                if (!i_textRange.IsEmpty)
                {
                    i_textRange.ApplyPropertyValue(TextElement.FontStretchProperty, i_fontStretch);
                }
            }

            /// <summary>
            /// 選択テキストのフォントストレッチを取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <returns>取得したフォントストレッチ</returns>
            public static FontStretch? GetSelectionFontStretch(TextRange i_textRange)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                Object property = i_textRange.GetPropertyValue(TextElement.FontStretchProperty);
                FontStretch? ret = null;
                if (property != null && property != DependencyProperty.UnsetValue)
                {
                    ret = (FontStretch)property;
                }
                return ret;
            }

            /// <summary>
            /// 選択テキストのフォントサイズを設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_fontSize">設定するフォントサイズ</param>
            public static void SetSelectionFontSize(TextRange i_textRange, double i_fontSize)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                if (!i_textRange.IsEmpty)
                {
                    i_textRange.ApplyPropertyValue(TextElement.FontSizeProperty, i_fontSize);
                }
            }

            /// <summary>
            /// 選択テキストのフォントサイズを取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <returns>取得したフォントサイズ</returns>
            public static double? GetSelectionFontSize(TextRange i_textRange)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                Object property = i_textRange.GetPropertyValue(TextElement.FontSizeProperty);
                double? ret = null;
                // The same null-or-unset filter as the other getters. Example: a range with text
                // at 10 and at 12 returns null, while a range entirely at 12 returns 12.
                if (property != null && property != DependencyProperty.UnsetValue)
                {
                    ret = (double)property;
                }
                return ret;
            }

            /// <summary>
            /// 選択テキストの下線囲みの有無を設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_isUnderline">下線囲みの有無</param>
            public static void SetIsSelectionUnderline(TextRange i_textRange, bool i_isUnderline)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                if (!i_textRange.IsEmpty)
                {
                    applyTextDecoration(i_textRange, TextDecorationLocation.Underline, i_isUnderline);
                }
            }

            /// <summary>
            /// 選択テキストの下線囲みの有無を取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <param name="io_textDecorationsObject">文字装飾プロパティオブジェクト</param>
            /// <returns>取得した下線囲みの有無に関するデータ</returns>
            public static bool? GetIsSelectionUnderline(TextRange i_textRange, ref object io_textDecorationsObject)
            {
                return getIsSelectTextDecorationForSelectionText(i_textRange, ref io_textDecorationsObject, TextDecorationLocation.Underline);
            }

            /// <summary>
            /// 選択テキストの打ち消し句囲みの有無を設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_isStrikethrough">打ち消し句囲みの有無</param>
            public static void SetIsSelectionStrikethrough(TextRange i_textRange, bool i_isStrikethrough)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                if (!i_textRange.IsEmpty)
                {
                    applyTextDecoration(i_textRange, TextDecorationLocation.Strikethrough, i_isStrikethrough);
                }
            }

            /// <summary>
            /// 選択テキストの打ち消し句囲みの有無を取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <param name="io_textDecorationsObject">文字装飾プロパティオブジェクト</param>
            /// <returns>取得した打ち消し句囲みの有無に関するデータ</returns>
            public static bool? GetIsSelectionStrikethrough(TextRange i_textRange, ref object io_textDecorationsObject)
            {
                return getIsSelectTextDecorationForSelectionText(i_textRange, ref io_textDecorationsObject, TextDecorationLocation.Strikethrough);
            }

            /// <summary>
            /// 選択テキストのフォント色を設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_foreground">設定する文字色</param>
            public static void SetSelectionFontColor(TextRange i_textRange, Brush i_foreground)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                // A null brush is rejected here, so a caret-less call from
                // changeSelectTextFontColor with a non-Brush parameter throws instead of clearing
                // the color.
                if (i_foreground == null)
                {
                    throw new ArgumentNullException("i_foreground");
                }

                if (!i_textRange.IsEmpty)
                {
                    i_textRange.ApplyPropertyValue(TextElement.ForegroundProperty, i_foreground);
                }
            }

            /// <summary>
            /// 選択テキストのフォント色を取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <returns>取得したフォント色</returns>
            public static Brush GetSelectionFontColor(TextRange i_textRange)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                Object property = i_textRange.GetPropertyValue(TextElement.ForegroundProperty);
                Brush ret = null;
                if (property != null && property != DependencyProperty.UnsetValue)
                {
                    ret = property as Brush;
                }
                return ret;
            }

            /// <summary>
            /// 選択段落の段落配置を設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_textAlignment">設定する段落配置</param>
            public static void SetSelectionTextAlignment(TextRange i_textRange, TextAlignment i_textAlignment)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                // An empty range sets the Paragraph at its start directly, which requires the
                // start to be inside a Paragraph. SetSelectionLineHeight, by contrast, falls back
                // to the FlowDocument.
                if (i_textRange.IsEmpty)
                {
                    i_textRange.Start.Paragraph.TextAlignment = i_textAlignment;
                }
                else
                {
                    // A paragraph-level property applied over a range affects every paragraph the
                    // range touches, even those only partly selected.
                    i_textRange.ApplyPropertyValue(TextBlock.TextAlignmentProperty, i_textAlignment);
                }
            }

            /// <summary>
            /// 選択段落の段落配置を取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <returns>取得した段落配置</returns>
            public static TextAlignment? GetSelectionTextAlignment(TextRange i_textRange)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                Object property = i_textRange.GetPropertyValue(TextBlock.TextAlignmentProperty);
                TextAlignment? ret = null;
                if (property != null && property != DependencyProperty.UnsetValue)
                {
                    ret = (TextAlignment)property;
                }
                return ret;
            }

            /// <summary>
            /// 選択段落の行間を設定します  
            /// </summary>
            /// <param name="i_textRange">設定対象のTextRange</param>
            /// <param name="i_lineHeight">設定する行間</param>
            public static void SetSelectionLineHeight(TextRange i_textRange, double i_lineHeight)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }

                // An empty range changes the enclosing Paragraph or, outside any paragraph, the
                // FlowDocument's default line height. A start in neither leaves everything
                // unchanged.
                if (i_textRange.IsEmpty)
                {
                    Paragraph paragraph = i_textRange.Start.Paragraph;
                    if (paragraph != null)
                    {
                        paragraph.LineHeight = i_lineHeight;
                    }
                    else
                    {
                        // This fallback covers an empty document, where the caret sits directly in
                        // the FlowDocument.
                        FlowDocument flowDocument = i_textRange.Start.Parent as FlowDocument;
                        if (flowDocument != null)
                        {
                            flowDocument.LineHeight = i_lineHeight;
                        }
                    }
                }
                else
                {
                    // Block.LineHeightProperty is applied to the range and affects each paragraph
                    // the range touches.
                    i_textRange.ApplyPropertyValue(Block.LineHeightProperty, i_lineHeight);
                }
            }

            /// <summary>
            /// 選択段落の行間を取得します  
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <returns>取得した行間</returns>
            public static double? GetSelectionLineHeight(TextRange i_textRange)
            {
                if (i_textRange == null)
                {
                    throw new ArgumentNullException("i_textRange");
                }
                // Mixed line heights across paragraphs give UnsetValue and therefore null, which
                // keeps canChangeSelectLineHeight enabled.
                Object property = i_textRange.GetPropertyValue(Block.LineHeightProperty);
                double? ret = null;
                if (property != null && property != DependencyProperty.UnsetValue)
                {
                    ret = (double)property;
                }
                return ret;
            }

            /// <summary>
            /// 対象となるレンジの文字装飾プロパティを取得します。(選択テキストのみの使用を想定。印刷用は使用しない)
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <param name="io_textDecorationsObject">文字装飾プロパティオブジェクト</param>
            /// <param name="i_location">取得する装飾の有無の種類</param>
            /// <returns>文字装飾プロパティ</returns>
            private static bool? getIsSelectTextDecorationForSelectionText(TextRange i_textRange, ref object io_textDecorationsObject, TextDecorationLocation i_location)
            {
                bool? ret = null;

                TextPointer currentDecorationStartPosition = i_textRange.Start;

                // A collapsed range reads the decorations at that point. It reuses
                // io_textDecorationsObject when the caller has already filled it.
                if (currentDecorationStartPosition.CompareTo(i_textRange.End) == 0)
                {
                    ret = getIsSelectionTextDecoration(i_textRange, ref io_textDecorationsObject, i_location);
                }
                else
                {
                    // Otherwise the range is scanned in context segments, each running from the
                    // current position to the next element edge or text boundary and clipped to
                    // the range end.
                    while (currentDecorationStartPosition != null
                            && currentDecorationStartPosition.CompareTo(i_textRange.End) < 0)
                    {
                        TextPointer currentDecorationEndPosition
                            = currentDecorationStartPosition.GetNextContextPosition(LogicalDirection.Forward);

                        if (currentDecorationEndPosition == null)
                        {
                            break;
                        }

                        if (currentDecorationEndPosition.CompareTo(i_textRange.End) >= 0)
                        {
                            currentDecorationEndPosition = i_textRange.End;
                        }

                        // Only segments whose start lies inside a Run are judged, so element edges
                        // between runs do not affect the result.
                        if (currentDecorationStartPosition.Parent is Run)
                        {
                            TextRange selectionInlineTextRange
                                    = new TextRange(currentDecorationStartPosition, currentDecorationEndPosition);

                            Object textDecorationsObject = null;
                            bool? isDecorate
                                    = getIsSelectionTextDecoration(selectionInlineTextRange, ref textDecorationsObject, i_location);
                            // A null from any segment, meaning its decoration value was unset or
                            // mixed, makes the whole result null and stops the scan.
                            if (isDecorate == null)
                            {
                                ret = null;
                                break;
                            }

                            // The first judged segment sets the result, and a later disagreeing
                            // segment forces false and stops. Example: underlined then plain gives
                            // true, then false; plain then underlined also gives false; all
                            // underlined gives true. A range with no Run segments returns null.
                            if (ret == null)
                            {
                                ret = isDecorate.Value;
                            }
                            else
                            {
                                if (ret.Value != isDecorate.Value)
                                {
                                    ret = false;
                                    break;
                                }
                            }
                        }

                        // The scan advances from the segment start, not from the clipped end, so a
                        // segment that was clipped still ends the loop at the range end.
                        currentDecorationStartPosition
                            = currentDecorationStartPosition.GetNextContextPosition(LogicalDirection.Forward);
                    }
                }

                return ret;
            }

            /// <summary>
            /// 対象となるレンジの文字装飾プロパティを取得します。(印刷用でも使用するため、FlowDocumentViewの依存関係は極力避ける)
            /// </summary>
            /// <param name="i_textRange">取得対象のTextRange</param>
            /// <param name="io_textDecorationsObject">文字装飾プロパティオブジェクト</param>
            /// <param name="i_location">取得する装飾の有無の種類</param>
            /// <returns>文字装飾プロパティ</returns>
            private static bool? getIsSelectionTextDecoration(TextRange i_textRange, ref object io_textDecorationsObject, TextDecorationLocation i_location)
            {
                //都度取得する必要がない、一度取得できればスキップ
                if (io_textDecorationsObject == null)
                {
                    // The range is read only when the ref object is still null. A caller that
                    // passes a filled object gets that cached value, even for a different range.
                    io_textDecorationsObject = i_textRange.GetPropertyValue(TextBlock.TextDecorationsProperty);
                }
                bool? ret = null;
                // UnsetValue (mixed within the range) and null both give null. Otherwise the flag
                // says whether the collection has an entry at i_location; a value that is not a
                // TextDecorationCollection gives false.
                if (io_textDecorationsObject != null && io_textDecorationsObject != DependencyProperty.UnsetValue)
                {
                    TextDecorationCollection textDecorationCollection = io_textDecorationsObject as TextDecorationCollection;
                    ret = CDtRichTextDecorationsSettingHelper.GetIsSelectionTextDecoration(textDecorationCollection, i_location);
                }

                return ret;
            }

            /// <summary>
            ///  文字の下線句囲み、打ち消し句シみを設定する。
            /// </summary>
            /// <param name="i_textrange">設定対象のTextRange</param>
            /// <param name="i_location">句囲みの種類</param>
            /// <param name="i_turnOn">始める：ture 止める：false</param>
            private static void applyTextDecoration(TextRange i_textrange, TextDecorationLocation i_location, bool i_turnOn)
            {
                #region ドキュメントフローが正常に動作するためのプロパティ情報の設定を行う。
                // Walks the range in the same context segments as
                // getIsSelectTextDecorationForSelectionText and changes each segment on its own.
                // The other decorations of each segment are kept, for example its strikethrough
                // when underline is toggled.
                for (TextPointer currentApplyTextDecorationStartPosition = i_textrange.Start;
                    currentApplyTextDecorationStartPosition != null && currentApplyTextDecorationStartPosition.CompareTo(i_textrange.End) < 0;
                    currentApplyTextDecorationStartPosition = currentApplyTextDecorationStartPosition.GetNextContextPosition(LogicalDirection.Forward))
                {
                    TextPointer currentApplyTextDecorationEndPosition
                        = currentApplyTextDecorationStartPosition.GetNextContextPosition(LogicalDirection.Forward);

                    if (currentApplyTextDecorationEndPosition == null)
                    {
                        break;
                    }

                    if (currentApplyTextDecorationEndPosition.CompareTo(i_textrange.End) >= 0)
                    {
                        currentApplyTextDecorationEndPosition = i_textrange.End;
                    }

                    TextRange currentDecorationEndPositionInlineTextRange
                            = new TextRange(currentApplyTextDecorationStartPosition, currentApplyTextDecorationEndPosition);

                    object textDecorationsObject = null;
                    // The segment's current decorations come back through the ref object. When
                    // they are missing or of another type, an empty collection serves as the base.
                    bool? isDecorate
                            = getIsSelectionTextDecoration(currentDecorationEndPositionInlineTextRange, ref textDecorationsObject, i_location);

                    TextDecorationCollection textDecorationCollection = textDecorationsObject as TextDecorationCollection;
                    TextDecorationCollection modifyTextDecorationCollection = null;

                    if (textDecorationCollection == null)
                    {
                        textDecorationCollection = new TextDecorationCollection();
                    }

                    // A segment changes only when its state is the opposite of the request. A null
                    // state, meaning unset or mixed, leaves that segment as it is.
                    if (i_turnOn)
                    {
                        if (isDecorate == false)
                        {
                            modifyTextDecorationCollection
                                    = CDtRichTextDecorationsSettingHelper.AddTextDecorationCollection(textDecorationCollection, i_location);
                        }
                    }
                    else
                    {
                        if (isDecorate == true)
                        {
                            modifyTextDecorationCollection
                                    = CDtRichTextDecorationsSettingHelper.RemoveTextDecorationCollection(textDecorationCollection, i_location);
                        }
                    }

                    if (modifyTextDecorationCollection != null)
                    {
                        // An empty Run at the segment start has the collection assigned directly.
                        // Any other segment receives it through ApplyPropertyValue on the segment
                        // range.
                        Run startRun = currentDecorationEndPositionInlineTextRange.Start.Parent as Run;
                        if (startRun != null
                            && string.IsNullOrEmpty(startRun.Text))
                        {
                            startRun.TextDecorations = modifyTextDecorationCollection;
                        }
                        else
                        {
                            currentDecorationEndPositionInlineTextRange.ApplyPropertyValue(TextBlock.TextDecorationsProperty, modifyTextDecorationCollection);
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// アノテーションのリッチテキストの論理ツリーを解析するヘルパークラスを表すクラスです  
        /// </summary>
        private static class CDtRichTextBoxLogicalTreeHelper
        {
            /// <summary>
            /// 論理ツリーを解析します  
            /// </summary>
            /// <param name="i_element">解析する論理ツリーのルート要素</param>
            /// <returns>解析した論理ツリー</returns>
            public static IList<CDtRichTextParagraphData> GetLogicalTree(DependencyObject i_element)
            {
                if (i_element == null)
                {
                    throw new ArgumentNullException("i_element");
                }
                return analyseLogicalTree(i_element);
            }

            /// <summary>
            /// 論理ツリーを解析します  
            /// </summary>
            /// <param name="i_element">解析する論理ツリーのルート要素</param>
            /// <returns>解析した論理ツリー</returns>
            private static IList<CDtRichTextParagraphData> analyseLogicalTree(DependencyObject i_element)
            {
                #region 解析する

                // Each Block child becomes one entry. Any other DependencyObject child is searched
                // recursively, which is how starting from the control reaches the FlowDocument's
                // top-level blocks. Children that are not DependencyObjects, such as strings, are
                // ignored.
                List<CDtRichTextParagraphData> paragraphDataList = new List<CDtRichTextParagraphData>();
                foreach (var childElem in LogicalTreeHelper.GetChildren(i_element))
                {
                    Block rtbParagraph = childElem as Block;
                    DependencyObject bufferElem = childElem as DependencyObject;
                    if (rtbParagraph != null)
                    {
                        CDtRichTextParagraphData paragraphData = new CDtRichTextParagraphData();
                        CDtRichTextParagraphData resultParagraphData
                                = analyseBlock(rtbParagraph, paragraphData);

                        paragraphDataList.Add(resultParagraphData);
                    }
                    else if (bufferElem != null)
                    {
                        IList<CDtRichTextParagraphData> bufferParagraphDataList
                                = analyseLogicalTree(bufferElem);
                        paragraphDataList.AddRange(bufferParagraphDataList);
                    }
                }
                #endregion
                return paragraphDataList;
            }

            /// <summary>
            /// 対象となる <see cref="Run"/> から文章データを作成します
            /// </summary>
            /// <param name="i_run">分解対象の <see cref="Run"/></param>
            /// <returns>分解された <see cref="CDtRichTextRunData"/></returns>
            public static CDtRichTextRunData AnalyseRun(Run i_run)
            {
                // Captures the Run's effective text and font values and stores its Foreground
                // brush as it is.
                CDtRichTextRunData runData = new CDtRichTextRunData();// Runを解析したもの
                runData.Text = i_run.Text;
                runData.FontFamily = i_run.FontFamily;
                runData.FontSize = i_run.FontSize;
                runData.FontColor = i_run.Foreground;
                runData.FontStyle = i_run.FontStyle;
                runData.FontWeight = i_run.FontWeight;
                runData.FontStretch = i_run.FontStretch;

                bool isUnderLine = false;
                bool isStrikethrough = false;

                // Each decoration's Location sets one flag. Other locations, such as Overline or
                // Baseline, are ignored.
                if (i_run.TextDecorations != null)
                {
                    foreach (var decoration in i_run.TextDecorations)
                    {
                        switch (decoration.Location)
                        {
                            case TextDecorationLocation.Strikethrough:
                                isStrikethrough = true;
                                break;

                            case TextDecorationLocation.Underline:
                                isUnderLine = true;
                                break;
                        }
                    }
                }

                runData.IsStrikethrough = isStrikethrough;
                runData.IsUnderLine = isUnderLine;
                // TargetTextRange spans the Run's whole content. GetSelectionParagraphList later
                // narrows its first and last runs to the selection.
                runData.TargetTextRange = new TextRange(i_run.ContentStart, i_run.ContentEnd);

                return runData;
            }


            /// <summary>
            /// <see cref="Block"/> をデータに分解します
            /// </summary>
            /// <param name="i_block"><see cref="Block"/></param>
            /// <param name="i_paragraphData"><see cref="CDtRichTextParagraphData"/></param>
            /// <returns></returns>
            private static CDtRichTextParagraphData analyseBlock(Block i_block, CDtRichTextParagraphData i_paragraphData)
            {
                // The same paragraph object is passed into nested blocks, so their runs are
                // appended to the outer entry and their line height and alignment overwrite the
                // outer values. Example: a Section holding two Paragraphs yields one entry with
                // both paragraphs' runs and the second paragraph's alignment.
                var paragraphData = i_paragraphData; // blockの中にあるParagraphを解析したもの
                paragraphData.LineHeight = i_block.LineHeight;
                paragraphData.TextAlignment = i_block.TextAlignment;

                foreach (var childElement in LogicalTreeHelper.GetChildren(i_block))// ContentElementの子要素(FrameworkContentElement)のループ
                {
                    Run runElement = childElement as Run;
                    Block blockElement = childElement as Block;

                    // Only direct Run children are read. Spans, Hyperlinks and LineBreaks are
                    // neither Run nor Block, so they are skipped along with any Runs inside them.
                    if (runElement != null)
                    {
                        CDtRichTextRunData run = CDtRichTextBoxLogicalTreeHelper.AnalyseRun(runElement);
                        paragraphData.RunList.Add(run);
                    }
                    else if (blockElement != null)
                    {
                        paragraphData = analyseBlock(blockElement, paragraphData);
                    }
                }

                return paragraphData;
            }
        }

        /// <summary>
        /// アノテーションのリッチテキストのビジュアルツリーを処理するヘルパークラスを表すクラスです  
        /// </summary>
        internal static class CDtRichTextBoxVisualTreeHelper
        {
            /// <summary>
            /// 行の Visual オブジェクトを一覧で取得します  
            /// </summary>
            /// <param name="i_element">取得する行の Visual オブジェクトを含む Visual ツリーのルート</param>
            /// <returns>取得した行の Visual オブジェクトのリスト</returns>
            public static IList<DrawingVisual> GetLineVisualList(DependencyObject i_element)
            {
                // The document view is found by comparing type names with the string
                // FlowDocumentView, not by type. A tree without such an element yields an empty
                // list.
                IList<DrawingVisual> visualList = new List<DrawingVisual>();

                DependencyObject documentElem = findVisualObject(i_element, "FlowDocumentView");

                if (documentElem != null)
                {
                    // Only the direct DrawingVisual children of that element are collected as
                    // roots for the line search.
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(documentElem); i++)
                    {
                        //FlowDocumentViewの子要素をDrawingVisual(たぶんLine)にキャスト
                        DrawingVisual visualObject = VisualTreeHelper.GetChild(documentElem, i) as DrawingVisual;
                        if (visualObject != null)
                        {
                            visualList.Add(visualObject);
                        }
                    }
                }

                #region DrawingrisualからすべてのLineVisulaを取得する。

                List<DrawingVisual> lineVisualList = new List<DrawingVisual>();

                foreach (var visual in visualList)
                {
                    IList<DrawingVisual> lineVisualListForElement = getLineVisualList(visual);
                    lineVisualList.AddRange(lineVisualListForElement);
                }
                #endregion

                return lineVisualList;
            }

            /// <summary>
            /// Visual ツリーから指定した型名の Visual オブジェクトを検索します  
            /// </summary>
            /// <param name="i_parentVisual">Visual ツリーのルート Visual オブジェクト</param>
            /// <param name="i_findTypeName">検索する Visual オブジェクトの型名</param>
            /// <returns>指定した型名の Visual オブジェクト</returns>
            private static DependencyObject findVisualObject(DependencyObject i_parentVisual, string i_findTypeName)
            {
                DependencyObject resultVisualObject = null;

                // Depth-first search in child order; the first match wins and stops the search.
                // The element passed in is never tested itself, only its descendants.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(i_parentVisual); i++)
                {
                    //自身の子要素を取得
                    DependencyObject childeDependencyObject = VisualTreeHelper.GetChild(i_parentVisual, i);

                    //子要素の累計名が該当する場合
                    if (string.Equals(childeDependencyObject.GetType().Name, i_findTypeName))
                    {
                        resultVisualObject = childeDependencyObject;
                    }
                    else
                    {
                        //子要素の累計名が該当しない場合は、子要素の子要素を再帰的に解析する
                        resultVisualObject = findVisualObject(childeDependencyObject, i_findTypeName);
                    }

                    //一致する要素が見つかったら、次の要素には進まない
                    if (resultVisualObject != null)
                    {
                        break;
                    }
                }
                return resultVisualObject;
            }

            /// <summary>
            /// 行の Visual オブジェクトを一覧で取得します  
            /// </summary>
            /// <param name="i_containerVisual">ブロックの Visual オブジェクト</param>
            /// <returns>取得した行の Visual オブジェクトのリスト</returns>
            private static IList<DrawingVisual> getLineVisualList(ContainerVisual i_containerVisual)
            {
                List<DrawingVisual> resultVisualList = new List<DrawingVisual>();

                // Descends through ContainerVisual children. A visual whose DependencyObjectType
                // name is LineVisual is collected and not searched further; others are searched
                // recursively, and children that are not ContainerVisual are ignored.
                if (i_containerVisual.Children.Count > 0)
                {
                    foreach (var childVisual in i_containerVisual.Children)
                    {
                        ContainerVisual containerVisual = childVisual as ContainerVisual ;
                        if (containerVisual != null)
                        {
                            if (string.Equals(containerVisual.DependencyObjectType.Name, "LineVisual"))
                            {
                                resultVisualList.Add(containerVisual as DrawingVisual);
                            }
                            else
                            {
                                IList<DrawingVisual> drawingVisualList = getLineVisualList(containerVisual);
                                resultVisualList.AddRange(drawingVisualList);
                            }

                        }
                    }
                }
                return resultVisualList;
            }
        }

        /// <summary>
        /// アノテーションのリッチテキストの文字装飾設定を処理するヘルパークラスを表すクラスです  
        /// </summary>
        private static class CDtRichTextDecorationsSettingHelper
        {
            /// <summary>
            /// 文字装飾プロパティを設定します
            /// </summary>
            /// <param name="i_textDecorationCollection">適用前の文字装飾</param>
            /// <param name="i_location">取得する装飾の有無の種類</param>
            /// <param name="i_turnOn">適用前の文字装飾に、句囲みの種類を設定する：ture 適用前の文字装飾から、句囲みの種類を取り除く：false</param>
            /// <returns>プロパティを設定した文字装飾</returns>
            public static TextDecorationCollection GetAppliedTextDecoration(TextDecorationCollection i_textDecorationCollection, TextDecorationLocation i_location, bool i_turnOn)
            {
                // Returns null, meaning no change is needed, when the input is null or already in
                // the requested state. Otherwise it returns a new collection with the decoration
                // added or removed. Example: an underline-only collection with Strikethrough and
                // true gives both; with Underline and true it gives null.
                TextDecorationCollection ret = null;

                if (i_textDecorationCollection != null)
                {
                    bool isSelectionTextDecoration
                        = GetIsSelectionTextDecoration(i_textDecorationCollection, i_location);

                    if (i_turnOn)
                    {
                        if (!isSelectionTextDecoration)
                        {
                            ret = AddTextDecorationCollection(i_textDecorationCollection, i_location);
                        }
                    }
                    else
                    {
                        if (isSelectionTextDecoration)
                        {
                            ret = RemoveTextDecorationCollection(i_textDecorationCollection, i_location);
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// 文字の下線句囲み、打ち消し句囲みを取得する。
            /// </summary>
            /// <param name="i_textDecoration">対象の文字装飾</param>
            /// <param name="i_location">取得する装飾の有無の種類</param>
            /// <returns>曖昧さの無い文字装飾情報</returns>
            public static bool GetIsSelectionTextDecoration(TextDecorationCollection i_textDecoration, TextDecorationLocation i_location)
            {
                // True as soon as any entry has the requested Location. A null collection gives
                // false.
                bool isSelectionTextDecoration = false;

                if (i_textDecoration != null)
                {
                    foreach (var decoration in i_textDecoration)
                    {
                        if (decoration.Location == i_location)
                        {
                            isSelectionTextDecoration = true;
                            break;
                        }
                    }
                }
                return isSelectionTextDecoration;
            }

            /// <summary>
            ///  文字の下線句囲み、打ち消し句囲みを追加する。(主に下線句囲みを想定）
            /// </summary>
            /// <param name="i_textDecorationCollection">対象の文字装飾</param>
            /// <param name="i_location">句囲みの種類</param>
            /// <returns></returns>
            public static TextDecorationCollection AddTextDecorationCollection(TextDecorationCollection i_textDecorationCollection, TextDecorationLocation i_location)
            {
                // If the location is already present, a new collection with the same entries is
                // returned, so the result is never the input object itself.
                bool isContains = false;
                TextDecorationCollection decorationCollection = null;

                foreach (var decoration in i_textDecorationCollection)
                {
                    if (decoration.Location == i_location)
                    {
                        isContains = true;
                        decorationCollection = new TextDecorationCollection(i_textDecorationCollection);
                        break;
                    }
                }

                if (!isContains)
                {
                    TextDecorationCollection additionalDecorationCollection = null;

                    // Only Underline and Strikethrough are supported; any other location throws
                    // InvalidOperationException.
                    switch (i_location)
                    {
                        case TextDecorationLocation.Underline:
                            {
                                additionalDecorationCollection = TextDecorations.Underline;
                            }
                            break;

                        case TextDecorationLocation.Strikethrough:
                            {
                                additionalDecorationCollection = TextDecorations.Strikethrough;
                            }
                            break;

                        default:
                            throw new InvalidOperationException();
                    }

                    // The built-in TextDecorations collection for the location is appended after
                    // the existing entries in a new collection. The input collection is left
                    // untouched.
                    decorationCollection = new TextDecorationCollection(i_textDecorationCollection.Concat(additionalDecorationCollection));
                }
                return decorationCollection;
            }

            /// <summary>
            /// 文字の下線句囲み、打ち消し句囲みを削除する。(主に下線句囲みを想定）
            /// </summary>
            /// <param name="i_textDecorationCollection">対象の文字装飾</param>
            /// <param name="i_location">対象の句囲みの種類</param>
            /// <returns></returns>
            public static TextDecorationCollection RemoveTextDecorationCollection(TextDecorationCollection i_textDecorationCollection, TextDecorationLocation i_location)
            {
                // Builds a new collection holding every entry not at that location, in their
                // original order. Example: underline plus strikethrough with Underline gives
                // strikethrough only.
                TextDecorationCollection decorationCollection = new TextDecorationCollection();
                foreach (var decoration in i_textDecorationCollection)
                {
                    if (decoration.Location != i_location)
                    {
                        decorationCollection.Add(decoration);
                    }
                }

                return decorationCollection;
            }
        }

        /// <summary>
        /// テキストボックスのイベントを制御するヘルパークラスを表すクラスです  
        /// </summary>
        private static class CDtRichTextBoxEventSetter
        {
            /// <summary>
            /// ドキュメント要素に LoadedEvent を設定します。
            /// </summary>
            /// <param name="i_richTextBox">イベントを登録するコントロール</param>
            /// <param name="i_routedEventHandler">LoadedEvent 由来の <see cref="RoutedEventHandler"/></param>
            /// <param name="i_styleTargetType">スタイルを設定する対象のタイプ情報</param>
            internal static void SetLoadedEvent(CDtRichTextBox i_richTextBox, RoutedEventHandler i_routedEventHandler, Type i_styleTargetType)
            {
                // The handler is wrapped in a new RoutedEventHandler over the original delegate's
                // Invoke.
                EventSetter eventSetter =
                        new EventSetter()
                        {
                            Event = FrameworkContentElement.LoadedEvent,
                            Handler = new RoutedEventHandler(i_routedEventHandler.Invoke),
                        };

                // The Style is keyed by its target type in this control's Resources, so it applies
                // implicitly to elements of exactly that type in scope. ResourceDictionary.Add
                // throws on a duplicate key, so each type can be registered once per control.
                Style style = new Style(i_styleTargetType);
                style.Setters.Add(eventSetter);
                i_richTextBox.Resources.Add(i_styleTargetType, style);
            }

            /// <summary>
            /// ドキュメント要素に設定した LoadedEvent を解除します。
            /// </summary>
            /// <param name="i_richTextBox">イベントを解除するコントロール</param>
            /// <param name="i_styleTargetType">スタイルを設定する対象のタイプ情報</param>
            internal static void RemoveLoadedEvent(CDtRichTextBox i_richTextBox, Type i_styleTargetType)
            {
                // Removes the Style by its type key. Elements that already loaded keep whatever
                // the handlers did to them.
                i_richTextBox.Resources.Remove(i_styleTargetType);
            }
        }

        #endregion

        #region CLR event sepcific method

        /// <summary>
        /// 選択テキストのフォントプロパティ変更イベント
        /// </summary>
        /// <param name="i_object">イベント元</param>
        /// <param name="io_eventArgs">引数</param>
        private static void selectionFontPropertyChanged(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            CDtRichTextBox textBox = i_object as CDtRichTextBox;

            // The cache is cleared and the event raised only when there is a subscriber. With
            // none, the cache survives Selection* property changes.
            if (textBox.SelectionFontPropertyChanged != null)
            {
                textBox._selectionParagraphDataCache = null;
                // The third argument is the OnSelectionChanged re-entry flag at the moment of the
                // change. It is true when updateTextProperties is doing the setting.
                CDtRichTextFontPropertyChangedEventArgs args
                        = new CDtRichTextFontPropertyChangedEventArgs(
                            io_eventArgs.Property.Name, io_eventArgs.NewValue, textBox.m_isOnSelectionChangedHandling);

                textBox.SelectionFontPropertyChanged(textBox, args);
            }
        }

        /// <summary>
        /// Begin/EndChange()メソッドの呼び出しを宣言したサインが変更された場合、変更に対するアンドゥを管理する範囲を変更します。
        /// </summary>
        /// <param name="i_object">イベントの呼び出し元</param>
        /// <param name="i_eventArgs">イベント引数</param>
        private static void isDeclareChangeBlockPropertyChanged(DependencyObject i_object, DependencyPropertyChangedEventArgs i_eventArgs)
        {
            CDtRichTextBox richTextBox = i_object as CDtRichTextBox;
            // True opens an undo change block with BeginChange and false closes it with EndChange.
            // The callback fires only on an actual change, so setting the same value twice opens
            // or closes nothing extra.
            if ((bool)i_eventArgs.NewValue)
            {
                richTextBox.BeginChange();
            }
            else
            {
                richTextBox.EndChange();
            }
        }


        /// <summary>
        /// 引数の <see cref="DependencyObject"/> が、<see cref="RichTextBox"/> の子Run要素を示しているかどうかを返します。
        /// </summary>
        /// <param name="i_richTextBox">比較対象<see cref="RichTextBox"/>の参照</param>
        /// <param name="i_run">比較対象<see cref="Run"/>の参照</param>
        /// <returns>引数の <see cref="DependencyObject"/> が、<see cref="RichTextBox"/> の子要素を示している場合は true</returns>
        private static bool isChildRun(RichTextBox i_richTextBox, Run i_run)
        {
            // True only for a Run whose parent is a Paragraph sitting directly in a FlowDocument
            // whose logical parent is this RichTextBox. Any other nesting returns false.
            bool result = false;
            if (i_run != null)
            {
                Paragraph paragraph = i_run.Parent as Paragraph;
                if (paragraph != null)
                {
                    FlowDocument flowDocument = paragraph.Parent as FlowDocument;
                    if (flowDocument != null)
                    {
                        RichTextBox richTextBox = flowDocument.Parent as RichTextBox;
                        if (richTextBox != null && i_richTextBox == richTextBox)
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }
        #endregion

        #region FlowDocument management methods

        /// <summary>
        /// ドキュメントフローの初期化を行う
        /// </summary>
        /// <param name="i_targetFlowDocument">初期化対象のドキュメントフロー</param>
        internal void InitializeFlowDocument(FlowDocument i_targetFlowDocument)
        {
            // Null is ignored. The padding is reset on every call, even for a document that is
            // already registered.
            if (i_targetFlowDocument != null)
            {
                // ページパディングが指定されていない場合は強制的にセット
                i_targetFlowDocument.PagePadding = DEFALT_DOCUMENT_PAGEPADDING;

                // The value-changed hook is added only the first time a document is seen, so
                // repeated Loaded events do not stack setPagePadding handlers.
                if (!m_initializedFlowDocumentList.ContainsKey(i_targetFlowDocument))
                {
                    // ページパディングの再設定を防止するイベント登録
                    object targetHashKey = CIwPairAction.ExecuteFirstAction(
                        () =>
                        {
                            m_pagePaddingPropertyDescriptor.AddValueChanged(i_targetFlowDocument, setPagePadding);
                        },
                    true,
                    string.Format(CultureInfo.CurrentCulture,
                        "{0}.{1} : {2}.{3}( {4} )", "CDtRichTextBox", "InitializeFlowDocument", "m_pagePaddingPropertyDescriptor", "AddValueChanged", "setPagePadding"));

                    // The key returned by ExecuteFirstAction is stored per document.
                    // FinalizeFlowDocument hands it back to ExecuteSecondAction together with the
                    // removal lambda.
                    m_initializedFlowDocumentList.Add(i_targetFlowDocument, targetHashKey);

                    // The shutdown hook is added when the count goes from zero to one and removed
                    // by FinalizeFlowDocument when it returns to zero. At most one subscription
                    // exists at a time.
                    if (m_initializedFlowDocumentList.Count == 1)
                    {
                        // Dispatcherの終了イベントを監視し、未解除のページパディング値の変更監視イベントを解除する
                        Action addDispatcherShutdownStarted = () =>
                        {
                            this.Dispatcher.ShutdownStarted += dispatcherShutdownStarted;
                        };

                        m_shutdownStartedEventKey = CIwPairAction.ExecuteFirstAction(addDispatcherShutdownStarted,
                            true,
                            string.Format(CultureInfo.CurrentCulture,
                                "{0}.{1} : {2}.{3} += {4}", "CDtRichTextBox", "InitializeFlowDocument", "Dispatcher", "ShutdownStarted", "dispatcherShutdownStarted"));
                    }
                }
            }
        }

        /// <summary>
        /// ドキュメントフローの後処理を行います
        /// </summary>
        /// <param name="i_targetFlowDocument">後処理対象のドキュメントフロー</param>
        internal void FinalizeFlowDocument(FlowDocument i_targetFlowDocument)
        {
            if (i_targetFlowDocument != null)
            {
                object targetHashKey = null;

                // Documents never registered, or already finalized, are ignored.
                if (m_initializedFlowDocumentList.TryGetValue(i_targetFlowDocument, out targetHashKey))
                {
                    Action removeValueChang = () =>
                    {
                        m_pagePaddingPropertyDescriptor.RemoveValueChanged(i_targetFlowDocument, setPagePadding);
                    };
                    CIwPairAction.ExecuteSecondAction(targetHashKey, removeValueChang);

                    m_initializedFlowDocumentList.Remove(i_targetFlowDocument);

                    // When the last document is released, the shutdown hook is removed and its key
                    // cleared. That also makes the finally block of dispatcherShutdownStarted do
                    // nothing.
                    if (m_initializedFlowDocumentList.Count == 0 && m_shutdownStartedEventKey != null)
                    {
                        Action removeDispatcherShutdownStarted = () =>
                        {
                            this.Dispatcher.ShutdownStarted -= dispatcherShutdownStarted;
                        };

                        CIwPairAction.ExecuteSecondAction(m_shutdownStartedEventKey, removeDispatcherShutdownStarted);

                        m_shutdownStartedEventKey = null;
                    }
                }
            }
        }
        #endregion

    }
}
