/*
 * Code-behind for a Xamarin.Forms page that lists query results from QueryPiaoInViewModel. On its
 * first appearance it sets the date range to yesterday through today, hooks up the list, date
 * picker and picker events, and subscribes to a message that opens or closes the search panel.
 * Date changes and the search button call RefreshPiao_Command with false. Scrolling to the last
 * item of a full page calls it with true. The search panel is shown or hidden by moving it between
 * grid rows, with isShow tracking which state it is in.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Stock;
using Business;
using System.Threading;
namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoInView : BaseContentPage
    {
        /// <summary>
        /// True while the search panel sits at row 1 spanning two rows. It must change together
        /// with the Grid placement.
        /// </summary>
        bool isShow = false;

        public QueryPiaoInView()
        {
            this.InitializeComponent();


        }

        protected override void OnAppearing()
        {
            // A start date of 1900-01-01 marks the view model as not yet set up. After the first
            // pass sets the date, later appearances return here, so the handlers and the
            // subscription are attached only once.
            if (((QueryPiaoInViewModel)this.BindingContext).开始日期 != new DateTime(1900,1,1))
                return;
            ((QueryPiaoInViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;
            ((QueryPiaoInViewModel)this.BindingContext).开始日期 = DateTime.Now.Date.AddDays(-1);
            ((QueryPiaoInViewModel)this.BindingContext).结束日期 = DateTime.Now.Date;

            ((QueryPiaoInViewModel)this.BindingContext).TitleView = this.TopTitleBtnView;


            this.myListView.ItemAppearing += ListView_ItemAppearing;


            // The dates are set above before these handlers are attached, so the initial values do
            // not start a refresh.
            this.dp_开始日期.DateSelected += DatePicker_DateSelected;
            this.dp_结束日期.DateSelected += DatePicker_DateSelected;


            MessagingCenter.Subscribe<QueryPiaoInViewModel>(this, "OpenOrCloseLayoutPiaoIn", new Action<QueryPiaoInViewModel>((sender) =>
            {
                this.OpenOrCloseSearch_Click(null, null);

            }));

            // The handler is attached after a 500 ms delay, so index changes made in that window
            // do not run Switch时间单位_Command.
            Task task = new Task(() =>
            {
                Thread.Sleep(500);
                this.Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;


            });
            task.Start();
            return;
        }


        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((QueryPiaoInViewModel)this.BindingContext).OpenWindows_Detial_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same row be tapped again. The null check above
            // ignores the event this reset raises.
            this.myListView.SelectedItem = null;
        }
        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            QueryPiaoInViewModel viewModel = (QueryPiaoInViewModel)BindingContext;
            if (viewModel.piaoInQueries != null && viewModel.piaoInQueries.Last() == e.Item)
            {
                // A count below 页长 means the last load came back short, so there is nothing more
                // to fetch. For example, with 页长 20, 15 items stop paging here.
                if (viewModel.piaoInQueries.Count >= Frame.global_Set.Instance.页长)
                {
                    viewModel.RefreshPiao_Command.Execute(true);
                }
            }
        }


        private void CloseSearchLayout(object sender,EventArgs e)
        {
            Grid.SetRow(this.SearchLayout, 2);
            Grid.SetRowSpan(this.SearchLayout, 1);

            isShow = false;
        }

        /// <summary>
        /// For example, a closed panel at row 2 with span 1 becomes row 1 with span 2, and the next
        /// click moves it back.
        /// </summary>
        private void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (isShow)
            {
                Grid.SetRow(this.SearchLayout, 2);
                Grid.SetRowSpan(this.SearchLayout, 1);

                isShow = false;
            }
            else
            {
                Grid.SetRow(this.SearchLayout, 1);
                Grid.SetRowSpan(this.SearchLayout, 2);

                isShow = true;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            var viewModel = ((QueryPiaoInViewModel)this.BindingContext);
            viewModel.RefreshPiao_Command.Execute(false);
            // The search runs first, then the panel collapses.
            this.CloseSearchLayout(null, null);
        }

        private void Picker_入库方式Tapped(object sender, EventArgs e)
        {
            this.Picker_入库方式.Focus();
        }

        private void Picker_票状态Tapped(object sender, EventArgs e)
        {
            this.Picker_票状态.Focus();
        }

        private void Picker_仓库Tapped(object sender, EventArgs e)
        {
            this.Picker_仓库.Focus();
        }

        private void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            QueryPiaoInViewModel viewModel = (QueryPiaoInViewModel)this.BindingContext;
            viewModel.RefreshPiao_Command.Execute(false);
        }

        private void Picker_时间单位选择(object sender, EventArgs e)
        {
            this.Picker_时间单位.Focus();
        }

        private void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((QueryPiaoInViewModel)this.BindingContext).Switch时间单位_Command.Execute(false);
        }
    }


}
