// STAND-IN for Windows Media Player's automation library (WMPLib). These machines have no media
// player and no sound, so this plain stand-in only keeps the state the program reads: the song it
// was given and whether play() was called. It plays nothing.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsPlaying = 3
    }

    public class WindowsMediaPlayerClass
    {
        public string URL { get; set; }

        public WMPPlayState playState { get; private set; }

        public void play()
        {
            playState = WMPPlayState.wmppsPlaying;
        }
    }
}
