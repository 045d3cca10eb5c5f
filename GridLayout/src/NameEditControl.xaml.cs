/*
 * Wraps a name text box and exposes its events as observables: lost focus, Enter pressed, and
 * Backspace pressed with the caret at the start. Callers subscribe to these, can hook pasting, and
 * call FocusText to return focus, optionally placing the caret.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Reactive;
using ControlExtensions;

namespace GridLayout
{
    /// <summary>
    /// NameEditControl.xaml の相互作用ロジック
    /// </summary>
    public partial class NameEditControl : UserControl
    {
        public NameEditControl()
        {
            InitializeComponent();
        }

        public string Text
        {
            get => TextBoxName.Text;
            set => TextBoxName.Text = value;
        }

        public IObservable<Unit> TextLostFocusAsObservable()
        {
            return TextBoxName.LostFocusAsObservable().ToUnit();
        }

        public IObservable<Unit> TextKeyEnterAsObservable()
        {
            return TextBoxName.KeyDownAsObservable().Where(c => c.EventArgs.Key == Key.Enter).ToUnit();
        }

        public IObservable<string> TextKeyBackSpaceAtFrontObservable()
        {
            // Uses the preview event so the caret position is checked before the text box handles
            // Backspace; each match emits the whole current text.
            return TextBoxName.PreviewKeyDownAsObservable()
                .Where(c => c.EventArgs.Key == Key.Back && TextBoxName.CaretIndex == 0)
                .Select(_ => TextBoxName.Text);
        }

        public IDisposable HookPasteText(Func<string, bool> pasteTextAction)
        {
            return this.TextBoxName.HookPasteEvent(pasteTextAction);
        }
        
        public void FocusText(int? caretIndex = null)
        {
            TextBoxName.Focus();
            // Without an index the caret stays where it was.
            if (caretIndex.HasValue)
            {
                TextBoxName.CaretIndex = caretIndex.Value;
            }
        }
    }
}
