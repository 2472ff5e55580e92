/*
 * Holds the shared state for crawl commands over an SMB directory: a stop flag, a run-state step
 * and a file finder built for the starting directory. The constructor creates the finder.
 * Initialize resets the finder, clears the stop flag and moves the state to FindBefoer. Start,
 * Stop and StopWait only change the stop flag, which subclasses read through IsStop, and
 * IsComplete is true only once a subclass sets RunState to Complete. Dispose raises the stop flag
 * and releases the finder before handing on to the base class.
 */
using System;

using Selnevel.elroVo.DMS.DBManager.DAO;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// 巡回処理を行うすべての機能で使われる抽象定義
    /// </summary>
    public abstract class CDtAbstractDaoCrawler : CDtDaoCommandNonQuery, IDisposable
    {
        /// <summary>
        /// Starts true, so a new crawler counts as stopped until Initialize or Start clears the
        /// flag.
        /// </summary>
        private bool m_isStop = true;
        private State m_runState;
        private CDtFindFileSMB m_find;
        private string m_dir;

        /// <summary>
        /// 走査中止フラグ取得。
        /// </summary>
        protected bool IsStop { get { return this.m_isStop; } set { this.m_isStop = value; } }

        /// <summary>
        /// 処理中の状態を取得または設定。
        /// </summary>
        protected State RunState { get { return this.m_runState; } set { this.m_runState = value; } }

        /// <summary>
        /// CDtFindFileSMBを取得または設定。
        /// </summary>
        protected CDtFindFileSMB Find { get { return this.m_find; } set { this.m_find = value; } }

        /// <summary>
        /// 走査を始めるディレクトリを取得または設定。
        /// </summary>
        protected string Dir { get { return this.m_dir; } set { this.m_dir = value; } }

        /// <summary>
        /// 指定したディレクトリを走査するオブジェクトを生成。
        /// </summary>
        /// <param name="dir">走査を始めるディレクトリ</param>
        protected CDtAbstractDaoCrawler(string dir)
            : base(false)
        {
            this.m_dir = dir;
            // The finder is bound to the directory given here; setting Dir later changes only the
            // field and does not rebuild the finder.
            this.m_find = new CDtFindFileSMB(this.m_dir);
        }

        /// <summary> 外部からの初期化処理。 </summary>
        public void Initialize()
        {
            this.m_find.Initialize();
            this.m_isStop = false;
            // Puts the state back to the first step, so IsComplete turns false again after a
            // finished run.
            this.m_runState = State.FindBefoer;
        }

        /// <summary>
        /// 完了状態を取得。
        /// </summary>
        public bool IsComplete { get { return this.m_runState == State.Complete; } }

        /// <summary> 処理開始。 </summary>
        public void Start()
        {
            this.m_isStop = false;
        }

        /// <summary> 処理中止。 </summary>
        public void Stop()
        {
            this.m_isStop = true;
        }

        /// <summary>
        /// 処理中止を指示し、その中止を待つ
        /// </summary>
        public void StopWait()
        {
            this.m_isStop = true;
        }

        #region IDisposable メンバ

        /// <summary> 処理終了。 </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_isStop = true;

                if (this.m_find != null) { this.m_find.Dispose(); }
                // Nulling the field makes a second Dispose skip the finder instead of disposing it
                // twice.
                this.m_find = null;
            }
            base.Dispose(disposing);
        }

        #endregion


        /// <summary>
        /// コマンド。
        /// </summary>
        public override string CommandText { get { return null; } }


        /// <summary>
        /// Steps a subclass moves through in RunState; the code here reads only Complete, through
        /// IsComplete.
        /// </summary>
        protected enum State
        {
            FindBefoer,
            FindStart,
            CompareTempStart,
            Complete,
        }

    }
}
