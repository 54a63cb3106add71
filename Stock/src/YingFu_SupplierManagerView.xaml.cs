/*
 * Code-behind for a supplier list page that forwards selections, searches and scroll-end paging to
 * its view model and slides a search panel in or out. The panel is shown by moving SearchLayout to
 * grid row 0 and hidden in row 1, with isShow recording which. A "SupplierSearchCond" message from
 * the view model toggles it too.
 */
using System;
using System.Linq;
using Frame;
using Xamarin.Forms;

namespace Stock
{
	public partial class YingFu_SupplierManagerView : BaseContentPage
	{
		/// <summary>
		/// Must change together with SearchLayout's row, or the next toggle moves the panel the
		/// wrong way.
		/// </summary>
		bool isShow = false;
		public YingFu_SupplierManagerView()
		{
			InitializeComponent();
			this.HeightRequest = App.ScreenHeight - 60;
			MessagingCenter.Unsubscribe<YingFu_SupplierManagerViewModel>(this, "InitEvent");
			MessagingCenter.Subscribe<YingFu_SupplierManagerViewModel>(this, "SupplierSearchCond", async sender =>
			{
				OpenOrCloseSearch_Click(null, null);
			});

		}
		protected override void OnAppearing()
		{
			YingFu_SupplierManagerViewModel model = ((YingFu_SupplierManagerViewModel)this.BindingContext);
			model.TitleView = TopTitleBtnView;
			myListView.ItemAppearing += ListView_ItemAppearing;
		}

		//选中供应商
		private void myListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			if (e.SelectedItem == null)
			{
				return;
			}
			((YingFu_SupplierManagerViewModel)this.BindingContext).SelectSupplier_Command.Execute(e.SelectedItem);
			// Clearing the selection lets the same supplier be chosen again; the resulting null
			// event returns at the guard above.
			myListView.SelectedItem = null;
		}

		//关闭右侧搜索区域
		void CloseSearchLayout(object sender, EventArgs e)
		{
			Grid.SetRow(SearchLayout, 1);
			isShow = false;
		}
		//打开关闭搜索区域
		void OpenOrCloseSearch_Click(object sender, EventArgs e)
		{
			if (isShow)
			{
				Grid.SetRow(SearchLayout, 1);
				isShow = false;
			}
			else
			{
				Grid.SetRow(SearchLayout, 0);
				isShow = true;
			}

		}
		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{

		}

		private void Image_运算符_Tapped(object sender, EventArgs e)
		{
			Picker_运算符.Focus();
		}

		void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
		{
			YingFu_SupplierManagerViewModel viewModel = (YingFu_SupplierManagerViewModel)this.BindingContext;
			if (viewModel.suppliers!=null && (object)viewModel.suppliers.Last() == e.Item )
			{
				// A list shorter than one page length means no further page is requested.
				if (viewModel.suppliers.Count >= global_Set.Instance.页长)
				{
					viewModel.RefreshSupplier_Command.Execute(true);
				}
			}
		}

		//查询按钮
		private void btn_查询_Clicked(object sender, EventArgs e)
		{

			YingFu_SupplierManagerViewModel viewModel = (YingFu_SupplierManagerViewModel)this.BindingContext;

			// Passes false here, whereas the scroll-end path passes true.
			viewModel.RefreshSupplier_Command.Execute(false);
			//页面开关
			CloseSearchLayout(null, null);
		}

	}
}
