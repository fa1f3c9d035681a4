/*
 * Wraps an Entry in a Frame and exposes three bindable colours that the inner views bind to. A
 * style that sets InputBackgroundColor, BorderColor or TextColor on this view therefore recolours
 * the entry and the frame. Focus changes swap this view's style between the two resource styles.
 * The entry's Completed is raised again as this view's Completed, with this view as sender, and
 * Text reads and writes the entry directly.
 */
using System;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Views
{
    /// <summary>
    /// A stop-name input. Styled OdvInputViewSelected while it has the focus, OdvInputViewUnselected
    /// otherwise.
    /// </summary>
    public class OdvInputView : ContentView
    {
        public static readonly BindableProperty InputBackgroundColorProperty = BindableProperty.Create(nameof(InputBackgroundColor), typeof(Color), typeof(OdvInputView), Color.Default);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(OdvInputView), Color.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(OdvInputView), Color.Default);

        public Color InputBackgroundColor { get => (Color)GetValue(InputBackgroundColorProperty); set => SetValue(InputBackgroundColorProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        private readonly Entry _entry;

        /// <summary>The user finished typing the name.</summary>
        public event EventHandler Completed;

        public OdvInputView(string placeholder)
        {
            _entry = new Entry { Placeholder = placeholder };
            // The bindings name this view as their source, so they work without a BindingContext
            // on the entry.
            _entry.SetBinding(Entry.TextColorProperty, new Binding(nameof(TextColor), source: this));
            _entry.SetBinding(BackgroundColorProperty, new Binding(nameof(InputBackgroundColor), source: this));
            var frame = new Frame { Content = _entry, Padding = 2, HasShadow = false };
            frame.SetBinding(Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            Content = frame;

            _entry.Focused += (sender, e) => SetStyle("OdvInputViewSelected");
            _entry.Unfocused += (sender, e) => SetStyle("OdvInputViewUnselected");
            _entry.Completed += (sender, e) => Completed?.Invoke(this, EventArgs.Empty);
            // Applies the unfocused style at once, so Application.Current must already hold its
            // resources when the view is built.
            SetStyle("OdvInputViewUnselected");
        }

        public string Text
        {
            get => _entry.Text;
            set => _entry.Text = value;
        }

        private void SetStyle(string key)
        {
            Style = Application.Current.Resources[key] as Style;
        }
    }
}
