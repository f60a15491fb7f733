// Stand-in for CoreGraphics' keyboard events (CGEvent) of the macOS frameworks. There is no
// keyboard to post to: every posted event is recorded, in order, in PostedEvents.
using System.Collections.Generic;

namespace CoreGraphics
{
    public class CGEvent
    {
        private static readonly List<CGEvent> postedEvents = new List<CGEvent>();

        public CGEvent(CGEventSource source, ushort virtualKey, bool keyDown)
        {
            this.VirtualKey = virtualKey;
            this.KeyDown = keyDown;
        }

        public static CGEvent[] PostedEvents
        {
            get
            {
                lock (postedEvents)
                {
                    return postedEvents.ToArray();
                }
            }
        }

        public ushort VirtualKey { get; }

        public bool KeyDown { get; }

        public static void Post(CGEvent evnt, CGEventTapLocation location)
        {
            lock (postedEvents)
            {
                postedEvents.Add(evnt);
            }
        }
    }
}
