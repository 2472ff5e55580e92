/*
 * Builds and caches bitmaps of sticky-note annotations per page for one document, and reports
 * changes through ImageChanged. Document queries go through CDtStickyNoteModelFacade, which runs
 * each model call as a task on the model's scheduler. Page add, remove and move edits go to
 * CDtStickyNoteImageCache; the changed-index list it returns becomes one ChangedPageIndex event.
 * UpdateImage collects the pages to render, updates the cache page by page with UpdatePage events,
 * then ends with CompleteAll, Cancel or Error. The parameterless constructor leaves the facade and
 * cache unset, so the other methods need the two-argument constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Threading;
using Selnevel.iW.Common.Library.Data;   // CIwUnitConverter
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote
{
    /// <summary>
    /// 付箋注釈イメージキャッシュを作成するクラス。
    /// </summary>
    public class CDtStickyNoteImageCreator
    {
        #region - - - - - - メンバ変数定義 - - - - - -

        /// <summary>
        /// クラス名クラス名付箋イメージキャラッシュ作成。
        /// </summary>
        private const string CLASS_NAME = "CDtStickyNoteImageCreator";

        /// <summary>
        /// 作成対象の閾値。
        /// 標準より大きいものを（ズーム200%のみ）作成する。
        /// </summary>
        private const double PAGEIMAGE_SCALE_THRESHOLD = 1.0;

        /// <summary>
        /// 標準の倍率パーセント値。
        /// </summary>
        private const int IMAGE_PERCENT_SCALE_NORMAL = 100;

        /// <summary>
        /// 大の倍率パーセント値。
        /// </summary>
        private const int IMAGE_PERCENT_SCALE_LARGE = 200;

        /// <summary>
        /// ドキュメント情報アクセサークラス。
        /// </summary>
        private CDtStickyNoteModelFacade m_modelFacade;

        /// <summary>
        /// 付箋キャッシュ管理。
        /// </summary>
        private CDtStickyNoteImageCache m_cache;

        #endregion

        #region - - - - - - イベント定義 - - - - - -

        /// <summary>
        /// 付箋注釈イメージのキャシュ変更通知。
        /// </summary>
        public event EventHandler<CDtStickyNoteImageChangedEventArgs> ImageChanged;

        #endregion

        #region - - - - - - コンストラクタ - - - - - -


        /// <summary>
        /// デフォルトコンストラクタ。
        /// </summary>
        public CDtStickyNoteImageCreator()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_model">ドキュメントモデルクラスのインスタンス。</param>
        /// <param name="i_workFolder">ワークフォルダパス。</param>
        public CDtStickyNoteImageCreator(CDtDesktopDocumentModel i_model, string i_workFolder)
            : this()
        {
            // Both helpers are created together; every later method uses one or both of them.
            m_modelFacade = new CDtStickyNoteModelFacade(i_model);
            m_cache = new CDtStickyNoteImageCache(i_workFolder);
        }

        #endregion

        #region - - - - - - メソッド - - - - - -

        /// <summary>
        /// 付箋イメージキャッシュの情報を初期化します。
        /// </summary>
        public void InitializeCache()
        {
            // Sizes the cache to the document's current page count; CheckCache later compares
            // these two counts.
            int count = m_modelFacade.GetPageCount();
            m_cache.Initialize(count);
            // キャッシュファイルの掃除で、前回終了時のファイルが指定される場合があるので、事前削除する。
            m_cache.CleanUp();
        }

        /// <summary>
        /// 指定されたページのキャッシュを削除する。
        /// </summary>
        /// <param name="i_removePageIndexes">削除するページインデックス群。</param>
        public void RemoveCache(IList<int> i_removePageIndexes)
        {
            // Only drops cached data for these pages. Unlike RemovePageIndex, it does not shift
            // indexes and raises no event.
            m_cache.RemovePageData(i_removePageIndexes);
        }

        /// <summary>
        /// ドキュメント中に付箋注釈が存在するかを取得する。
        /// </summary>
        /// <returns>ドキュメント中に付箋注釈が存在する場合はtrue、存在しない場合はfalse。</returns>
        public bool ExistOutsideStickyNoteInDocument()
        {
            // Forwards to the facade, which runs the model query as a task.
            return this.m_modelFacade.ExistOutsideStickyNoteInDocument();
        }

        /// <summary>
        /// キャッシュファイルが存在するページインデックス群を取得する。
        /// </summary>
        /// <param name="i_pageScale">ページの倍率（1が等倍）</param>
        /// <returns>キャッシュファイルが存在するページインデックス群。</returns>
        public IEnumerable<int> GetCachedPageIndex(double i_pageScale)
        {
            // The view zoom is first reduced to 100 or 200, so a query at any zoom above 1.0
            // returns the same 200% set.
            int scale = getCreateImagePercentScale(i_pageScale);
            return m_cache.GetCachedPageIndex(scale);
        }

        /// <summary>
        /// 指定したページインデックスの付箋ページデータを取得する。
        /// 
        /// 呼び出し元のスレッドをブロックさせないため、実際にはデータを格納したインスタンスが直接返されるわけではない。
        /// 呼び出された時点で、付箋注釈イメージのキャッシュ情報を取得できないなどの理由で空データが生成され、
        /// 呼び出し元で参照することになる。
        /// キャッシュ作成完了後に、EventHandler&lt;CDtStickyNoteImageChangedEventArgs&gt; で通知し、
        /// 再度本メソッドを呼んで正しいデータを取得しなおす必要がある。
        /// 
        /// 空の CDtStickyNoteAnnotationData には、座標情報は設定されているが、付箋注釈イメージ情報は設定されていない。
        /// 
        /// </summary>
        /// <param name="i_pageIndex">取得対象のページインデックス。</param>
        /// <param name="i_pageScale">ページの倍率（1が等倍）</param>
        /// <returns>付箋ページデータ。</returns>
        public CDtStickyNotePageData GetPageData(int i_pageIndex, double i_pageScale)
        {
            // Uses the same 100/200 reduction, so a page is looked up at the scale UpdateImage
            // would render for that zoom.
            int scale = getCreateImagePercentScale(i_pageScale);
            return m_cache.GetPageData(i_pageIndex, scale);
        }

        /// <summary>
        /// 指定されたキャッシュの管理情報にページインデックスを追加する。
        /// 　→差替えページが存在する場合、標準絵柄が追加されるインデックス位置以降の差替えページのキャッシュは一度、削除し、インデックスを更新する。
        /// </summary>
        /// <param name="i_addPageIndexes">キャッシュの管理情報に追加するページインデックス群。</param>
        public void AddPageIndex(IList<int> i_addPageIndexes)
        {
            // ページインデックス群を追加し、
            // ページインデックスの変更リストを取得する。
            IList<CDtStickyNoteUpdatePageIndex> changedList = m_cache.AddPageIndex(i_addPageIndexes);

            // Raises one ChangedPageIndex event only if the cache reported index changes.
            notifyChanged(changedList);
        }

        /// <summary>
        /// 指定されたキャッシュの管理情報からページインデックスを削除する。
        /// </summary>
        /// <param name="i_removePageIndexes">キャッシュの管理情報から削除するページインデックス群。</param>
        public void RemovePageIndex(IList<int> i_removePageIndexes)
        {
            // ページインデックスを削除し、
            // ページインデックスの変更リストを取得する。
            IList<CDtStickyNoteUpdatePageIndex> changedList =
                m_cache.RemovePageIndex(i_removePageIndexes);

            // Same flow as AddPageIndex: update the cache's indexes, then report what moved.
            notifyChanged(changedList);
        }

        /// <summary>
        /// 指定されたキャッシュの管理情報を移動する。
        /// </summary>
        /// <param name="i_oldPageIndexes">移動前のページインデックス群。</param>
        /// <param name="i_newPageIndexes">移動後のページインデックス群。</param>
        public void MovePageIndex(IList<int> i_oldPageIndexes, IList<int> i_newPageIndexes)
        {
            // ページインデックスを移動し、
            // ページインデックスの変更リストを取得する。
            IList<CDtStickyNoteUpdatePageIndex> changedList =
                this.m_cache.MovePageIndex(i_oldPageIndexes, i_newPageIndexes);

            // The old and new lists are passed together to the cache, which pairs them up; the
            // resulting changes become one event.
            notifyChanged(changedList);
        }

        /// <summary>
        /// ページ数とキャッシュ数が不整合となっていないかをチェックする。
        /// </summary>
        /// <returns>ページ数とキャッシュ数が合致する場合はtrue、合致しない場合はfalse。</returns>
        public bool CheckCache()
        {
            bool result = true;
            int pageCount = this.m_modelFacade.GetPageCount();
            int initCacheCount = m_cache.GetCacheCount();
            // A count mismatch is logged with both numbers and reported as false; the cache is not
            // repaired here.
            if (pageCount != m_cache.GetCacheCount())
            {
                // 不整合
                result = false;
                CDtDefines.Logger.LogComment(1, "付箋注釈イメージのキャッシュに不整合があります。（PageCount:{0}, CacheCount:{1}）",
                     pageCount, initCacheCount);
            }

            return result;
        }

        /// <summary>
        /// 不要なキャッシュファイルを削除する。
        /// 
        /// スレッドで使用する場合には、 RunAsync で処理をおこなわないと、
        /// 呼び出し元でブロックされる。
        /// </summary>
        public void CleanUp()
        {
            // Runs on the calling thread; see the summary note about blocking.
            this.m_cache.CleanUp();
        }

        /// <summary>
        /// 付箋注釈イメージを作成し、キャッシュを更新する処理。
        /// </summary>
        /// <param name="i_args">CDtCreateStickyNoteImageParameter クラスのインスタンス。</param>
        public void UpdateImage(object i_args)
        {
            try
            {
                // Takes a plain object and casts it. A missing or wrong parameter throws, and that
                // exception goes through the error path below, which raises an Error event.
                CDtCreateStickyNoteImageParameter param = i_args as CDtCreateStickyNoteImageParameter;
                if (param == null)
                {
                    throw new InvalidOperationException("パラメーターの指定が不正。");
                }

                // Passes the token to the facade so that every model task started during this pass
                // can be cancelled. The finally block clears it again.
                this.m_modelFacade.CancellationTokenSource = param.TokenSource;
                // Checks for cancellation before any work; this lands in the Cancel branch.
                param.TokenSource.Token.ThrowIfCancellationRequested();

                int createImagePercentScale = getCreateImagePercentScale(param.PageScale);
                // Example: a zoom of 1.5 maps to 200, which gives an image scale of 2.0; any zoom
                // at or below 1.0 gives 1.0.
                double imageScale = createImagePercentScale * 0.01;   // 100分率から少数へ変換 (小数点以下不正を防ぐため計算しておく)

                // Pages come from three sources (UI request, missing cache, wrong scale) and are
                // merged below.
                List<int> processPageIndexes = new List<int>();

                // UI要求のページインデックスを追加する。
                if (param.PageIndexes != null)
                {
                    processPageIndexes.AddRange(param.PageIndexes);
                }

                // キャッシュ未作成のページインデックスを追加する。
                IEnumerable<int> noCachePageIndexes = this.m_cache.GetNoCachePageIndex();
                if (noCachePageIndexes.Any())
                {
                    processPageIndexes.AddRange(noCachePageIndexes);
                }

                // イメージのサイズが設定値と異なるページインデックスを追加する。
                IEnumerable<int> noScalePageIndexes =
                    this.m_cache.GetNoScaleImagePageIndex(createImagePercentScale);

                if (noScalePageIndexes.Any())
                {
                    processPageIndexes.AddRange(noScalePageIndexes);
                }

                // Removes duplicates and keeps the order of first appearance, so UI-requested
                // pages are rendered first.
                List<int> updateTargetPageIndexes = processPageIndexes.Distinct().ToList();

                foreach (var pageIndex in updateTargetPageIndexes)
                {
                    // Checked before each page, so cancelling stops between pages and leaves the
                    // pages already updated in the cache.
                    param.TokenSource.Token.ThrowIfCancellationRequested();

                    // 付箋注釈イメージを付箋ページデータとして登録する。
                    IList<CDtStickyNoteImageData> images = m_modelFacade.GetOutsideStickyNoteImageInPage(pageIndex, imageScale);
                    
                    // ページ情報を付箋キャッシュへ設定する。
                    if (noCachePageIndexes.Contains(pageIndex))
                    {
                        // ページの情報が未作成の場合は、ドキュメントのページサイズ付きで取得する。
                        param.TokenSource.Token.ThrowIfCancellationRequested();
                        // Pages with no cache entry also need their size; the facade returns it in
                        // device pixels.
                        Size size = this.m_modelFacade.GetPageSize(pageIndex);
                        this.m_cache.UpdatePageData(pageIndex, size, images);
                    }
                    else
                    {
                        // Pages already in the cache keep their stored size; only the images are
                        // replaced.
                        this.m_cache.UpdatePageData(pageIndex, images);
                    }

                    // 付箋イメージの描画を促す通知する。
                    if (0 < (images?.Count ?? 0))
                    {
                        // An event is raised only when the page has at least one image; a page
                        // with a null or empty list is cached silently.
                        CDtStickyNoteImageChangedEventArgs args =
                            new CDtStickyNoteImageChangedEventArgs(DtStickyNoteImageChangeStatus.UpdatePage);
                        args.AddPageIndexes = new List<int> { pageIndex };
                        this.notifyChanged(args);
                    }
                }

                
                // 倍率の異なる付箋注釈イメージのページインデックスを取得する。
                IEnumerable<int> differentPageIndex = 
                    this.m_cache.GetDifferentScalePageIndex(createImagePercentScale);
                // Pages whose cached scale differs from this pass get one event for all of them,
                // so the UI redraws them.
                if (differentPageIndex.Any())
                {
                    // 付箋注釈イメージの描画を促す通知する。
                    CDtStickyNoteImageChangedEventArgs args =
                        new CDtStickyNoteImageChangedEventArgs(DtStickyNoteImageChangeStatus.UpdatePage);
                    args.AddPageIndexes = differentPageIndex.ToList();
                    this.notifyChanged(args);
                }

                // Takes the token, so cancellation here also ends in the Cancel branch, before
                // CompleteAll is sent.
                this.m_cache.ToTemporary(param.TokenSource.Token);

                // 終了時、一度のみ通知する。
                notifyChanged(DtStickyNoteImageChangeStatus.CompleteAll);
            }
            catch (OperationCanceledException)
            {
                // キャンセルされた場合は対象外。
                notifyChanged(DtStickyNoteImageChangeStatus.Cancel);
            }
            catch (Exception ex)
            {
                // Other failures are logged and reported as Error, then rethrown to the caller.
                CDtDefines.Logger.LogErrorException(ex); 
                notifyChanged(DtStickyNoteImageChangeStatus.Error);
                throw;
            }
            finally
            {
                // Runs on every exit, so later facade calls outside an update pass start their
                // tasks without a token.
                this.m_modelFacade.CancellationTokenSource = null;
            }
        }

        #endregion

        #region - - - - - - 非公開メソッド - - - - - -

        /// <summary>
        /// 作成対象の付箋表示倍率を取得する。
        /// </summary>
        /// <param name="i_pageScale">ページの表示倍率。</param>
        /// <returns>付箋表示倍率。</returns>
        private static int getCreateImagePercentScale(double i_pageScale)
        {
            // ビュー倍率がしきい値より大きい場合
            if (PAGEIMAGE_SCALE_THRESHOLD < i_pageScale)
            {
                // Only zooms strictly above 1.0 get 200%; exactly 1.0 stays at 100%.
                return IMAGE_PERCENT_SCALE_LARGE;
            }

            // それ以外
            return IMAGE_PERCENT_SCALE_NORMAL;
        }

        /// <summary>
        /// ページインデックスに変更があった場合に通知する。
        /// </summary>
        /// <remarks>
        /// ・移動、削除の場合はキャッシュファイル名が変わらないので、履歴のデータもキャッシュをみて描画される。
        /// 　→指定ページが再描画されることとなる。
        /// ・差替え文書や注釈編集の場合もキャッシュファイル名が変わらないので描画更新作業対象となる。
        /// 　→結果的に描画更新作業がおこなわれ、指定ページが再描画されることとなる。
        /// ・差替え文書の場合、ページが変わる可能性があるので、差替ページが存在する場合は、
        /// 　標準絵柄が追加される位置以降の差替えページのキャッシュは一度削除し、インデックス更新、通知を行う。
        /// 
        /// </remarks>
        /// <param name="i_status">通知する状態。</param>
        private void notifyChanged(DtStickyNoteImageChangeStatus i_status)
        {
            // Status-only events (CompleteAll, Cancel, Error) have no page lists, so both lists
            // stay null.
            CDtStickyNoteImageChangedEventArgs args = new CDtStickyNoteImageChangedEventArgs(i_status);
            this.notifyChanged(args);
        }

        /// <summary>
        /// Turns the cache's index changes into one event; an empty change list raises nothing.
        /// </summary>
        private void notifyChanged(IList<CDtStickyNoteUpdatePageIndex> changedList)
        {
            if (0 < changedList.Count)
            {
                CDtStickyNoteImageChangedEventArgs args =
                    new CDtStickyNoteImageChangedEventArgs(DtStickyNoteImageChangeStatus.ChangedPageIndex);

                // -1 means there is no index. For example, a page moved from 3 to 5 adds 5 here
                // and 3 to the remove list, while a newly added page with OldIndex -1 only adds
                // its new index.
                var addPageIndex =
                    changedList.Where(item => -1 < item.NewIndex).Select(item => item.NewIndex);
                if (addPageIndex.Any())
                {
                    // Repeated indexes are merged, and the list is set only when it has items, so
                    // handlers may see null.
                    args.AddPageIndexes = addPageIndex.Distinct().ToList();
                }

                var removePageIndex =
                    changedList.Where(item => -1 < item.OldIndex).Select(item => item.OldIndex);
                if (removePageIndex.Any())
                {
                    // Collected the same way from OldIndex; stays null if no change had an old
                    // index.
                    args.RemovePageIndexes = removePageIndex.Distinct().ToList();
                }

                notifyChanged(args);
            }
        }

        /// <summary>
        /// ページインデックスに変更があった場合に通知する。
        /// </summary>
        /// <param name="i_args">イベント引数データ。</param>
        private void notifyChanged(CDtStickyNoteImageChangedEventArgs i_args)
        {
            // Raised on the calling thread, so during UpdateImage handlers run on whatever thread
            // runs the update.
            if (ImageChanged != null)
            {
                this.ImageChanged(this, i_args);
            }
        }

        #endregion
    }

    #region

     /// <summary>
     /// 付箋の作成時のドキュメント情報の取得用ファサードクラス。
     /// </summary>
     internal class CDtStickyNoteModelFacade
     {
         #region - - - - - - メンバ変数定義 - - - - - -

         /// <summary>
         /// ドキュメントモデルクラス。
         /// </summary>
         private CDtDesktopDocumentModel m_model;

         /// <summary>
         /// <para>キャンセルトークンソース。</para>
         /// <para>指定されたデータに不備がありスレッドが呼ばれない時も考慮し、GetPageSizeList へ渡す仕様としている。</para>
         /// </summary>
         public CancellationTokenSource CancellationTokenSource { get; set; }

         #endregion

         #region - - - - - - コンストラクタ - - - - - -

         /// <summary>
         /// デフォルトコンストラクタ。
         /// </summary>
         private CDtStickyNoteModelFacade()
         {
         }

         /// <summary>
         /// コンストラクタ。
         /// </summary>
         /// <param name="i_model">ドキュメントモデルクラスのインスタンス。</param>
         public CDtStickyNoteModelFacade(CDtDesktopDocumentModel i_model)
             : this()
         {
             // All queries below go through this model and its TaskScheduler.
             this.m_model = i_model;
         }

         #endregion

         #region - - - - - - メソッド - - - - - -

         /// <summary>
         /// ドキュメントのページ数を取得する。
         /// </summary>
         /// <returns>ドキュメントのページ数。</returns>
         public int GetPageCount()
         {
             // The closure fills this local; if the action does not run, 0 is returned.
             int pageCount = 0;
             Action action = new Action(() => { pageCount = m_model.GetPageCount(); });
             taskRun(action);

             return pageCount;
         }

         /// <summary>
         /// ELROVO ポイント単位の指定したページサイズ (ドキュメントサイズ) を取得する。
         /// </summary>
         /// <param name="i_pageIndex">指定ページインデックス。</param>
         /// <returns>ページサイズ。</returns>
         public Size GetPageSize(int i_pageIndex)
         {
             // Size.Empty is the value if the action does not set the size.
             Size pointPageSize = Size.Empty;
             Action action = new Action(() => { pointPageSize = m_model.GetPageSize(i_pageIndex); });
             taskRun(action);

             // デバイスピクセル単位に変換
             double convertWidth = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(pointPageSize.Width));
             // Width and height are each converted to fixed-point, then from points to device
             // pixels, the unit the cache stores page sizes in.
             double convertHeight = CIwUnitConverter.PtToDevPixel(CIwTypeConverter.DoubleToFixed(pointPageSize.Height));
             Size size = new Size(convertWidth, convertHeight);

             return size;
         }

         /// <summary>
         /// <summary>ドキュメント中に付箋注釈が存在するかを取得する。</summary>
         /// </summary>
         /// <returns>ドキュメント中に付箋注釈が存在する場合はtrue、存在しない場合はfalse。</returns>
         public bool ExistOutsideStickyNoteInDocument()
         {
             // Returns false unless the model query sets the flag.
             bool exist = false;
             Action action = new Action(() => { exist = m_model.ExistOutsideStickyNoteInDocument(); });
             taskRun(action);

             return exist;
         }

         /// <summary>
         /// 指定したページインデックスの付箋注釈イメージの情報を取得する。
         /// </summary>
         /// <param name="i_pageIndex">対象のページインデックス。</param>
         /// <param name="i_imageScale">表示倍率。</param>
         /// <returns>付箋注釈イメージ情報群。</returns>
         public IList<CDtStickyNoteImageData> GetOutsideStickyNoteImageInPage(int i_pageIndex, double i_imageScale)
         {
             // May be null if the model returns none or the action does not run; UpdateImage
             // allows for a null list.
             IList<CDtStickyNoteImageData> images = null;
             Action action = new Action(() => { images = m_model.GetOutsideStickyNoteImageInPage(i_pageIndex, i_imageScale); });
             taskRun(action);

             return images;
         }

         /// <summary>
         /// Task でメソッドを実行する。
         /// </summary>
         /// <param name="i_action">処理のデリゲート。</param>
         private void taskRun(Action i_action)
         {
             // Without a token, tasks are started without one. During UpdateImage the token is
             // set, so model calls can be cancelled.
             if (this.CancellationTokenSource == null)
             {
                 CDtModelTaskFactory.RunNew(m_model.TaskScheduler, i_action);
             }
             else
             {
                 CDtModelTaskFactory.RunNew(m_model.TaskScheduler, i_action, this.CancellationTokenSource);
             }
         }

         #endregion
     }
    #endregion
}
