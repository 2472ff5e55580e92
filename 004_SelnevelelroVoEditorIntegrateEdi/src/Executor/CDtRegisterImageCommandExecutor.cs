/*
 * Gathers the image-correction commands and the scan commands behind one object. It builds two
 * inner executors from the same editor parameter and hands out their command objects unchanged.
 * Disposing this object disposes both inner executors, so it owns them, including the named scan
 * mutex held by the scan executor.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// カルーセルからなにか取り込む時のコマンド実行クラス <br />
    /// </summary>
    internal class CDtRegisterImageCommandExecutor : IDisposable
    {

        #region constant

        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtRegisterImageCommandExecutor.";

        #endregion

        #region field

        /// <summary>
        /// リソース開放済みの場合、true
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Source of every image-correction command below; it is set to null by Dispose.
        /// </summary>
        private CDtImageCorrectCommandExecutor m_imageCorrectExecutor;

        /// <summary>
        /// Source of the two scan commands; it is set to null by Dispose.
        /// </summary>
        private CDtImageScanCommandExecutor m_scanExecutor;

        #endregion

        #region Property

        #region 画像補正

        /// <summary>
        /// Each property reads its command from an inner executor on every access. The properties
        /// are valid only before Dispose, which nulls both inner executors.
        /// </summary>
        internal ICommand DeskewCommand
        {
            get
            {
                return this.m_imageCorrectExecutor.DeskewCommand;
            }
        }

        internal ICommand AutoRotateCommand
        {
            get
            {
                return this.m_imageCorrectExecutor.AutoRotateCommand;
            }
        }

        internal ICommand DepskleCommand
        {
            get
            {
                return this.m_imageCorrectExecutor.DepskleCommand;
            }
        }

        internal ICommand BlackBorderCommand
        {
            get
            {
                return this.m_imageCorrectExecutor.BlackBorderCommand;
            }
        }

        internal ICommand AdjustAllCommand
        {
            get
            {
                return this.m_imageCorrectExecutor.AdjustAllCommand;
            }
        }

        internal ICommand AdjustSettingCommand
        {
            get
            {
                return this.m_imageCorrectExecutor.AdjustSettingCommand;
            }
        }

        internal ICommand DespeckleSettingCommand
        {
            get
            {
                return this.m_imageCorrectExecutor.DespeckleSettingCommand;
            }
        }

        #endregion

        #region 取り込み

        /// <summary>
        /// Returns the scan executor's lazily created ScanCommand, which is the same instance on
        /// every access.
        /// </summary>
        internal ICommand ImageScanCommand
        {
            get
            {
                return this.m_scanExecutor.ScanCommand;
            }
        }

        /// <summary>
        /// Returns the scan executor's lazily created ScanSettingCommand, which is the same
        /// instance on every access.
        /// </summary>
        internal ICommand ImageScanSettingCommand
        {
            get
            {
                return this.m_scanExecutor.ScanSettingCommand;
            }
        }

        #endregion

        #endregion

        #region constructor / destructor
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtRegisterImageCommandExecutor()
        {
            // 何もすることなし
        }

        /// <summary>
        /// 引数ありデフォルトコンストラクタ
        /// </summary>
        internal CDtRegisterImageCommandExecutor(
            CDtEditorParameter i_editorParameter)
        {
            string writeLogMethodName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");

            try
            {
                CDtDefines.Logger.LogFunctionStart(writeLogMethodName, "Argument1 = {0}", "i_editorParameter");

                // m_disposed is set before the inner executors are built; the parameterless
                // constructor leaves it at its default false value.
                this.m_disposed = false;

                this.m_imageCorrectExecutor = new CDtImageCorrectCommandExecutor(i_editorParameter);
                // Creating the scan executor opens or creates the session-wide scanning mutex.
                this.m_scanExecutor = new CDtImageScanCommandExecutor(i_editorParameter);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(writeLogMethodName);
            }
        }

        /// <summary>
        /// デバッグ用文字列取得処理
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        #region Dispose処理

        /// <summary>
        /// リソース開放処理
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソース開放処理
        /// </summary>
        /// <remarks>
        /// <para>
        /// Dispose処理： Dispose処理のための公開メソッドです。<br />
        /// ① 当メソッドを呼び出します。 <br />
        /// ② GCコレクト時に確実に呼び出させるため、GC管理から外しておきます。
        /// </para>
        /// <para>
        /// Dispose本処理(private)： マネージリソースの開放を行います。<br />
        /// ① 当メソッドは2回目以後の呼び出しに対して何も処理を行わないことを保証します。 <br />
        /// ② 保持しているコマンド実行クラスのDispose処理を呼び出します。 <br />
        /// ③ Dispose済みであることをフィールドに格納しておきます。
        /// </para>
        /// </remarks>
        private void Dispose(bool i_disposeManaged)
        {
            // マネージリソースの開放
            if (i_disposeManaged && !this.m_disposed)
            {
                // Both inner executors are disposed and cleared once, guarded by m_disposed, so a
                // second Dispose does not touch the null fields.
                this.m_imageCorrectExecutor.Dispose();
                this.m_imageCorrectExecutor = null;

                this.m_scanExecutor.Dispose();
                this.m_scanExecutor = null;

                this.m_disposed = true;
            }
        }

        #endregion
    }
}
