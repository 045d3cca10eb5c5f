/*
 * Edits one image-processing line in a small pop-up window: the return variable name, the method
 * (chosen among methods that share the current method's group display name) and one generated
 * control per parameter. Bind ties these controls to the line's properties and returns a single
 * disposable for all of them. Parameter edits are applied at once and followed by EndUpdate. OK
 * checks the name as a C# identifier, commits it and closes; Cancel or an outside close request
 * restores the properties from sourceToCancel. A shared isClosed flag stops every handler once the
 * window has closed, and ShowEditWindow places the window below the line's control.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives.Reactive;
using System.Windows.Input;
using System.Windows.Reactive;
using ControlExtensions;
using ImageProcess;
using ImageProcessScript;
using Microsoft.CodeAnalysis.CSharp;
using OpenCvSharp.WpfExtensions;
using ReactiveUtility;

namespace RenderImage;

public partial class ImageProcessLineEditWindow
{
    public ImageProcessLineEditWindow()
    {
        InitializeComponent();
    }

    public IDisposable Bind(
        ImageProcessLineProperty property,
        ImageProcessProperties imageProcessProperties,
        ImageProcessSource sourceToCancel,
        IObservable<Unit> closeRequestObservable,
        ImageFileProperty selectedFile,
        ImageProcessMethodGroup[] methodGroups)
    {
        var returnValueName = property.ReturnValue.ValueString.Value.DisplayName;

        TextBoxReturnValueName.Text = returnValueName;

        // Flattens all methods, groups them by MethodGroupDisplayName and keeps the group that
        // contains the line's current method, matched by Key.
        var methodGroup =
            methodGroups.SelectMany(g => g.Methods)
                .GroupBy(m => m.DisplayNames.MethodGroupDisplayName)
                .FirstOrDefault(g => g.Any(m => m.Key.Equals(property.ImageProcessMethod.Value.Key)));

        // With no matching group the combo box offers only the current method.
        var methodGroupArray = methodGroup != null
            ? methodGroup.Select(g => g).ToArray()
            : [property.ImageProcessMethod.Value];

        // A single choice needs no selector, so that row is collapsed to zero height.
        RowMethodSelect.Height = methodGroupArray.Length == 1 ? new GridLength(0) : new GridLength(30);

        // Captured by every handler below and set just before Close, so no later click, close
        // request or parameter change acts on a closed window.
        var isClosed = false;

        // Rebuilds the parameter rows from the parameter list each time Parameters changes, for
        // example after a different method is picked.
        var parameterBinds = property.Parameters.ToReadonlyReactivePropertyForDisposable(parameters =>
            CreateParameterBinds(property, parameters, imageProcessProperties, () => isClosed, () => selectedFile.Source.Size())
        );

        return new CompositeDisposable(
            selectedFile.ImageCoreProperties.ValueChangedAsObservable()
                .SubscribeWithCatch(c => TextBoxOutput.Text = c.ErrorMessage),
            ComboBoxMethod.BindComboBox(
            property.ImageProcessMethod,
            SelectableItemGetterFactory.CreateForFirstDefault(methodGroupArray),
            m => m.DisplayNames.MethodParametersName),
            property.ImageProcessMethod.ValueChangedAsObservable().Skip(1)
                .SubscribeWithCatch(_ => imageProcessProperties.EndUpdate()),
            parameterBinds,
            ButtonOk.ClickAsObservable().Where(_ => isClosed == false)
                .SubscribeWithCatch(_ =>
                {
                    var variableCode = TextBoxReturnValueName.Text;

                    // Both checks are needed: a keyword such as "class" is made of valid
                    // identifier characters, while "1x" is not a keyword but fails
                    // IsValidIdentifier.
                    if (SyntaxFacts.GetKeywordKind(variableCode) != SyntaxKind.None ||
                        !SyntaxFacts.IsValidIdentifier(variableCode))
                    {
                        MessageBoxWindow.ShowOk(GetWindow(this), ImageDebuggerResource.Properties.Resources.Message_InvalidVariableName);
                        return;
                    }

                    try
                    {
                        // Every getter is read before anything is written, so a
                        // NewParameterException leaves the name and parameters unchanged and the
                        // window open.
                        var parameters = parameterBinds.Value.NewParameterGetters.Values
                            .Select(v => v.GetNewParameter()).ToArray();

                        property.ReturnValue.SetName(variableCode);

                        SetNewParameters(property, parameters);

                        imageProcessProperties.EndUpdate();
                        // Set before Close so handlers that fire while the window closes are
                        // filtered out.
                        isClosed = true;
                        Close();
                    }
                    catch (NewParameterException nex)
                    {
                        MessageBoxWindow.ShowOk(this, nex.Message);
                    }
                }),
          Observable.Merge(ButtonCancel.ClickAsObservable().ToUnit(), closeRequestObservable)
              .Where(_ => isClosed == false)
              .SubscribeWithCatch(_ =>
              {
                  // Cancel and outside clicks share this path, which restores every property from
                  // the snapshot in sourceToCancel.
                  imageProcessProperties.UpdateFromSource(sourceToCancel);
                  imageProcessProperties.EndUpdate();
                  isClosed = true;
                  Close();
              }),
            KeyReturnEscapeBinder.CreateKeyReturnEscapeEvent(this, ButtonOk, ButtonCancel),
            Disposable.Create(() =>
            {
                GridImageParameters.Children.Clear();
                GridImageParameters.RowDefinitions.Clear();
            }));
    }

    /// <summary>
    /// For each parameter index i, the definition's factory builds a bound control; row i gets the
    /// parameter name in column 0 and the control in column 1. The result keeps the getters for the
    /// OK handler and a subscription that applies edits live.
    /// </summary>
    private ParameterBinds CreateParameterBinds(ImageProcessLineProperty property, DisposableList<ImageProcessParameterProperty> parameters, ImageProcessProperties imageProcessProperties, Func<bool> isClosed, Func<OpenCvSharp.Size> getImageSize)
    {
        var newParameterGetters =
        new DisposableList<INewParameterGetter>(
            Enumerable.Range(0, parameters.Values.Length).Select(i =>
            {
                var p = parameters.Values[i];
                var newGetter =
                    p.Definition.ParameterGetterFactory.CreateControlAndBindParameter(
                        imageProcessProperties.Variables,
                        property.ReturnValue,
                        p.ParameterValue.Value,
                        getImageSize);

                // A getter with ControlHeightWeight 2 gets a 60-pixel row and, below, a 56-pixel
                // control.
                var controlHeight = 30 * newGetter.ControlHeightWeight;

                GridImageParameters.RowDefinitions.Add(
                    new RowDefinition
                    {
                        Height = new GridLength(controlHeight)
                    });

                var newTextBlock = new TextBlock
                {
                    Text = p.Definition.ParameterName,
                    Style = (Style)FindResource("TextBlockStyleBase"),
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(0, 0, 10, 0)
                };

                Grid.SetColumn(newTextBlock, 0);
                Grid.SetRow(newTextBlock, i);

                GridImageParameters.Children.Add(newTextBlock);

                var control = newGetter.Control;

                control.VerticalAlignment = VerticalAlignment.Center;
                control.HorizontalAlignment = HorizontalAlignment.Left;
                control.Height = controlHeight - 4;

                Grid.SetColumn(control, 1);
                Grid.SetRow(control, i);

                GridImageParameters.Children.Add(control);

                return newGetter;
            }));

        return new ParameterBinds(
            newParameterGetters,
            new CompositeDisposable(
                Observable.Merge(newParameterGetters.Values.Select(b => b.ParameterChangedAsObservable().Skip(1)).Merge()
                    , Observable.Return(Unit.Default))
                    .Where(_ => isClosed() == false)
                    .SubscribeWithCatch(_ =>
                    {
                        try
                        {
                            var parameters = newParameterGetters.Values
                                .Select(v => v.GetNewParameter()).ToArray();

                            SetNewParameters(property, parameters);

                            imageProcessProperties.EndUpdate();
                        }
                        catch (NewParameterException)
                        {
                        }
                    }),
                Disposable.Create(() =>
                {
                    GridImageParameters.Children.Clear();
                    GridImageParameters.RowDefinitions.Clear();
                })
            )
        );
    }

    /// <summary>
    /// Pairs the parameter getters with their subscription so the OK handler can read the getters;
    /// Dispose ends the subscription before disposing the getters.
    /// </summary>
    private class ParameterBinds : IDisposable
    {
        private readonly DisposableList<INewParameterGetter> _newParameterGetters;
        private readonly IDisposable _bind;

        public ParameterBinds(DisposableList<INewParameterGetter> newParameterGetters, IDisposable bind)
        {
            _newParameterGetters = newParameterGetters;
            _bind = bind;
        }

        public DisposableList<INewParameterGetter> NewParameterGetters => _newParameterGetters;

        public void Dispose()
        {
            _bind.Dispose();
            _newParameterGetters.Dispose();
        }
    }

    /// <summary>
    /// Copies values by index, so newParameters must hold at least as many entries as the line has
    /// parameters, in the same order as the rows.
    /// </summary>
    private static void SetNewParameters(
        ImageProcessLineProperty property,
        IImageProcessParameterValueProperty[] newParameters)
    {
        for (var i = 0; i < property.Parameters.Value.Values.Length; i++)
        {
            property.Parameters.Value.Values[i].ParameterValue.SetValue(newParameters[i]);
        }
    }

    /// <summary>
    /// Opens the window without blocking and returns a disposable that removes the bindings and
    /// closes the window; if Bind throws ImageProcessEditNoParameterException, the line is restored
    /// and a message is shown instead.
    /// </summary>
    public static IDisposable ShowEditWindow(
        ImageProcessLineProperty editLine,
        ImageProcessProperties imageProcessProperties,
        Control lineControl,
        ImageProcessSource sourceToCancel,
        ImageFileProperty selectedFile,
        ImageProcessMethodGroup[] methodGroups)
    {
        // Screen position of the line control's bottom-left corner; the window opens there, 10
        // pixels further left.
        var position = lineControl.PointToScreen(new Point(0, lineControl.ActualHeight));

        var window = new ImageProcessLineEditWindow
        {
            WindowStartupLocation = WindowStartupLocation.Manual,
            Left = position.X - 10,
            Top = position.Y,
            Owner = GetWindow(lineControl)
        };


        var ownerWindow = window.Owner;

        // A mouse-down anywhere in the owner except inside an ImageRenderControl counts as a
        // request to cancel and close.
        var closeRequestObservable = ownerWindow.PreviewMouseDownAsObservable().Where(_ =>
            (Mouse.DirectlyOver as DependencyObject)?.FindAncestor<ImageRenderControl>() == null)
            .ToUnit();

        try
        {
            var bind = window.Bind(
                editLine,
                imageProcessProperties,
                sourceToCancel,
                closeRequestObservable,
                selectedFile,
                methodGroups
            );

            window.Show();
            window.Activate();

            return new CompositeDisposable(
                bind,
                Disposable.Create(() => window.Close()));
        }
        catch (NewParameterGetterFactoryReference.ImageProcessEditNoParameterException ex)
        {
            // No window is shown, so the line is restored here and an empty disposable is
            // returned.
            imageProcessProperties.UpdateFromSource(sourceToCancel);
            imageProcessProperties.EndUpdate();
            MessageBoxWindow.ShowOk(ownerWindow, string.Format(ImageDebuggerResource.Properties.Resources.Message_NoVariableOfType, ex.ParameterTypeName));

            return Disposable.Empty;
        }
    }
}
