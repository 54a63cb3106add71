/*
 * Runs a list page bound to QueryPiaoOutViewModel. On its first appearance it sets a one-day date
 * range and hooks up the list, date-picker and picker events, and each of these runs a view-model
 * command. A search panel is shown or hidden by moving it between grid rows, with isShow tracking
 * which. The toggle fires from a click or from an "OpenOrCloseLayoutPiaoOut" message. Scrolling to
 * the last item asks for more rows once the list holds at least a page.
 */
using System;
using System.Linq;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;
using System.Threading;
using Frame;
using Business;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QueryPiaoOutView : BaseContentPage
    {
        /// <summary>
        /// True while the search panel sits at row 1 spanning two rows, false while it sits at row
        /// 2 alone.
        /// </summary>
        bool isShow = false;

        public QueryPiaoOutView()
        {
            InitializeComponent();
            // Drops any earlier subscription of this page before OnAppearing subscribes again.
            MessagingCenter.Unsubscribe<QueryPiaoOutViewModel>(this, "InitEvent");
            MessagingCenter.Unsubscribe<QueryPiaoOutViewModel>(this, "ScrollTop");
            MessagingCenter.Unsubscribe<QueryPiaoOutViewModel>(this, "OpenOrCloseLayoutPiaoOut");
        }

       
        protected override void OnAppearing()
        {
            // A start date of 1900-01-01 marks a page that has not been set up yet. Once it is
            // replaced, later appearances return here, skipping base.OnAppearing, so handlers are
            // attached only once.
            if ((BindingContext as QueryPiaoOutViewModel).开始日期 != new DateTime(1900, 01, 01))
            {
                return;
            }
            base.OnAppearing();
            (BindingContext as QueryPiaoOutViewModel).开始日期 = (DateTime.Now.Date).AddDays(-1);
            (BindingContext as QueryPiaoOutViewModel).结束日期 = (DateTime.Now.Date);


            (BindingContext as ViewModelBase).TitleView = TopTitleBtnView;
            myListView.ItemAppearing += ListView_ItemAppearing;

            dp_开始日期.DateSelected += DatePicker_DateSelected;
            dp_结束日期.DateSelected += DatePicker_DateSelected;

            MessagingCenter.Subscribe<QueryPiaoOutViewModel>(this, "OpenOrCloseLayoutPiaoOut", (sender) =>
            {
                OpenOrCloseSearch_Click(null, null);
            });

            // The picker handler is attached only after a 500 ms delay, so index changes in that
            // window do not run Switch时间单位_Command.
            new Task(() =>
            {
                Thread.Sleep(500);
                Picker_时间单位.SelectedIndexChanged += Picker_时间单位_SelectedIndexChanged;

            }).Start();
        }

        private void listViewTest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and returning here
            // keeps that from running the detail command a second time.
            if (e.SelectedItem == null)
            {
                return;
            }
            (BindingContext as QueryPiaoOutViewModel).QueryDetial_Command.Execute(e.SelectedItem);
            myListView.SelectedItem = null;

        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var vm = BindingContext as QueryPiaoOutViewModel;

            // For example, with a page length of 20 and 20 items loaded, the 20th item appearing
            // runs the command with true. With 15 items loaded, nothing is requested.
            if (vm.PiaoOutQueries != null && vm.PiaoOutQueries.Last() == e.Item && vm.PiaoOutQueries.Count >= global_Set.Instance.页长)
            {
                vm.RefreshPiao_Command.Execute(true);
            }
        }

        private void MenuItem_CustomColumn_Clicked(object sender, EventArgs e)
        {
            (BindingContext as QueryPiaoOutViewModel).RefreshCustomColumn_Command.Execute(null);
        }

        void CloseSearchLayout(object sender, EventArgs e)
        {
            Grid.SetRow(SearchLayout, 2);
            Grid.SetRowSpan(SearchLayout, 1);
            isShow = false;


        }

        /// <summary>
        /// Row 1 with span 2 expands the panel, and row 2 with span 1 collapses it.
        /// </summary>
        private void OpenOrCloseSearch_Click(object sender, EventArgs e)
        {
            if (isShow)
            {
                Grid.SetRow(SearchLayout, 2);
                Grid.SetRowSpan(SearchLayout, 1);
                isShow = false;
            }
            else
            {
                Grid.SetRow(SearchLayout, 1);
                Grid.SetRowSpan(SearchLayout, 2);
                isShow = true;
            }
        }

        
        private void Button_Clicked(object sender, EventArgs e)
        {
            var vm = BindingContext as QueryPiaoOutViewModel;

            if (vm.PiaoOutQueries != null)
            {
                _ = vm.PiaoOutQueries.Count;
            }

            // This passes false, where scrolling passes true, and then collapses the search panel.
            vm.RefreshPiao_Command.Execute(false);
            CloseSearchLayout(null, null);
        }

        void DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var vm = BindingContext as QueryPiaoOutViewModel;

            if (vm.PiaoOutQueries != null)
            {
                _ = vm.PiaoOutQueries.Count;
            }

            // A changed start or end date requeries at once, with the same false argument as the
            // search button.
            vm.RefreshPiao_Command.Execute(false);
        }
        

        private void Picker_时间单位_SelectedIndexChanged(object sender, EventArgs e)
        {

            (BindingContext as QueryPiaoOutViewModel).Switch时间单位_Command.Execute(null);

        }

        private void btn_数据共享_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is the row's item. Anything other than a PiaoOutQuery is
            // ignored.
            var data = (sender as View).BindingContext as PiaoOutQuery;
            if (data != null)
            {
                (BindingContext as QueryPiaoOutViewModel).DataShare_Command.Execute(data);
            }
        }
    }
}
