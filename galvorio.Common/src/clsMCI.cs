/*
 * Plays a sound file through winmm's MCI string commands.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace galvorio.Common
{
    /// <summary>
    /// 用winmm的MCI播放声音;所有对象共用一个设备,新对象也能暂停或停止正在播放的声音
    /// </summary>
    public class clsMCI
    {
        private const string Alias = "galvorio_media";

        [DllImport("winmm.dll")]
        private static extern int mciSendString(string command, StringBuilder returnString, int returnLength, IntPtr hwndCallback);

        public string FileName { get; set; }

        public void play()
        {
            // Closing first frees the alias if an earlier sound still holds it, so the open below
            // can reuse the name.
            mciSendString("close " + Alias, null, 0, IntPtr.Zero);
            // The quotes around the path let FileName contain spaces.
            mciSendString("open \"" + FileName + "\" alias " + Alias, null, 0, IntPtr.Zero);
            mciSendString("play " + Alias, null, 0, IntPtr.Zero);
        }

        public void Pause()
        {
            mciSendString("pause " + Alias, null, 0, IntPtr.Zero);
        }

        public void Stop()
        {
            mciSendString("stop " + Alias, null, 0, IntPtr.Zero);
            // Closing after stop releases the file, and the next play opens it again.
            mciSendString("close " + Alias, null, 0, IntPtr.Zero);
        }
    }
}
