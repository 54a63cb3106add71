/*
 * Awaitable page navigation that pushes and pops ContentPage instances, modally or stacked.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Frame
{
    public interface INavigationModal
    {
        /// <summary>
        /// The animation flag defaults to true on every method.
        /// </summary>
        Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true);
        Task PushAsync(ContentPage page, bool is_执行页面动画 = true);
        Task PopModalAsync(bool is_执行页面动画 = true);
        Task PopAsync(bool is_执行页面动画 = true);
    }
}
