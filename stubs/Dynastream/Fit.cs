// Stand-in for the FIT library's static Fit class (library-wide constants).
// Only the constant the typed message classes use is declared.
using System;

namespace Dynastream.Fit
{
    public static class Fit
    {
        /// <summary>
        /// Subfield index meaning "the field itself, not one of its subfields".
        /// </summary>
        public const ushort SubfieldIndexMainField = 65535;
    }
}
