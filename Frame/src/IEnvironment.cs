/*
 * Platform hook reporting the operating system's light or dark theme, synchronously or awaited.
 */
using System.Threading.Tasks;

namespace Frame
{
    public enum Theme
    {
        Light,
        Dark
    }

    public interface IEnvironment
    {
        Theme GetOperatingSystemTheme();

        Task<Theme> GetOperatingSystemThemeAsync();
    }
}
