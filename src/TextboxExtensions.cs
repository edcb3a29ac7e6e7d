/*
 * Adds an attached Placeholder property for a TextBox. It writes the placeholder into Text when
 * the box loses focus empty or blank, and clears it again on focus. The placeholder lives in Text
 * itself, so code that reads Text gets the placeholder string while it is shown.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfApp2
{
    public static class TextboxExtensions
    {
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(TextboxExtensions),
                new PropertyMetadata(null, PlaceholderChanged));

        /// <summary>
        /// Unhooks both handlers first so repeated changes never attach them twice. A null value
        /// leaves them unhooked. A new value fills an unfocused box at once.
        /// </summary>
        private static void PlaceholderChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {

            var textbox = dependencyObject as TextBox;
            if (textbox == null)
            {
                return;
            }

            textbox.LostFocus -= OnLostFocus;
            textbox.GotFocus -= OnGotFocus;

            if (args.NewValue != null)
            {
                textbox.GotFocus += OnGotFocus;
                textbox.LostFocus += OnLostFocus;
                if (!textbox.IsFocused)
                {
                    OnLostFocus(textbox, null);
                }
            }
        }

        private static void OnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            var textBox = sender as TextBox;
            // Whitespace-only text also counts as empty and is replaced by the placeholder.
            if (string.IsNullOrEmpty(textBox.Text) || string.IsNullOrWhiteSpace(textBox.Text))
            {
                textBox.Text = GetPlaceholder(textBox);
            }
        }

        private static void OnGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            var textBox = sender as TextBox;
            var placeholderText = GetPlaceholder(textBox);
            // Text the user typed that equals the placeholder is cleared too, because the check
            // only compares strings.
            if (textBox.Text == placeholderText)
            {
                textBox.Text = string.Empty;
            }
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetPlaceholder(DependencyObject element, string value)
        {
            element.SetValue(PlaceholderProperty, value);
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static string GetPlaceholder(DependencyObject element)
        {
            return (string)element.GetValue(PlaceholderProperty);
        }
    }
}
