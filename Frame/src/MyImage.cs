/*
 * Image subclass that adds nothing beyond a parameterless constructor.
 */
using SkiaSharp;
using Xamarin.Forms;
namespace Frame
{
    public class MyImage : Image
    {
        public MyImage()
        {
        }
    }
}
