using System;
using System.Collections;

namespace TestApp
{
    /// <summary>
    /// Fan laws: scale a known point from a known speed and size to an unknown speed and size.
    /// </summary>
    class Utility
    {
        public static int calculateCFM2(int cfm, int knownRPM, int unknownRPM, int knownSize, int unknownSize)
        {
            double rpmRatio = (double)unknownRPM / knownRPM;
            double sizeRatio = (double)unknownSize / knownSize;
            return (int)(cfm * rpmRatio * Math.Pow(sizeRatio, 3));
        }

        public static double calculateSP2(double sp, int knownRPM, int unknownRPM, int knownSize, int unknownSize)
        {
            double rpmRatio = (double)unknownRPM / knownRPM;
            double sizeRatio = (double)unknownSize / knownSize;
            return sp * Math.Pow(rpmRatio, 2) * Math.Pow(sizeRatio, 2);
        }

        public static double calculateHP2(double hp, int knownRPM, int unknownRPM, int knownSize, int unknownSize)
        {
            double rpmRatio = (double)unknownRPM / knownRPM;
            double sizeRatio = (double)unknownSize / knownSize;
            return hp * Math.Pow(rpmRatio, 3) * Math.Pow(sizeRatio, 5);
        }

        //index of the smallest of the boxed doubles; the first one on ties
        public static int findIndexofSmallest(ArrayList values)
        {
            int index = 0;
            for (int i = 1; i < values.Count; i++)
            {
                if ((double)values[i] < (double)values[index])
                {
                    index = i;
                }
            }
            return index;
        }
    }
}
