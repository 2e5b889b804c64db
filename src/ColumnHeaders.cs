/*
 * Gives names to column positions 0 through 14 as static integers, so other code can index columns
 * by name.
 */
namespace TestApp
{
    class ColumnHeaders
    {
        /// <summary>
        /// The fields are static but neither const nor readonly, so any code can reassign a
        /// position.
        /// </summary>
        public static int SELECTION = 0;
        public static int SIZE = 1;
        public static int TYPE = 2;
        public static int FLOW = 3;
        public static int SP = 4;
        public static int RPM = 5;
        public static int CS_HP = 6;
        public static int HP = 7;
        public static int OV = 8;
        public static int CLASS = 9;
        public static int EFF = 10;
        public static int QTY = 11;
        public static int TEMP = 12;
        public static int ALTI = 13;
        public static int TYPE_NEW = 14;
        public ColumnHeaders()
        {            
        }
    }
}
