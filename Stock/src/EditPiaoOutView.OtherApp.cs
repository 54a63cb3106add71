/*
 * A page that reads a sale record from its binding context chain, rebinds itself to that record
 * and fills a list from the record's lines. Each row pairs a line's 本次数量 with its 库存量 as text. The
 * back button pops the page and then sends a message.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Frame.Helper;

namespace Stock
{
    /// <summary>
    /// 展示数据列表
    /// 编辑出库数量
    /// 审核
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPiaoOutView : Frame.BaseContentPage
    {
        public EditPiaoOutView()
        {
            InitializeComponent();

            Title = "销售单";
            MyInit();
            
        }
        void MyInit()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            TopTitleBtnView.SetLeftAction("left.png", null, async () =>
            {
                await Navigation.PopAsync();
                MessagingCenter.Send("OfficeManagementHome", "GetUnSale");
            });


        }
        protected override void OnBindingContextChanged()
        {
            var parentValues = this.BindingContextChangedChain().ToArray();
            
            // With fewer than three entries in the chain, the binding context and list are left as
            // they were.
            if (parentValues != null && parentValues.Length >= 3)
            {
                var data = parentValues[2] as Biz.MaterialSale;

                this.BindingContext = data;
               
                // Rows come from data.Lines, but the generated list is bound to this page rather
                // than to the sale record.
                listview_Zhang.ItemsSource = LineParams.Builder
                    .TitleWidth(200)
                    .初始化行(data.Lines, e => Tuple.Create(e.本次数量, e.库存量.ToString()))
                    .意向客户
                    .BindingContext(this)
                    .GenerateList();


            }
        }
    }
}
