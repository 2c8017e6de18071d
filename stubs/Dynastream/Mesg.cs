// Stand-in for the FIT library's Mesg class (the generic message the typed *Mesg classes build on).
// Written from what CoursePointMesg, SportMesg and MonitoringInfoMesg call: field values by field
// number and array index, the timestamp conversion and the copy constructor.
using System;
using System.Collections.Generic;

namespace Dynastream.Fit
{
    /// <summary>
    /// A message as a set of field values. Each field number holds a list of values, one per array
    /// index. Values are kept as the boxed objects the setters pass in, so a getter unboxes exactly
    /// the type its setter stored.
    /// </summary>
    public class Mesg
    {
        private Dictionary<byte, List<object>> fields = new Dictionary<byte, List<object>>();

        /// <summary>
        /// An empty message, as the Profile entries are.
        /// </summary>
        public Mesg()
        {
        }

        /// <summary>
        /// Copies every field of mesg. The value lists and any array values (byte[] names) are
        /// copied too, so changing the copy leaves mesg as it was.
        /// </summary>
        public Mesg(Mesg mesg)
        {
            if (mesg == null)
            {
                throw new ArgumentNullException("mesg");
            }
            foreach (KeyValuePair<byte, List<object>> field in mesg.fields)
            {
                List<object> values = new List<object>(field.Value.Count);
                foreach (object value in field.Value)
                {
                    Array array = value as Array;
                    values.Add(array != null ? array.Clone() : value);
                }
                fields.Add(field.Key, values);
            }
        }

        /// <summary>
        /// Gets a field value, or null when the field or that array index was never set.
        /// Subfields are not modelled: the callers only pass Fit.SubfieldIndexMainField, and any
        /// subfield index reads the main field.
        /// </summary>
        public object GetFieldValue(byte fieldNum, int fieldArrayIndex, ushort subfieldIndex)
        {
            List<object> values;
            if (!fields.TryGetValue(fieldNum, out values) || fieldArrayIndex < 0 || fieldArrayIndex >= values.Count)
            {
                return null;
            }
            return values[fieldArrayIndex];
        }

        /// <summary>
        /// Sets a field value at an array index; lower indexes never set read as null. A null value
        /// clears that index. As in GetFieldValue, the subfield index is not used.
        /// </summary>
        public void SetFieldValue(byte fieldNum, int fieldArrayIndex, object value, ushort subfieldIndex)
        {
            if (fieldArrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("fieldArrayIndex");
            }
            List<object> values;
            if (!fields.TryGetValue(fieldNum, out values))
            {
                values = new List<object>();
                fields.Add(fieldNum, values);
            }
            while (values.Count <= fieldArrayIndex)
            {
                values.Add(null);
            }
            values[fieldArrayIndex] = value;
        }

        /// <summary>
        /// Turns a stored timestamp (seconds since the FIT epoch) into a DateTime, or null when the
        /// field is not set.
        /// </summary>
        public DateTime TimestampToDateTime(uint? timestamp)
        {
            return timestamp == null ? null : new DateTime(timestamp.Value);
        }
    }
}
