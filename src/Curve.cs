/*
 * Groups a Size and an RPM with an untyped ArrayList of entries.
 */
using System.Collections;

namespace TestApp
{
    public class Curve
    {
        public int Size;
        public int RPM;
        public ArrayList curveEntries = new ArrayList();
    }
}
