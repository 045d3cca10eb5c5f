/*
 * Version dialog that shows the entry assembly's file version after loading its XAML and setting
 * an automation id.
 */
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using ControlExtensions;

namespace ImageDebugger;

public partial class VersionWindow
{
    public VersionWindow()
    {
        InitializeComponent();

        this.SetAutomationId();

        var assembly = Assembly.GetEntryAssembly();
        // GetEntryAssembly can return null, and then this code leaves the version text unset.
        if (assembly != null)
            TextBlockVersion.Text = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
    }
}
