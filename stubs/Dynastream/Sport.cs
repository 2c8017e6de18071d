// Stand-in for the FIT library's Sport enum (type of SportMesg's Sport field).
// No caller names a value, so none are declared; values are the FIT profile's numbers and can be
// given by cast, e.g. (Sport)1.
using System;

namespace Dynastream.Fit
{
    public enum Sport : byte
    {
    }
}
