/*
 * Code-behind for a Xamarin.Forms page whose BindingContext is a QueryZhangOutViewModel; it shows
 * query results in a list and can show or hide a search panel. OnAppearing sets default dates and
 * wires event handlers. It treats a start date of 1900-01-01 as the sign that this setup has not
 * run yet. Scrolling to the end, changing a date, the search button and the time-unit picker all
 * hand off to view-model commands. The isShow flag records whether SearchLayout is currently
 * expanded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QueryZhangOutView : Frame.BaseContentPage
	{
		/// <summary>
		/// True while SearchLayout sits at row 1 spanning 2 rows; each open or close path sets it
		/// together with the grid placement.
		/// </summary>
		bool isShow;
		public QueryZhangOutView()
		{
			InitializeComponent();
			BuildLayout();
        }
        protected override void OnAppearing()
        {
            // Any other start date is taken to mean setup already ran, so handlers and the
            // MessagingCenter subscription are not added a second time.
            if (((QueryZhangOutViewModel)this.BindingContext).开始日期 != new DateTime(1900, 1, 1))
            {
                return;
            }
            ((QueryZhangOutViewModel)this.BindingContext).TitleView = TopTitleBtnView;
            ((QueryZhangOutViewModel)this.BindingContext).开始日期 = DateTime.Now.Date.AddDays(-1);
            ((QueryZhangOutViewModel)this.BindingContext).结束日期 = DateTime.Now.Date;
            ((QueryZhangOutViewModel)this.BindingContext).TitleView = TopTitleBtnView;
            ZhangOutListView.ItemAppearing += ListView_ItemAppearing;
            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;
            // Lets the view model toggle the search panel by message; the handler ignores its null
            // arguments.
            MessagingCenter.Subscribe<QueryZhangOutViewModel>(this, "OpenOrCloseLayoutZhangOut", (sender) => {
                OpenOrCloseSearch_Click(null, null);
            });
            // The subscription is made on a background task after a 500 ms sleep, so index changes
            // before then do not reach Switch时间单位_Command.
            Task task = new Task(() => {
                //加载层要在当前页面显示之后才开始加载。暂停0.5秒
                System.Threading.Thread.Sleep(500);
                Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;
            });
            task.Start();
        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var BindContext = (QueryZhangOutViewModel)this.BindingContext;
            // Loads more only at the last item and only when the list holds at least 页长 rows; with
            // 页长 20, a 15-row list never pages. This path passes true, the others pass false.
            if (BindContext.zhangOutQueries != null && BindContext.zhangOutQueries.Last() == e.Item)
            {
                if (BindContext.zhangOutQueries.Count >= Frame.global_Set.Instance.页长)
                {
                    BindContext.RefreshPiao_Command.Execute(true);
                }
            }
        }

		/// <summary>
		/// Same placement as the closing branch of OpenOrCloseSearch_Click.
		/// </summary>
		void CloseSearchLayout(object sender, EventArgs e)
		{
			Grid.SetRow(this.SearchLayout, 2);
			Grid.SetRowSpan(this.SearchLayout, 1);
			this.isShow = false;
		}

		void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
            if (e.SelectedItem == null)
			{
				return;
			}
            ((QueryZhangOutViewModel)this.BindingContext).QueryDetial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again; the null check above
            // ignores the event this clearing raises.
            this.ZhangOutListView.SelectedItem = null;
		}

		void OpenOrCloseSearch_Click(object sender, EventArgs e)
		{
			// Toggles between collapsed (row 2, span 1) and expanded (row 1, span 2).
			if (this.isShow == true)
			{
                Grid.SetRow(this.SearchLayout, 2);
				Grid.SetRowSpan(this.SearchLayout, 1);
				this.isShow = false;
				return;
			}
            Grid.SetRow(this.SearchLayout, 1);
			Grid.SetRowSpan(this.SearchLayout, 2);
			this.isShow = true;
		}

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
		}

		void Button_Clicked(object sender, EventArgs e)
		{
            var Vm = ((QueryZhangOutViewModel)this.BindingContext);
          
            // Runs the query, then collapses the panel.
            Vm.RefreshPiao_Command.Execute(false);
            
			this.CloseSearchLayout(null, null);
		}

		void Picker_仓库选择Tapped(object sender, EventArgs e)
		{
			this.Picker_仓库选择.Focus();
		}

		void Picker_销售方式选择Tapped(object sender, EventArgs e)
		{
			this.Picker_销售方式选择.Focus();
		}

		void Picker_票状态选择Tapped(object sender, EventArgs e)
		{
			this.Picker_票状态选择.Focus();
		}

		/// <summary>
		/// Both date pickers share this handler, so changing either date reruns the query right
		/// away.
		/// </summary>
		void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var Vm = ((QueryZhangOutViewModel)this.BindingContext);

            Vm.RefreshPiao_Command.Execute(false);
        }

        private void Picker_时间单位选择(object sender, EventArgs e)
        {  
            this.Picker_时间单位.Focus();
        }

        private void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((QueryZhangOutViewModel)this.BindingContext).Switch时间单位_Command.Execute(false);
        }
    }
}
