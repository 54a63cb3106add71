/*
 * Page for recording income or expense. Each time it appears, it hands its title button view to
 * the bound view model.
 */
using Frame;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomeOrPayView : BaseContentPage
    {
        public IncomeOrPayView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((ViewModelBase)BindingContext).TitleView = TopTitleBtnView;
        }
    }
}
