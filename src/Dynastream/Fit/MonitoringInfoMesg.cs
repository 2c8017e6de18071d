/*
 * Gives typed access to a generic message built from the profile's monitoring-info definition.
 * Field 253 is converted to and from a DateTime, and field 0 is passed through as a raw nullable
 * uint.
 */
using System;

namespace Dynastream.Fit {
    public class MonitoringInfoMesg : Mesg {
        public MonitoringInfoMesg() : base(Profile.mesgs[Profile.MonitoringInfoIndex]) {
        }
        public MonitoringInfoMesg(Mesg mesg) : base(mesg) {
        }
        public DateTime GetTimestamp() {
            return TimestampToDateTime((System.Nullable<uint>)GetFieldValue(253, 0, Fit.SubfieldIndexMainField));
        }
        public void SetTimestamp(DateTime timestamp_) {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Unlike GetTimestamp, this does no DateTime conversion. A null from GetFieldValue stays
        /// null.
        /// </summary>
        public System.Nullable<uint> GetLocalTimestamp() {
            return (System.Nullable<uint>)GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
        }
        public void SetLocalTimestamp(System.Nullable<uint> localTimestamp_) {
            SetFieldValue(0, 0, localTimestamp_, Fit.SubfieldIndexMainField);
        }
    }
}
