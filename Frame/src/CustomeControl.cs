/*
 * A dialog view takes a discount amount, keeps its sign in line with the sale mode, and on confirm
 * sends the text through MessagingCenter under the key given at construction before closing the
 * dialog. The file also holds a plain Label subclass and a bindable menu button model whose
 * setters raise change notifications.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Frame
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiaLogEntry : ContentView, IContentView_Funcation
    {
        /// <summary>
        /// 保存消息中心传过来的KEY;
        /// </summary>
        public string MesageKey;
        public string 销售方式;
        /// <summary>
        /// A null messageKey leaves MesageKey null, so confirming later sends nothing and does not
        /// close the dialog.
        /// </summary>
        public DiaLogEntry(Object messageKey, string str)
        {
            this.HeightRequest = 150;
            this.WidthRequest = 250;
            InitializeComponent();
            // The entry is cleared only after InitializeComponent, because the control does not
            // exist before it.
            Entry_优惠.Text = "";
            销售方式 = str;
            if (messageKey != null)
            {
                MesageKey = messageKey.ToString();
            }
        }

        public void View_InitializeAsync(object data)
        {
            Entry_优惠.Focus();
        }

        private async void Sure_Clicked(object sender, EventArgs e)
        {
            // Without a key no message can be addressed, so confirm returns before both the send
            // and the close.
            if (string.IsNullOrEmpty(MesageKey))
                return;
            Xamarin.Forms.MessagingCenter.Send(this, MesageKey, Entry_优惠.Text);
            await Service_界面跳转.CloseDialog();
        }

        private async void Cancle_Clicked(object sender, EventArgs e)
        {
            await Service_界面跳转.CloseDialog();
        }

        private void Entry_优惠_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text returns early, so clearing the field is left as is.
            if (Entry_优惠.Text == null || string.IsNullOrEmpty(Entry_优惠.Text))
                return;
            decimal d = DataTypeParse.decimal_from_obj(Entry_优惠.Text);
            // In the "销售退货" mode the parsed value d is made negative, otherwise positive. For
            // example, typing 5 there rewrites the text to -5. That rewrite raises TextChanged
            // again, but the new sign already fits, so nothing changes the second time.
            if (销售方式.Equals("销售退货"))
            {
                if (d > 0)
                {
                    Entry_优惠.Text = (d * -1).ToString();
                }
            }
            else
            {
                if (d < 0)
                {
                    Entry_优惠.Text = (d * -1).ToString();
                }
            }
        }
    }

    public class DifferentColorLable : Label
    {
        public DifferentColorLable()
        {
        }
    }

    /// <summary>
    /// 菜单按钮
    /// </summary>
    public class Menubtn : BindableObject
    {
        /// <summary>
        /// Assigns through the properties, so each value raises its change notification.
        /// </summary>
        public Menubtn(string 图片路径,bool Is_是否显示, System.Windows.Input.ICommand 选中事件)
        {
            this.图片路径 = 图片路径;
            this.Is_是否显示 = Is_是否显示;
            this.选中事件 = 选中事件;
        }
        string _图片路径;
        /// <summary>
		/// 图片路径/// </summary>
		public string 图片路径
        {
            get { return _图片路径; }
            set
            {
                _图片路径 = value;
                // The name string must match the property name for bindings to refresh.
                OnPropertyChanged("图片路径");
            }
        }

        bool _Is_是否显示;
        /// <summary>
		/// 是否显示/// </summary>
		public bool Is_是否显示
        {
            get { return _Is_是否显示; }
            set
            {
                _Is_是否显示 = value;
                OnPropertyChanged("Is_是否显示");
            }
        }

        System.Windows.Input.ICommand _选中事件;
        /// <summary>
		/// 选中事件/// </summary>
		public System.Windows.Input.ICommand 选中事件
        {
            get { return _选中事件; }
            set
            {
                _选中事件 = value;
                OnPropertyChanged("选中事件");
            }
        }

        
    }

}
