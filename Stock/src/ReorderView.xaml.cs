/*
 * Code-behind for a page that shows the home-screen menu entries in a list, saves their order, and
 * then closes.
 */
using Frame;
using Business;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;

namespace Stock 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReorderView :BaseContentPage
    {
        /// <summary>
        /// Home-screen menu entries bound to the list; this collection is what gets saved.
        /// </summary>
        ObservableCollection<MenuButtonRight> MenuButtonList;

        public ReorderView()
        {
            InitializeComponent();
            MenuButtonList = new ObservableCollection<MenuButtonRight>();
            MenuButtonList.AddRange(Biz_操作员和权限.Instance.Get_ShouYe_MenuButtonRight());
            list.ItemsSource = MenuButtonList;            
        }

        /// <summary>
        /// 把顺序保存
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            // Saves the collection's current order. The page is then closed only when it is bound
            // to a ReorderViewModel; otherwise it stays open.
            Biz_操作员和权限.Instance.Set_ShouYe_MenubuttonRight(MenuButtonList);
            
            if (this.BindingContext != null && this.BindingContext.GetType() == typeof(ReorderViewModel))
            {
                ((ReorderViewModel)this.BindingContext).Close();
            }
        }
    }
}
