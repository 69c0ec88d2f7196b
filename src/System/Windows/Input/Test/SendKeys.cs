/*
 * Simulates one key press on a WPF element by raising the keyboard routed events directly on it:
 * PreviewKeyDown, KeyDown if the preview was not handled, PreviewTextInput and TextInput when the
 * key is still unhandled and has text, then KeyUp. KeyText supplies that text, and
 * ModifierKeyboard is the device attached to every event so the requested modifiers read as held.
 */
namespace System.Windows.Input.Test
{
    /// <summary>
    /// Sends a key press to an element as if it came from the keyboard: the key events first,
    /// then the text the key types when nothing handled them.
    /// </summary>
    public static class SendKeys
    {
        public static void Send(UIElement element, Key key, ModifierKeys modifiers)
        {
            KeyboardDevice keyboard = new ModifierKeyboard(modifiers);
            // FromVisual returns null for an element not shown in a window or other source.
            PresentationSource source = PresentationSource.FromVisual(element);
            KeyEventArgs down = new KeyEventArgs(keyboard, source, Environment.TickCount, key) { RoutedEvent = Keyboard.PreviewKeyDownEvent };
            element.RaiseEvent(down);
            if (!down.Handled)
            {
                // Reusing the args means a KeyDown handler's Handled flag is what the text step
                // checks.
                down.RoutedEvent = Keyboard.KeyDownEvent;
                element.RaiseEvent(down);
            }
            string text = KeyText(key);
            if (!down.Handled && text != null)
            {
                TextComposition composition = new TextComposition(InputManager.Current, element, text);
                element.RaiseEvent(new TextCompositionEventArgs(keyboard, composition) { RoutedEvent = TextCompositionManager.PreviewTextInputEvent });
                element.RaiseEvent(new TextCompositionEventArgs(keyboard, composition) { RoutedEvent = TextCompositionManager.TextInputEvent });
            }
            element.RaiseEvent(new KeyEventArgs(keyboard, source, Environment.TickCount, key) { RoutedEvent = Keyboard.KeyUpEvent });
        }

        private static string KeyText(Key key)
        {
            if (key >= Key.A && key <= Key.Z)
            {
                // Letters come out as capitals whether or not Shift is asked for, and Shift+D1
                // still gives 1; Key.D0 to Key.D9 and NumPad0 to NumPad9 are contiguous in the
                // enum.
                return key.ToString();
            }
            if (key >= Key.D0 && key <= Key.D9)
            {
                return ((int)(key - Key.D0)).ToString();
            }
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return ((int)(key - Key.NumPad0)).ToString();
            }
            return key == Key.Space ? " " : null;
        }

        /// <summary>
        /// A keyboard whose Shift, Ctrl and Alt keys read as held down as the caller asked.
        /// </summary>
        private class ModifierKeyboard : KeyboardDevice
        {
            private readonly ModifierKeys modifiers;

            public ModifierKeyboard(ModifierKeys modifiers) : base(InputManager.Current)
            {
                this.modifiers = modifiers;
            }

            protected override KeyStates GetKeyStatesFromSystem(Key key)
            {
                ModifierKeys held = key == Key.LeftShift || key == Key.RightShift ? ModifierKeys.Shift
                    : key == Key.LeftCtrl || key == Key.RightCtrl ? ModifierKeys.Control
                    : key == Key.LeftAlt || key == Key.RightAlt ? ModifierKeys.Alt : ModifierKeys.None;
                // Only Shift, Ctrl and Alt can read as down; KeyEventArgs.KeyboardDevice.Modifiers
                // reports them, while the static Keyboard.Modifiers still reads the real keyboard.
                return held != ModifierKeys.None && (modifiers & held) == held ? KeyStates.Down : KeyStates.None;
            }
        }
    }
}
