/*
 * One Class row from Fans.xml: a size and four integer class limits.
 */
namespace TestApp
{
    class ClassEntry
    {
        public int size;
        public int class1RPMMax;
        public int class2RPMMax;
        public int class3RPMMax;
        public int class4RPMMax;
    }
}
