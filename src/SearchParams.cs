namespace TestApp
{
    public class SearchParams
    {
        public int flow;
        public double staticPressure;
        /// <summary>
        /// -1 means no velocity was given.
        /// </summary>
        public int outletVelocity = -1;
        public bool defaultOV;
        public string type = "";
        public double temperature;
        public double altitude;
    }
}
