/*
 * Holds a Size_Area_Entry together with an integer index.
 */
namespace TestApp
{
    class Size_Area_Result
    {
        public Size_Area_Entry entry;
        public int index;
    }
}
