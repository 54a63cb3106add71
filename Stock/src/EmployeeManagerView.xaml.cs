/*
 * Employee list page. Once the bound view model is known, it receives the page's title button
 * view, and tapping a row runs its employee-detail command.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeManagerView : BaseContentPage
    {
        public EmployeeManagerView()
        {
            InitializeComponent();
        }

        EmployeeManagerViewModel vm { get { return BindingContext as EmployeeManagerViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as-cast is null until an EmployeeManagerViewModel is bound, hence the check.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.QueryEmployeeDetail_Command.Execute(e.SelectedItem);
            // Clearing raises ItemSelected again with null, which the early return ignores. It
            // also lets the same row be tapped twice.
            listView.SelectedItem = null;
        }
    }
}
