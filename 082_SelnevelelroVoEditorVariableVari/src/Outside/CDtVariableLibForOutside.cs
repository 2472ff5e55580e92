/*
 * Gives outside callers one entry point over a CDtVariableDataManager. It draws field frame
 * outlines into a DrawingVisual, copies, pastes and duplicates fields, checks whether variable
 * printing is possible, and runs page export. Copy keeps clones in a CDtCopyVariableData.
 * PastePage duplicates those stored clones into the manager's field dictionary, while
 * DuplicatePage duplicates the live fields. Export expects InitializeExport, which opens the
 * database through the accessor, then ExportPage for each page and record, then FinalizeExport.
 * SetAdaptDBAccessForExportPage must come before InitializeExport to affect it.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataConvert;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableLib.PDF;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Outside
{
	/// <summary>外部用の可変ライブラリの簡易管理、補助クラス</summary>
	internal class CDtVariableLibForOutside
	{
		#region フィールド宣言

		/// <summary>可変データマネージャ</summary>
		private CDtVariableDataManager m_VariableDataManager ;

		/// <summary>エクスポートページのためのDB補助</summary>
		private CDtDBAccessorForExportPage m_DBAccessorForExportPage ;

		/// <summary>コピーした可変情報</summary>
		private CDtCopyVariableData m_CopyVariableData ;

        /// <summary>可変フィールド枠情報管理クラス</summary>
        private class CDtFieldFrameInfo
        {
            #region member variable
            /// <summary>FieldPositionSetting</summary>
            private CDtFieldPositionSetting m_FieldPositionSetting ;
            /// <summary>FieldKind</summary>
            private DtFieldKind m_FieldKind ;
            #endregion

            #region public property
            /// <summary>
            /// FieldPositionSetting
            /// </summary>
            public CDtFieldPositionSetting FieldPositionSetting
            {
                get{ return this.m_FieldPositionSetting ; }
            }
            /// <summary>
            /// FieldKind
            /// </summary>
            public DtFieldKind FieldKind
            {
                get{ return this.m_FieldKind ; }
            }
            #endregion

            /// <summary>
            /// Constractor
            /// </summary>
            /// <param name="position">FieldPositionSetting</param>
            /// <param name="kind">FieldKind</param>
            public CDtFieldFrameInfo( CDtFieldPositionSetting position , DtFieldKind kind )
            {
                // The position reference is kept as given. GetFieldsFrameImage passes clones, so
                // converting the frames never changes the fields' own positions.
                this.m_FieldPositionSetting = position ;
                this.m_FieldKind = kind ;
            }
        }
		#endregion

		#region コンストラクタ

		/// <summary>
		/// CDtVariableLibForOutside の新しいインスタンスを初期化する
		/// </summary>
		/// <param name="i_VariableDataManager">可変データマネージャ</param>
		public CDtVariableLibForOutside( CDtVariableDataManager i_VariableDataManager )
		{
			// The export accessor and the copy store are created once per instance, and both work
			// on the same data manager.
			m_VariableDataManager = i_VariableDataManager ;
			m_DBAccessorForExportPage = new CDtDBAccessorForExportPage( i_VariableDataManager ) ;
			m_CopyVariableData = new CDtCopyVariableData( ) ;
		}

		#endregion

		#region public method


		/// <summary>
		/// 可変フィールドの枠情報を取得する
		/// </summary>
		/// <param name="i_FIDs">可変フィールドID</param>
    /// <param name="i_pdfBasicIF">文書基本情報クラス</param>
    /// <param name="i_pageIndex">枠情報を取得するページのページインデックス</param>
    /// <param name="i_Zoom">ズーム値</param>
    /// <param name="i_Coordinate">取得したい枠情報の座標系</param>
    /// <returns>可変フィールドの枠情報(WPFの DrawingVisual)</returns>
		public DrawingVisual GetFieldsFrameImage( Collection<string> i_FIDs , CDtPdfBasicIF i_pdfBasicIF, int i_pageIndex , double i_Zoom , DtCoordinate i_Coordinate )
		{
			try
			{
				// The null check comes before the start log because the log reads i_FIDs.Count.
				if ( i_FIDs == null )
				{
					throw new CDtArgumentException( "i_FIDs" , "VRL" , MethodInfo.GetCurrentMethod( ) ) ;
				}
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name , "Argument1 = {0} : Argument2 = {1}" , i_FIDs.Count , i_Zoom ) ;
				if( i_pdfBasicIF == null ){
					throw new CDtArgumentException( "i_pdfBasicIF" , "VRL" , MethodInfo.GetCurrentMethod( ) ) ;
				}

        // The fields are fetched by ID from the manager's live field dictionary.
        Collection<CDtField> fieldCollection = this.m_VariableDataManager.FieldDictionary.GetFieldCollection( i_FIDs ) ;
        Collection<CDtFieldFrameInfo> frameInfoVariableCoordinate = new Collection<CDtFieldFrameInfo>() ;

        // CDtFieldから枠情報だけの集合に落とし込む
        foreach( var field in fieldCollection )
        {
          // Each position is cloned because the coordinate conversion changes its input in place.
          // Without the clone, drawing frames would move the real fields.
          frameInfoVariableCoordinate.Add( new CDtFieldFrameInfo(
            field.FieldProperty.FieldPositionSetting.Clone() , field.FieldKind ) ) ;
        }

        // For any system other than PDF, each cloned position goes through the PDF-to-WPF
        // conversion. With PDF requested, the positions are drawn as stored.
        if( i_Coordinate != DtCoordinate.PDF )
        {
          frameInfoVariableCoordinate = GetWPFFieldFrameInfo( frameInfoVariableCoordinate, i_pdfBasicIF , i_pageIndex );
        }

				DrawingVisual frameImage = new DrawingVisual( ) ;
				DrawingContext context = frameImage.RenderOpen( ) ;
				foreach( var frameInfoItem in frameInfoVariableCoordinate )
				{
          CDtFieldPositionSetting position = frameInfoItem.FieldPositionSetting ;
          System.Windows.Shapes.Path path = CDtVariablePage.GetFieldFramePath( position , frameInfoItem.FieldKind , i_Zoom ) ;

					RotateTransform transformRotate = new RotateTransform( ) ;
					// Point values are converted to device pixels and then scaled by the zoom.
					// With zoom 2, a Left that converts to 50 px is drawn at 100.
					double l_Left = CIwUnitConverter.PtToDevPixel( ( int ) position.Left ) * i_Zoom ;
					double l_Top = CIwUnitConverter.PtToDevPixel( ( int ) position.Top ) * i_Zoom ;
					double l_Right = CIwUnitConverter.PtToDevPixel( ( int ) position.Left ) * i_Zoom + CIwUnitConverter.PtToDevPixel( ( int ) position.Width ) * i_Zoom ;
					double l_Bottom = CIwUnitConverter.PtToDevPixel( ( int ) position.Top ) * i_Zoom + CIwUnitConverter.PtToDevPixel( ( int ) position.Height ) * i_Zoom ;
					Transform transformTranslate = new TranslateTransform( l_Left , l_Top ) ;
					transformRotate.Angle = position.Angle ; // 回転(度)
					// The rotation centre is the middle of the frame box. For example, with l_Left
					// 100 and l_Right 140, CenterX is (140 − 100) / 2 + 100 = 120.
					transformRotate.CenterX = ( l_Right - l_Left ) / 2 + l_Left ; // 回転の中心X(左上が基準)
					transformRotate.CenterY = ( l_Bottom - l_Top ) / 2 + l_Top ; // 回転の中心Y(左上が基準)

					// Rotate is pushed before translate, so the geometry is first moved to
					// (l_Left, l_Top) and then rotated about the box centre in page space.
					context.PushTransform( transformRotate ) ;
					context.PushTransform( transformTranslate ) ;
					// The brush is null, so only the outline is drawn, using the stroke and
					// thickness of the frame path for that field kind.
					context.DrawGeometry( null , new Pen( path.Stroke , path.StrokeThickness ) , path.RenderedGeometry ) ;
					// Two Pops match the two pushes, so the next frame starts with no transform.
					context.Pop( ) ;
					context.Pop( ) ;
				}
				// Closing the context commits the drawing. The returned visual holds the frames of
				// every field fetched.
				context.Close( ) ;
				return frameImage ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		/// <summary>ページインデックスから、現在選択中の帳票のフィールド枠情報をシステム座標系で取得する(別スレッド動作用)</summary>
    /// <param name="i_fieldFrameInfos">現在選択中の帳票のフィールド枠情報</param>
    /// <param name="i_pdfBasicIF">文書基本情報クラス</param>
    /// <param name="i_pageIndex">ページインデックス</param>
		/// <returns>現在選択中の帳票のフィールド枠情報をシステム座標系で取得したもの</returns>
		private static Collection<CDtFieldFrameInfo> GetWPFFieldFrameInfo( Collection<CDtFieldFrameInfo> i_fieldFrameInfos , CDtPdfBasicIF i_pdfBasicIF, int i_pageIndex )
		{
			// A new collection is built. Each input item's setting is converted in place as well,
			// because the converter changes its argument.
			Collection<CDtFieldFrameInfo> retFrameInfo = new Collection<CDtFieldFrameInfo>( ) ;

			// 現在選択中の帳票のPDFページ座標情報取得
			CDtPDFPageCoordinateInfo pdfPageCoordinateInfo = new CDtPDFPageCoordinateInfo( new CDtPDFManager( i_pdfBasicIF ) , i_pageIndex ) ;

			foreach( var fieldFrameInfo in i_fieldFrameInfos )
			{
				// システム座標系へ変換
				CDtFieldPositionSetting fieldPosition = CDtFieldPositionConverter.GetFieldPositionSetting( fieldFrameInfo.FieldPositionSetting , DtCoordinate.WPF , pdfPageCoordinateInfo ).Clone( ) ;

        // The page coordinate info is built once before the loop and reused for every frame. The
        // extra Clone gives each returned item its own instance, separate from the converted
        // input.
        retFrameInfo.Add( new CDtFieldFrameInfo( fieldPosition , fieldFrameInfo.FieldKind ) ) ;
			}

			return retFrameInfo ;
		}

		/// <summary>現在の選択中のページの可変フィールドコレクションを取得し、コピー管理クラスへ設定する。</summary>
		/// <param name="i_FIDs">指定する可変フィールドID</param>
		public void Copy( Collection<string> i_FIDs )
		{
			try
			{
				// The null check comes before logging because the log reads the ID count.
				if( i_FIDs == null ) throw new CDtArgumentException( "i_FIDs" , "VRL" , MethodInfo.GetCurrentMethod() ) ;
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name , "Argument1 = {0}" , i_FIDs.Count ) ;

				Collection<CDtField> fieldCollection = this.m_VariableDataManager.FieldDictionary.GetFieldCollection( i_FIDs ) ;
				Collection<CDtField> copyFieldCollection = new Collection<CDtField>( ) ;

				foreach( var field in fieldCollection )
				{
					// Clones are stored so later edits to the live fields do not change the copied
					// content. The copy store drops whatever was copied before.
					copyFieldCollection.Add( field.Clone( ) ) ;
				}
				m_CopyVariableData.Copy( copyFieldCollection ) ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		/// <summary>コピーした可変フィールドのコレクションを指定されたページに貼り付ける</summary>
		/// <param name="i_sourceFIDs">コピー元となる可変フィールドのID</param>
		/// <returns>貼り付けた可変フィールドのIDコレクション</returns>
		public Collection<string> PastePage( Collection<string> i_sourceFIDs )
		{
			try
			{
				if( i_sourceFIDs == null ) throw new CDtArgumentException( "i_sourceFIDs" , "VRL" , MethodInfo.GetCurrentMethod( ) ) ;
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name , "Argument1 = {0}" , i_sourceFIDs.Count ) ;

				// The IDs are looked up in the copy store, not in the manager's dictionary. They
				// must therefore be IDs of fields passed to an earlier Copy.
				Collection<string> newFIDs = new Collection<string>( ) ;

				// 保存しているコピーしていたフィールドを複製し、IDを取得する
				foreach( var field in this.m_CopyVariableData.FieldDictionary.GetFieldCollection( i_sourceFIDs ) )
				{
					// Each stored clone is duplicated into the manager's dictionary. The new IDs
					// are collected in the order the lookup returns the fields.
					newFIDs.Add( DuplicateField( field ) ) ;
				}

				return newFIDs ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		/// <summary>可変フィールドのコレクションを指定されたページに複製する</summary>
		/// <param name="i_sourceFIDs">複製元となる可変フィールドのID</param>
		/// <returns>複製した可変フィールドのIDコレクション</returns>
		public Collection<string> DuplicatePage( Collection<string> i_sourceFIDs )
		{
			try
			{
				if( i_sourceFIDs == null ) throw new CDtArgumentException( "i_sourceFIDs" , "VRL" , MethodInfo.GetCurrentMethod( ) ) ;
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name , "Argument1 = {0}" , i_sourceFIDs.Count ) ;

				Collection<string> newFIDs = new Collection<string>( ) ;

				// 指定されたフィールドを複製し、IDを取得する
				foreach( var field in this.m_VariableDataManager.FieldDictionary.GetFieldCollection( i_sourceFIDs ) )
				{
					// This differs from PastePage only in its source: the live fields in the
					// manager's dictionary.
					newFIDs.Add( DuplicateField( field ) ) ;
				}

				return newFIDs ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		/// <summary>フィールドを複製する</summary>
		/// <param name="i_Field">複製元フィールド</param>
		/// <returns>複製したIDを返す</returns>
		private string DuplicateField( CDtField i_Field )
		{
			string fid = "" ;
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name , "Argument1 = {0}" , i_Field ) ;
				// Only the ID of the new field is kept. fid starts as an empty string, so the
				// finally log shows an empty string when duplication throws.
				fid = this.m_VariableDataManager.FieldDictionary.DuplicateField( i_Field ).FieldID ;

				return fid ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name , "Return = {0}" , fid ) ;
			}
		}

		/// <summary>可変印刷を行える状況にあるか検査する</summary>
		/// <returns>可変印刷を行える場合は true，できない場合は false</returns>
		public bool IsSettingDBFilePath( )
		{
			// 可変情報が１つでもあり、
			// 且つ可変情報に入力設定がない可変情報が一つでもあれば可変印刷できない
			if( CDtCanVariablePrintChecker.IsSettingDBFilePath( this.m_VariableDataManager ) )
			{
				// The result is the checker's answer passed through unchanged.
				return true ;
			}

			return false ;
		}

		/// <summary>指定された可変フィールドIDが１つでもデータベースフィールドかを判定する</summary>
		/// <param name="i_FIDs">指定する可変フィールドIDリスト</param>
		/// <returns>データベースフィールドである場合は true，でない場合は false</returns>
		public bool ExistDBField( Collection<string> i_FIDs )
		{
			// Delegates to the checker with this instance's data manager.
			return CDtCanVariablePrintChecker.ExistDBField( i_FIDs , this.m_VariableDataManager ) ;
		}

		/// <summary>エクスポートするための初期化を行う</summary>
		public void InitializeExport( )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;

				// Connect opens the database only if it is closed. A failure there is logged, the
				// database is closed and the error is rethrown to the caller.
				this.m_DBAccessorForExportPage.Connect( ) ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		/// <summary>可変情報データテーブルを取得する</summary>
		/// <returns>可変情報データテーブル</returns>
		public DataTable GetVariableDataTable( )
		{
			// The table is read from the same database object the export accessor opens and
			// positions.
			return m_VariableDataManager.VariableDataBase.GetDataTable( ) ;
		}

		/// <summary>可変を評価してファイルを出力する</summary>
		/// <param name = "i_PDFVariableIF" > 可変PDFファイル作成に必要な情報の集合 </param>
		/// <param name = "i_PageIndex" > ページインデックス </param>
    /// <param name="i_VariableBinderPage">バインダページ情報</param>
		/// <param name="i_RecordIndex">レコードインデックス</param>
    /// <param name="i_Coordinate">座標系</param>
    public void ExportPage( CDtPDFVariableIF i_PDFVariableIF , int i_PageIndex ,
                            CDtVariableBinderPage i_VariableBinderPage, int i_RecordIndex ,
                            DtCoordinate i_Coordinate )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;

				// The record index is set before the page is built and exported, so field values
				// are read from that record.
				m_DBAccessorForExportPage.SetRecordIndex( i_RecordIndex ) ;

				// A new page object is built on each call with export page index 0. It shares the
				// manager's field dictionary and uses the requested coordinate system.
				var variablePage = new CDtVariablePage(
										0 , // i_ExportVariablePageIndex
										i_VariableBinderPage ,
										m_VariableDataManager.FieldDictionary ,
										i_Coordinate ) ;

				variablePage.ExportPage(
				  i_PDFVariableIF , // [in] Pdf可変情報
				  i_PageIndex , // [in] エクスポートするページインデックス
				  m_DBAccessorForExportPage.GetDBInstance( ) // [in] 可変データベース
				) ;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		/// <summary>エクスポート処理の終了処理を行う</summary>
		public void FinalizeExport( )
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;

				// The database is closed only if InitializeExport opened it and the keep-open flag
				// is false.
				this.m_DBAccessorForExportPage.DisConnect( ) ;

			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd( GetType( ).Name + "." + MethodInfo.GetCurrentMethod( ).Name ) ;
			}
		}

		#endregion

		#region 内部メソッド

		/// <summary>CDtDBAccessorForExportPage のための属性設定</summary>
		/// <param name="connectedAction">データベースを開いた後に行うアクション</param>
		/// <param name="notCloseDataBase">データベースを閉じない場合 true</param>
		internal void SetAdaptDBAccessForExportPage( Action connectedAction , bool notCloseDataBase = false )
		{
			// Forwards both settings to the accessor. With the default false, FinalizeExport
			// closes a database that InitializeExport opened.
			this.m_DBAccessorForExportPage.SetAdaptDBAccessForExportPage( connectedAction , notCloseDataBase ) ;
		}

    /// <summary>ConvertExecuteのインスタンスを取得する。</summary>
    /// <param name="i_VFDFXmlFilePath">VFDFファイルパス</param>
    /// <param name="i_rtb">対象のリッチテキストボックス</param>
    /// <returns>ConvertExecuteのインスタンス</returns>
    public CDtConvertExecute GetConvertExecute(string i_VFDFXmlFilePath, RichTextBox i_rtb)
    {
        // Each call creates a new converter that shares this manager's database and field
        // dictionary.
        return new CDtConvertExecute(i_VFDFXmlFilePath, i_rtb, m_VariableDataManager.VariableDataBase, m_VariableDataManager.FieldDictionary) ;
    }

		#endregion
	}
}
