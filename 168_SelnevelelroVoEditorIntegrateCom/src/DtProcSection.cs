namespace Selnevel.elroVo.Editor.Integrate.Common
{
    /// <summary>
    /// 処理の工程 (CDtProcManager が管理対象処理を登録する工程と、完了を記録する状態)
    /// </summary>
    /// <remarks>
    /// CDtProcManager records only one completed state, CanEdit: when every process registered
    /// in a section has finished it raises CompleteProcSection with that section and moves
    /// CompletePrcStatus from None to CanEdit. The editors name the same stage by their own step
    /// names (the annotation editor registers Disp and LaunchDisplayFinished and waits for
    /// Initialize; the binder editor registers Host and waits for BeforeAction), so those names
    /// stand for the CanEdit stage, and NotChanged for the state before it.
    /// </remarks>
    public enum DtProcSection
    {
        /// <summary>なし (工程完了前)</summary>
        None = 0,

        /// <summary>未変化 (工程完了前)</summary>
        NotChanged = None,

        /// <summary>編集可能</summary>
        CanEdit = 1,

        /// <summary>初期化 (編集可能となる工程)</summary>
        Initialize = CanEdit,

        /// <summary>表示 (編集可能となる工程)</summary>
        Disp = CanEdit,

        /// <summary>起動表示完了 (編集可能となる工程)</summary>
        LaunchDisplayFinished = CanEdit,

        /// <summary>ホスト処理 (編集可能となる工程)</summary>
        Host = CanEdit,

        /// <summary>後処理前 (編集可能となる工程)</summary>
        BeforeAction = CanEdit,
    }
}
