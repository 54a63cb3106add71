/*
 * Chooses the list caching strategy at construction by platform: recycled cells on iOS, retained
 * cells on every other platform.
 */
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Frame {
    /// <summary>
    /// 加速加载列表
    /// </summary>
    public class CustomListView : ListView {
        public CustomListView() : base(Device.RuntimePlatform == "iOS" ? ListViewCachingStrategy.RecycleElement : ListViewCachingStrategy.RetainElement) { }
        }
    }
