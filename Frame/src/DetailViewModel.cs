/*
 * View model that takes a DetailContent as navigation data and copies its title and text into
 * bindable properties.
 */
namespace Frame
{
    /// <summary>
    /// DetailLabel 点开的小窗口：显示一项的全部内容
    /// </summary>
    public class DetailViewModel : ViewModelBase
    {
        string _Content;
        public string Content { get { return _Content; } set { _Content = value; OnPropertyChanged("Content"); } }

        public override void InitializeAsync(object navigationData)
        {
            // Any other navigation data, including null, leaves Title and Content as they were.
            if (navigationData is DetailContent detail)
            {
                Title = detail.Title;
                Content = detail.Content;
            }
        }
    }

    /// <summary>
    /// Immutable pair: both properties are get-only and set once in the constructor.
    /// </summary>
    public class DetailContent
    {
        public DetailContent(string title, string content)
        {
            Title = title;
            Content = content;
        }
        public string Title { get; }
        public string Content { get; }
    }
}
