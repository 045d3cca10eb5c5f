/*
 * Builds the open-dialog filter from a fixed list of image extensions and creates the
 * folder-compare binder with either manual or all-files selection. A yes/no box asks whether to
 * load all images only when every given folder exists, has no subfolders, and holds at least one
 * file, with every file carrying a listed extension. Yes picks AllSelectMode; any other answer, or
 * no prompt, picks ManualSelectMode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ControlExtensions;
using FolderTree;
using MessageBoxWindow = ControlExtensions.MessageBoxWindow;

namespace ImageDebugger;
using ImageDebuggerResource.Properties;

internal static class ImageFileOpenSettings
{
    private static readonly string[] ImageFileExtensions = { ".bmp", ".png", ".jpg", ".jpeg", ".tiff", ".tif" };

    /// <summary>
    /// Case-insensitive, so a file ending in .PNG or .Tif still counts as an image.
    /// </summary>
    private static readonly HashSet<string> ImageFileExtensionSet =
        new HashSet<string>(ImageFileExtensions, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Yields "Image Files|*.bmp;*.png;*.jpg;*.jpeg;*.tiff;*.tif;|All Files|*.*", with the extra
    /// semicolon coming from the literal.
    /// </summary>
    public static string GetImageFileFilter() =>
        "Image Files|" +
        string.Join(";", ImageFileExtensions.Select(ext => "*" + ext)) +
        ";|All Files|*.*";

    public static FolderCompareControlBinder CreateFolderCompareBinder(string[] folders, Window owner)
    {
        var isAllSelected = GetIsAllSelectedForFolderOpen(folders, owner);
        IFileSelectMode folderSelectMode = !isAllSelected ? new ManualSelectMode() : new AllSelectMode();
        return FolderCompareControlBinder.CreateDefault(folders, folderSelectMode);
    }

    private static bool GetIsAllSelectedForFolderOpen(string[] folders, Window owner)
    {
        if (!ShouldPromptLoadAllImages(folders))
            return false;

        return MessageBoxWindow.ShowYesNo(owner, Resources.Message_LoadAllImagesInFolders) ==
               MessageBoxResult.Yes;
    }

    private static bool ShouldPromptLoadAllImages(string[] folders)
    {
        // All returns true on an empty sequence, so an empty array is rejected first to avoid
        // prompting with nothing to load.
        if (folders.Length == 0)
            return false;

        return folders.All(folder =>
        {
            if (!Directory.Exists(folder))
                return false;

            // サブディレクトリがあるフォルダには出さない
            // 対象は「単純な画像ファイルだけが並んでいるフォルダ」
            if (Directory.EnumerateDirectories(folder).Any())
                return false;

            var files = Directory.EnumerateFiles(folder).ToArray();
            if (files.Length == 0)
                return false;

            return files.All(file =>
            {
                var ext = Path.GetExtension(file);
                // A file with no extension fails this check and so suppresses the prompt for the
                // whole set of folders.
                return !string.IsNullOrEmpty(ext) && ImageFileExtensionSet.Contains(ext);
            });
        });
    }
}
