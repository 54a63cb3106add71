/*
 * Derives YuShouFuKuan from ShouFuKuan, adding only a parameterless constructor.
 */
namespace Business
{
    public class YuShouFuKuan:ShouFuKuan
    {
        public YuShouFuKuan() { }
    }
}
