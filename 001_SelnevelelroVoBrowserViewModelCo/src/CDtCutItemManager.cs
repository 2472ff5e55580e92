/*
 * Tracks which file-list items are marked as cut by setting IsCutItem on each one and keeping
 * references so the marks can be undone later. SetCutItemCollection replaces the whole set: it
 * first unmarks and forgets the previous items, then marks and stores the new ones.
 * ClearCutItemCollection unmarks everything. ClearCutFileItemCollection unmarks only the
 * DtFileType.File items and leaves the others marked. Every change to the stored list runs under
 * one lock object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common {
   /// <summary>
   /// アイテム（「Cut]アイコン付き）の有無を管理するためのクラスです
   /// </summary>
   public class CDtCutItemManager {

      /// <summary>
      /// 「Cut】アイコンのために保持するファイルリスト表示用オブジェクト情報
      /// </summary>
      private Collection<IDtViewItemInfo> m_cutViewItemInfoCollection;

      /// <summary>
      /// ロックオブジェクト
      /// </summary>
      private Object m_lockObject;

      /// <summary>
      /// クラスコンストラクタ
      /// </summary>
      public CDtCutItemManager() {
         m_cutViewItemInfoCollection = new Collection<IDtViewItemInfo>();
         m_lockObject = new Object();
      }

      /// <summary>
      /// アイテムが「Cut]アイコン付きか否かをセットします
      /// </summary>
      /// <param name="i_cutItems">対象アイテムコレクション</param>
      public void SetCutItemCollection(Collection<IDtViewItemInfo> i_cutItems) {
         // The lock is taken here and again inside clearCutViewItemCollection. C# lock is
         // reentrant for the same thread, so the nested acquire does not block, and other threads
         // see the clear and the new marks as one step.
         lock(m_lockObject) {
            // 既に存在している場合は、アイコン無しにしてから処理
            clearCutViewItemCollection();

            // The old items were already unmarked before this check, so even a null argument
            // clears the previous cut state. The collection then becomes whatever ValidateArgument
            // returns.
            if(i_cutItems == null) {
               i_cutItems = CDtBrowserUtility.ValidateArgument<Collection<IDtViewItemInfo>>(i_cutItems, "i_cutItems");
            }

            // 全アイテムを網羅し、「Cut」アイコン付きか否かを保存
            foreach(IDtViewItemInfo elm in i_cutItems) {
               // Items are kept by reference, so a later clear resets these very objects. Passing
               // the same item twice stores it twice.
               elm.IsCutItem = true;
               m_cutViewItemInfoCollection.Add(elm);
            }
         }
      }

      /// <summary>
      /// 切り取りアイテムのコレクション情報をクリアします
      /// </summary>
      public void ClearCutItemCollection() {
         this.clearCutViewItemCollection();
      }

      /// <summary>
      /// ファイルのみを、切り取りアイテムのコレクション情報からクリアします
      /// </summary>
      public void ClearCutFileItemCollection() {
         this.clearCutViewFileItemCollection();
      }

      /// <summary>
      /// 「Cut】アイコンのために保持するファイルリスト表示用オブジェクトを初期化
      /// </summary>
      private void clearCutViewItemCollection() {
         lock(m_lockObject) {
            // 情報が残っているものは、アイコンを一旦消去
            foreach(IDtViewItemInfo elm in m_cutViewItemInfoCollection) {
               elm.IsCutItem = false;
            }

            // 待避しているコレクションをクリア
            m_cutViewItemInfoCollection.Clear();
         }
      }

      /// <summary>
      /// ファイルだけを「Cut】アイコンのために保持するファイルリスト表示用オブジェクトから除去
      /// </summary>
      private void clearCutViewFileItemCollection() {
         lock(m_lockObject) {
            // ファイルタイプのものを、待避しているコレクションから除去
            Collection<IDtViewItemInfo> deleteTarget = new Collection<IDtViewItemInfo>();
            // Removal waits for the second loop because changing a Collection while foreach
            // enumerates it makes the enumerator throw InvalidOperationException.
            foreach(IDtViewItemInfo elm in m_cutViewItemInfoCollection) {
               if(elm.ViewItemType == DtFileType.File) {
                  elm.IsCutItem = false;
                  deleteTarget.Add(elm);
               }
            }

            foreach(IDtViewItemInfo itemInfo in deleteTarget) {
               // Remove drops the first equal occurrence. An item stored twice was also queued
               // twice, so both copies go.
               m_cutViewItemInfoCollection.Remove(itemInfo);
            }
         }
      }


   }
}
