#region File Description
//
// Description: FIT Binary Writer with the option to set endianness
//
#endregion File Description

using System;
using System.IO;
using System.Text;

namespace Dynastream.Utility
{
	/// <summary>
	/// An endian aware binary writer
	/// </summary>
	public class EndianBinaryWriter : BinaryWriter
	{
        #region Attributes

        /// <summary>
        /// Backing field for IsBigEndian. It defaults to false, so output is little-endian unless
        /// the constructor or the setter changes it. Each Write override reads the flag at the
        /// moment it is called, so the byte order can be switched between writes on the same
        /// stream.
        /// </summary>
        private bool isBigEndian = false;
        /// <summary>
        /// Gets or sets the endian setting
        /// </summary>
        public bool IsBigEndian 
        { 
            get
            {
                return isBigEndian;
            }
            set
            {
                isBigEndian = value;
            }
        }

        #endregion // Members

        #region Methods

        /// <summary>
        /// The stream and encoding go to BinaryWriter. Char and string writes are not overridden
        /// here, so they ignore IsBigEndian and depend only on the encoding.
        /// </summary>
        public EndianBinaryWriter(Stream output, Encoding encoding, bool isBigEndian)
            : base(output, encoding)
        {
            this.isBigEndian = isBigEndian;
        }

        /// <summary>
        /// Uses UTF-8 when the caller gives no encoding.
        /// </summary>
        public EndianBinaryWriter(Stream output, bool isBigEndian)
            :this(output, Encoding.UTF8, isBigEndian)
        {
        }

        /// <summary>
        /// In little-endian mode the call goes to BinaryWriter, which writes least significant byte
        /// first. In big-endian mode BitConverter.GetBytes returns the host's byte order, and
        /// reversing it puts the most significant byte first on a little-endian host. For example,
        /// 0x1234 is written as 0x12, 0x34.
        /// </summary>
        public override void Write(short value)
        {
            if (!IsBigEndian)
                base.Write(value);
            else
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                base.Write(bytes, 0, 2);
            }
        }

        /// <summary>
        /// Same pattern as the short overload. The byte count passed to base.Write always equals
        /// the size of the type: 2 here.
        /// </summary>
        public override void Write(ushort value)
        {
            if (!IsBigEndian)
                base.Write(value);
            else
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                base.Write(bytes, 0, 2);
            }
        }

        /// <summary>
        /// Four bytes. For example, 0x01020304 is written as 01 02 03 04 in big-endian mode and as
        /// 04 03 02 01 otherwise.
        /// </summary>
        public override void Write(int value)
        {
            if (!IsBigEndian)
                base.Write(value);
            else
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                base.Write(bytes, 0, 4);
            }
        }

        public override void Write(uint value)
        {
            if (!IsBigEndian)
                base.Write(value);
            else
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                base.Write(bytes, 0, 4);
            }
        }

        /// <summary>
        /// Eight bytes, reversed as one whole unit rather than as two 4-byte halves.
        /// </summary>
        public override void Write(long value)
        {
            if (!IsBigEndian)
                base.Write(value);
            else
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                base.Write(bytes, 0, 8);
            }
        }

        public override void Write(ulong value)
        {
            if (!IsBigEndian)
                base.Write(value);
            else
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                base.Write(bytes, 0, 8);
            }
        }

        /// <summary>
        /// The reversed bytes are the IEEE 754 bit pattern, so 1.0f is written as 3F 80 00 00 in
        /// big-endian mode.
        /// </summary>
        public override void Write(float value)
        {
            if (!IsBigEndian)
                base.Write(value);
            else
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                base.Write(bytes, 0, 4);
            }
        }

        /// <summary>
        /// Eight bytes of the IEEE 754 double, reversed as a whole.
        /// </summary>
        public override void Write(double value)
        {
            if (!IsBigEndian)
                base.Write(value);
            else
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Array.Reverse(bytes);
                base.Write(bytes, 0, 8);
            }
        }

        #endregion // Methods
    }
}
