/*
 * Lets a remote caller deliver broadcast messages to handlers subscribed in this process. Deriving
 * from MarshalByRefObject makes it pass by reference across remoting boundaries.
 */
using System;

namespace Wayfarer.BroadCast.Common
{
    public class EventWrapper : MarshalByRefObject
    {
        private BroadCastEventHandler _LocalBroadCastEventDel;

        public event BroadCastEventHandler LocalBroadCastEvent
        {
            add { lock (this) { _LocalBroadCastEventDel += value; } }
            remove { lock (this) { _LocalBroadCastEventDel -= value; } }
        }

        public void BroadCasting(string message)
        {
            try
            {
                _LocalBroadCastEventDel(message);
            }
            catch
            { }
        }

        public override object InitializeLifetimeService()
        {
            // A null lease makes the lifetime infinite, so remoting never expires this object.
            return null;
        }
    }
}
