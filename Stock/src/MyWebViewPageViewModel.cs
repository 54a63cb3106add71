/*
 * Keeps the address for the in-app web page. It is set from the navigation data and raised as a
 * property change so the bound view picks it up.
 */
using Frame;

namespace Stock
{
    /// <summary>
    /// 软件内网页（购买软件页的淘宝店、官网）
    /// </summary>
    public class MyWebViewPageViewModel : ViewModelBase
    {
        private string _Url;
        public string Url
        {
            get { return _Url; }
            set { _Url = value; OnPropertyChanged("Url"); }
        }

        public override void InitializeAsync(object navigationData)
        {
            // Navigation data that is not a string leaves Url null.
            Url = navigationData as string;
        }
    }
}
