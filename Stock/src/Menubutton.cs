/*
 * Two tappable views built in code. Menubutton stacks an image over a label and raises click with
 * itself as sender, so handlers can read its Tag; MyImageButton is a padded label that raises
 * click with its text.
 */
using System;
using Xamarin.Forms;

namespace Stock
{
    /// <summary>
    /// 首页功能按钮：图片和标题，点击时触发 click（Tag 放对应的 MenuButtonRight）
    /// </summary>
    public class Menubutton : ContentView
    {
        public delegate void ClickHandler(object sender);
        public event ClickHandler click;

        readonly Image image = new Image { HeightRequest = 40 };
        readonly Label label = new Label { FontSize = 13, HorizontalOptions = LayoutOptions.Center };
        string imageSource;

        public object Tag { get; set; }
        public string ImageSource { get { return imageSource; } set { imageSource = value; image.Source = value; } }
        /// <summary>
        /// The setter applies one value to all four margins; the getter reads back only the left
        /// one, truncated to int.
        /// </summary>
        public int ImagePadding { get { return (int)image.Margin.Left; } set { image.Margin = value; } }
        public string Title { get { return label.Text; } set { label.Text = value; } }

        public Menubutton()
        {
            var tap = new TapGestureRecognizer();
            // The ?. makes a tap with no subscriber do nothing.
            tap.Tapped += (s, e) => click?.Invoke(this);
            GestureRecognizers.Add(tap);
            Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { image, label } };
        }
    }

    /// <summary>
    /// 侧边菜单项：点击时把自己的文字交给 click
    /// </summary>
    public class MyImageButton : ContentView
    {
        public event Action<string> click;
        readonly Label label = new Label { FontSize = 15, Margin = new Thickness(20, 12) };

        public string Text { get { return label.Text; } set { label.Text = value; } }

        public MyImageButton()
        {
            var tap = new TapGestureRecognizer();
            // Text is read at tap time, so handlers receive whatever the label shows at that
            // moment.
            tap.Tapped += (s, e) => click?.Invoke(Text);
            GestureRecognizers.Add(tap);
            Content = label;
        }
    }
}
