// Stand-in for the FIT library's SubSport enum (type of SportMesg's SubSport field).
// No caller names a value, so none are declared; values are the FIT profile's numbers and can be
// given by cast, e.g. (SubSport)1.
using System;

namespace Dynastream.Fit
{
    public enum SubSport : byte
    {
    }
}
