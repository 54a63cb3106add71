/*
 * Code-behind for the goods editing page. When bound to an EditGoodsViewModel it passes the page's
 * top title bar view to it, and that view model uses it as the owner of the class picker dialog.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditGoodsView : BaseContentPage
    {
        public EditGoodsView()
        {
            InitializeComponent();
        }

        EditGoodsViewModel vm { get { return BindingContext as EditGoodsViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }
    }
}
