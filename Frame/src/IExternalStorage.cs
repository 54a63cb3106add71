/*
 * Platform hook that returns a directory path string for external storage.
 */
namespace Frame
{
    public interface IExternalStorage
    {
        string GetDirectoryPath();
    }
}
