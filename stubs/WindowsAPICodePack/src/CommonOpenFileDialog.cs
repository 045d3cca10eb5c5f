// Stand-in for Microsoft.WindowsAPICodePack.Dialogs (Windows API Code Pack, not served here): only the
// members that MainWindow calls, handing on to WPF's own OpenFolderDialog
// (MainWindow uses it as a folder picker only).
using System.Windows;
using Microsoft.Win32;

namespace Microsoft.WindowsAPICodePack.Dialogs;

public enum CommonFileDialogResult
{
    Ok,
    Cancel,
}

public class CommonOpenFileDialog
{
    private string[] _fileNames = [];

    public bool IsFolderPicker { get; set; }
    public string Title { get; set; } = string.Empty;
    public bool Multiselect { get; set; }
    public IEnumerable<string> FileNames => _fileNames;

    public CommonFileDialogResult ShowDialog(Window ownerWindow)
    {
        var dialog = new OpenFolderDialog { Title = Title, Multiselect = Multiselect };
        if (dialog.ShowDialog(ownerWindow) != true)
        {
            return CommonFileDialogResult.Cancel;
        }

        _fileNames = dialog.FolderNames;
        return CommonFileDialogResult.Ok;
    }
}
