// Stand-in for the FIT library's Dynastream.Fit.DateTime, the FIT timestamp type (not System.DateTime).
// Written from what the typed message classes call: a constructor from uint and GetTimeStamp().
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// A FIT timestamp: whole seconds since the FIT epoch, 1989-12-31 00:00:00 UTC.
    /// </summary>
    public class DateTime
    {
        private uint timeStamp;

        public DateTime(uint timeStamp)
        {
            this.timeStamp = timeStamp;
        }

        /// <summary>
        /// Seconds since 1989-12-31 00:00:00 UTC, the value stored in a message's timestamp field.
        /// </summary>
        public uint GetTimeStamp()
        {
            return timeStamp;
        }
    }
}
