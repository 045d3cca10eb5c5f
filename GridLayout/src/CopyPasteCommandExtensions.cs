using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;

namespace GridLayout;

public static class CopyPasteCommandExtensions
{
    /// <summary>
    /// 貼り付けイベント処理を横取りするイベントを発行します
    /// </summary>
    /// <param name="pasteText">貼り付けるのを横取りするイベント。 true を返すと貼り付けが完了したとみなしてイベントを横取りします。false を返すと通常どおり貼り付けられます。 </param>
    public static IDisposable HookPasteEvent(this UIElement control, Func<string, bool> pasteText)
    {
        // A preview Executed handler sees the paste before the control does; setting Handled
        // stops the default paste.
        ExecutedRoutedEventHandler pasteExecuted = (_, args) =>
        {
            if (args.Command == ApplicationCommands.Paste)
            {
                args.Handled = pasteText(Clipboard.GetText());
            }
        };
        CommandManager.AddPreviewExecutedHandler(control, pasteExecuted);
        return Disposable.Create(() =>
        {
            // The same delegate instance must be passed to remove the handler.
            CommandManager.RemovePreviewExecutedHandler(control, pasteExecuted);
        });
    }
}
