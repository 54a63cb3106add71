/*
 * Declares the Biz_门店 class in Business; it has no members.
 */
namespace Business
{
    public class Biz_门店
    {
    }
}
