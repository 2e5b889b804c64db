/*
 * One SpMapping row from Fans.xml: an SP range from MinSP to MaxSP, and its Size.
 */
namespace TestApp
{
    class SpMappingsRowEntry
    {
        public double MinSP;
        public double MaxSP;
        public int Size;
    }
}
