/*
 * Page code-behind that gives TopTitleBtnView to SmallItemViewModel when such a view model is
 * bound. A chosen row is sent to QuerySmallItemDetail_Command, and the selection is then cleared.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallItemView : BaseContentPage
    {
        public SmallItemView()
        {
            InitializeComponent();
        }

        SmallItemViewModel vm { get { return BindingContext as SmallItemViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null context, or one of another type, makes vm null and is skipped here.
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }

        void listView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            vm.QuerySmallItemDetail_Command.Execute(e.SelectedItem);
            listView.SelectedItem = null;
        }
    }
}
