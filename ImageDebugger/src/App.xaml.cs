/*
 * At startup, raises the WPF data-binding trace threshold to Critical. When a command-line
 * argument begins with "-culture:", it applies the rest of that argument as the UI culture of the
 * startup thread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Diagnostics;

namespace ImageDebugger;

public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        
        PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Critical; //BindingExpressionErrors are not good for Performance 

        var cultureText = GetCommandLineText(e, "-culture:");
        if (cultureText != null)
        {
            Thread.CurrentThread.CurrentUICulture = new(cultureText);
        }
    }

    private static string? GetCommandLineText(StartupEventArgs e, string specifiedString)
    {
        // Only the first matching argument counts. Replace strips the prefix, so "-culture:ja-JP"
        // yields "ja-JP".
        var text = e.Args.FirstOrDefault(s => s.StartsWith(specifiedString));
        if (text == null)
        {
            return null;
        }

        return text.Replace(specifiedString, "");
    }
}
