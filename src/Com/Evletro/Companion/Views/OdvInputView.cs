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

        public Entry Entry { get; }

        /// <summary>The user finished typing the name.</summary>
        public event EventHandler Completed;

        public OdvInputView(string placeholder)
        {
            Entry = new Entry { Placeholder = placeholder };
            Entry.SetBinding(Entry.TextColorProperty, new Binding(nameof(TextColor), source: this));
            Entry.SetBinding(BackgroundColorProperty, new Binding(nameof(InputBackgroundColor), source: this));
            var frame = new Frame { Content = Entry, Padding = 2, HasShadow = false };
            frame.SetBinding(Frame.BorderColorProperty, new Binding(nameof(BorderColor), source: this));
            Content = frame;

            Entry.Focused += (sender, e) => SetStyle("OdvInputViewSelected");
            Entry.Unfocused += (sender, e) => SetStyle("OdvInputViewUnselected");
            Entry.Completed += (sender, e) => Completed?.Invoke(this, EventArgs.Empty);
            SetStyle("OdvInputViewUnselected");
        }

        public string Text
        {
            get => Entry.Text;
            set => Entry.Text = value;
        }

        private void SetStyle(string key)
        {
            Style = Application.Current.Resources[key] as Style;
        }
    }
}
