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
using Stock.图片处理;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsManagerView : BaseContentPage
    {
        #region 界面
        public GoodsManagerView()
        {
            InitializeComponent();          
            // The later casts to GoodsViewModel rely on this context. It is set after
            // InitializeComponent so the bindings made there resolve against it.
            BindingContext = GoodsViewModel.GoodsModel();
        }
        #endregion

        #region 页面方法属性
        public CollectionLastCancellationToken GoodsCollectionLastCancellationToken = new CollectionLastCancellationToken();
        /// <summary>
        /// 显示搜索结果
        /// </summary>
        /// <param name="InitializePage">是否从第一页重新加载</param>
        private async void LoadNextPage(bool InitializePage = false)
        {
            try
            {
                var ViewModel = ((GoodsViewModel)BindingContext);
                // A fresh search goes back to page 1 and clears the shown rows. Otherwise paging
                // stops once IsLoadAll is set. If not, NowPage is raised before SearchGoods runs,
                // so the query reads the new page number.
                if (InitializePage)
                {                  
                    ViewModel.GoodsQueries.Clear();
                    ViewModel.NowPage = 1;
                    ViewModel.IsLoadAll = false;
                }
                else if (ViewModel.IsLoadAll) return;
                else ViewModel.NowPage += 1;

                // The loading overlay's token cancels this fetch. The next call cancels whatever
                // load was still running before this one starts.
                var TokenSource = await GetSynchronizeObject().ShowLoadingSyaAsync();               
                GoodsCollectionLastCancellationToken.CancellationAndCreateToken();
          
                
                // Page 1 replaces both Goods and GoodsQueries. Later pages only append to
                // GoodsQueries, so Goods keeps the first page's result.
                if (InitializePage)
                {
                    var Goods = await ViewModel.SearchGoods(TokenSource.Token);
                    ViewModel.Goods = Goods;
                    ViewModel.GoodsQueries = ViewModel.InitializeGoods(Goods);
                }
                else
                {
                    var Goods = await ViewModel.SearchGoods(TokenSource.Token);
                    foreach (IBase data in Goods)
                        ViewModel.GoodsQueries.Add(data);
                }               
                TokenSource.Dispose();
                
                #region 完成加载以后

                // LoadAll runs only after the rows are in place, so the footer flag reflects the
                // finished page. On Android it is posted to the main thread.
                Action action = () =>
                {
                    ViewModel.LoadAll();
                };


                if (Device.RuntimePlatform == Device.Android)
                    Device.BeginInvokeOnMainThread(action);
                else
                    action();
          
                #endregion
            }
            catch (OperationCanceledException exception)
            {
                // Cancelling the overlay lands here with a fixed tip rather than the exception
                // text.
                SynchronizeObject.TipAlert("停止加载");
            }
            catch (Exception exception)
            {
                TipAlert(exception.Message);
            }
        }

        #endregion

        #region 搜索功能
        /// <summary>
        /// 搜索界面
        /// </summary>
        private void ShowSearchLayout()
        {
            // The panel is sized to the whole page right before it slides in. Its grid row is zero
            // high, so without these bounds it would have no area.
            AbsoluteLayout.SetLayoutBounds(SearchLayout,
                new Rectangle(0, 0, Width-0, Height-0));
            Action action = () =>
            {
                SearchLayout.IsVisible = true;
                SearchLayout.TranslateTo(0, 0);
                SearchLayout.BackgroundColor = Color.White;
                SearchGrid.TranslateTo(0, 0);
            };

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
            Action action = () =>
            {
                SearchLayout.IsVisible = false;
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
        /// 进入列表
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                var NotifyView = Frame.PubHelper.GetMenuPage<NotifyView>();
                Action action = () =>
                {
                    NotifyView.OnShow();
                };
                if (Device.RuntimePlatform == Device.Android)
                    Device.BeginInvokeOnMainThread(action);
                else
                    action();
                // The filter pickers are filled only while List is empty, so returning to the page
                // keeps the chosen filters.
                if (List.List.Count == 0)
                {
                    SetSelectClassModels(new string[] { "<无>" }, 0);
                    SetGoodsState(new string[] { "全部", "在售", "下架" }, 0);
                    await GetBrandModelsAsync(new string[] { "<无>" }, 0);
                }
            }
            catch (Exception exception)
            {
                SynchronizeObject.TipAlert(exception.Message);

            }

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            var NotifyView=Frame.PubHelper.GetMenuPage<NotifyView>();
            Action action = () =>
            {
                NotifyView.OnHide();
            };
            if (Device.RuntimePlatform == Device.Android)
                Device.BeginInvokeOnMainThread(action);
            else
                action();
        }
        /// <summary>
        /// 清除列表选中项
        /// </summary>
        private void Goods_listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {


            // Setting SelectedItem to null raises ItemSelected again. This check ends that second
            // call.
            if (((ListView)sender).SelectedItem == null)
                return;
            ((ListView)sender).SelectedItem = null;
        }
        #region 上拉刷新
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {           
            try
            {              
                var viewModel = this.BindingContext as GoodsViewModel;
                // Only the item equal to the last entry of Goods triggers the next page. Other
                // rows appearing do nothing.
                if (Equals(e.Item, viewModel.Goods.LastOrDefault()))
                {
                    LoadNextPage();
                }
            }
            catch (Exception exception)
            {
                Action action = () =>
                {
                    FramePubFunction.TipAlert(exception.Message);
                };
                if (Device.RuntimePlatform == Device.Android)
                    Device.BeginInvokeOnMainThread(action);
                else
                    action();                
            }
        }
        #endregion
        #endregion
        #region 搜索功能
        private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {         
            var ViewModel = this.BindingContext as GoodsViewModel;

            string keyword =  ((Entry)sender).Text;
            if (string.IsNullOrWhiteSpace(keyword))
            {             
                btn_dele.IsVisible = false;
                return;
            }
            btn_dele.IsVisible = true;
            
        }
        protected void Search_Completed(object sender, EventArgs e)
        {            
            LoadNextPage(true);
        }
        #endregion
      
    #region 商品类型选取

    /// <summary>
    /// 关闭搜索界面
    /// </summary>
    private void CloseSearchLayout_Click(object sender, EventArgs e)
    {
        HideSearchLayout();
    }
    /// <summary>
    /// 商品类别选取父菜单
    /// </summary>
    private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        Frame.PubHelper.InstantiationMenuPage(MenuTopName, "商品分类选择界面");
    }
    #endregion

    #region 扫描条码
        private async void Scancode()
        {
            try
            {
                //放回数据
                var result = await BarcodeScanner.Scan();

                // The scanner returns "-1" when the scan is cancelled. Only that value takes this
                // branch.
                if (result == "-1")                
                    SynchronizeObject.TipAlert("取消扫描，执行其他功能。", 1000);
                else
                { 
                    Action action = () =>
                    {
                        SearchEntry.Text = result;
                    };
                    if (Device.RuntimePlatform == Device.Android)
                        Device.BeginInvokeOnMainThread(action);
                    else
                        action();
                        // Scanning the same code again does not reload when rows are already
                        // shown. An empty list or a new code starts from page 1.
                        if (((GoodsViewModel)BindingContext).GoodsQueries.Count == 0 || keywords != result)
                    {
                        keywords = result;
                        LoadNextPage(true);
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                SynchronizeObject.TipAlert(e.Message);
            }
        }
        #endregion
    
        #region 点击删除按钮

        private void DeleteEntryText_Click(object sender, System.EventArgs e)
        {
            SearchEntry.Text = null;
        }
        #endregion


        #region 按钮事件
        //条码扫描
        private void ScanGoods_Command(object sender, EventArgs e)
        {
            Scancode();
        }
        /// <summary>
        /// 搜索
        /// </summary>
        private void SearchGoods_Command(object sender, EventArgs e)
        {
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
                // found by name and invoked. If that lookup finds nothing, the exception is shown
                // as a tip.
                if (Device.RuntimePlatform == Device.Android)
                    Picker_品牌.GetType().GetRuntimeMethod("OnClicked", null).Invoke(Picker_品牌, null);
            }
            catch (Exception exception) { TipAlert(exception.Message); }

        }
        public async void SetBrand(Brand brand)
        {

            var ViewModel = (GoodsViewModel)this.BindingContext;
            // Choosing the brand that is already selected does nothing. A new brand drops cached
            // list 2 and reloads the brand choices with the chosen name at index 1.
            if (ViewModel.品牌List_Now.Code != brand.Code)
            {                
                ViewModel.品牌List_Now = brand;              
                SourceFreshReleaseList<List<IBase>, IBase>.ClearDictionary(2);
                await GetBrandModelsAsync(new string[] { ViewModel.品牌List_Now.名称 }, 1);
            }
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
                if (Device.RuntimePlatform == Device.Android)
                    Picker_下架状态.GetType().GetRuntimeMethod("OnClicked", null).Invoke(Picker_下架状态, null);
            }
            catch (Exception exception) { TipAlert(exception.Message); }

        }
        public async void SetState(string state)
        {
            
             var ViewModel = (GoodsViewModel)this.BindingContext;
            // Only a real change of status reloads. The brand list is rebuilt first, then the
            // goods list restarts from page 1.
            if (ViewModel.商品状态List_Now != state)
            {               
                ViewModel.商品状态List_Now = state;
                await GetBrandModelsAsync(new string[] { ViewModel.品牌List_Now.名称 }, 1);
                LoadNextPage(true);
            }
           
        }
        #endregion
        #region 底部选项
        private async void Button_Clicked(object sender, EventArgs e)
        {
            
            var ViewModel = (GoodsViewModel)this.BindingContext;
            // The entry text becomes the keyword before the totals are queried. The panel then
            // closes and the list reloads from page 1.
            ViewModel.关键字 = SearchEntry.Text;
          
            var TokenSource = await GetSynchronizeObject().ShowLoadSyaAsync();
            await ViewModel.SearchTotalAndSetList();
            TokenSource.Dispose();
            HideSearchLayout();
            LoadNextPage(true);
        }      
        #endregion
    }
}
