/*
 * Holds the result of binding a folder tree to an image list: the property, a way to reach the
 * image list grid, and the binding whose disposal ends it.
 */
using FolderTree;
using System;

namespace ImageDebugger
{
    //フォルダツリー一覧と画像一覧をバインドした結果
    public class FolderAndImageListBind : IDisposable
    {
        private readonly FolderTreeAndImageListProperty _property;
        /// <summary>
        /// Kept as a delegate, so every GetImageListGrid call invokes it again.
        /// </summary>
        private readonly Func<System.Windows.Controls.Grid> _imageListGrid;
        private readonly IDisposable _bind;
        public FolderAndImageListBind(FolderTreeAndImageListProperty property, Func<System.Windows.Controls.Grid> imageListGrid, IDisposable bind)
        {
            _property = property;
            _imageListGrid = imageListGrid;
            _bind = bind;
        }
        public FolderTreeAndImageListProperty Property => _property;
        public System.Windows.Controls.Grid GetImageListGrid()
        {
            return _imageListGrid();
        }
        /// <summary>
        /// Only the binding is disposed; the property is left to its owner.
        /// </summary>
        public void Dispose()
        {
            _bind.Dispose();
        }
    }
}
