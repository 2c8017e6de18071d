// Stand-in for the FIT library's Profile class (the table of message definitions).
// Only the three entries the typed message classes build on are present, and each is an empty
// message: the typed classes copy it through Mesg(Mesg) and add fields through their setters.
using System;

namespace Dynastream.Fit
{
    public static class Profile
    {
        public const int CoursePointIndex = 0;      // FIT message course_point
        public const int SportIndex = 1;            // FIT message sport
        public const int MonitoringInfoIndex = 2;   // FIT message monitoring_info

        public static readonly Mesg[] mesgs = new Mesg[]
        {
            new Mesg(),     // CoursePointIndex
            new Mesg(),     // SportIndex
            new Mesg()      // MonitoringInfoIndex
        };
    }
}
