/*
 * Tappable checkbox drawn as a text glyph, with a two-way bindable Checked value and an event
 * raised on change.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 点一下勾选、再点一下取消的复选框（Checked 可双向绑定）
    /// </summary>
    public class CheckBox : ContentView
    {
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CheckBox), false,
            BindingMode.TwoWay, propertyChanged: (b, o, n) => ((CheckBox)b).OnCheckedChanged((bool)n));

        public bool Checked { get { return (bool)GetValue(CheckedProperty); } set { SetValue(CheckedProperty, value); } }

        public event EventHandler<bool> CheckedChanged;

        readonly Label box = new Label { Text = "☐" };

        public CheckBox()
        {
            var tap = new TapGestureRecognizer();
            // Toggling through the property, not the label, makes the binding, the glyph and
            // CheckedChanged all follow the tap.
            tap.Tapped += (s, e) => Checked = !Checked;
            GestureRecognizers.Add(tap);
            Content = box;
        }

        /// <summary>
        /// Runs from the property-changed callback, so it handles taps and values set by code or
        /// binding alike.
        /// </summary>
        void OnCheckedChanged(bool value)
        {
            box.Text = value ? "☑" : "☐";
            CheckedChanged?.Invoke(this, value);
        }
    }
}
