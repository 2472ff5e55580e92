/*
 * Abstract view-model base that exposes the CDtItem held in m_item as bindable properties. Most
 * setters write straight through to that object without raising PropertyChanged.
 * UpdateExtendProperties swaps in a new CDtItem and raises notifications so bindings re-read it.
 * createPropertiesDictionary rebuilds the property-view dictionary under a lock: hidden
 * placeholders for every cabinet-declared property, then visible basic properties read by
 * reflection through a binding path, then the item's own visible extend properties on top.
 * m_cabinet and m_item are internal and must be assigned before use, since most getters
 * dereference m_item without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// IDtItemWrapperインターフェース実装クラス
    /// </summary>
    public abstract class CDtAbstractItemWrapper : CDtAbstractViewItemInfo, IDtItemWrapper, INotifyPropertyChanged
    {
        /// <summary>キャビネット</summary>
        internal CDtCabinet m_cabinet;
        /// <summary>property情報</summary>
        internal CDtItem m_item;
        internal string m_fileSizeB;
        /// <summary>ファイルのチェックアウト状態を表示するアイコン</summary>
        private ImageSource m_checkOutIconSource;
        /// <summary>ファイルの注釈有無を表示するアイコン</summary>
        private ImageSource m_annotationIconSource;
        /// <summary>メモ有無を表示するアイコン</summary>
        private ImageSource m_memoIconSource;
        /// <summary>呼び先アイテムであったかどうかを表すフラグ</summary>
        private bool m_isThereforeItem;
        /// <summary>アイテム情報を取得します。</summary>
        [CLSCompliantAttribute(false)]
        public virtual CDtItem Item
        {
            get
            {
                // Returns the live object held in m_item, not a copy, so callers see later edits;
                // UpdateExtendProperties replaces this reference entirely.
                return this.m_item;
            }
        }

        /// <summary>
        /// アイテムのID
        /// </summary>
        public virtual string ID
        {
            set
            {
                // Setters like this one write into the shared CDtItem but raise no change
                // notification, so bound views keep showing the old value until some other
                // notification makes them re-read.
                this.m_item.ID = value;
            }
            get
            {
                return this.m_item.ID;
            }
        }

        /// <summary>
        /// アイテムタイプ
        /// </summary>
        [CLSCompliantAttribute(false)]
        public virtual DtItemType FileType
        {
            set
            {
                this.m_item.FileType = value;
            }
            get
            {
                return this.m_item.FileType;
            }
        }

        /// <summary>
        /// アイテムの名称(物理名)
        /// </summary>
        public override string FileLeafName
        {
            set
            {
                this.m_item.FileLeafName = value;
                // FileLeafName is the only pass-through setter here that notifies; the string must
                // match the property name exactly or bindings will not refresh.
                this.onNotifyPropertyChanged("FileLeafName");
            }
            get
            {
                return this.m_item.FileLeafName;
            }
        }

        /// <summary>
        /// 作成者
        /// </summary>
        public virtual string Author
        {
            set
            {
                this.m_item.Author = value;
            }
            get
            {
                return this.m_item.Author;
            }
        }

        /// <summary>
        /// アイテムの作成作成日時
        /// </summary>
        public virtual DateTime Created
        {
            set
            {
                this.m_item.Created = value;
            }
            get
            {
                return this.m_item.Created;
            }
        }

        /// <summary>
        /// アイテムのサイズ
        /// </summary>
        public virtual long FileSize
        {
            set
            {
                this.m_item.FileSize = value;
            }
            get
            {
                return this.m_item.FileSize;
            }
        }

        /// <summary>
        /// 最終更新者
        /// </summary>
        public virtual string Editor
        {
            set
            {
                this.m_item.Editor = value;
            }
            get
            {
                return this.m_item.Editor;
            }
        }

        /// <summary>
        /// アイテムの最終更新日時
        /// </summary>
        public virtual DateTime Modified
        {
            set
            {
                this.m_item.Modified = value;
            }
            get
            {
                return this.m_item.Modified;
            }
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public virtual string Version
        {
            set
            {
                this.m_item.Version = value;
            }
            get
            {
                return this.m_item.Version;
            }
        }

        /// <summary>
        /// ライブラリの独自プロパティのリスト
        /// </summary>
        [CLSCompliantAttribute(false)]
        public virtual IList<CDtItemProperty> ExtendProperties
        {
            get
            {
                return this.m_item.ExtendProperties;
            }
        }

        /// <summary>
        /// 呼び出し先アイテムかどうかを表すフラグの取得または設定を行います。
        /// </summary>
        public bool IsThereforeItem
        {
            get
            {
                return this.m_isThereforeItem;
            }

            set
            {
                // Plain flag with no notification; it is independent of the cabinet's
                // IsThereforeLibrary setting used in createPropertiesDictionary.
                this.m_isThereforeItem = value;
            }
        }

        /// <summary>
        /// アイテムのフルパス
        /// </summary>
        public override string Address
        {
            get
            {
                // Address is the item's Location, and Location and IdLocation both return it too,
                // so all three identities are the same string for these wrappers.
                return this.m_item.Location;
            }
        }

        /// <summary>
        /// アイテムのロケーション
        /// </summary>
        public override string Location
        {
            get
            {
                return this.Address;
            }
        }

        /// <summary>
        /// IDを含んだLocation(IDとCanonicalNameで一意)
        /// </summary>
        public override string IdLocation
        {
            get
            {
                return this.Address;
            }
        }

        /// <summary>
        /// 拡張プロパティの取得が完了しているかどうか
        /// </summary>
        public override bool IsExtensionPropertyCompletedAcquisition
        {
            // Auto-property that this class neither sets nor reads; callers set it to record that
            // extension properties have been fetched.
            get;
            set;
        }

        /// <summary>
        /// 内部情報へのアクセス
        /// </summary>
        public override object ItemInfo
        {
            get
            {
                return this.m_item;
            }
        }

        /// <summary>
        /// アイテムのリネームの可/不可
        /// </summary>
        public override bool CanRename
        {
            get
            {
                // Renaming is allowed for every wrapper unless a derived class overrides this.
                return true;
            }
        }

        /// <summary>ファイルのチェックアウト状態を表示するアイコンを取得する</summary>
        public virtual ImageSource CheckOutIconSource
        {
            get
            {
                return this.m_checkOutIconSource;
            }
        }

        /// <summary>ファイルの注釈有無を表示するアイコンを取得する</summary>
        public virtual ImageSource AnnotationIconSource
        {
            get
            {
                return this.m_annotationIconSource;
            }
        }

        /// <summary>メモ有無を表示するアイコンを取得する</summary>
        public virtual ImageSource MemoIconSource
        {
            get
            {
                return this.m_memoIconSource;
            }
        }

        /// <summary>メモアイコンの表示状態を取得する</summary>
        public virtual Visibility MemoIconVisibility
        {
            get
            {
                // Memo icon and its tooltip are hidden by default; the virtual getters let derived
                // classes show them.
                return Visibility.Collapsed;
            }
        }

        /// <summary>メモ</summary>
        public virtual string Memo
        {
            get
            {
                // m_memo starts as an empty string, so this returns null only if null was
                // explicitly assigned.
                return m_memo;
            }

            set
            {
                m_memo = value;
            }
        }

        /// <summary>メモのツールチップ表示状態を取得する</summary>
        public virtual Visibility MemoToolTipVisibilty
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>総ページ数を取得する</summary>
        public virtual string TotalPages
        {
            get
            {
                // Default has no page count; the empty string is what bindings display.
                return string.Empty;
            }
        }

        /// <summary>メモ</summary>
        private string m_memo = string.Empty;

        /// <summary>
        /// 排他ロック用のオブジェクト
        /// </summary>
        private object m_syncObject = new object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtAbstractItemWrapper()
        {
        }

        /// <summary>
        /// アイテム情報を更新する
        /// </summary>
        /// <param name="data">アイテム情報</param>
        [CLSCompliantAttribute(false)]
        public virtual void UpdateExtendProperties(CDtItem data)
        {
            // Null data, or data whose ExtendProperties is null, is ignored and the current item
            // stays in place; createPropertiesDictionary later enumerates Item.ExtendProperties,
            // which this check keeps non-null.
            if (data != null)
            {
                if(data.ExtendProperties != null)
                {
                    // The whole item is replaced, not just its extend properties, so ID, Author,
                    // Version and every other pass-through getter now read from the new object.
                    this.m_item = data;

                    // プロパティの変更通知
                    this.onNotifyPropertyChanged("PropertiesDataDictionary");
                    // Only these derived properties are announced; basic fields such as
                    // FileLeafName or Modified also change with the new item but get no
                    // notification here.
                    this.onNotifyPropertyChanged("ExtendProperties");
                    this.onNotifyPropertyChanged("AnnotationIconSource");
                    this.onNotifyPropertyChanged("MemoIconSource");
                    this.onNotifyPropertyChanged("MemoIconVisibility");
                    this.onNotifyPropertyChanged("TotalPages");
                }
            }
        }

        /// <summary>
        /// IDtViewItemInfo型の引数で渡された情報と同一かどうかを判定する
        /// </summary>
        /// <param name="i_data">比較対象</param>
        /// <returns>同一と判定した場合はtrue、違う場合はfalse</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            bool returnValue = false;
            // Anything that is not a CDtAbstractItemWrapper, including null, compares as not
            // equal.
            CDtAbstractItemWrapper item = i_data as CDtAbstractItemWrapper;
            if (item != null)
            {
                // Addresses are compared ordinally ignoring case, so "C:\Docs" matches "c:\docs";
                // the view item type must also match, so a folder and a file at the same address
                // are different items.
                if (this.Address.Equals(item.Address, StringComparison.OrdinalIgnoreCase))
                {
                    if (this.ViewItemType.Equals(item.ViewItemType))
                    {
                        returnValue = true;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// プロパティ情報の辞書の作成
        /// </summary>
        protected override bool createPropertiesDictionary()
        {
            bool returnValue = false;

            // プロパティビューの更新のための情報を取得する
            lock (this.m_syncObject)
            {
                // The dictionary is replaced and refilled inside a per-instance lock, so two
                // rebuilds on the same wrapper cannot interleave their writes.
                SetPropertiesDataDictionary(new CDtExceptionlessDictionary<string, object>());

                // Without a cabinet no basic or extension placeholders are created, and the
                // dictionary holds only the item's visible extend properties.
                if (this.m_cabinet != null)
                {
                    // Every basic and extension key first gets an invisible empty entry, so the
                    // view finds a key for each cabinet property even when no value is resolved
                    // below.
                    foreach (CDtItemProperty bpItem in this.m_cabinet.BasicProperties)
                    {
                        CDtItemProperty prop = new CDtItemProperty();
                        prop.IsVisible = false;

                        this.PropertiesBindingDictionary[bpItem.Item] = prop;
                    }

                    foreach (CDtItemProperty epItem in this.m_cabinet.ExtensionProperties)
                    {
                        CDtItemProperty prop = new CDtItemProperty();
                        prop.IsVisible = false;

                        this.PropertiesBindingDictionary[epItem.Item] = prop;
                    }
                    // Third pass fills real values for basic properties only; extension values
                    // come from the item's own list at the end.
                    foreach (CDtItemProperty basicProperty in this.m_cabinet.BasicProperties)
                    {                        
                        CDtFolderItemWrapper folderData = this as CDtFolderItemWrapper;
                        CDtFileItemWrapper fileData = this as CDtFileItemWrapper;
                        // A folder wrapper takes only basic properties whose Owner includes
                        // FOLDER, a file wrapper only those including FILE; any other subclass
                        // passes both checks. Example: Owner = FILE only is skipped for a folder
                        // and kept for a file.
                        if (folderData == null || ((basicProperty.Owner & DtPropertyOwner.FOLDER) == DtPropertyOwner.FOLDER))
                        {
                            //基本プロパティがファイルのプロパティ情報でない場合、取得しない。
                            if (fileData == null || ((basicProperty.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE))
                            {
                                //プロパティが非表示の場合、取得しない。
                                if (basicProperty.IsVisible)
                                {
                                    //参照情報 DtPropertyReferenceTypeがライブラリの場合とライブラリ情報が呼び先の場合を考慮
                                    DtPropertyReferenceType referenceType = DtPropertyReferenceType.Library;
                                    // A cabinet whose IsThereforeLibrary is set resolves binding
                                    // paths by Category instead of Library.
                                    if (this.m_cabinet.IsThereforeLibrary)
                                    {
                                        referenceType = DtPropertyReferenceType.Category;
                                    }                                    
                                    object data = null;
                                    //CDtPropertyが有するキー名からバインドパスを取得し、バインドパスから参照アイテムの基本プロパティタイプを算出する。
                                    string bindingPath = CDtPropertyReferenceManager.Instance.GetBindingPath(referenceType, basicProperty.Item);

                                    // No binding path for this key leaves the hidden placeholder
                                    // in place.
                                    if (!string.IsNullOrEmpty(bindingPath))
                                    {
                                        try
                                        {
                                            // The reflection target is the concrete wrapper type;
                                            // a subclass that is neither folder nor file wrapper
                                            // leaves data null and keeps the placeholder.
                                            if (folderData != null)
                                            {
                                                //「アイテム.[OSFileProperty］基本プロパティ型名」を指定し、クラスからタイプ名に合致するプロパティ情報を取得する
                                                data = CDtAssemblyHelper.GetProperty(typeof(CDtFolderItemWrapper).Assembly.FullName, typeof(CDtFolderItemWrapper).FullName, bindingPath, folderData);
                                            }
                                            else if (fileData != null)
                                            {
                                                //「アイテム.[OSFileProperty］基本プロパティ型名」を指定し、クラスからタイプ名に合致するプロパティ情報を取得する
                                                data = CDtAssemblyHelper.GetProperty(typeof(CDtFileItemWrapper).Assembly.FullName, typeof(CDtFileItemWrapper).FullName, bindingPath, fileData);
                                            }
                                        }
                                        catch (MissingMethodException)
                                        {
                                            // A binding path that names no member of the wrapper
                                            // type skips to the next basic property, keeping its
                                            // placeholder; any other exception leaves the method
                                            // and releases the lock.
                                            continue;
                                        }
                                                                                
                                        // A null value is treated like a missing one: the
                                        // placeholder stays.
                                        if (data != null)
                                        {
                                            // Metadata is copied from the cabinet definition and
                                            // only the value comes from the wrapper, so the entry
                                            // shows the cabinet's display name and editability.
                                            CDtItemProperty prop = new CDtItemProperty(basicProperty.Item, basicProperty.Format, data, basicProperty.CanonicalName,
                                                basicProperty.DisplayName, basicProperty.IsRequired, basicProperty.IsVisible, basicProperty.ItemProprtyTypeELROVO, basicProperty.IsSearchable, basicProperty.IsUserEditable, basicProperty.IsSystemEditable);
                                            this.PropertiesBindingDictionary[basicProperty.Item] = prop;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //拡張プロパティを更新
                foreach (CDtItemProperty prop1 in this.Item.ExtendProperties)
                {
                    //プロパティが非表示の場合、取得しない。
                    if (prop1.IsVisible)
                    {
                        // Visible extend properties overwrite any entry with the same key,
                        // including placeholders or basic values, and the item's own objects are
                        // stored rather than copies.
                        this.PropertiesBindingDictionary[prop1.Item] = prop1;
                    }
                }
                // True whenever the rebuild reaches the end; failures surface as exceptions, never
                // as false.
                returnValue = true;
            }

            return returnValue;
        }
    }
}
