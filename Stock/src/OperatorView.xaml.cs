/*
 * Operator list page. It passes its title bar view to the bound view model and sends each tapped
 * operator row to OperatorViewModel's detail-query command.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperatorView : BaseContentPage
    {
        public OperatorView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ViewModelBase vm) vm.TitleView = TopTitleBtnView;
        }

        /// <summary>
        /// ItemTapped fires on every tap, even on the same row, so no selection reset is needed
        /// here. The binding context must be an OperatorViewModel for the cast to succeed.
        /// </summary>
        void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((OperatorViewModel)BindingContext).QueryOperatorDetail_Command.Execute(e.Item);
        }
    }
}
