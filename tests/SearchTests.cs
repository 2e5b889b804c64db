/*
 * Checks DoSearchEx on four catalog fans against expected outcomes for fixed duty points. LoadFan
 * takes a fan from a fresh catalog load, so each test has its own FAN and can change its settings
 * freely. Duty fills a SearchParams from the given values and leaves temperature and altitude at
 * zero.
 */
using System;
using System.Collections;
using Xunit;

namespace TestApp.Tests
{
    public class SearchTests
    {
        internal static FAN LoadFan(string type)
        {
            foreach (FAN fan in FanCatalog.Load())
            {
                if (fan.type == type)
                {
                    return fan;
                }
            }
            // An unknown type fails the test with ArgumentException instead of returning null.
            throw new ArgumentException(type);
        }

        internal static SearchParams Duty(FAN fan, int flow, double staticPressure, int outletVelocity, bool defaultOV)
        {
            SearchParams searchParams = new SearchParams();
            searchParams.flow = flow;
            searchParams.staticPressure = staticPressure;
            searchParams.outletVelocity = outletVelocity;
            searchParams.defaultOV = defaultOV;
            searchParams.type = fan.type;
            return searchParams;
        }

        [Fact]
        public void AxialGivesTheGivenVelocityThenEachDefault()
        {
            FAN fan = LoadFan("Axial");
            ArrayList results = fan.DoSearchEx(Duty(fan, 10000, 1.0, 2000, true));

            // 2000 given, then the defaults 1500, 2000, 2500: areas 5.0, 6.67, 5.0, 4.0 fit 33, 36,
            // 33 and 30 inches (5.94, 7.07, 5.94, 4.91 sq ft).
            int[] sizes = { 33, 36, 33, 30 };
            // Each velocity is about the flow over the size's area: 10000 / 5.94 ≈ 1683, 10000 /
            // 7.07 ≈ 1414, 10000 / 4.91 ≈ 2036.
            int[] outletVelocities = { 1683, 1414, 1683, 2036 };
            Assert.Equal(sizes.Length, results.Count);
            for (int i = 0; i < sizes.Length; i++)
            {
                SearchResult result = (SearchResult)results[i];
                Assert.Equal(sizes[i], result.SIZE);
                Assert.Equal(outletVelocities[i], result.OV);
                // For OV 1683, (1683 / 4005)^2 ≈ 0.177, so the expected efficiency is 10000 ×
                // 1.177 / (63.6 × HP), rounded to two places.
                double velocityPressure = Math.Pow(result.OV / 4005.0, 2);
                Assert.Equal(Math.Round(10000 * (velocityPressure + 1.0) / (63.6 * result.HP), 2), result.efficiency);
                Assert.StartsWith("Class-", result.Class);
            }

            // With no plus window, only a point at or above the request within the minus window
            // passes: the same size, at no lower speed.
            fan.CFMPercentagePlus = 0;
            fan.SPPercentagePlus = 0;
            // Assert.Single fails unless exactly one row comes back, and it returns that row.
            SearchResult minusOnly = (SearchResult)Assert.Single(fan.DoSearchEx(Duty(fan, 10000, 1.0, 2000, false)));
            Assert.Equal(33, minusOnly.SIZE);
            Assert.True(minusOnly.RPM >= ((SearchResult)results[0]).RPM);
        }

        [Fact]
        public void HiPressureKeepsThreeSizesAndNamesTheFlowPercentage()
        {
            FAN fan = LoadFan("Hi-Pressure");
            ArrayList results = fan.DoSearchEx(Duty(fan, 3000, 12.0, -1, false));

            // 12 falls in the 10-14 row (size 22); 24, 27 and 30 follow and all fit, but only
            // three rows are kept.
            int[] sizes = { 22, 24, 27 };
            Assert.Equal(sizes.Length, results.Count);
            for (int i = 0; i < sizes.Length; i++)
            {
                SearchResult result = (SearchResult)results[i];
                Assert.Equal(sizes[i], result.SIZE);
                // Requested over selected flow, within the 5% window, rounded to a whole percent.
                Assert.Matches("^Hi-Pressure-(9[5-9]|10[0-5])$", result.TYPE);
                Assert.StartsWith("Class-", result.Class);
            }
        }

        [Fact]
        public void Axial2GivesTheFirstFittingSizeAndTheNextTwo()
        {
            FAN fan = LoadFan("Axial2");
            ArrayList results = fan.DoSearchEx(Duty(fan, 10000, 1.0, 2000, false));

            // These are exact sizes in ascending order, and the count check shows that no more
            // than three are kept.
            int[] sizes = { 838, 927, 1023 };
            Assert.Equal(sizes.Length, results.Count);
            for (int i = 0; i < sizes.Length; i++)
            {
                SearchResult result = (SearchResult)results[i];
                Assert.Equal(sizes[i], result.SIZE);
                Assert.StartsWith("Class-", result.Class);
            }
        }

        [Fact]
        public void NoRowsWithoutAMappingOrAVelocity()
        {
            FAN hiPressure = LoadFan("Hi-Pressure");
            // 40 lies outside the fan's SpMapping ranges, so the search is expected to return an
            // empty list rather than throw.
            Assert.Empty(hiPressure.DoSearchEx(Duty(hiPressure, 3000, 40.0, -1, false)));

            FAN axial = LoadFan("Axial");
            // With no velocity (-1) and defaultOV off, the axial search has nothing to size from,
            // so its result is also expected to be empty.
            Assert.Empty(axial.DoSearchEx(Duty(axial, 10000, 1.0, -1, false)));
        }
    }
}
