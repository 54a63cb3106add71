/*
 * Code-behind for the employee editing page. Once its binding context is an EditEmployeeViewModel,
 * it gives that view model the page's top title bar view.
 */
using System;
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEmployeeView : BaseContentPage
    {
        public EditEmployeeView()
        {
            InitializeComponent();
        }

        EditEmployeeViewModel vm { get { return BindingContext as EditEmployeeViewModel; } }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm != null)
                vm.TitleView = TopTitleBtnView;
        }
    }
}
