/*
 * Hosts the main window: one content control is swapped in whenever the history's current control
 * changes, and menus open files, folders, recent history, Excel previews, license and about
 * dialogs. Bind collects every subscription into a single disposable, released when the window
 * closes. The active control bind lives in a captured local that each control change disposes and
 * replaces, and the Excel export handlers read it. A background timer polls the license status
 * every second and can open the license dialog on its own. The recent-history menu is rebuilt from
 * scratch on every history change.
 */
using ControlExtensions;
using DataGridReport;
using Microsoft.Win32;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Reactive;
using System.Windows.Reactive;
using System.Windows.Threading;
using WindowsDialogs = Microsoft.WindowsAPICodePack.Dialogs;
using WpfProperties = ImageDebuggerResource.Properties;

namespace ImageDebugger;

/// <summary>
/// Pairs a control binder with an optional window setting, so opening a history entry can restore
/// both the content and the window.
/// </summary>
public class MainWindowRecover
{
    private readonly IMainWindowControlBinder _controlBinder;
    private readonly RecoverWindowSetting? _windowSetting;

    public MainWindowRecover(
        IMainWindowControlBinder controlBinder,
        RecoverWindowSetting? windowSetting)
    {
        _controlBinder = controlBinder;
        _windowSetting = windowSetting;
    }

    public IMainWindowControlBinder ControlBinder => _controlBinder;

    public RecoverWindowSetting? WindowSetting => _windowSetting;
}

/// <summary>
/// MainWindow.xaml の相互作用ロジック
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        this.SetAutomationId();

        // Bind is created after InitializeComponent because it reads named menu items and
        // GridMain.
        var bind = Bind();
        this.ClosedAsObservable().SubscribeWithCatch(_ => bind.Dispose());
    }

    private IDisposable Bind()
    {
        var controlAndHistory = new ControlAndHistory(this);
        // Starts as a no-op bind so the first control change and the final disposal can dispose it
        // unconditionally.
        IMainControlBind controlBind = new NullMainControlBind(Disposable.Empty);
        var licenseProperty = new LicenseProperty();
        return new CompositeDisposable(
            BindLicense(controlAndHistory, licenseProperty),
            controlAndHistory.ControlProperty.ValueChangedAsObservable().SubscribeWithCatch(v =>
            {
                // Shows a wait cursor for the whole swap. The old bind is disposed and the grid
                // cleared before the new control is created, so two controls are never bound at
                // once.
                using var wait = new MouseCursorSetter();
                controlBind.Dispose();
                GridMain.Children.Clear();
                // The OpenNew callback lets the created control open another binder through the
                // same history.
                var (control, bind, recoverFactory) = v.ControlBinder.CreateControlAndBind(
                    b => controlAndHistory.OpenNew(b),
                    licenseProperty,
                    this);
                controlBind = bind;
                // Records the recover factory so this state can later be saved to history and
                // matched against recent entries.
                controlAndHistory.HistoryUpdater.UpdateCurrentFactory(recoverFactory, v);
                v.WindowSetting?.RecoverWindow(this);
                GridMain.Children.Add(control);
                MenuItemClear.IsEnabled
                    = v.ControlBinder is not EmptyControlBinder;
                MenuItemExcelExport.IsEnabled = bind.CanExcelExport;
            }),
            this.ClosedAsObservable().SubscribeWithCatch(_ =>
            {
                // Saves the current state to history when the window closes.
                controlAndHistory.HistoryUpdater.SaveBeforeChange();
            }),
            Disposable.Create(() => controlBind.Dispose()),
            MenuItemOpenFiles.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                var dialog = new OpenFileDialog
                {
                    Title = WpfProperties.Resources.Text_SelectImageFile,
                    Multiselect = true,
                    Filter = ImageFileOpenSettings.GetImageFileFilter(),
                    FilterIndex = 1,
                };

                if (dialog.ShowDialog(this) == true)
                {
                    controlAndHistory.OpenNew(
                        FileCompareControlBinder.CreateDefault(dialog.FileNames));
                }
            }),
            MenuItemOpenFolders.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                var folderPicker = new WindowsDialogs.CommonOpenFileDialog
                {
                    IsFolderPicker = true,
                    Title = WpfProperties.Resources.Text_SelectFolders,
                    Multiselect = true,
                };
                if (folderPicker.ShowDialog(this) == WindowsDialogs.CommonFileDialogResult.Ok)
                {
                    var paths = folderPicker.FileNames.ToArray();
                    controlAndHistory.OpenNew(
                        ImageFileOpenSettings.CreateFolderCompareBinder(paths, this));
                }
            }),
            Observable.Merge(
                    MenuItemExcelExportColumnHeader.ClickAsObservable()
                        .Select(_ => (IGridCellAllocator)new ColumnHeaderAllocator()),
                    MenuItemExcelExportRowHeader.ClickAsObservable()
                        .Select(_ => new RowHeaderAllocator()))
                .SubscribeWithCatch(allocator =>
                {
                    var list = MouseCursorSetter.GetWithWaitCursor(() => controlBind.CreateExcelReportDataList());
                    // A null list means there is nothing to export, so no preview window opens.
                    if (list == null)
                    {
                        return;
                    }
                    var dataGridWindow = new ExcelPreviewColumnRowWindow
                    {
                        Owner = this,
                    };
                    // The preview bind lives until the modal dialog closes.
                    using var _ = dataGridWindow.Bind(list, allocator);
                    dataGridWindow.ShowDialog();
                }),
            MenuItemExcelExportGrid.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                // Same flow as the header exports, but for the whole grid of values.
                var grid = MouseCursorSetter.GetWithWaitCursor(() => controlBind.CreateDataGridListValues());
                if (grid == null)
                {
                    return;
                }
                var dataGridWindow = new ExcelPreviewGridWindow
                {
                    Owner = this,
                };
                using var gridBind = dataGridWindow.Bind(grid);
                dataGridWindow.ShowDialog();
            }),
            MenuItemClear.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                controlAndHistory.Clear();
            }),
            MenuItemExit.ClickAsObservable().SubscribeWithCatch(_ => Close()),
            MenuItemAbout.ClickAsObservable().SubscribeWithCatch(_ =>
            {
                new VersionWindow
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                }.ShowDialog();
            }),
            BindHistoryMenu(controlAndHistory),
            controlAndHistory,
            licenseProperty);
    }

    private IDisposable BindLicense(
        ControlAndHistory controlAndHistory,
        LicenseProperty licenseProperty)
    {
        // Ticks on the UI dispatcher at background priority, so license polling stays off user
        // input and needs no thread marshalling.
        var timer = new DispatcherTimer(DispatcherPriority.Background)
        {
            Interval = TimeSpan.FromSeconds(1),
        };
        timer.Start();
        return new CompositeDisposable(
            licenseProperty.StatusProperty.ValueChangedAsObservable()
                .Select(licenseStatus => licenseStatus.GetNotifyRemainDays())
                .Where(_ => IsVisible)
                .DistinctUntilChanged()
                .SubscribeWithCatch(notifyRemainDays =>
                {
                    if (notifyRemainDays is >= 1 and <= 10)
                    {
                        licenseProperty.LicenseOpenRequestSubject.OnNext(default);
                    }
                }),
            timer.TickAsObservable().SubscribeWithCatch(_ => licenseProperty.UpdateStatus()),
            Disposable.Create(() => timer.Stop()),
            Observable.Merge(
                    MenuItemLicenseInformation.ClickAsObservable().ToUnit(),
                    licenseProperty.LicenseOpenRequestSubject)
                .SubscribeWithCatch(_ =>
                {
                    // The timer is stopped while the modal license dialog is open so ticks don't
                    // keep updating the status behind it. It restarts once the dialog closes.
                    timer.Stop();
                    var licensWindow = new LicenseWindow
                    {
                        Owner = this,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    };
                    using var window = licensWindow.Bind(licenseProperty);
                    licensWindow.ShowDialog();
                    timer.Start();
                }));
    }

    private IDisposable BindHistoryMenu(ControlAndHistory controlAndHistory)
    {
        // Holds the current set of menu items; replaced on each history change.
        var menuBind = Disposable.Empty;
        return new CompositeDisposable(
            controlAndHistory.HistoryUpdater.HistoryProperty.ValueChangedAsObservable()
                .SubscribeWithCatch(history =>
                {
                    // Disposing the previous set removes its menu items, so the menu holds only
                    // entries from the latest history.
                    menuBind.Dispose();
                    MenuItemOpenRecent.IsEnabled = history.RecoverSettings.Any();
                    menuBind = new CompositeDisposable(history.RecoverSettings
                        .Select(recover =>
                        {
                            var paths = recover.Recover.GetPaths().ToArray();
                            var menuItem = new MenuItem
                            {
                                Name = "MenuItemRecentHistory",
                                Header = GetHistoryMenuHeader(
                                    paths,
                                    recover.Recover.PathTypeName),
                                Style = (Style)FindResource("MenuItemStyleMainWindow"),
                                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left,
                                VerticalContentAlignment = System.Windows.VerticalAlignment.Center,
                            };
                            MenuItemOpenRecent.Items.Add(menuItem);

                            return new CompositeDisposable(
                                menuItem.ClickAsObservable().SubscribeWithCatch(_ =>
                                {
                                    try
                                    {
                                        var currentRecover = controlAndHistory.HistoryUpdater.CreateCurrentRecover();
                                        // Choosing the entry already shown does nothing, which
                                        // avoids rebuilding the same content.
                                        if (currentRecover is not null && currentRecover.IsEqualPaths(recover.Recover))
                                        {
                                            return;
                                        }
                                        // A CannotRecoverException thrown inside the try,
                                        // including while the binder is rebuilt, leads to the
                                        // prompt below.
                                        controlAndHistory.OpenHistory(new MainWindowRecover(
                                            recover.Recover.RecoverBinder(),
                                            recover.WindowSetting));
                                    }
                                    catch (CannotRecoverException)
                                    {
                                        if (MessageBoxWindow.ShowYesNo(
                                            this,
                                            string.Format(
                                                WpfProperties.Resources.Message_OpenRecentCannotRecover,
                                                recover.Recover.PathTypeName.MultipleName))
                                            == MessageBoxResult.Yes)
                                        {
                                            // Removing the entry raises a history change, which
                                            // rebuilds the menu without it.
                                            controlAndHistory.HistoryUpdater.RemoveHistory(recover);
                                        }
                                    }
                                }),
                                Disposable.Create(() => MenuItemOpenRecent.Items.Remove(menuItem)));
                        })
                        .ToArray());
                }),
            Disposable.Create(() => menuBind.Dispose()));
    }

    /// <summary>
    /// Builds a menu label from the first path plus a count of the rest. For example, three paths
    /// give "first + 2" and the multiple name, and two paths give "first + 1" and the single name.
    /// </summary>
    private static string GetHistoryMenuHeader(string[] paths, PathTypeName pathTypeName)
    {
        if (!paths.Any())
        {
            // An entry with no paths has nothing to show.
            throw new InvalidOperationException();
        }

        if(paths.Length == 1)
        {
            return paths[0];
        }

        var secondaryCount = paths.Length - 1;
        var type = secondaryCount == 1 ? pathTypeName.SingleName : pathTypeName.MultipleName;

        return $"{paths[0]} + {secondaryCount.ToCulturedString()} {type}";
    }
}

/// <summary>
/// Reports that there is no state to recover by always returning null.
/// </summary>
public class NullBinderRecoverFactory : IBinderRecoverFactory
{
    public ICompareBinderRecover? CreateRecover()
    {
        return null;
    }
}
