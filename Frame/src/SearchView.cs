/*
 * Wraps an Entry and a 搜索 button in one horizontal row and exposes them through bindable
 * properties. The entry's text is two-way bound to TextValue and its placeholder to
 * PlaceholderText, so outside bindings reach the inner control through this view. Pressing enter
 * and clicking the button both go through Search, which runs SearchCommand with a null parameter.
 * The entry's TextChanged is raised again with this view as the sender.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 搜索框：输入文字（TextValue 双向绑定），回车或点搜索执行 SearchCommand
    /// </summary>
    public class SearchView : ContentView
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchView));
        public static readonly BindableProperty TextValueProperty = BindableProperty.Create(nameof(TextValue), typeof(string), typeof(SearchView), "", BindingMode.TwoWay);
        /// <summary>
        /// Focuses the entry only when the value becomes true. The change callback fires only on a
        /// real change, so focusing again needs the value set to false and then back to true.
        /// </summary>
        public static readonly BindableProperty FocusCursorProperty = BindableProperty.Create(nameof(FocusCursor), typeof(bool), typeof(SearchView), false,
            propertyChanged: (b, o, n) => { if ((bool)n) ((SearchView)b).entry.Focus(); });
        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(SearchView), "");

        public ICommand SearchCommand { get { return (ICommand)GetValue(SearchCommandProperty); } set { SetValue(SearchCommandProperty, value); } }
        public string TextValue { get { return (string)GetValue(TextValueProperty); } set { SetValue(TextValueProperty, value); } }
        public bool FocusCursor { get { return (bool)GetValue(FocusCursorProperty); } set { SetValue(FocusCursorProperty, value); } }
        public string PlaceholderText { get { return (string)GetValue(PlaceholderTextProperty); } set { SetValue(PlaceholderTextProperty, value); } }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        readonly Entry entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };

        public SearchView()
        {
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(TextValue), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(PlaceholderText), source: this));
            entry.TextChanged += (s, e) => TextChanged?.Invoke(this, e);
            entry.Completed += (s, e) => Search();
            var button = new Button { Text = "搜索" };
            button.Clicked += (s, e) => Search();
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, button } };
        }

        void Search()
        {
            // Does nothing when no command is bound or when CanExecute(null) returns false.
            if (SearchCommand?.CanExecute(null) == true) SearchCommand.Execute(null);
        }
    }
}
