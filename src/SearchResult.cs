/*
 * One search hit as DoSearchEx returns it; MainForm copies nine of its twelve fields into a grid
 * row.
 */
namespace TestApp
{
    public class SearchResult
    {
        public string TYPE;
        public int SIZE;
        public int ORIGINAL_SIZE;
        public int FLOW;
        public double STATICPRESSURE;
        public double RPM;
        public double HP;
        public int OV;
        public double temperature;
        public double altitude;
        public string Class;
        public double efficiency;
    }
}
