/*
 * Code-behind for a goods list page that passes UI events on to the commands of the
 * GoodsManagerViewModel bound as BindingContext, which is the state all handlers share. A "search"
 * message from that view model, or the search button, slides a search panel over the list. The
 * panel's bottom button copies the entry text into 关键字, closes the panel and reloads the list. As
 * rows appear they request thumbnails and, at the last row, more data. Tapping a row runs the edit
 * command. Tapping the brand and status pickers forces them open.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Xamarin.Essentials;
using Acr.UserDialogs;
using SkiaSharp;
using Frame;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsManagerView : BaseContentPage
    {
        #region 界面
        public GoodsManagerView()
        {
            InitializeComponent();          
            // Messages from any GoodsManagerViewModel other than the one currently bound are
            // ignored.
            MessagingCenter.Subscribe<GoodsManagerViewModel>(this, "search", sender => { if (sender == vm) ShowSearchLayout(); });
        }

        /// <summary>
        /// Null while BindingContext is not a GoodsManagerViewModel; the handlers below dereference
        /// it directly.
        /// </summary>
        GoodsManagerViewModel vm { get { return BindingContext as GoodsManagerViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Each newly bound view model receives this page's title bar view.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }
        #endregion

        #region 搜索功能
        /// <summary>
        /// 搜索界面
        /// </summary>
        private void ShowSearchLayout()
        {
            // Its grid row is zero high: the panel shows over the list in row 0.
            Grid.SetRow(SearchLayout, 0);
            // Showing resets the panel's translation to zero and sets a white background, undoing
            // the off-screen offset HideSearchLayout applies.
            Action action = () =>
            {
                SearchLayout.IsVisible = true;
                SearchLayout.TranslateTo(0, 0);
                SearchLayout.BackgroundColor = Color.White;
                SearchGrid.TranslateTo(0, 0);
            };

            // On Android the steps are queued to the main thread; on other platforms they run at
            // once on the calling thread.
            if (Device.RuntimePlatform == Device.Android)
                Device.BeginInvokeOnMainThread(action); 
            else
                action();          
        }
        /// <summary>
        /// 搜索界面
        /// </summary>
        private void HideSearchLayout()
        {
            // The panel goes back to row 1 and is shifted right by the page Width, so the next
            // show slides it in from the right.
            Action action = () =>
            {
                SearchLayout.IsVisible = false;
                Grid.SetRow(SearchLayout, 1);
                SearchLayout.TranslateTo(Width, 0);
                SearchLayout.BackgroundColor = Color.Transparent;
                SearchGrid.TranslateTo(Width, 0);
            };

            if (Device.RuntimePlatform == Device.Android)
                Device.BeginInvokeOnMainThread(action); 
            else
                action();
        }
        #endregion

        #region 页面事件
        /// <summary>
        /// 清除列表选中项
        /// </summary>
        private void Goods_listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {


            // Setting SelectedItem to null raises ItemSelected again. This check ends that second
            // call.
            if (((ListView)sender).SelectedItem == null)
                return;
            vm.EditGoods_Command.Execute(e.SelectedItem);
            ((ListView)sender).SelectedItem = null;
        }
        #region 上拉刷新
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // A row with a picture shows its thumbnail; the last row appearing loads the next page.
            if (((GoodsQuery)e.Item).图片ID != 0)
                vm.QueryImage_Command.Execute(e.Item);
            // With an empty list LastOrDefault returns null, which no appearing item equals, so no
            // load is triggered. The true argument differs from the false used by the search
            // actions.
            if (Equals(e.Item, vm.GoodsQueries.LastOrDefault()))
                vm.RefreshGoods_Command.Execute(true);
        }
        #endregion
        #endregion
        #region 搜索功能
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {         
            string keyword =  ((Entry)sender).Text;
            // Typing only shows or hides the clear button; the keyword is not applied until
            // Button_Clicked.
            if (string.IsNullOrWhiteSpace(keyword))
            {             
                btn_dele.IsVisible = false;
                return;
            }
            btn_dele.IsVisible = true;
            
        }
        protected void Search_Completed(object sender, EventArgs e)
        {            
            // Reloads with the current vm.关键字; unlike Button_Clicked, this does not copy the entry
            // text first.
            vm.RefreshGoods_Command.Execute(false);
        }

        void Btn_搜索_Tapped(object sender, EventArgs e)
        {
            // Behaves like Search_Completed: the list reloads with whatever keyword the view model
            // already holds.
            vm.RefreshGoods_Command.Execute(false);
        }

        // 没有图片的商品传 null：提示没有图片
        void Picture_Click(object sender, EventArgs e)
        {
            var goods = (GoodsQuery)((View)sender).BindingContext;
            vm.QueryPicture_Command.Execute(goods.图片ID == 0 ? null : goods);
        }
        #endregion
      
    #region 商品类型选取

    /// <summary>
    /// 关闭搜索界面
    /// </summary>
    private void CloseSearchLayout_Click(object sender, EventArgs e)
    {
        // Only hides the panel; the entry text is not copied to the keyword and the list is not
        // reloaded.
        HideSearchLayout();
    }
    /// <summary>
    /// 商品类别选取父菜单
    /// </summary>
    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
    }
    #endregion

        #region 点击删除按钮

        private void DeleteEntryText_Click(object sender, System.EventArgs e)
        {
            // Clearing the text raises TextChanged, and SearchEntry_TextChanged then hides
            // btn_dele.
            SearchEntry.Text = null;
        }
        #endregion


        #region 按钮事件
        //条码扫描
        private void ScanGoods_Command(object sender, EventArgs e)
        {
            // No argument is passed to the scan command.
            vm.ScanGoods_Command.Execute(null);
        }
        /// <summary>
        /// 搜索
        /// </summary>
        private void SearchGoods_Command(object sender, EventArgs e)
        {
            // Opens the same panel that the view model's "search" message opens.
            ShowSearchLayout();
        }
        #endregion

        #region 品牌条件        
        /// <summary>
        /// 品牌显示列表
        /// </summary>

        private void Picker_品牌Tapped(object sender, EventArgs e)
        {
            try
            {
                Picker_品牌.Focus();
                // Focus alone may not open the picker on Android, so the picker's OnClicked is
                // found by name and invoked where the picker has one. Any other failure is shown
                // as a tip.
                if (Device.RuntimePlatform == Device.Android)
                    Picker_品牌.GetType().GetRuntimeMethod("OnClicked", Type.EmptyTypes)?.Invoke(Picker_品牌, null);
            }
            catch (Exception exception) { Service_对话框.Toast(exception.Message); }

        }
        #endregion

        #region 商品状态
        /// <summary>
        /// 打开商品选择框
        /// </summary>
        private void Picker_下架状态Tapped(object sender, EventArgs e)
        {
            try
            {
                Picker_下架状态.Focus();
                // Uses the same reflection call as the brand picker. If the method is missing, the
                // null-conditional call skips Invoke.
                if (Device.RuntimePlatform == Device.Android)
                    Picker_下架状态.GetType().GetRuntimeMethod("OnClicked", Type.EmptyTypes)?.Invoke(Picker_下架状态, null);
            }
            catch (Exception exception) { Service_对话框.Toast(exception.Message); }

        }
        #endregion
        #region 底部选项
        private void Button_Clicked(object sender, EventArgs e)
        {
            // The entry text becomes the keyword; the panel then closes and the list reloads from
            // page 1.
            vm.关键字 = SearchEntry.Text;
            // The keyword is set before the reload, so the refresh command reads the new value.
            HideSearchLayout();
            vm.RefreshGoods_Command.Execute(false);
        }      
        #endregion
    }
}
