/*
 * Holds the state behind the font setting dialog: a list of font names with its selection, a size,
 * bold and italic flags, and a list of colours with its selection. Each of these raises change
 * notification only when its value actually changes. A caller fills the lists with SetFontName and
 * SetFontColor. SetFontColor must run before any colour selection, because it builds the sixteen
 * fixed colours and the custom colour entry that selectColorList relies on. Both the colour picker
 * command and SetFontColor end in selectColorList, which selects a matching fixed entry or else
 * rewrites and selects the single custom entry. The OK/cancel command only sets EndSetting, and an
 * invalid size entry shows a warning and marks the parse error as handled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// List entry for one font colour. Color raises no notification of its own; the view learns of
    /// a colour change through the ColorBrush notification that follows it. IsUserColor marks the
    /// one custom entry.
    /// </summary>
    internal class CDtBatesNumberColorListItemData : CDtListItemData
    {
        /// <summary>
        /// プロパティの値変更時通知に対応する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        private void notifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string i_propertyName = "")
        {
            // Passes this item as the sender, together with the calling property's name, which
            // CallerMemberName supplies.
            NotifyPropertyChanged(this, i_propertyName);
        }

        private SolidColorBrush _colorBrush;

        public SolidColorBrush ColorBrush
        {
            get
            {
                return _colorBrush;
            }
            private set
            {
                if (_colorBrush != value)
                {
                    _colorBrush = value;
                    notifyPropertyChanged();
                }
            }
        }

        private Color _color;

        public Color Color
        {
            get
            {
                return _color;
            }

            set
            {
                if (_color != value)
                {
                    _color = value;
                    // A fresh brush is created on every change. Because the ColorBrush setter
                    // compares references, a new instance always counts as different, so the view
                    // is notified each time Color really changes.
                    this.ColorBrush = new SolidColorBrush(this._color);
                }
            }
        }

        /// <summary>
        /// Set only on the custom colour entry built in SetFontColor; selectColorList uses it to
        /// tell whether that entry is already in the list.
        /// </summary>
        public bool IsUserColor { get; set; }
    }

    /// <summary>
    /// バーツ番号フォント設定の表示を司る、ViewModelクラスです。
    /// </summary>
    internal class CDtBatesNumberFontSettingViewModel : CDtViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtBatesNumberFontSettingViewModel()
        {
            // The log name is the class prefix, which ends in a dot, joined with the method name;
            // the finally block logs the end even if the body throws.
            string LogFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
            try
            {
                CDtDefines.Logger.LogFunctionStart(LogFunctionName);

                // Stays null until the first SetFontColor call creates the custom colour entry.
                this.m_userColorItem = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LogFunctionName);
            }
        }

        public override string ToString()
        {
            // Builds a log string of name/value pairs. For FontName and FontColorList the value
            // written is the field name produced by nameof, so list contents are not expanded.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
            {
                "Base", base.ToString(),
                "EndSetting", EndSetting,
                "FontName", nameof(this._fontName),
                "SelectedFontName", SelectedFontName,
                "FontSize", FontSize,
                "IsBold", IsBold,
                "IsItalic", IsItalic,
                "FontColorList", nameof(this._fontColorList),
                "SelectedFontColor", SelectedFontColor,
            });
        }

        #region  Property
        /// <summary>
        /// Custom palette handed to the colour picker. It is replaced with the palette held by the
        /// picker's args after each non-cancelled pick, and it is not initialised here, so it may
        /// be null on the first pick.
        /// </summary>
        public IList<Color> ColorPalette { get; set; }

        /// <summary>
        /// 一つ前の表示に戻るか
        /// </summary>
        public bool EndSetting
        {
            get { return this._endSetting; }
            set
            {
                // Setters in this class assign and notify only when the value differs, so
                // assigning the same value again raises no PropertyChanged.
                if (this._endSetting != value)
                {
                    this._endSetting = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// フォント名の一覧
        /// </summary>
        public ObservableCollection<CDtListItemData> FontName
        {
            get
            {
                // Created lazily on first read and never replaced afterwards, so the binding and
                // SetFontName work on the same collection instance.
                if (this._fontName == null)
                {
                    this._fontName = new ObservableCollection<CDtListItemData>();
                }
                return this._fontName;
            }
        }

        /// <summary>
        /// 選択したフォント
        /// </summary>
        public CDtListItemData SelectedFontName
        {
            get { return this._selectedFontName; }
            set
            {
                if (this._selectedFontName != value)
                {
                    this._selectedFontName = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// フォントサイズ
        /// </summary>
        public double FontSize
        {
            get { return this._fontSize; }
            set
            {
                // The value is compared exactly, and no range check is done here.
                if (this._fontSize != value)
                {
                    this._fontSize = value;
                    notifyPropertyChanged();
                }
            }
        }

        public bool IsBold
        {
            get { return this._isBold; }
            set
            {
                if (this._isBold != value)
                {
                    this._isBold = value;
                    notifyPropertyChanged();
                }
            }
        }

        public bool IsItalic
        {
            get { return this._isItalic; }
            set
            {
                if (this._isItalic != value)
                {
                    this._isItalic = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// フォント色の一覧
        /// </summary>
        public ObservableCollection<CDtBatesNumberColorListItemData> FontColorList
        {
            get
            {
                if (this._fontColorList == null)
                {
                    this._fontColorList = new ObservableCollection<CDtBatesNumberColorListItemData>();
                }
                return this._fontColorList;
            }
        }

        /// <summary>
        /// 選択したフォント色
        /// </summary>
        public CDtBatesNumberColorListItemData SelectedFontColor
        {
            get { return this._selectedFontColor; }
            set
            {
                if (this._selectedFontColor != value)
                {
                    this._selectedFontColor = value;
                    notifyPropertyChanged();
                }
            }
        }
        #endregion

        #region  メンバ変数

        /// <summary>
        /// ログ用のClass名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberFontSettingViewModel.";

        /// <summary>
        /// カスタム登録した色アイテム
        /// </summary>
        private CDtBatesNumberColorListItemData m_userColorItem;
        #endregion

        #region  フィールド
        /// <summary>
        /// EndSetting
        /// </summary>
        private bool _endSetting;

        /// <summary>
        /// FontName
        /// </summary>
        private ObservableCollection<CDtListItemData> _fontName;

        /// <summary>
        /// SelectedFontName
        /// </summary>
        private CDtListItemData _selectedFontName;

        /// <summary>
        /// FontSize
        /// </summary>
        private double _fontSize;

        /// <summary>
        /// IsBold
        /// </summary>
        private bool _isBold;

        /// <summary>
        /// IsItalic
        /// </summary>
        private bool _isItalic;

        /// <summary>
        /// FontColorList
        /// </summary>
        private ObservableCollection<CDtBatesNumberColorListItemData> _fontColorList;

        /// <summary>
        /// SelectedFontColor
        /// </summary>
        private CDtBatesNumberColorListItemData _selectedFontColor;

        #endregion

        #region  Command
        /// <summary>
        /// フォント指定のOK/キャンセルボタンが押下された
        /// </summary>
        public ICommand ChangeSettingCommand
        {
            get
            {
                if (this._changeSettingCommand == null)
                {
                    // Built once on first read and cached, so every read returns the same command
                    // object; the other two commands follow the same pattern.
                    this._changeSettingCommand = new CDtIntegrateRelayCommand(this.executeChangeSetting);
                }
                return this._changeSettingCommand;
            }
        }

        /// <summary>
        /// フォント色選択
        /// </summary>
        public ICommand SelectColorCommand
        {
            get
            {
                if (this._selectColorCommand == null)
                {
                    this._selectColorCommand = new CDtIntegrateRelayCommand(this.executeSelectColor);
                }
                return this._selectColorCommand;
            }
        }

        /// <summary>
        /// 無効なフォントサイズ入力イベント
        /// </summary>
        public ICommand InvalidFontSizeCommand
        {
            get
            {
                if (this._invalidFontSizeCommand == null)
                {
                    this._invalidFontSizeCommand = new CDtIntegrateRelayCommand(this.executeInvalidFontSize);
                }
                return this._invalidFontSizeCommand;
            }
        }

        /// <summary>
        /// ChangeSettingCommand
        /// </summary>
        private ICommand _changeSettingCommand;

        /// <summary>
        /// SelectColorCommand
        /// </summary>
        private ICommand _selectColorCommand;

        /// <summary>
        /// InvalidFontSizeCommand
        /// </summary>
        private ICommand _invalidFontSizeCommand;
        #endregion

        #region  Method

        /// <summary>
        /// プロパティの値変更時通知に対応する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        private void notifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string i_propertyName = "")
        {
            // CallerMemberName supplies the calling property's name, so the setters above call
            // this with no argument.
            this.NotifyPropertyChanged(i_propertyName);
        }
        #endregion

        #region  フォント名関連
        /// <summary>
        /// システムフォント名を設定する
        /// </summary>
        /// <param name="i_selectKey">選択するフォント名</param>
        /// <param name="i_list">フォント名の一覧</param>
        public void SetFontName(string i_selectKey, IList<CDtListItemData> i_list)
        {
            // A null list leaves both the current list and the current selection untouched.
            if (i_list != null)
            {
                // The list is rebuilt on every call, but SelectedFontName is not cleared first, so
                // an earlier selection survives when no key in the new list matches.
                this.FontName.Clear();
                foreach (var item in i_list)
                {
                    this.FontName.Add(item);
                    // Every matching item is assigned in turn, so when several items share the
                    // key, the last one ends up selected.
                    if (item.Key.Equals(i_selectKey))
                    {
                        this.SelectedFontName = item;
                    }
                }

                // This fallback applies only when nothing was selected before or during the loop;
                // with an empty list, First() then throws InvalidOperationException. Example:
                // items A and B, key C, no earlier selection: A is selected.
                if (this.SelectedFontName == null)
                {
                    this.SelectedFontName = this.FontName.First();
                }
            }
        }
        #endregion

        #region  フォント色関連
        /// <summary>
        /// フォント色リストを設定する
        /// </summary>
        /// <param name="i_selectColor">選択する色</param>
        public void SetFontColor(Color i_selectColor)
        {
            // 初回のみ
            if (this.FontColorList.Count == 0)
            {
                // 基本色情報
                var basicColor = new[]
                                         {
                                             new { ResourceId = "GL_ITE_1039_0029", Color = Color.FromRgb(0x00, 0x00, 0x00) },
                                             new { ResourceId = "GL_ITE_1039_0030", Color = Color.FromRgb(0x80, 0x00, 0x00) },
                                             new { ResourceId = "GL_ITE_1039_0031", Color = Color.FromRgb(0x00, 0x80, 0x00) },
                                             new { ResourceId = "GL_ITE_1039_0032", Color = Color.FromRgb(0x80, 0x80, 0x00) },
                                             new { ResourceId = "GL_ITE_1039_0033", Color = Color.FromRgb(0x00, 0x00, 0x80) },
                                             new { ResourceId = "GL_ITE_1039_0034", Color = Color.FromRgb(0x80, 0x00, 0x80) },
                                             new { ResourceId = "GL_ITE_1039_0035", Color = Color.FromRgb(0x00, 0x80, 0x80) },
                                             new { ResourceId = "GL_ITE_1039_0036", Color = Color.FromRgb(0x80, 0x80, 0x80) },
                                             new { ResourceId = "GL_ITE_1039_0037", Color = Color.FromRgb(0xC0, 0xC0, 0xC0) },
                                             new { ResourceId = "GL_ITE_1039_0038", Color = Color.FromRgb(0xFF, 0x00, 0x00) }, 
                                             new { ResourceId = "GL_ITE_1039_0039", Color = Color.FromRgb(0x00, 0xFF, 0x00) },
                                             new { ResourceId = "GL_ITE_1039_0040", Color = Color.FromRgb(0xFF, 0xFF, 0x00) }, 
                                             new { ResourceId = "GL_ITE_1039_0041", Color = Color.FromRgb(0x00, 0x00, 0xFF) },
                                             new { ResourceId = "GL_ITE_1039_0042", Color = Color.FromRgb(0xFF, 0x00, 0xFF) }, 
                                             new { ResourceId = "GL_ITE_1039_0043", Color = Color.FromRgb(0x00, 0xFF, 0xFF) },
                                             new { ResourceId = "GL_ITE_1039_0044", Color = Color.FromRgb(0xFF, 0xFF, 0xFF) }
                                         };
                // The sixteen fixed entries are added in table order. Their names come from
                // application resources: a missing key makes FindResource throw, and a resource
                // that is not a string gives a null Name through the as cast.
                foreach (var colorset in basicColor)
                {
                    var item = new CDtBatesNumberColorListItemData();
                    item.Name = System.Windows.Application.Current.FindResource(colorset.ResourceId) as string;
                    item.Color = colorset.Color;
                    this.FontColorList.Add(item);
                }

                // The custom entry is created here but not added to the list. selectColorList adds
                // it the first time a colour matches no fixed entry, and Transparent only fills
                // the colour until then.
                this.m_userColorItem = new CDtBatesNumberColorListItemData();
                this.m_userColorItem.Name = System.Windows.Application.Current.FindResource("GL_ITE_1039_0045") as string;
                this.m_userColorItem.Color = Colors.Transparent;
                this.m_userColorItem.IsUserColor = true;
            }
            // Runs on every call. Because the list is no longer empty after the first call, later
            // calls do not rebuild the entries and only change the selection.
            this.selectColorList(i_selectColor);
        }
        #endregion

        #region  Command 実行処理

        /// <summary>
        /// OK/キャンセルボタン押下処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeChangeSetting(object i_parameter)
        {
            string LogFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(nameof(this.executeChangeSetting));
            try
            {
                // The parameter is only logged.
                CDtDefines.Logger.LogLocalFunctionStart(LogFunctionName, "Argument1 = {0}", i_parameter);

                // OK and cancel both just set EndSetting to true; nothing in this class sets it
                // back to false.
                this.EndSetting = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LogFunctionName);
            }
        }

        /// <summary>
        /// バーツ番号フォント指定ダイアログ カラーピッカー
        /// </summary>
        /// <param name="i_parameter"></param>
        private void executeSelectColor(object i_parameter)
        {
            string LogFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(nameof(this.executeSelectColor));
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LogFunctionName, "Argument1 = {0}", i_parameter);

                var arg = new CDtBatesNumberColorSelectArgs();
                arg.SetColorPalette(this.ColorPalette);
                // Requires SetFontColor to have run first: SelectedFontColor is dereferenced here,
                // and selectColorList may need the custom entry.
                arg.DefaultColor = this.SelectedFontColor.Color;

                // The picker reports its outcome through the same args object; on cancel, neither
                // the selection nor ColorPalette changes.
                CDtBatesNumberUtility.SelectColor(arg);
                if (arg.IsCancel == false)
                {
                    // A picked colour equal to a fixed entry selects that entry rather than the
                    // custom one.
                    this.selectColorList(arg.SelectedColor);
                    // The palette held by the args after the pick becomes the one passed to the
                    // next pick.
                    this.ColorPalette = arg.ColorPalette;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LogFunctionName);
            }
        }

        /// <summary>
        /// フォント色設定
        /// </summary>
        /// <param name="i_selectColor">設定色</param>
        private void selectColorList(Color i_selectColor)
        {
            var isFound = false;
            // Linear scan in list order; the first entry with an equal Color wins. Once the custom
            // entry has been added it is scanned too, so choosing its current colour again selects
            // it directly.
            foreach (var item in this.FontColorList)
            {
                if (item.Color == i_selectColor)
                {
                    this.SelectedFontColor = item;
                    isFound = true;
                    break;
                }
            }
            if (isFound == false)
            {
                // The query only checks whether the custom entry is already present, so this
                // method adds it at most once.
                var userColorCount = from item in this.FontColorList where item.IsUserColor select item;
                if (userColorCount.Any() == false)
                {
                    this.FontColorList.Add(this.m_userColorItem);
                }
                // Example: with only the fixed entries present, a colour matching none of them
                // adds the custom entry as the seventeenth item, sets its Color and selects it; a
                // later, different custom colour reuses that same item. If the custom entry is
                // already selected, the SelectedFontColor setter sees the same object and raises
                // nothing, so the view relies on the brush notification from this assignment.
                this.m_userColorItem.Color = i_selectColor;
                this.SelectedFontColor = this.m_userColorItem;
            }
        }

        /// <summary>
        /// 無効なフォントサイズの入力イベント 
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeInvalidFontSize(object i_parameter)
        {
            string LogFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(nameof(this.executeInvalidFontSize));
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LogFunctionName, "Argument1 = {0}", i_parameter);

                // A parameter that is not a CDtTriggerActionCommandArgs is ignored apart from the
                // logging.
                var args = i_parameter as CDtTriggerActionCommandArgs;

                if (args != null)
                {
                    // The owner window comes from the trigger's CommandParameter; the as cast
                    // gives null if it is not a Window, and that value is passed on unchanged.
                    var window = args.CommandParameter as System.Windows.Window;
                    // The message key and the warning code are fixed, so every invalid entry shows
                    // the same warning.
                    var errorCode = CDtCommonMessageBox.FormatWarningCode("ITE", 307);
                    CDtMessageBox.ShowMessageBox(window, "MG_ITE_0211", errorCode);

                    var argsTpe = args.EventArgs as CDtTextParseErrorEventArgs;
                    if (argsTpe != null)
                    {
                        // Only CDtTextParseErrorEventArgs are marked handled; other event args are
                        // left unchanged after the message is shown.
                        argsTpe.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LogFunctionName);
            }
        }
        #endregion
    }
}
