using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.SettingImportExport
{
    /// <summary>
    /// サムネイル付きインポート/エクスポート選択画面のViewModel。
    /// </summary>
    public class CDtThumbnailExportSelectViewModel : CDtViewModelBase
    {
        /// <summary>デフォルトの画像サイズ。</summary>
        private readonly Size DEFAULT_PREVIEWSIZE = new Size(200, 200);
        /// <summary>タイトル</summary>
        private string _title;
        /// <summary>説明</summary>
        private string _description;
        /// <summary>カレントアイテム。</summary>
        private CDtThumbnailItemData _currentItem;
        /// <summary>全て選択。</summary>
        private Nullable<bool> _allSelect;
        /// <summary>選択情報反映。</summary>
        private bool _apply;
        /// <summary>プレビューサイズ。</summary>
        private Size _previewSize;
        /// <summary>OKボタンコマンド。</summary>
        private ICommand _okCommand;
        /// <summary>全て選択状態を変更中。</summary>
        private bool m_allSelectChanging;
        /// <summary>アイテムハンドル格納用。</summary>
        private List<CDtThumbnailItemData> _internalItems;
        /// <summary>プレビュー生成イベント要求デリゲート。</summary>
        private CreatePreviewImageDelegate m_createImage;

        #region コンストラクタ

        /// <summary>
        /// <see cref="CDtThumbnailExportSelectViewModel" />のインスタンスを初期化する。
        /// </summary>
        public CDtThumbnailExportSelectViewModel()
            : this(null)
        {
            try
            {
#if TRACE
                CDtDefines.LOGGER.LogFunctionStart("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
            }
            finally
            {
#if TRACE
                CDtDefines.LOGGER.LogFunctionEnd("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
            }
        }

        /// <summary>
        /// <see cref="CDtThumbnailExportSelectViewModel" />のインスタンスを初期化する。
        /// </summary>
        /// <param name="i_createImage">プレビュー生成イベント要求デリゲート。</param>
        public CDtThumbnailExportSelectViewModel(CreatePreviewImageDelegate i_createImage)
        {
            try
            {
#if TRACE
                CDtDefines.LOGGER.LogFunctionStart("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_createImage);
#endif
                m_createImage = i_createImage;
            }
            finally
            {
#if TRACE 
                CDtDefines.LOGGER.LogFunctionEnd("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
            }
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// タイトル。
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// 説明。
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    // 説明が更新されたので通知する
                    _description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// アイテムコレクション。
        /// </summary>
        public ObservableCollection<CDtThumbnailItemData> Items { get; private set; }

        /// <summary>
        /// カレントアイテム。
        /// </summary>
        public CDtThumbnailItemData CurrentItem
        {
            get { return _currentItem; }
            set
            {
                if (_currentItem != value)
                {
                    // カレントアイテムが更新されたので通知する
                    _currentItem = value;
                    NotifyPropertyChanged("CurrentItem");

                    // 選択状態が変わったらプレビューイメージを非同期取得する
                    try
                    {
                        if (null != m_createImage && null != _currentItem && null == _currentItem.Preview && !_currentItem.IsProcessing)
                        {
                            // サムネイルを生成する
                            _currentItem.IsProcessing = true;
                            Thread processThread = new Thread(new ParameterizedThreadStart(setPreviewImageAsync));
                            processThread.SetApartmentState(ApartmentState.STA);
                            processThread.IsBackground = true;
                            processThread.Start(_currentItem);
                        }
                    }
                    catch (Exception exp)
                    {
                        CDtDefines.LOGGER.LogErrorException(exp);
                    }
                }
            }
        }

        /// <summary>
        /// 全て選択。
        /// </summary>
        public Nullable<bool> AllSelect
        {
            get { return _allSelect; }
            set
            {
                if (_allSelect != value)
                {
                    CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("AllSelect") as string, string.Empty);

                    // 全て選択状態が更新されたので通知する
                    _allSelect = value;
                    NotifyPropertyChanged("AllSelect");

                    // 全て選択を反映
                    if (null != Items && _allSelect.HasValue)
                    {
                        // アイテムのチェック状態を変更中
                        m_allSelectChanging = true;

                        foreach (CDtThumbnailItemData item in Items)
                        {
                            item.IsSelected = _allSelect.Value;
                        }

                        // アイテムのチェック状態を変更完了
                        m_allSelectChanging = false;
                    }
                }
            }
        }

        /// <summary>
        /// 選択情報反映。
        /// </summary>
        public bool Apply
        {
            get { return _apply; }
            set
            {
                if (_apply != value)
                {
                    // 選択情報反映が更新されたので通知する
                    _apply = value;
                    NotifyPropertyChanged("Apply");
                }
            }
        }

        /// <summary>
        /// プレビュー化後幅。
        /// </summary>
        public double PreviewWidth
        {
            get { return _previewSize.Width; }
            set
            {
                if (_previewSize.Width != value)
                {
                    // プレビュー化後幅が更新されたので通知する
                    _previewSize.Width = value;
                    NotifyPropertyChanged("PreviewWidth");
                }
            }
        }

        /// <summary>
        /// プレビュー化後高さ。
        /// </summary>
        public double PreviewHeight
        {
            get { return _previewSize.Height; }
            set
            {
                if (_previewSize.Height != value)
                {
                    // プレビュー化後高さが更新されたので通知する
                    _previewSize.Height = value;
                    NotifyPropertyChanged("PreviewHeight");
                }
            }
        }

        /// <summary>
        /// OKコマンド。
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new CDtRelayCommand(param => this.executeOk(param), param => this.canExecuteOk(param));
                }
                return _okCommand;
            }
        }

        /// <summary>
        /// 選択済みアイテムコレクション。
        /// </summary>
        public IEnumerable<CDtThumbnailItemData> SelectedItems
        {
            get { return Items.Where(item => item.IsSelected); }
        }

        #endregion

        #region オーバーライド

        /// <summary>
        /// 文字列へ変換する。
        /// </summary>
        /// <returns>文字列。</returns>
        public override String ToString()
        {
            return ((FormattableString)
                $"Base:{base.ToString()} Title:{Title} Description:{Description} Items:{Items} CurrentItem:{CurrentItem} AllSelect:{AllSelect} Apply:{Apply} PreviewWidth:{PreviewWidth} PreviewHeight:{PreviewHeight} SelectedItems:{SelectedItems}").ToString(CultureInfo.CurrentCulture);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 初期化を行う。
        /// </summary>
        public void Initialize()
        {
            try
            {
#if TRACE
                CDtDefines.LOGGER.LogFunctionStart("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
                m_allSelectChanging = false;
                _title = string.Empty;
                _description = string.Empty;
                _previewSize = DEFAULT_PREVIEWSIZE;
                Items = new ObservableCollection<CDtThumbnailItemData>();
                _internalItems = new List<CDtThumbnailItemData>();
                CurrentItem = null;
                AllSelect = false;
                Apply = false;

                // イベント登録。
                Items.CollectionChanged += itemsCollectionChanged;
            }
            finally
            {
#if TRACE
                CDtDefines.LOGGER.LogFunctionEnd("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
            }
        }

        /// <summary>
        /// 終了処理を行う。
        /// </summary>
        public void Terminate()
        {
            try
            {
#if TRACE
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
                Items.Clear();

                // イベント登録解除。
                Items.CollectionChanged -= itemsCollectionChanged;
                Items = null;
            }
            finally
            {
#if TRACE
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
            }
        }
        
        #endregion

        #region イベント

        /// <summary>
        /// OKコマンドの実行処理。
        /// </summary>
        /// <param name="i_parameter">パラメータ。</param>
        private void executeOk(object i_parameter)
        {
            try
            {
#if TRACE
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_parameter);
#endif
                Apply = true;
            }
            finally
            {
#if TRACE
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
            }
        }

        /// <summary>
        /// OKコマンドの実行判定処理。
        /// </summary>
        /// <param name="i_parameter">パラメータ。</param>
        /// <returns>実行結果。</returns>
        private bool canExecuteOk(object i_parameter)
        {
            try
            {
                return (0 < SelectedItems.Count());
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// アイテムコレクション変更時のイベント。
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクトリ。</param>
        /// <param name="i_e">引数</param>
        private void itemsCollectionChanged(object i_sender, NotifyCollectionChangedEventArgs i_e)
        {
            try
            {
#if TRACE
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
#endif
                if(NotifyCollectionChangedAction.Add == i_e.Action)
                {
                    // 変更種別が追加の場合
                    foreach (CDtThumbnailItemData newItem in i_e.NewItems)
                    {
                        // アイテムのイベント登録
                        newItem.PropertyChanged += itemPropertyChanged;
                        
                        // アイテムハンドル格納
                        _internalItems.Add(newItem);
                    }
                }
                else if(NotifyCollectionChangedAction.Remove == i_e.Action)
                {
                    // 変更種別が削除の場合
                    foreach (CDtThumbnailItemData oldItem in i_e.OldItems)
                    {
                        // アイテムのイベント登録解除
                        oldItem.PropertyChanged -= itemPropertyChanged;
                        
                        // アイテムハンドル削除
                        _internalItems.Remove(oldItem);
                    }
                }
                else if(NotifyCollectionChangedAction.Reset == i_e.Action)
                {
                    // 変更種別がリセットの場合
                    foreach (CDtThumbnailItemData item in _internalItems)
                    {
                        // アイテムのイベント登録解除
                        item.PropertyChanged -= itemPropertyChanged;
                    }
                    
                    // アイテムハンドル格納削除
                    _internalItems.Clear();
                }
            }
            finally
            {
#if TRACE
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
            }
        }

        /// <summary>
        /// アイテムプロパティ変更時のイベント。
        /// </summary>
        /// <param name="i_sender">イベント発行オブジェクトリ。</param>
        /// <param name="i_e">引数</param>
        private void itemPropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            try
            {
#if TRACE
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
#endif

                // アイテム選択チェック状態が変更された場合
                if (i_sender is CDtThumbnailItemData && i_e.PropertyName.Equals("IsSelected") && !this.m_allSelectChanging)
                {
                    int selectCount = this.SelectedItems.Count();
                    
                    if (0 == selectCount)
                    {
                        // 0件
                        this.AllSelect = false;
                    }
                    else if (selectCount == this.Items.Count)
                    {
                        // 全て
                        this.AllSelect = true;
                    }
                    else
                    {
                        // 不定
                        this.AllSelect = null;
                    }
                }
            }
            finally
            {
#if TRACE
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtThumbnailExportSelectViewModel." + CIwLogger.GetMethodName(), null);
#endif
            }
        }

        /// <summary>
        /// プレビュー画像を非同期で取得する処理。
        /// </summary>
        /// <param name="i_param">アイテム。</param>
        private void setPreviewImageAsync(object i_param)
        {
            try
            {
                CDtThumbnailItemData target = i_param as CDtThumbnailItemData;
                if (null != target)
                {
                    try
                    {
                        // イメージ生成
                        ImageSource imageSource = m_createImage(target.Id, new Size(PreviewWidth, PreviewHeight));
                        if (null != imageSource && imageSource.CanFreeze)
                        {
                            imageSource.Freeze();
                        }
                        target.Preview = imageSource;
                    }
                    finally
                    {
                        Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.SystemIdle);
                        Dispatcher.Run();

                        // イメージ生成処理完了
                        target.IsProcessing = false;
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
            }
        }

        #endregion
    }
}
