/*
 * Holds the page index, object indexes and image file path that LE_CutObjectsCommand.DoAction
 * hands to its scheduled cut. The constructor sets all three once, and read-only properties expose
 * them.
 */
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// オブジェクト切り取りコマンド用イベント引数
    /// </summary>
    public class LE_CutObjectsEventArgs : EventArgs
    {
        private int pageIndex;
        /// <summary>
        /// Stores the caller's list by reference, so any change the caller makes to the list
        /// afterwards is visible here.
        /// </summary>
        private IList<int> objectIndexes;
        /// <summary>
        /// Passed straight to CutSelectedObjects. This class does not check it for null or empty
        /// values.
        /// </summary>
        private string filePath;
        /// <summary>
        /// イベント引数のコンストラクタ
        /// </summary>
        /// <param name="pageIndex">描画オブジェクトのページインデックス</param>
        /// <param name="objectIndexes">描画オブジェクトのインデックス</param>
        /// <param name="filePath">イメージファイルパス</param>
        public LE_CutObjectsEventArgs(int pageIndex, IList<int> objectIndexes, string filePath)
        {
            this.pageIndex = pageIndex;
            this.objectIndexes = objectIndexes;
            this.filePath = filePath;
        }
        /// <summary>
        /// コンストラクタで設定された描画オブジェクトのページインデックスを返す
        /// </summary>
        /// <returns desc="描画オブジェクトのページインデックス"></returns>
        public int PageIndex
        {
            get { return this.pageIndex; }
        }
        /// <summary>
        /// 描画オブジェクトのインデックスを返す
        /// </summary>
        /// <returns desc="描画オブジェクトのインデックス"></returns>
        public IList<int> ObjectIndexes
        {
            // Returns the stored list itself. The command copies it with ToArray before use.
            get { return this.objectIndexes; }
        }
        /// <summary>
        /// イメージファイルパスを返す
        /// </summary>
        /// <returns desc="イメージファイルパス"></returns>
        public string FilePath
        {
            get { return this.filePath; }
        }
    }
}
