// Stand-in for the FIT library's CoursePoint enum (type of CoursePointMesg's Type field).
// No caller names a value, so none are declared; values are the FIT profile's numbers and can be
// given by cast, e.g. (CoursePoint)1.
using System;

namespace Dynastream.Fit
{
    public enum CoursePoint : byte
    {
    }
}
