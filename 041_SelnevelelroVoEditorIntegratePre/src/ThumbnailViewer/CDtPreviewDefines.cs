using System;
using System.Resources;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
  /// <summary>
  /// 定数を管理します
  /// </summary>
  public static class CDtPreviewDefines
  {
    #region 定数

    /// <summary>
    /// 画像表示状態StyleName(取得成功)
    /// </summary>
    public const string IMAGE_CREATED_STYLE_NAME = "ImageCreatedStyle";
    /// <summary>
    /// 画像表示状態StyleName(取得失敗)
    /// </summary>
    public const string IMAGE_CREATE_FAILURE_STYLE_NAME = "ImageCreateFailureStyle";
    /// <summary>
    /// 画像表示状態StyleName(容量障害時に取得が完了していないページとして扱う)
    /// </summary>
    public const string IMAGE_CREATING_STYLE_NAME = "ImageCreatingStyle";
    /// <summary>
    /// ズーム値の最小値
    /// </summary>
    public const int ZOOM_MINIMUM = 5;
    /// <summary>
    /// ズーム値の既定値
    /// </summary>
    public const int ZOOM_DEFAULT = 10;
    /// <summary>
    /// ズーム値の最大値
    /// </summary>
    public const int ZOOM_MAXIMUM = 200;
    /// <summary>
    /// マウスホイールでのサムネイル表示サイズ変更量
    /// </summary>
    public const int MOUSE_WHEEL_CHANGE_ZOOM = 10;
    /// <summary>
    /// スクロール量
    /// </summary>
    public const int SCROLL_VALUE = 50;
    /// <summary>
    /// ドラックした時の自動スクロールする範囲の大きさ
    /// </summary>
    public const int AUTO_SCROLLABLE_AREA_SIZE = 15;

    /// <summary>
    /// 自動スクロールにDispatcherTimerを使用する際のインターバル
    /// </summary>
    public static readonly TimeSpan AUTO_SCROLL_DISPATCHER_TIME_SPAN = new TimeSpan(0, 0, 0, 0, 50);
    /// <summary>
    /// エクステント幅のマージン
    /// </summary>
    public const double EXTENT_WIDTH_MARGIN = 5d;
    /// <summary>
    /// 挿入マーク表示スクロール位置マージン
    /// </summary>
    public const double SCROLL_TO_INSERT_MARK_MARGIN = 5d;
    /// <summary>
    /// 範囲選択対象であることを表すペンの太さ（確認済み）
    /// </summary>
    public const double SELECT_RANGE_PEN_THICKNESS = 1.5;
    //画像の生成に失敗した時にリトライを行う回数
    /// <summary>
    /// 最大画像の生成リトライ回数
    /// </summary>
    public const int RETRY_MAX_COUNT = 3;
    //ページ挿入用の縦線の太さ（確認済み）
    /// <summary>
    /// 挿入線のペンの太さ
    /// </summary>
    public const double INSERT_LINE_PEN_THICKNESS = 3d;
    /// <summary>
    /// ページ挿入用の縦線をプレビューイメージ領域外の何ピクセル外側に表示するかを表すオフセット値
    /// </summary>
    public const double INSERT_LINE_OFFSET_OUTSIDE_PREVIEW_IMAGE = 10.0d;
    /// <summary>
    /// サムネイルビューの外枠スタイル
    /// </summary>
    public static readonly Thickness MARGIN_ONE_SIDE = new Thickness(20, 25, 0, 43);
    /// <summary>
    /// プレビュー画像選択範囲のブラシ
    /// </summary>
    internal static readonly Brush SELECT_RANGE_BRUSH = Brushes.Black;
    /// <summary>
    /// プレビュー画像選択範囲のペンの点線タイプ
    /// </summary>
    internal static readonly DashStyle SELECT_RANGE_PEN_DASH_STYLE = DashStyles.Dot;

    #endregion
  }
}
