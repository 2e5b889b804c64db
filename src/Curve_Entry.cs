/*
 * Holds one point: HP and SP as doubles, CFM as an integer.
 */
namespace TestApp
{
    class Curve_Entry
    {
        public double HP;
        public double SP;
        public int CFM;
    }
}
