/*
 * Lets a content view receive navigation data when its initialization runs.
 */
namespace Frame
{
    public interface IContentView_Funcation
    {
        void View_InitializeAsync(object navigationData);
    }
}
