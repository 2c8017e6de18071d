/*
 * Checks the parts of the Dynastream FIT library that the program uses. Course point, sport and
 * monitoring info messages must give back the fields set on them, CRC.Calc16 must match a known
 * check value, and EndianBinaryWriter must lay out each value in the requested byte order. Each
 * test builds its own objects, and the only thing they share is the Stamp field.
 */
using System.IO;
using System.Text;
using Dynastream.Fit;
using Dynastream.Utility;
using Xunit;

namespace GH615_PC_Utility.Tests
{
    public class FitTests
    {
        // 2013-04-05 06:07:08 UTC as seconds since the FIT epoch 1989-12-31 00:00:00 UTC.
        private static readonly uint Stamp = (uint)(new System.DateTime(2013, 4, 5, 6, 7, 8, System.DateTimeKind.Utc)
            - new System.DateTime(1989, 12, 31, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;

        [Fact]
        public void CoursePointKeepsItsFields()
        {
            CoursePointMesg point = new CoursePointMesg();
            // A field that was never set reads back as null, not as zero.
            Assert.Null(point.GetPositionLat());
            // GetType here is the message's course point type field and not object.GetType, which
            // is never null; it stays null until SetType is called.
            Assert.Null(point.GetType());
            point.SetPositionLat(1073741824);
            point.SetPositionLong(-536870912);
            point.SetTimestamp(new Dynastream.Fit.DateTime(Stamp));
            point.SetType((CoursePoint)1);
            point.SetName(Encoding.ASCII.GetBytes("Summit"));

            // Wrapping the message in a plain Mesg and building a new CoursePointMesg from it
            // checks that every set field survives that pair of constructors.
            CoursePointMesg copy = new CoursePointMesg(new Mesg(point));
            Assert.Equal(1073741824, copy.GetPositionLat());
            Assert.Equal(-536870912, copy.GetPositionLong());
            // GetTimeStamp gives the raw FIT seconds, so the value compares directly with Stamp.
            Assert.Equal(Stamp, copy.GetTimestamp().GetTimeStamp());
            Assert.Equal((CoursePoint)1, copy.GetType());
            Assert.Equal("Summit", Encoding.ASCII.GetString(copy.GetName()));
            // Distance was never set on the source, so the copy must not gain a value for it.
            Assert.Null(copy.GetDistance());
            Assert.Null(new CoursePointMesg().GetPositionLat());
        }

        [Fact]
        public void SportKeepsItsFields()
        {
            SportMesg sport = new SportMesg();
            Assert.Null(sport.GetSport());
            sport.SetSport((Sport)2);
            sport.SetSubSport((SubSport)7);
            Assert.Equal((Sport)2, sport.GetSport());
            Assert.Equal((SubSport)7, sport.GetSubSport());
            Assert.Null(sport.GetName());
        }

        [Fact]
        public void MonitoringInfoKeepsItsTimestamp()
        {
            MonitoringInfoMesg info = new MonitoringInfoMesg();
            Assert.Null(info.GetTimestamp());
            info.SetTimestamp(new Dynastream.Fit.DateTime(Stamp));
            // The local timestamp is set as a plain number, here Stamp plus 7200 seconds, and must
            // read back unchanged.
            info.SetLocalTimestamp(Stamp + 7200);
            Assert.Equal(Stamp, info.GetTimestamp().GetTimeStamp());
            Assert.Equal(Stamp + 7200, info.GetLocalTimestamp());
        }

        [Fact]
        public void CrcOfCheckString()
        {
            // 0xBB3D is the CRC-16/ARC check value of "123456789" (poly 0x8005 reflected, init 0).
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0xBB3D, CRC.Calc16(data, data.Length));
            // With length 0 no byte is read, so the result is the initial value 0.
            Assert.Equal(0, CRC.Calc16(data, 0));
        }

        [Fact]
        public void WriterWritesBothByteOrders()
        {
            // The values written by WriteAll take 2, 2, 4, 4, 8, 8, 4 and 8 bytes, 40 in all, in
            // the order written. For example, the short 0x0102 appears as 01 02 here and as 02 01
            // in little.
            byte[] big = {
                0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C,
                0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x28,
                0x3F, 0x80, 0x00, 0x00, 0x3F, 0xF0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] little = {
                0x02, 0x01, 0x04, 0x03, 0x08, 0x07, 0x06, 0x05, 0x0C, 0x0B, 0x0A, 0x09,
                0x18, 0x17, 0x16, 0x15, 0x14, 0x13, 0x12, 0x11, 0x28, 0x27, 0x26, 0x25, 0x24, 0x23, 0x22, 0x21,
                0x00, 0x00, 0x80, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xF0, 0x3F };
            Assert.Equal(big, WriteAll(true));
            Assert.Equal(little, WriteAll(false));
        }

        private static byte[] WriteAll(bool isBigEndian)
        {
            MemoryStream stream = new MemoryStream();
            using (EndianBinaryWriter writer = new EndianBinaryWriter(stream, isBigEndian))
            {
                writer.Write((short)0x0102);
                writer.Write((ushort)0x0304);
                // An unsuffixed hex literal is an int and the u suffix makes a uint, so these two
                // calls pick the 4-byte overloads; L and UL below pick the 8-byte ones.
                writer.Write(0x05060708);
                writer.Write(0x090A0B0Cu);
                writer.Write(0x1112131415161718L);
                writer.Write(0x2122232425262728UL);
                // 1.0f and 1.0 come out as their IEEE 754 single and double bit patterns, reversed
                // for little-endian just like the integers.
                writer.Write(1.0f);
                writer.Write(1.0);
            }
            // MemoryStream.ToArray still works after the using block has closed the writer and its
            // stream.
            return stream.ToArray();
        }
    }
}
