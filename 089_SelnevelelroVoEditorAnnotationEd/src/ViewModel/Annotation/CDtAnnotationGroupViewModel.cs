/*
 * Presents a group of annotations to the view: position and size are read from and written into
 * the stored group info, and movability and the copy, z-order, remove and group checks are asked
 * of it on each read. The child view models and child drawing infos come in through two setters
 * after construction. Until the setters have run, moves reach only the base class, ZIndex returns
 * -1 and GetChildDrawingInfoList throws. Moving starts, steps, completes and cancels each child
 * first and then the group itself through the base class. The class also keeps a list of child IDs
 * reserved for selection, and picks a cursor from its moving, resizing and duplicating flags.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// アノテーション用のグループのViewModel
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed.")]
    internal class CDtAnnotationGroupViewModel : CDtAbstractViewModel
    {
        #region Fields
        /// <summary>IsChildSelectedプロパティの名称</summary>
        internal const string PROPERTY_NAME_IS_CHILD_SELECTED = "IsChildSelected";

        /// <summary>グループ情報</summary>
        protected CDtGroupInfo m_groupInfo;

        /// <summary>グループに属するアノテーションの情報リスト</summary>
        protected IList<CDtAbstractAnnotationDrawingInfo> m_childDrawingInfoList;

        /// <summary>グループに属するアノテーションのViewModelリスト</summary>
        protected IList<CDtAbstractAnnotationViewModel> m_childViewModelList;

        /// <summary>選択する予定のグループに属するアノテーションのIDリスト</summary>
        protected IList<uint> m_reservedSelectChildList;

        /// <summary>カーソル</summary>
        private Cursor _cursor;

        /// <summary>移動中かどうか</summary>
        private bool _isMoving;

        /// <summary>大きさ変更中かどうか</summary>
        private bool _isResizing;

        /// <summary>複製移動中なのかどうか</summary>
        private bool _isDuplicating;

        /// <summary>選択解除が予約されているかどうか</summary>
        private bool _isUnSelectReserved;

        /// <summary>選択されているか</summary>
        private bool _isChildSelected;
        #endregion Fields

        #region Properties

        #region Public

        /// <summary>
        /// IDを取得する
        /// </summary>
        public override uint ID
        {
            get
            {
                // Every geometry and permission property goes through m_groupInfo. Only the
                // internal constructor sets it, so an instance made any other way has nothing to
                // read.
                return m_groupInfo.ID;
            }
        }

        /// <summary>
        /// 重ね順を取得する
        /// </summary>
        public override int ZIndex
        {
            get
            {
                // The result stays -1 when no child drawing info list has been set or no entry has
                // the group's own ID. The loop never breaks, so if several entries share the ID
                // the last one wins. For example, entries (ID 5, Z 2) and (ID 5, Z 7) with group
                // ID 5 give 7.
                int result = -1;

                if (m_childDrawingInfoList != null)
                {
                    foreach (CDtAbstractAnnotationDrawingInfo annotationDrawingInfo in m_childDrawingInfoList)
                    {
                        if (m_groupInfo.ID == annotationDrawingInfo.ID)
                        {
                            result = annotationDrawingInfo.ZIndex;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Xを取得する
        /// </summary>
        public override double X
        {
            get
            {
                return m_groupInfo.X;
            }

            protected set
            {
                // Equals compares the doubles so PropertyChanged is raised only on a real change.
                // The new value is written straight into the group info rather than into a field
                // of this class.
                if (!m_groupInfo.X.Equals(value))
                {
                    m_groupInfo.X = value;

                    // Unlike Width and Height, this raises the literal name "X" instead of a
                    // shared constant. The Y setter does the same with "Y".
                    OnPropertyChanged("X");
                }
            }
        }

        /// <summary>
        /// Yを取得する
        /// </summary>
        public override double Y
        {
            get
            {
                return m_groupInfo.Y;
            }

            protected set
            {
                if (!m_groupInfo.Y.Equals(value))
                {
                    m_groupInfo.Y = value;

                    OnPropertyChanged("Y");
                }
            }
        }

        /// <summary>
        /// 幅を取得する
        /// </summary>
        public override double Width
        {
            get
            {
                return m_groupInfo.Width;
            }

            protected set
            {
                if (!m_groupInfo.Width.Equals(value))
                {
                    m_groupInfo.Width = value;

                    OnPropertyChanged(PROPERTY_NAME_WIDTH);
                }
            }
        }

        /// <summary>
        /// 高さを取得する
        /// </summary>
        public override double Height
        {
            get
            {
                return m_groupInfo.Height;
            }

            protected set
            {
                if (!m_groupInfo.Height.Equals(value))
                {
                    m_groupInfo.Height = value;

                    OnPropertyChanged(PROPERTY_NAME_HEIGHT);
                }
            }
        }

        /// <summary>
        /// 移動可能かどうかを取得する
        /// </summary>
        public override bool IsMovable
        {
            get
            {
                // This is not cached. It is asked of the group info on every read.
                return m_groupInfo.IsMovable();
            }
        }

        /// <summary>
        /// 大きさを変更できるかどうかを取得する
        /// </summary>
        public override bool IsResizable
        {
            // Because this is always false, the group has no resize behaviour of its own here.
            get
            {
                // グループは大きさ変更できない
                return false;
            }
        }

        /// <summary>
        /// マウスカーソルを取得する
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                return _cursor;
            }

            protected set
            {
                // object.Equals handles a null cursor on either side. Null is the value
                // updateCursor sets when no special cursor applies.
                if (!object.Equals(_cursor, value))
                {
                    _cursor = value;

                    OnPropertyChanged(PROPERTY_NAME_CURSOR);
                }
            }
        }

        /// <summary>
        /// 複製移動中かどうかを取得する
        /// </summary>
        public override bool IsDuplicating
        {
            get
            {
                return _isDuplicating;
            }

            // Unlike IsMoving and IsResizing, this setter is public, so outside code can switch
            // duplicate-moving on and off. Each real change recomputes the cursor.
            set
            {
                if (!object.Equals(this._isDuplicating, value))
                {
                    this._isDuplicating = value;

                    OnPropertyChanged(PROPERTY_NAME_IS_DUPLICATING);

                    // The cursor is recomputed only after the flag has been stored, because
                    // updateCursor reads the flags back through their properties.
                    updateCursor();
                }
            }
        }

        /// <summary>
        /// 移動中かどうか
        /// </summary>
        public override bool IsMoving
        {
            get
            {
                return _isMoving;
            }

            protected set
            {
                if (!object.Equals(_isMoving, value))
                {
                    _isMoving = value;

                    OnPropertyChanged(PROPERTY_NAME_IS_MOVING);

                    // Starting or ending a move swaps between the SizeAll cursor and no cursor,
                    // unless duplicating or resizing takes precedence in updateCursor.
                    updateCursor();
                }
            }
        }

        /// <summary>
        /// 大きさ変更中かどうか
        /// </summary>
        public override bool IsResizing
        {
            get
            {
                return _isResizing;
            }

            protected set
            {
                if (!object.Equals(this._isResizing, value))
                {
                    this._isResizing = value;

                    OnPropertyChanged(PROPERTY_NAME_IS_RESIZING);

                    // While this is true, updateCursor leaves the cursor as it is, so the other
                    // flags have no effect on the cursor until it is cleared.
                    updateCursor();
                }
            }
        }

        /// <summary>
        /// 選択解除が予約されているかどうか
        /// </summary>
        public override bool IsUnSelectReserved
        {
            get
            {
                return _isUnSelectReserved;
            }

            set
            {
                if (!object.Equals(_isUnSelectReserved, value))
                {
                    _isUnSelectReserved = value;

                    // Only the flag and its notification change here. Nothing in this class acts
                    // on the flag.
                    OnPropertyChanged(PROPERTY_NAME_IS_UN_SELECT_RESERVED);
                }
            }
        }

        /// <summary>
        /// 選択されているか
        /// </summary>
        public bool IsChildSelected
        {
            get
            {
                return _isChildSelected;
            }

            set
            {
                if (!object.Equals(_isChildSelected, value))
                {
                    _isChildSelected = value;

                    // The name constant is internal, so other code can match it against
                    // PropertyChanged events of this group.
                    OnPropertyChanged(PROPERTY_NAME_IS_CHILD_SELECTED);
                }
            }
        }
        #endregion Public

        #region Internal

        /// <summary>
        /// コピーできるかどうかを取得する
        /// </summary>
        internal override bool CanCopy
        {
            get
            {
                // Like the other Can* members, this delegates to the group info on every read.
                return m_groupInfo.CanCopy();
            }
        }

        /// <summary>
        /// 重ね順を変更できるかどうかを取得する
        /// </summary>
        internal override bool CanChangeZindex
        {
            get
            {
                return m_groupInfo.CanChangeZindex();
            }
        }

        /// <summary>
        /// 削除できるかどうかを取得する
        /// </summary>
        internal override bool CanRemove
        {
            get
            {
                return m_groupInfo.CanRemove();
            }
        }

        /// <summary>
        /// グループにできるかどうかを取得する
        /// ※親子情報を持っているためreadonly。
        /// ※親子情報の変更が必要な操作は「最新にする」操作があるが、
        /// この操作はViewModelを作り直すため、このクラスではキャッシュしない。
        /// </summary>
        internal override bool CanGroup
        {
            get
            {
                return m_groupInfo.CanGroup();
            }
        }

        /// <summary>
        /// グループ解除できるかどうかを取得する
        /// </summary>
        internal override bool CanGroupCancel
        {
            get
            {
                return m_groupInfo.CanGroupCancel();
            }
        }

        #endregion Internal
        #endregion Properties

        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtAnnotationGroupViewModel()
        {
            try
            {
                // The parameterless constructor only logs. It leaves m_groupInfo null, so it
                // cannot be used to make a working instance.
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_groupInfo">グループ情報</param>
        internal CDtAnnotationGroupViewModel(CDtGroupInfo i_groupInfo)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_groupInfo);

                // The group info reference is stored as given. Both child lists and the selection
                // reservation list stay null until their setters or ReserveSelection run.
                m_groupInfo = i_groupInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructors

        #region Methods

        #region Public
        /// <summary>
        /// 文字列に変換する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Formatting reads every property, so it also runs the ZIndex loop and each Can* query
            // on the group info.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} ID: {1} ZIndex: {2} X: {3} Y: {4} Width: {5} Height: {6} IsMovable: {7} IsResizable: {8} Cursor: {9} IsDuplicating: {10} IsMoving: {11} IsResizing: {12} IsUnSelectReserved: {13} IsChildSelected: {14} CanCopy: {15} CanChangeZindex: {16} CanRemove: {17} CanGroup: {18} CanGroupCancel: {19} ",
                base.ToString(),
                ID,
                ZIndex,
                X,
                Y,
                Width,
                Height,
                IsMovable,
                IsResizable,
                Cursor,
                IsDuplicating,
                IsMoving,
                IsResizing,
                IsUnSelectReserved,
                IsChildSelected,
                CanCopy,
                CanChangeZindex,
                CanRemove,
                CanGroup,
                CanGroupCancel);
        }
        #endregion Public

        #region Internal

        /// <summary>
        /// アノテーションの子供のIDリスト取得処理
        /// </summary>
        /// <returns>アノテーションの子供のIDリスト</returns>
        internal IList<uint> GetChildIDList()
        {
            // Returns a new list so callers, VerifiesChildInfoList in particular, can remove IDs
            // without changing the group info's own ID list.
            return new List<uint>(m_groupInfo.IDList);
        }

        /// <summary>
        /// 子アノテーションのViewModelリスト設定処理
        /// </summary>
        /// <param name="i_childViewModelList">
        /// 子アノテーションのViewModelリスト
        /// </param>
        internal void SetChildViewModelList(IList<CDtAbstractAnnotationViewModel> i_childViewModelList)
        {
            // The list reference is kept rather than copied, so later changes the caller makes to
            // it show up in Move, CompleteMove and CancelMove.
            this.m_childViewModelList = i_childViewModelList;
        }

        /// <summary>
        /// 子アノテーション情報リスト設定処理
        /// </summary>
        /// <param name="i_childDrawingInfoList">子アノテーション情報リスト</param>
        internal void SetChildDrawingInfoList(IList<CDtAbstractAnnotationDrawingInfo> i_childDrawingInfoList)
        {
            // Also kept by reference. ZIndex, GetChildDrawingInfo and the verification all read it
            // live.
            this.m_childDrawingInfoList = i_childDrawingInfoList;
        }

        /// <summary>
        /// 子どもの数が一致するか判定する
        /// </summary>
        /// <returns>
        /// 判定結果
        /// （true:一致する、false:一致しない）
        /// </returns>
        internal bool VerifiesChildInfoList()
        {
            // Starts as false, so the result is false when either the ID list or the drawing info
            // list is null.
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A copy of the group's IDs is used, so the removals below leave the group info
                // untouched.
                IList<uint> childIDList = GetChildIDList();
                if (childIDList != null && m_childDrawingInfoList != null)
                {
                    int removeChildIdCount = 0;

                    // グループに属するアノテーションの情報リストから、
                    // グループ情報にIDが含まれていたら、グループ情報IDリストから削除する
                    // （含まれていなかったら、情報が見つからない、やり直し）
                    for (int i = 0; i < m_childDrawingInfoList.Count; i++)
                    {
                        // List.Remove drops only the first equal ID. Example: IDs {1,2} with infos
                        // {2,1} remove both, giving a count of 2 against 2 infos, so the result is
                        // true. Infos {1,1} leave {2} in the copy, so the result is false.
                        if (childIDList.Remove(m_childDrawingInfoList[i].ID))
                        {
                            removeChildIdCount++;
                        }

                        // Stops as soon as every group ID has been matched. Any remaining infos
                        // then make the count smaller than the list size. Example: infos {1,2,3}
                        // against IDs {1,2} stop after 2 removals, and 2 ≠ 3 gives false. Two
                        // empty lists give true.
                        if (childIDList.Count == 0)
                        {
                            break;
                        }
                    }

                    // 子供の数が一致し、情報が取得できたら、
                    // グループIDリストは空になり、削除したIDの個数は子供の数と一致する
                    if (childIDList.Count == 0
                     && removeChildIdCount.Equals(m_childDrawingInfoList.Count))
                    {
                        result = true;
                    }
                    else
                    {
                        // 処理なし
                    }
                }
                else
                {
                    // 処理なし
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// グループに属するアノテーションの情報リスト取得処理
        /// </summary>
        /// <returns>グループに属するアノテーションの情報リスト</returns>
        internal IList<CDtAbstractAnnotationDrawingInfo> GetChildDrawingInfoList()
        {
            IList<CDtAbstractAnnotationDrawingInfo> result = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Callers get an exception rather than a partial list when the group's IDs and the
                // child infos do not match one to one. The error is logged before it is thrown,
                // and the finally block then logs a null return.
                if (!VerifiesChildInfoList())
                {
                    InvalidOperationException invalidOpe = new InvalidOperationException("グループに所属するアノテーションの情報が不正です");
                    s_logger.LogError("{0}", invalidOpe.Message);
                    throw invalidOpe;
                }

                // 情報は何度も使われるため、コピーする
                result = new List<CDtAbstractAnnotationDrawingInfo>(m_childDrawingInfoList);
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定IDの子を情報を取得する
        /// </summary>
        /// <param name="i_childID">
        /// 子のID
        /// </param>
        /// <returns>
        /// 指定IDの子の情報
        /// （子が存在しない場合はnull）
        /// </returns>
        internal CDtAbstractAnnotationDrawingInfo GetChildDrawingInfo(uint i_childID)
        {
            CDtAbstractAnnotationDrawingInfo result = null;
            try
            {
                // This is a linear search that returns the first info with a matching ID. It
                // returns null when no list has been set or nothing matches. No ID check against
                // the group info is done here.
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_childID);

                if (m_childDrawingInfoList != null)
                {
                    foreach (CDtAbstractAnnotationDrawingInfo info in m_childDrawingInfoList)
                    {
                        if (info.ID.Equals(i_childID))
                        {
                            result = info;
                            break;
                        }
                    }
                }
                else
                {
                    // 処理なし
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// グループ情報の複製を取得する
        /// アンドゥ／リドゥに投入する用
        /// </summary>
        /// <returns>グループ情報<see cref="CDtGroupInfo"/></returns>
        internal CDtGroupInfo GetGroupInfo()
        {
            CDtGroupInfo result = null;

            if (this.m_groupInfo != null)
            {
                // The group info's own Clone result is handed out, not the stored object, so
                // undo/redo gets its own instance. The result is null only when no group info is
                // held.
                result = this.m_groupInfo.Clone();
            }

            return result;
        }

        /// <summary>
        /// 移動処理
        /// </summary>
        /// <param name="i_horizontalChange">X方向（水平方向）の変更値</param>
        /// <param name="i_verticalChange">Y方向(垂直方向)の変更値</param>
        internal override void Move(double i_horizontalChange, double i_verticalChange)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_horizontalChange, i_verticalChange);

                // m_isStartedMode comes from the base class. When it is false, the call does
                // nothing, including for the children.
                if (m_isStartedMode)
                {
                    // 移動できて、子情報が不正じゃない
                    if (IsMovable && m_childViewModelList != null)
                    {
                        foreach (var childViewModel in m_childViewModelList)
                        {
                            // The group's IsMoving is read before base.Move runs, so while the
                            // group is not yet moving each child is started just before its first
                            // step.
                            if (!IsMoving)
                            {
                                childViewModel.StartMove();
                            }

                            // Each child receives the same offset as the group, so the children
                            // keep their positions relative to the group.
                            childViewModel.Move(i_horizontalChange, i_verticalChange);
                        }
                    }

                    // The group itself is moved through the base class even when it is not movable
                    // or has no children set, as long as started mode is on.
                    base.Move(i_horizontalChange, i_verticalChange);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 移動完了する前に行う処理
        /// </summary>
        /// <returns>移動してた後のアノテーションの表示情報</returns>
        internal override CDtMoveChangeData CompleteMove()
        {
            CDtMoveChangeData result = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Children are completed only during a real move of a movable group that has
                // children. Their results are discarded, and only the group's base result is
                // returned.
                if (IsMovable && IsMoving && m_childViewModelList != null)
                {
                    // 移動できて、子情報が不正じゃないなら処理する
                    foreach (var childViewModel in m_childViewModelList)
                    {
                        childViewModel.CompleteMove();
                    }
                }

                result = base.CompleteMove();
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// アノテーション移動をキャンセルするための処理
        /// </summary>
        internal override void CancelMove()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Unlike CompleteMove, this does not check IsMoving. Every child of a movable
                // group is told to cancel before the group cancels through the base class.
                if (IsMovable && m_childViewModelList != null)
                {
                    foreach (var childViewModel in m_childViewModelList)
                    {
                        childViewModel.CancelMove();
                    }
                }

                base.CancelMove();
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 予約選択に追加する
        /// </summary>
        /// <param name="i_childID">
        /// 予約選択に追加する子アノテーションのID
        /// </param>
        internal void ReserveSelection(uint i_childID)
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_childID);

                // The list is created lazily. ClearSelectionReservation sets it back to null, so
                // the next reservation creates a fresh list.
                if (m_reservedSelectChildList == null)
                {
                    m_reservedSelectChildList = new List<uint>();
                }

                // Duplicates are ignored. Reserving 3 twice leaves the list as {3}.
                if (!m_reservedSelectChildList.Contains(i_childID))
                {
                    m_reservedSelectChildList.Add(i_childID);
                }
                else
                {
                    // 処理なし
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 予約選択のIDリストを取得する
        /// </summary>
        /// <returns>予約選択のIDリスト</returns>
        internal IList<uint> GetSelectionReservationIDList()
        {
            IList<uint> result = null;

            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Callers always get a new list, which is empty when nothing is reserved. Changing
                // it does not affect the reservations.
                if (m_reservedSelectChildList == null)
                {
                    result = new List<uint>();
                }
                else
                {
                    result = new List<uint>(m_reservedSelectChildList);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 予約選択をクリアする
        /// </summary>
        internal void ClearSelectionReservation()
        {
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Dropping the reference rather than clearing the list means a list handed to
                // SetChildViewModelList or to an earlier caller is never altered.
                m_reservedSelectChildList = null;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Internal

        #region Private

        /// <summary>
        /// 状態に応じてカーソルを更新する
        /// </summary>
        private void updateCursor()
        {
            // Priority order: while resizing the cursor is left alone, then duplicating gives the
            // copy-move cursor, then moving gives SizeAll, and otherwise the cursor is null. For
            // example, moving while duplicating shows the copy-move cursor.
            if (!IsResizing)
            {
                if (IsDuplicating)
                {
                    Cursor = CDtBitmapUriSources.COPY_MOVE_CURSOR;
                }
                else if (IsMoving)
                {
                    Cursor = System.Windows.Input.Cursors.SizeAll;
                }
                else
                {
                    Cursor = null;
                }
            }
            else
            {
                // 処理なし
            }
        }
        #endregion Private
        #endregion Methods
    }
}
