/*
 * Underlined label that opens a detail dialog when tapped.
 */
using System;
using Xamarin.Forms;

namespace Frame
{
    /// <summary>
    /// 显示详细路口批量选择的Label
    /// </summary>
    public class DetailLabel : Label
    {
        public DetailLabel()
        {
            this.TextDecorations = TextDecorations.Underline;
            var tapGestrue = new TapGestureRecognizer();
            tapGestrue.Tapped += (s, e) => {
                // Strips the StyleId and full-width colon prefix, so StyleId "A" with Text
                // "A：north" passes "north".
                Service_界面跳转.ShowDialog((TopTitleButtonView)null, typeof(DetailViewModel), new DetailContent(this.StyleId, this.Text.Replace(this.StyleId + "：", "")), "", false);
            };
            this.GestureRecognizers.Add(tapGestrue);
        }
    }
}
