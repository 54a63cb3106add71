/*
 * Holds one menu button's display and permission settings as bindable properties. Each setter
 * stores the value and raises PropertyChanged with the property name written as a string, so
 * renaming a property means changing that string too, or bound views stop updating.
 */
using Xamarin.Forms;

namespace Business
{
    /// <summary>
    /// 菜单按钮及其权限：标题、打开的视图模型（类型名）、分组和服务端权限ID
    /// </summary>
    public class MenuButtonRight : BindableObject
    {
        /// <summary>
        /// Fields start at their defaults, so a new button has ServiceRightID 0 and IsShowMain
        /// false until they are set.
        /// </summary>
        private int _MenubuttonRightID;
        private string _Title;
        private string _ViewModel;
        private string _ImageSource;
        private MenuButtonType _ButtonType;
        private MenuButtonType2 _ButtonType2;
        private MenuButton_菜单或业务 _MenuButton_菜单或业务;
        private int _ServiceRightID;
        private bool _IsShowMain;

        /// <summary>
        /// Setters notify even when the new value equals the old one.
        /// </summary>
        public int MenubuttonRightID { get { return _MenubuttonRightID; } set { _MenubuttonRightID = value; OnPropertyChanged("MenubuttonRightID"); } }

        public string Title { get { return _Title; } set { _Title = value; OnPropertyChanged("Title"); } }

        /// <summary>
        /// 视图模型的类型名（带程序集名，供 Type.GetType 使用）
        /// </summary>
        public string ViewModel { get { return _ViewModel; } set { _ViewModel = value; OnPropertyChanged("ViewModel"); } }

        public string ImageSource { get { return _ImageSource; } set { _ImageSource = value; OnPropertyChanged("ImageSource"); } }

        public MenuButtonType ButtonType { get { return _ButtonType; } set { _ButtonType = value; OnPropertyChanged("ButtonType"); } }

        public MenuButtonType2 ButtonType2 { get { return _ButtonType2; } set { _ButtonType2 = value; OnPropertyChanged("ButtonType2"); } }

        public MenuButton_菜单或业务 MenuButton_菜单或业务 { get { return _MenuButton_菜单或业务; } set { _MenuButton_菜单或业务 = value; OnPropertyChanged("MenuButton_菜单或业务"); } }

        /// <summary>
        /// 服务端权限ID，0 表示不需要权限
        /// </summary>
        public int ServiceRightID { get { return _ServiceRightID; } set { _ServiceRightID = value; OnPropertyChanged("ServiceRightID"); } }

        /// <summary>
        /// 是否显示在首页
        /// </summary>
        public bool IsShowMain { get { return _IsShowMain; } set { _IsShowMain = value; OnPropertyChanged("IsShowMain"); } }
    }
}
