/*
 * Shows a modal message window with up to three buttons and returns the result tied to the clicked
 * button. ShowOk and ShowYesNo pass text-to-result pairs to ShowMessageBox, which creates the
 * window centered on its owner, binds message and buttons through Bind, and blocks in ShowDialog.
 * Bind hides unused button columns and makes each click store its result and close the window. The
 * result starts as Cancel, so closing the window without a button returns Cancel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Reactive;
using System.Reactive.Disposables;
using System.Windows.Controls.Primitives.Reactive;
using ReactiveUtility;
using ImageDebuggerResource;
using System.Collections.Generic;

namespace ControlExtensions
{
    /// <summary>
    /// MessageBoxWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        public MessageBoxWindow()
        {
            InitializeComponent();

            //UI自動記録ツール用
            this.SetAutomationId();
        }

        /// <summary>
        /// Button slots are filled in array order; entries past the third are ignored, and slots
        /// without an entry get a zero-width column so they take no space.
        /// </summary>
        private IDisposable Bind(
            string messageText,
            KeyValuePair<string, MessageBoxResult>[] buttonAndResults,
            ReactiveProperty<MessageBoxResult> result)
        {
            TextBlockMessage.Text = messageText;

            var buttons = new Button[] { Button0, Button1, Button2 };

            var columns = new ColumnDefinition[] { GridColumn0, GridColumn1, GridColumn2 };

            return new CompositeDisposable(
                Enumerable.Range(0, buttons.Length)
                .Select(i =>
                {
                    var button = buttons[i];

                    var textAndResult = buttonAndResults.Length <= i ?
                        (KeyValuePair<string, MessageBoxResult>?)null :
                        buttonAndResults[i];

                    columns[i].Width = textAndResult.HasValue ?
                        new GridLength(1, GridUnitType.Star) :
                        new GridLength(0, GridUnitType.Star);

                    if (textAndResult.HasValue)
                        button.Content = textAndResult.Value.Key;

                    // Clicking a slot with no entry closes the window without changing the result.
                    return
                        button.ClickAsObservable()
                        .SubscribeWithCatch(
                            _ =>
                            {
                                if (textAndResult.HasValue)
                                    result.SetValue(
                                        textAndResult.Value.Value);

                                Close();
                            });
                }));
        }

        /// <summary>
        /// OKしか表示出来ないMessageBox
        /// </summary>
        public static void ShowOk(Window owner, string message)
        {
            // The result is dropped; the caller only waits for the window to close.
            ShowMessageBox(
                owner,
                message,
                new Dictionary<string, MessageBoxResult>
                {
                    {
                        ImageDebuggerResource.Properties.Resources.Button_Ok,
                        MessageBoxResult.OK
                    }
                });
        }

        /// <summary>
        /// YesNo MessageBox
        /// </summary>
        public static MessageBoxResult ShowYesNo(Window owner, string message)
        {
            // Returns Yes or No for the buttons, or Cancel if the window is closed without one.
            return ShowMessageBox(
                owner,
                message,
                new Dictionary<string, MessageBoxResult>
                {
                    {
                        ImageDebuggerResource.Properties.Resources.Button_Yes,
                        MessageBoxResult.Yes
                    },
                    {
                        ImageDebuggerResource.Properties.Resources.Button_No,
                        MessageBoxResult.No
                    }
                });
        }

        /// <summary>
        /// MessageBoxWindowを表示する
        /// </summary>
        private static MessageBoxResult ShowMessageBox(
            Window owner,
            string message,
            Dictionary<string, MessageBoxResult> buttonAndResults)
        {
            var messageBoxWindow = new MessageBoxWindow
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            using (var result =
                new ReactiveProperty<MessageBoxResult>(
                    MessageBoxResult.Cancel))
            {
                // The button order is the dictionary's enumeration order.
                using (messageBoxWindow.Bind(
                    message,
                    buttonAndResults.ToArray(),
                    result))
                {
                    // ShowDialog blocks until the window closes; the result is read before the
                    // bindings and the property are disposed.
                    messageBoxWindow.ShowDialog();

                    return result.Value;
                }
            }
        }
    }
}
