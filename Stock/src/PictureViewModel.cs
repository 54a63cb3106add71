/*
 * Shows a full-size goods image in a dialog. InitializeAsync takes the GoodsQuery or GoodsChoose
 * it receives and resolves the non-thumbnail cached image path from its 商品ID, 图片ID and 图片长度.
 * CloseView_Command dismisses the dialog.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using Business;
using Frame;
using Xamarin.Forms;

namespace Stock
{
    public class PictureViewModel : ViewModelBase
    {
        public ICommand CloseView_Command => new Command<object>(async (obj) =>
        {
            await Service_界面跳转.CloseDialog();
        });

        #region 页面传值属性

        private Xamarin.Forms.ImageSource _PictureSource;
        public Xamarin.Forms.ImageSource PictureSource
        {
            set
            {
                _PictureSource = value;
                this.OnPropertyChanged("PictureSource");
            }
            get
            {
                return _PictureSource;
            }
        }


        #endregion
        public override void InitializeAsync(object navigationData)
        {

            if (navigationData != null)
            {
                //商品查询进来
                if (navigationData.GetType() == typeof(GoodsQuery))
                {
                    GoodsQuery temp = (GoodsQuery)navigationData;
                    this.PictureSource = Xamarin.Forms.ImageSource.FromFile(Business.Biz_缓存资料.Get_商品图片保存路径(temp.商品ID, temp.图片ID, temp.图片长度, isThumbnail: false));
                    return;
                }
                //前台销售进来
                else if (navigationData.GetType() == typeof(GoodsChoose))
                {
                    GoodsChoose temp = (GoodsChoose)navigationData;
                    this.PictureSource = Xamarin.Forms.ImageSource.FromFile(Business.Biz_缓存资料.Get_商品图片保存路径(temp.商品ID, temp.图片ID, temp.图片长度, isThumbnail: false));
                    return;
                }
            }
            else
            {
                // Only a null argument produces this message.
                Toast("未获取到商品信息");
            }
        }


    }
}
