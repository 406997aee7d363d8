/*
 * Defines a broadcast contract: an event of string-taking handlers plus a method that sends info.
 */
namespace Wayfarer.BroadCast.Common
{
    public interface IBroadCast
    {
        event BroadCastEventHandler BroadCastEvent;

        void BroadCastingInfo(string info);
    }

    public delegate void BroadCastEventHandler(string info);
}
