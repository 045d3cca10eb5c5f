/*
 * Ties the show-folder-graph check box to the folder graph visibility property. Disposing the
 * returned value ends that binding.
 */
using System;
using System.Windows.Controls;
using ControlExtensions;

namespace ImageDebugger;

public partial class ChartFolderLayoutControl : UserControl
{
    public ChartFolderLayoutControl()
    {
        InitializeComponent();
    }

    public IDisposable Bind(FolderLayoutProperty folderLayoutProperty)
    {
        return CheckBoxShowFolderGraph.ToCheckable().BindCheckable(folderLayoutProperty.FolderGraphVisible.Visible);
    }
}
