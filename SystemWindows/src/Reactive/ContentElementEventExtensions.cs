/*
 * Turns the input, focus and drag-and-drop events of a WPF ContentElement into Rx observable
 * sequences, one extension method per event. Every method hands Observable.FromEventPattern two
 * lambdas. One adds a handler to the element's event and the other removes it, so nothing is
 * attached when the method is called. A handler is attached when a caller subscribes, and
 * disposing that subscription runs the remove lambda. No state is shared between the methods, and
 * none of them depends on another being called first; each builds a separate sequence around the
 * same captured element.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using QueryContinueDragEventArgs = System.Windows.QueryContinueDragEventArgs;
using QueryContinueDragEventHandler = System.Windows.QueryContinueDragEventHandler;

namespace System.Windows.Reactive;

/// <summary>
/// Static, stateless holder of the extension methods. Each returned sequence is only a recipe until
/// subscribed, so calling a method and never subscribing leaves the element's event list unchanged.
/// </summary>
public static class ContentElementEventExtensions
{
   // ContentElement Events

   // Preview and bubbling pairs of routed events for ContentElement

   public static IObservable<EventPattern<RoutedEventArgs>> GotFocusAsObservable(this ContentElement source)
   {
      // The closures capture source and dereference it only when Rx runs the add lambda at
      // subscription. A null element therefore passes through this call without error and fails
      // later, at Subscribe. Each notification carries the sender and the RoutedEventArgs exactly
      // as the event delivered them.
      return Observable
         .FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
            h => source.GotFocus += h,
            h => source.GotFocus -= h);
   }

   /// <summary>
   /// FromEventPattern never completes on its own, so this sequence stays open for as long as the
   /// subscription lives. The handler stays attached, and the closure keeps the element referenced,
   /// until the subscription is disposed.
   /// </summary>
   public static IObservable<EventPattern<RoutedEventArgs>> LostFocusAsObservable(this ContentElement source)
   {
      // The generic arguments pick RoutedEventHandler, so Rx builds a delegate of that exact type.
      // The += and -= in the lambdas need it to match the event's declared handler type.
      return Observable
         .FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
            h => source.LostFocus += h,
            h => source.LostFocus -= h);
   }

   /// <summary>
   /// This is the tunnelling half of the mouse-down pair and is raised before
   /// MouseDownAsObservable's event for the same press. The handler is added with plain +=, which
   /// does not request already-handled events. For example, if a subscriber here sets
   /// EventArgs.Handled to true, subscribers to MouseDownAsObservable on this element get nothing
   /// for that press.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> PreviewMouseDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.PreviewMouseDown += h,
            h => source.PreviewMouseDown -= h);
   }

   /// <summary>
   /// This is the bubbling counterpart of the preview sequence above. A handler further down the
   /// route that marks the event handled keeps it from reaching this sequence's subscribers.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> MouseDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.MouseDown += h,
            h => source.MouseDown -= h);
   }

   /// <summary>
   /// The tunnelling button-release event fires for any mouse button. Subscribers read
   /// EventArgs.ChangedButton to tell which button was released.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> PreviewMouseUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.PreviewMouseUp += h,
            h => source.PreviewMouseUp -= h);
   }

   /// <summary>
   /// The bubbling button-release event fires for every button, unlike the left- and right-button
   /// sequences below. It is skipped when an earlier handler on the route marks it handled.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> MouseUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.MouseUp += h,
            h => source.MouseUp -= h);
   }

   /// <summary>
   /// This sequence is narrowed to the left button, so a right click produces no notification here
   /// but does produce one on PreviewMouseDownAsObservable.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> PreviewMouseLeftButtonDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.PreviewMouseLeftButtonDown += h,
            h => source.PreviewMouseLeftButtonDown -= h);
   }

   /// <summary>
   /// This gives left-button presses only. Subscribe to this sequence rather than filtering
   /// MouseDownAsObservable by ChangedButton when only the left button matters.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> MouseLeftButtonDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.MouseLeftButtonDown += h,
            h => source.MouseLeftButtonDown -= h);
   }

   /// <summary>
   /// This is the tunnelling release of the left button and pairs with
   /// PreviewMouseLeftButtonDownAsObservable.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> PreviewMouseLeftButtonUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.PreviewMouseLeftButtonUp += h,
            h => source.PreviewMouseLeftButtonUp -= h);
   }

   /// <summary>
   /// This is the bubbling release of the left button. Combining it with the press sequence, for
   /// example through SelectMany with TakeUntil, gives press-to-release spans.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> MouseLeftButtonUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.MouseLeftButtonUp += h,
            h => source.MouseLeftButtonUp -= h);
   }

   /// <summary>
   /// This gives right-button presses in the tunnelling phase only. The args type is the same
   /// MouseButtonEventArgs used by the general mouse-down sequences.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> PreviewMouseRightButtonDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.PreviewMouseRightButtonDown += h,
            h => source.PreviewMouseRightButtonDown -= h);
   }

   /// <summary>
   /// This is the bubbling press of the right button, raised after the preview sequence above
   /// unless that was marked handled.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> MouseRightButtonDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.MouseRightButtonDown += h,
            h => source.MouseRightButtonDown -= h);
   }

   /// <summary>
   /// This is the tunnelling release of the right button.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> PreviewMouseRightButtonUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.PreviewMouseRightButtonUp += h,
            h => source.PreviewMouseRightButtonUp -= h);
   }

   /// <summary>
   /// This is the bubbling release of the right button.
   /// </summary>
   public static IObservable<EventPattern<MouseButtonEventArgs>> MouseRightButtonUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseButtonEventHandler, MouseButtonEventArgs>(
            h => source.MouseRightButtonUp += h,
            h => source.MouseRightButtonUp -= h);
   }

   /// <summary>
   /// Every pointer movement over the element yields one notification, and nothing here batches or
   /// drops them. Heavy work should use a downstream operator such as Sample or Throttle.
   /// </summary>
   public static IObservable<EventPattern<MouseEventArgs>> PreviewMouseMoveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseEventHandler, MouseEventArgs>(
            h => source.PreviewMouseMove += h,
            h => source.PreviewMouseMove -= h);
   }

   /// <summary>
   /// This is the bubbling movement event, with the same unbuffered one-notification-per-move
   /// behaviour as the preview sequence. The position comes from EventArgs.GetPosition relative to
   /// an element the subscriber picks.
   /// </summary>
   public static IObservable<EventPattern<MouseEventArgs>> MouseMoveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseEventHandler, MouseEventArgs>(
            h => source.MouseMove += h,
            h => source.MouseMove -= h);
   }

   /// <summary>
   /// MouseWheelEventArgs.Delta is positive when the wheel turns away from the user and negative
   /// when it turns toward them. The sign alone gives the scroll direction.
   /// </summary>
   public static IObservable<EventPattern<MouseWheelEventArgs>> PreviewMouseWheelAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseWheelEventHandler, MouseWheelEventArgs>(
            h => source.PreviewMouseWheel += h,
            h => source.PreviewMouseWheel -= h);
   }

   /// <summary>
   /// This is the bubbling wheel event. If a tunnelling handler marks it handled, this sequence
   /// stays silent for that wheel turn.
   /// </summary>
   public static IObservable<EventPattern<MouseWheelEventArgs>> MouseWheelAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseWheelEventHandler, MouseWheelEventArgs>(
            h => source.MouseWheel += h,
            h => source.MouseWheel -= h);
   }


   // Special-case nonpreview handlers for mouse enter/leave
   public static IObservable<EventPattern<MouseEventArgs>> MouseEnterAsObservable(this ContentElement source)
   {
      // MouseEnter is a direct routed event raised on this element only. This sequence therefore
      // fires when the pointer crosses into this element itself, not when it crosses into a child.
      return Observable
         .FromEventPattern<MouseEventHandler, MouseEventArgs>(
            h => source.MouseEnter += h,
            h => source.MouseEnter -= h);
   }

   /// <summary>
   /// MouseLeave is the direct counterpart of MouseEnter. The two sequences together bracket the
   /// time the pointer spends over the element.
   /// </summary>
   public static IObservable<EventPattern<MouseEventArgs>> MouseLeaveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseEventHandler, MouseEventArgs>(
            h => source.MouseLeave += h,
            h => source.MouseLeave -= h);
   }

   /// <summary>
   /// This fires when this element gains mouse capture. While capture lasts, mouse events keep
   /// arriving even with the pointer outside the element.
   /// </summary>
   public static IObservable<EventPattern<MouseEventArgs>> GotMouseCaptureAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseEventHandler, MouseEventArgs>(
            h => source.GotMouseCapture += h,
            h => source.GotMouseCapture -= h);
   }

   /// <summary>
   /// This fires when capture ends for any reason, including capture being taken by another
   /// element. It is not only raised on an explicit release.
   /// </summary>
   public static IObservable<EventPattern<MouseEventArgs>> LostMouseCaptureAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<MouseEventHandler, MouseEventArgs>(
            h => source.LostMouseCapture += h,
            h => source.LostMouseCapture -= h);
   }

   /// <summary>
   /// A subscriber can set EventArgs.Cursor and mark the event handled to choose the pointer shown
   /// over the element. These writes happen on the args object WPF passed in, so later handlers see
   /// them.
   /// </summary>
   public static IObservable<EventPattern<QueryCursorEventArgs>> QueryCursorAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<QueryCursorEventHandler, QueryCursorEventArgs>(
            h => source.QueryCursor += h,
            h => source.QueryCursor -= h);
   }

   /// <summary>
   /// Stylus-down uses StylusDownEventArgs, which carries the tap count. The matching up and move
   /// sequences use the plain StylusEventArgs.
   /// </summary>
   public static IObservable<EventPattern<StylusDownEventArgs>> PreviewStylusDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusDownEventHandler, StylusDownEventArgs>(
            h => source.PreviewStylusDown += h,
            h => source.PreviewStylusDown -= h);
   }

   /// <summary>
   /// This is the bubbling stylus contact, raised after the preview sequence above.
   /// </summary>
   public static IObservable<EventPattern<StylusDownEventArgs>> StylusDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusDownEventHandler, StylusDownEventArgs>(
            h => source.StylusDown += h,
            h => source.StylusDown -= h);
   }

   /// <summary>
   /// This is the tunnelling stylus lift.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> PreviewStylusUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.PreviewStylusUp += h,
            h => source.PreviewStylusUp -= h);
   }

   /// <summary>
   /// This is the bubbling stylus lift.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> StylusUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.StylusUp += h,
            h => source.StylusUp -= h);
   }

   /// <summary>
   /// This fires while the stylus moves in contact with the surface.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> PreviewStylusMoveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.PreviewStylusMove += h,
            h => source.PreviewStylusMove -= h);
   }

   /// <summary>
   /// This is the bubbling form of in-contact stylus movement.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> StylusMoveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.StylusMove += h,
            h => source.StylusMove -= h);
   }

   /// <summary>
   /// This fires for movement while the stylus hovers, not touching. That keeps it separate from
   /// the in-contact move sequences.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> PreviewStylusInAirMoveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.PreviewStylusInAirMove += h,
            h => source.PreviewStylusInAirMove -= h);
   }

   /// <summary>
   /// This is the bubbling hover-move event.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> StylusInAirMoveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.StylusInAirMove += h,
            h => source.StylusInAirMove -= h);
   }

   /// <summary>
   /// This is a direct event with no preview twin, raised when the stylus enters this element's
   /// bounds.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> StylusEnterAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.StylusEnter += h,
            h => source.StylusEnter -= h);
   }

   /// <summary>
   /// This is the direct counterpart of StylusEnterAsObservable.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> StylusLeaveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.StylusLeave += h,
            h => source.StylusLeave -= h);
   }

   /// <summary>
   /// This is raised when the stylus comes close enough to the digitizer to be detected, before any
   /// contact.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> PreviewStylusInRangeAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.PreviewStylusInRange += h,
            h => source.PreviewStylusInRange -= h);
   }

   /// <summary>
   /// This is the bubbling form of coming into detection range.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> StylusInRangeAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.StylusInRange += h,
            h => source.StylusInRange -= h);
   }

   /// <summary>
   /// This is raised when the stylus moves beyond detection range.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> PreviewStylusOutOfRangeAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.PreviewStylusOutOfRange += h,
            h => source.PreviewStylusOutOfRange -= h);
   }

   /// <summary>
   /// This is the bubbling form of leaving detection range.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> StylusOutOfRangeAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.StylusOutOfRange += h,
            h => source.StylusOutOfRange -= h);
   }

   /// <summary>
   /// StylusSystemGestureEventArgs exposes the recognised gesture through its SystemGesture
   /// property.
   /// </summary>
   public static IObservable<EventPattern<StylusSystemGestureEventArgs>> PreviewStylusSystemGestureAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusSystemGestureEventHandler, StylusSystemGestureEventArgs>(
            h => source.PreviewStylusSystemGesture += h,
            h => source.PreviewStylusSystemGesture -= h);
   }

   /// <summary>
   /// This is the bubbling system-gesture event.
   /// </summary>
   public static IObservable<EventPattern<StylusSystemGestureEventArgs>> StylusSystemGestureAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusSystemGestureEventHandler, StylusSystemGestureEventArgs>(
            h => source.StylusSystemGesture += h,
            h => source.StylusSystemGesture -= h);
   }

   /// <summary>
   /// This is the stylus analogue of GotMouseCaptureAsObservable.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> GotStylusCaptureAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.GotStylusCapture += h,
            h => source.GotStylusCapture -= h);
   }

   /// <summary>
   /// This is the stylus analogue of LostMouseCaptureAsObservable.
   /// </summary>
   public static IObservable<EventPattern<StylusEventArgs>> LostStylusCaptureAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusEventHandler, StylusEventArgs>(
            h => source.LostStylusCapture += h,
            h => source.LostStylusCapture -= h);
   }

   /// <summary>
   /// This covers a button on the stylus barrel, not the tip, and is raised in the bubbling phase.
   /// The pressed button is in EventArgs.StylusButton.
   /// </summary>
   public static IObservable<EventPattern<StylusButtonEventArgs>> StylusButtonDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusButtonEventHandler, StylusButtonEventArgs>(
            h => source.StylusButtonDown += h,
            h => source.StylusButtonDown -= h);
   }

   /// <summary>
   /// This is the bubbling release of a stylus barrel button.
   /// </summary>
   public static IObservable<EventPattern<StylusButtonEventArgs>> StylusButtonUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusButtonEventHandler, StylusButtonEventArgs>(
            h => source.StylusButtonUp += h,
            h => source.StylusButtonUp -= h);
   }

   /// <summary>
   /// This is the tunnelling press of a stylus barrel button. Unlike the other pairs in this class,
   /// its method is declared after the bubbling one.
   /// </summary>
   public static IObservable<EventPattern<StylusButtonEventArgs>> PreviewStylusButtonDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusButtonEventHandler, StylusButtonEventArgs>(
            h => source.PreviewStylusButtonDown += h,
            h => source.PreviewStylusButtonDown -= h);
   }

   /// <summary>
   /// This is the tunnelling release of a stylus barrel button.
   /// </summary>
   public static IObservable<EventPattern<StylusButtonEventArgs>> PreviewStylusButtonUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<StylusButtonEventHandler, StylusButtonEventArgs>(
            h => source.PreviewStylusButtonUp += h,
            h => source.PreviewStylusButtonUp -= h);
   }

   /// <summary>
   /// Key events only reach this element while keyboard focus is on it or a descendant. Marking one
   /// handled here hides it from KeyDownAsObservable subscribers.
   /// </summary>
   public static IObservable<EventPattern<KeyEventArgs>> PreviewKeyDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<KeyEventHandler, KeyEventArgs>(
            h => source.PreviewKeyDown += h,
            h => source.PreviewKeyDown -= h);
   }

   /// <summary>
   /// This is the bubbling key press. Auto-repeat while a key is held arrives as further
   /// notifications, with EventArgs.IsRepeat set.
   /// </summary>
   public static IObservable<EventPattern<KeyEventArgs>> KeyDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<KeyEventHandler, KeyEventArgs>(
            h => source.KeyDown += h,
            h => source.KeyDown -= h);
   }

   /// <summary>
   /// This is the tunnelling key release.
   /// </summary>
   public static IObservable<EventPattern<KeyEventArgs>> PreviewKeyUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<KeyEventHandler, KeyEventArgs>(
            h => source.PreviewKeyUp += h,
            h => source.PreviewKeyUp -= h);
   }

   /// <summary>
   /// This is the bubbling key release.
   /// </summary>
   public static IObservable<EventPattern<KeyEventArgs>> KeyUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<KeyEventHandler, KeyEventArgs>(
            h => source.KeyUp += h,
            h => source.KeyUp -= h);
   }

   /// <summary>
   /// KeyboardFocusChangedEventArgs carries OldFocus and NewFocus. A subscriber here can mark the
   /// event handled to block the change before it completes.
   /// </summary>
   public static IObservable<EventPattern<KeyboardFocusChangedEventArgs>> PreviewGotKeyboardFocusAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<KeyboardFocusChangedEventHandler, KeyboardFocusChangedEventArgs>(
            h => source.PreviewGotKeyboardFocus += h,
            h => source.PreviewGotKeyboardFocus -= h);
   }

   /// <summary>
   /// Unlike GotFocusAsObservable, this is tied to keyboard focus specifically. Its args name both
   /// the previous and the new focused elements.
   /// </summary>
   public static IObservable<EventPattern<KeyboardFocusChangedEventArgs>> GotKeyboardFocusAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<KeyboardFocusChangedEventHandler, KeyboardFocusChangedEventArgs>(
            h => source.GotKeyboardFocus += h,
            h => source.GotKeyboardFocus -= h);
   }

   /// <summary>
   /// This is the tunnelling notice that keyboard focus is leaving. Handling it here can keep focus
   /// in place.
   /// </summary>
   public static IObservable<EventPattern<KeyboardFocusChangedEventArgs>> PreviewLostKeyboardFocusAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<KeyboardFocusChangedEventHandler, KeyboardFocusChangedEventArgs>(
            h => source.PreviewLostKeyboardFocus += h,
            h => source.PreviewLostKeyboardFocus -= h);
   }

   /// <summary>
   /// This is the bubbling notice that keyboard focus has left.
   /// </summary>
   public static IObservable<EventPattern<KeyboardFocusChangedEventArgs>> LostKeyboardFocusAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<KeyboardFocusChangedEventHandler, KeyboardFocusChangedEventArgs>(
            h => source.LostKeyboardFocus += h,
            h => source.LostKeyboardFocus -= h);
   }

   /// <summary>
   /// This delivers composed text, such as one character or an IME result, in EventArgs.Text. It
   /// differs from key sequences, which report physical keys.
   /// </summary>
   public static IObservable<EventPattern<TextCompositionEventArgs>> PreviewTextInputAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<TextCompositionEventHandler, TextCompositionEventArgs>(
            h => source.PreviewTextInput += h,
            h => source.PreviewTextInput -= h);
   }

   /// <summary>
   /// This is the bubbling form of text input. It is suppressed if a preview subscriber marks the
   /// text handled.
   /// </summary>
   public static IObservable<EventPattern<TextCompositionEventArgs>> TextInputAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<TextCompositionEventHandler, TextCompositionEventArgs>(
            h => source.TextInput += h,
            h => source.TextInput -= h);
   }

   /// <summary>
   /// The two usings at the top alias QueryContinueDragEventArgs and QueryContinueDragEventHandler,
   /// which binds these generic arguments to the System.Windows types. Subscribers can set
   /// EventArgs.Action to continue, drop or cancel a drag started from this element.
   /// </summary>
   public static IObservable<EventPattern<QueryContinueDragEventArgs>> PreviewQueryContinueDragAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<QueryContinueDragEventHandler, QueryContinueDragEventArgs>(
            h => source.PreviewQueryContinueDrag += h,
            h => source.PreviewQueryContinueDrag -= h);
   }

   /// <summary>
   /// This is the bubbling drag-continuation query. It is raised repeatedly on the drag source
   /// while the drag is in progress.
   /// </summary>
   public static IObservable<EventPattern<QueryContinueDragEventArgs>> QueryContinueDragAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<QueryContinueDragEventHandler, QueryContinueDragEventArgs>(
            h => source.QueryContinueDrag += h,
            h => source.QueryContinueDrag -= h);
   }

   /// <summary>
   /// This is raised on the drag source so it can choose feedback, for example by setting a cursor
   /// and marking the args handled.
   /// </summary>
   public static IObservable<EventPattern<GiveFeedbackEventArgs>> PreviewGiveFeedbackAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<GiveFeedbackEventHandler, GiveFeedbackEventArgs>(
            h => source.PreviewGiveFeedback += h,
            h => source.PreviewGiveFeedback -= h);
   }

   /// <summary>
   /// This is the bubbling form of the drag-source feedback event.
   /// </summary>
   public static IObservable<EventPattern<GiveFeedbackEventArgs>> GiveFeedbackAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<GiveFeedbackEventHandler, GiveFeedbackEventArgs>(
            h => source.GiveFeedback += h,
            h => source.GiveFeedback -= h);
   }

   /// <summary>
   /// These drag sequences fire on this element as a drop target. EventArgs.Effects is writable to
   /// say which drop effects it accepts.
   /// </summary>
   public static IObservable<EventPattern<DragEventArgs>> PreviewDragEnterAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<DragEventHandler, DragEventArgs>(
            h => source.PreviewDragEnter += h,
            h => source.PreviewDragEnter -= h);
   }

   /// <summary>
   /// This is the bubbling notice that a drag has entered the element.
   /// </summary>
   public static IObservable<EventPattern<DragEventArgs>> DragEnterAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<DragEventHandler, DragEventArgs>(
            h => source.DragEnter += h,
            h => source.DragEnter -= h);
   }

   /// <summary>
   /// This fires repeatedly while a drag hovers over the element. One notification comes for each
   /// raised event, so per-event work should stay light.
   /// </summary>
   public static IObservable<EventPattern<DragEventArgs>> PreviewDragOverAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<DragEventHandler, DragEventArgs>(
            h => source.PreviewDragOver += h,
            h => source.PreviewDragOver -= h);
   }

   /// <summary>
   /// This is the bubbling form of drag hover.
   /// </summary>
   public static IObservable<EventPattern<DragEventArgs>> DragOverAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<DragEventHandler, DragEventArgs>(
            h => source.DragOver += h,
            h => source.DragOver -= h);
   }

   /// <summary>
   /// This is raised when a drag leaves the element without dropping.
   /// </summary>
   public static IObservable<EventPattern<DragEventArgs>> PreviewDragLeaveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<DragEventHandler, DragEventArgs>(
            h => source.PreviewDragLeave += h,
            h => source.PreviewDragLeave -= h);
   }

   /// <summary>
   /// This is the bubbling form of drag leave.
   /// </summary>
   public static IObservable<EventPattern<DragEventArgs>> DragLeaveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<DragEventHandler, DragEventArgs>(
            h => source.DragLeave += h,
            h => source.DragLeave -= h);
   }

   /// <summary>
   /// This is the tunnelling drop, raised before DropAsObservable's event. Its EventArgs.Data holds
   /// the dropped data.
   /// </summary>
   public static IObservable<EventPattern<DragEventArgs>> PreviewDropAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<DragEventHandler, DragEventArgs>(
            h => source.PreviewDrop += h,
            h => source.PreviewDrop -= h);
   }

   /// <summary>
   /// This is the bubbling drop. It is the usual place to read EventArgs.Data once preview
   /// subscribers have let it through.
   /// </summary>
   public static IObservable<EventPattern<DragEventArgs>> DropAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<DragEventHandler, DragEventArgs>(
            h => source.Drop += h,
            h => source.Drop -= h);
   }

   /// <summary>
   /// ContentElement declares the touch events with the generic EventHandler&lt;TouchEventArgs&gt;,
   /// so that type is the first generic argument, not a dedicated delegate type.
   /// EventArgs.TouchDevice identifies which finger or contact produced each notification.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> PreviewTouchDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.PreviewTouchDown += h,
            h => source.PreviewTouchDown -= h);
   }


   /// <summary>
   /// This is the bubbling touch contact. Several fingers on the element produce interleaved
   /// notifications, one per contact.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> TouchDownAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.TouchDown += h,
            h => source.TouchDown -= h);
   }


   /// <summary>
   /// This is the tunnelling touch movement, with one notification for each raised event for each
   /// contact.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> PreviewTouchMoveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.PreviewTouchMove += h,
            h => source.PreviewTouchMove -= h);
   }


   /// <summary>
   /// This is the bubbling touch movement. Group it by EventArgs.TouchDevice to follow one finger.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> TouchMoveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.TouchMove += h,
            h => source.TouchMove -= h);
   }


   /// <summary>
   /// This is the tunnelling lift of a touch contact.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> PreviewTouchUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.PreviewTouchUp += h,
            h => source.PreviewTouchUp -= h);
   }


   /// <summary>
   /// This is the bubbling lift of a touch contact. Together with TouchDownAsObservable it brackets
   /// one contact's lifetime.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> TouchUpAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.TouchUp += h,
            h => source.TouchUp -= h);
   }


   /// <summary>
   /// This is the touch analogue of mouse capture, raised for each touch device captured to this
   /// element.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> GotTouchCaptureAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.GotTouchCapture += h,
            h => source.GotTouchCapture -= h);
   }


   /// <summary>
   /// This is raised when a touch device's capture to this element ends.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> LostTouchCaptureAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.LostTouchCapture += h,
            h => source.LostTouchCapture -= h);
   }


   /// <summary>
   /// This is a direct event with no preview twin, raised when a contact moves into the element's
   /// bounds.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> TouchEnterAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.TouchEnter += h,
            h => source.TouchEnter -= h);
   }


   /// <summary>
   /// This is the direct counterpart of TouchEnterAsObservable. Like every sequence here, it stays
   /// subscribed to the element until its subscription is disposed.
   /// </summary>
   public static IObservable<EventPattern<TouchEventArgs>> TouchLeaveAsObservable(this ContentElement source)
   {
      return Observable
         .FromEventPattern<EventHandler<TouchEventArgs>, TouchEventArgs>(
            h => source.TouchLeave += h,
            h => source.TouchLeave -= h);
   }
}
