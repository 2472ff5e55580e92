namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 初期化に失敗したファイル。<br/>
    /// The file that was being read or written when the stamp or e-seal control's Initialize failed.
    /// </summary>
    public enum InitialErrorFiles
    {
        /// <summary>なし</summary>
        None,

        /// <summary>既定ファイル (DefaultStamp.xml / DefaultESeal.xml)</summary>
        DefaultFile,

        /// <summary>ユーザーファイル (UserStamp.xml / UserESeal.xml)</summary>
        UserFile,

        /// <summary>作業用ファイル</summary>
        TemporaryFile,
    }
}
