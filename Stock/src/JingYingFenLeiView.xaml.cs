/*
 * Business-category management page. Once its view model is bound, it receives the title button
 * view. A tapped row is sent to the edit command and then deselected.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JingYingFenLeiView : BaseContentPage
    {
        public JingYingFenLeiView()
        {
            InitializeComponent();
        }

        JingYingFenLeiViewModel vm { get { return BindingContext as JingYingFenLeiViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as-cast is null until a JingYingFenLeiViewModel is bound, hence the check.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Skips the null event raised when the selection is cleared below.
            if (e.SelectedItem == null) return;
            vm.Edit经营分类_Command.Execute(e.SelectedItem);
            listView.SelectedItem = null;
        }
    }
}
