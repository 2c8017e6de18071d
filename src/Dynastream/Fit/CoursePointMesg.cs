using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Typed view of a course point message. Each accessor reads or writes one field by its field
    /// number, always through the main field rather than a subfield.
    /// </summary>
    public class CoursePointMesg : Mesg
    {
        public CoursePointMesg() : base(Profile.mesgs[Profile.CoursePointIndex])
        {
        }

        /// <summary>
        /// Wraps an already built message, such as one from a generic decode, so its fields can be
        /// read through the typed accessors.
        /// </summary>
        public CoursePointMesg(Mesg mesg) : base(mesg)
        {
        }
        #region Fields
        #endregion

        #region Methods
        ///<summary>
        /// Retrieves the MessageIndex field
        /// Units: index
        /// Comment: Index of point</summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            // The unboxing cast needs the stored value to be a boxed ushort or null. Any other
            // boxed type throws InvalidCastException.
            return (ushort?)GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set MessageIndex field
        /// Units: index</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Timestamp field
        /// Units: s</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            return TimestampToDateTime((uint?)GetFieldValue(1, 0, Fit.SubfieldIndexMainField));
        }

        /// <summary>
        /// Set Timestamp field
        /// Units: s</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            // The setter takes a non-nullable DateTime, so it cannot clear the timestamp.
            SetFieldValue(1, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the PositionLat field
        /// Units: semicircles</summary>
        /// <returns>Returns nullable int representing the PositionLat field</returns>
        public int? GetPositionLat()
        {
            // Semicircles map the full circle onto the int range: degrees = semicircles * 180 /
            // 2^31, so 1073741824 (2^30) is 90 degrees.
            return (int?)GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set PositionLat field
        /// Units: semicircles</summary>
        /// <param name="positionLat_">Nullable field value to be set</param>
        public void SetPositionLat(int? positionLat_)
        {
            SetFieldValue(2, 0, positionLat_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the PositionLong field
        /// Units: semicircles</summary>
        /// <returns>Returns nullable int representing the PositionLong field</returns>
        public int? GetPositionLong()
        {
            return (int?)GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set PositionLong field
        /// Units: semicircles</summary>
        /// <param name="positionLong_">Nullable field value to be set</param>
        public void SetPositionLong(int? positionLong_)
        {
            SetFieldValue(3, 0, positionLong_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Distance field
        /// Units: m</summary>
        /// <returns>Returns nullable float representing the Distance field</returns>
        public float? GetDistance()
        {
            return (float?)GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Distance field
        /// Units: m</summary>
        /// <param name="distance_">Nullable field value to be set</param>
        public void SetDistance(float? distance_)
        {
            SetFieldValue(4, 0, distance_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Type field
        /// Comment: Point Type</summary>
        /// <returns>Returns nullable CoursePoint enum representing the Type field</returns>
        public CoursePoint? GetType()
        {
            // This method hides object.GetType(). Through a CoursePointMesg reference, GetType()
            // returns the point type, not a System.Type.
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            // The null test comes first because unboxing null straight to the enum throws
            // NullReferenceException.
            return val == null ? (CoursePoint?)null : (CoursePoint)val;
        }

        /// <summary>
        /// Set Type field
        /// Comment: Point Type</summary>
        /// <param name="type_">Nullable field value to be set</param>
        public void SetType(CoursePoint? type_)
        {
            SetFieldValue(5, 0, type_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Name field</summary>
        /// <returns>Returns byte[] representing the Name field</returns>
        public byte[] GetName()
        {
            // Name stays as raw bytes; no text encoding or decoding happens here.
            return (byte[])GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Name field</summary>
        /// <param name="name_">field value to be set</param>
        public void SetName(byte[] name_)
        {
            SetFieldValue(6, 0, name_, Fit.SubfieldIndexMainField);
        }
        
        #endregion // Methods
    } // Class
} // namespace
