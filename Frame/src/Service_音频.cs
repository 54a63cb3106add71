/*
 * Plays short sounds through Plugin.SimpleAudioPlayer. Each method loads the given source, a name
 * or a stream, into the player from CrossSimpleAudioPlayer.Current and starts playback at once.
 */
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Frame
{
    public class Service_音频
    {
        public static Plugin.SimpleAudioPlayer.ISimpleAudioPlayer player = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;

        //播放成功  播放提示音 
        public static  void Play_Voice(string  resource)
        {
            player.Load(resource);
            player.Play();
        }   

        /// <summary>
        /// 播放来自流对象的录音，包含在程序集中的录音
        /// </summary>
        /// <param name="resource">录音音频流</param>
        public static void Play_StreamVoice(Stream resource)
        {
            // Reads CrossSimpleAudioPlayer.Current here instead of using the static player field.
            var player = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;
            player.Load(resource);
            player.Play();
        }
    }
}
