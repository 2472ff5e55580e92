/*
 * Command object that, when built from a tree item view model, gathers its working context. It
 * takes the cabinet from the logical root, the root item info from the root node, the list items
 * from the child nodes, and the owner window and thumbnail request from the command parameter.
 * Both constructors hand the base class a fresh CDtCabinetBusinessWorkerBase. The setters for
 * NavigationTreeItem and OwnerWindowInfo also write the base class's copy so the two stay equal,
 * while the other properties are kept only here.
 */
using System;
using System.Security;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CIW-WES機能の1つのコマンド処理のオブジェクトです。
    /// CIW-WES機能処理のコマンドパターンのConcreteCommandパートです。
    /// ビュー側（こちら側から見て外側）からコマンド実行を依頼され、
    /// ビューモデル側（こちら側）で組み込まれたモデルとのやりとりを行う
    /// オブジェクトです。処理ロジックはCIW-WES機能処理共通部品からの
    /// CIW-WES機能処理コマンドパターンブリッジをコールします。
    /// 明示的にCIW-WESコマンドブリッジと依存関係を持つ
    /// （=コールされる側からコールする側を認識している）ProxyParts
    /// の実装になります。
    /// </summary>
    public class CDtCommandBase: CDtCabinetActionCommandBase
    {
        #region Member Field

        /// <summary>
        /// キャビネット情報
        /// </summary>
        private CDtCabinet                  m_cabinet;
        /// <summary>
        /// 処理対象のツリーアイテムの情報を保持
        /// </summary>
        private IDtRootItemInfo             m_rootNode;
        /// <summary>
        /// 処理対象のツリーアイテムのModel情報を保持
        /// </summary>
        private CDtTreeItemViewModel        m_navigationTreeItem;
        /// <summary>
        /// 現ツリー全体を合わせたListView表示情報を保持
        /// ※現在のModel情報が持つリストビューの情報を渡す用途で残しておく
        ///   現在では特に保持している必要がないのだが、、
        /// </summary>
        private CDtViewItemInfoList         m_viewItemInfoList;
        /// <summary>
        /// ダイアログ用のOwnerWindowManagerを保持
        /// </summary>
        private CDtBrowserDialogOwnerWindowInfo m_ownerWindowInfo;
        /// <summary>
        /// サムネ要求情報
        /// </summary>
        private CDtThumbnailsRequest        m_thumbnailsRequest;

        #endregion Member Field

        #region Property

        /// <summary>
        /// Cabinet情報Getter/Setterです。
        /// </summary>
        public CDtCabinet Cabinet
        {
            get 
            { 
                return m_cabinet; 
            }
            set 
            { 
                m_cabinet = value; 
            }
        }

        /// <summary>
        /// ツリーアイテムのルート要素情報
        /// </summary>
        [CLSCompliant(false)]
        public IDtRootItemInfo RootNode
        {
            get { return m_rootNode; }
            set { m_rootNode = value; }
        }

        /// <summary>
        /// 処理対象のツリーアイテムのModel情報を設定/取得用プロパティです。
        /// </summary>
        public CDtTreeItemViewModel NavigationTreeItem
        {
            get { return m_navigationTreeItem; }
            set
            {
                m_navigationTreeItem = value;
                // The base class keeps its own copy, which must match the one held here.
                base.NavigationTreeItem = value;
            }
        }

        /// <summary>
        /// 現ツリー全体を合わせたListView表示情報を保持
        /// ※現在のModel情報が持つリストビューの情報を渡す用途で残しておく
        ///   現在では特に保持している必要がないのだが、、
        /// </summary>
        public CDtViewItemInfoList ViewItemInfoList
        {
            get { return m_viewItemInfoList; }
            set { m_viewItemInfoList = value; }
        }

        /// <summary>
        /// ダイアログ出力用OwnerWindowの取得
        /// </summary>
        public CDtBrowserDialogOwnerWindowInfo OwnerWindowInfo
        {
            get 
            {
                // The parameterless constructor never sets this field, so a default instance is
                // created on first read and kept.
                if(null == m_ownerWindowInfo)
                {
                    m_ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo();
                }
                return m_ownerWindowInfo;
            }
            set
            {
                m_ownerWindowInfo = value;
                // The new value is also handed to the base class so both copies agree.
                base.OwnerWindowInfo = value;
            }
        }

        /// <summary>
        /// サムネ要求情報の取得
        /// </summary>
        [CLSCompliant(false)]
        public CDtThumbnailsRequest ThumbnailsRequest
        {
            get
            {
                return m_thumbnailsRequest;
            }
            set
            {
                m_thumbnailsRequest = value;
            }
        }

        #endregion Property

        /// <summary>
        /// コンストラクタです。
        /// WPFのButtonコントロールのCommand属性に指定するために必要です。
        /// </summary>
        public CDtCommandBase()
            : base(getWorkerBase())
        {
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">
        /// CDtCommandBaseのagent情報
        /// </param>
        /// <param name="i_commandParameter">
        /// ButtonのCommandにバインドするパラメータを直接的に渡すためのCommandパラメータです。
        /// XAMLの中へ直接情報を記述することでBindされます。
        /// </param>
        /// <param name="i_navigationTreeItem">
        /// ツリー上の処理対象のアイテム情報
        /// Command自体はAgent情報とModel情報を持てるようにしているので、
        /// Modelの情報もここで持つ。必ずXAML側からの入力必須である。
        /// </param>
        public CDtCommandBase(CDtLogicViewModel i_logicViewModel
                            , CDtCommandParameter i_commandParameter
                            , CDtTreeItemViewModel i_navigationTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem, getWorkerBase())
        {
            // A null tree item is passed to ValidateArgument with its parameter name. The lines
            // below dereference i_navigationTreeItem, so construction cannot complete with null.
            if(null == i_navigationTreeItem)
            {
                i_navigationTreeItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_navigationTreeItem, "i_navigationTreeItem");
            }

            // The owner window is resolved from the view model and the command parameter,
            // replacing the lazy default used by the parameterless path.
            m_ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(CDtCabinetGetListCommon.GetOwnerWindowFromCommandParm(i_logicViewModel, i_commandParameter));

            if (null != i_navigationTreeItem.LogicalRootNode)
            {
                // The as-cast leaves the cabinet null when the logical root's item is not a
                // CDtCabinet, and the field stays null when there is no logical root.
                m_cabinet = i_navigationTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
            }
            if (null != i_navigationTreeItem.RootNode)
            {
                // The field stays null when there is no root node or its item does not implement
                // IDtRootItemInfo.
                m_rootNode = i_navigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;
            }

            m_navigationTreeItem = i_navigationTreeItem;

            // ChildNodes is dereferenced without a check, so the tree item must have a child
            // collection.
            m_viewItemInfoList = i_navigationTreeItem.ChildNodes.ViewItemInfoList;
            // LogicViewModel comes from the base constructor, which has already run with
            // i_logicViewModel by this point.
            m_thumbnailsRequest = CDtCabinetActionCommandUtility.SetThumbnailRequestValue(CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter));
        }


        /// <summary>
        /// CDtCabinetBusinessWorkerBaseインスタンス取得メソッド
        /// コンストラクタ内でメンバ変数に渡すCDtCabinetBusinessWorkerBase
        /// インスタンスを取得するのに使います。
        /// </summary>
        /// <returns>CDtCabinetBusinessWorkerBaseインスタンス</returns>
        private static CDtCabinetBusinessWorkerBase getWorkerBase()
        {
            // Static because it is called in the constructor initializer, before the instance
            // exists; each command gets its own worker.
            return new CDtCabinetBusinessWorkerBase();
        }

    }
}
