/*
 * Pairs an integer Size with a double Area.
 */
namespace TestApp
{
    class Size_Area_Entry
    {
        public int Size;
        public double Area;
    }
}
