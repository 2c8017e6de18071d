using System;
using Dynastream.Fit;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Sport profile message.
    /// </summary>
    public class SportMesg : Mesg
    {
        #region Constructors
        /// <summary>
        /// Builds an empty Sport message from the profile's Sport definition.
        /// </summary>
        public SportMesg() : base(Profile.mesgs[Profile.SportIndex])
        {
        }

        /// <summary>
        /// Wraps an existing message, such as one already decoded, as a Sport message.
        /// </summary>
        public SportMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the Sport field
        /// Returns null if field is not set</summary>
        /// <returns>Returns Dynastream.Fit.Sport enum representing the Sport field</returns>
        public Sport? GetSport()
        {
            // Field 0 is Sport, field 1 is SubSport and field 3 is Name. A null from GetFieldValue
            // means the field is not set and is returned as a null enum.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            Sport? value = (val == null) ? (Sport?)null : (Sport)val;
            return value;
        }

        /// <summary>
        /// Set Sport field</summary>
        /// <param name="sport_">Nullable field value</param>
        public void SetSport(Sport? sport_)
        {
            SetFieldValue(0, 0, sport_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the SubSport field
        /// Returns null if field is not set</summary>
        /// <returns>Returns Dynastream.Fit.SubSport enum representing the SubSport field</returns>
        public SubSport? GetSubSport()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            SubSport? value = (val == null) ? (SubSport?)null : (SubSport)val;
            return value;
        }

        /// <summary>
        /// Set SubSport field</summary>
        /// <param name="subSport_">Nullable field value</param>
        public void SetSubSport(SubSport? subSport_)
        {
            SetFieldValue(1, 0, subSport_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Name field
        /// Returns null if field is not set</summary>
        /// <returns>Returns byte[] containing the Name field</returns>
        public byte[] GetName()
        {
            // Returns the raw bytes without any text decoding, and null when the field is not set.
            return (byte[])GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Name field</summary>
        /// <param name="name_"></param>
        public void SetName(byte[] name_)
        {
            SetFieldValue(3, 0, name_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
