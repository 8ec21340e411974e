// STAND-IN for Windows Media Player's automation library (WMPLib). These machines have no media
// player and no sound, so this plain stand-in only keeps the state the program reads: the song it
// was given and whether play() was called. It plays nothing.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPlaying = 3
    }

    public class WindowsMediaPlayerClass
    {
        /// <summary>
        /// Every player that play() was called on, newest last; lets a run see what was played.
        /// </summary>
        public static readonly System.Collections.Generic.List<WindowsMediaPlayerClass> Played = new System.Collections.Generic.List<WindowsMediaPlayerClass>();

        public string URL { get; set; }

        public WMPPlayState playState { get; private set; }

        public void play()
        {
            playState = WMPPlayState.wmppsPlaying;
            lock (Played)
                Played.Add(this);
        }
    }
}
