/*
 * Selects fan sizes and speeds for a requested airflow and static pressure. initReader must run
 * first: it loads a size-to-area table and one reference performance curve from an XML data file
 * into the instance. DoSearchEx then picks one of three searches by the fan's type string. Each
 * search builds candidate sizes, rescales the reference curve to each candidate over the RPM range
 * RPMStart to RPMEnd, and keeps the first RPM whose curve has a point close to the request.
 * Matched candidates get an RPM, horsepower, class label and rounded efficiency, and are returned
 * as SearchResult items in an ArrayList.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace TestApp
{

    /// <summary>
    /// Holds one fan's data and search settings in public fields. initReader sets size_to_area_list
    /// and curve. The search methods only read fields and never assign them, so every other field
    /// must be filled from outside before a search.
    /// </summary>
    public class FAN
    {        
        /// <summary>
        /// Compared as an exact string. "Hi-Pressure" and "SWSI-2" skip size conversion in
        /// initReader and are searched by DoSearchHP, "Axial2" is searched by DoSearchAxial2, and
        /// any other value uses DoSearch. Set it before initReader, because the conversion decision
        /// is made while loading.
        /// </summary>
        public string type = "";
        /// <summary>
        /// Resolved as Data\&lt;name&gt; under the process's current working directory, not the
        /// executable's folder, so the working directory decides which file is read.
        /// </summary>
        public string dataFileName = "";
        public string shapeFileName = "";
        /// <summary>
        /// Holds Size_Area_Entry items in file order. The area lookups scan from the front and take
        /// the first entry whose area exceeds the target, so the file order decides which size is
        /// chosen.
        /// </summary>
        public ArrayList size_to_area_list = new ArrayList();
        /// <summary>
        /// Reference curve. Its Size and RPM are the known point from which every candidate curve
        /// is scaled, and its entries are the points that get scaled.
        /// </summary>
        public Curve curve = new Curve();

        public double CFMPercentage;
        public double SPPercentage;

        /// <summary>
        /// Tolerances in percent, used by isClose for DoSearch and DoSearchAxial2. The Plus values
        /// apply when a curve point lies below the request, the Minus values when it lies above.
        /// Left at 0, the strict comparisons in isClose cannot pass and only exact matches are
        /// found.
        /// </summary>
        public double CFMPercentagePlus;
        public double CFMPercentageMinus;
        public double SPPercentagePlus;
        public double SPPercentageMinus;
        public double efficiency;
        /// <summary>
        /// Velocities added when SearchParams.defaultOV is set. Each element is unboxed with (int)
        /// during a search, so they must be stored as int.
        /// </summary>
        public ArrayList defaultOV = new ArrayList();
        /// <summary>
        /// The RPM range is searched from RPMStart up to but not including RPMEnd, one RPM at a
        /// time. With both left at -1 the loops make no passes and every search returns an empty
        /// list.
        /// </summary>
        public int RPMStart = -1;
        public int RPMEnd = -1;
        /// <summary>
        /// ClassEntry rows, matched by exact size to label a result's class. A null or empty list
        /// gives the label "Unknown".
        /// </summary>
        public ArrayList classesRows = new ArrayList();
        /// <summary>
        /// SpMappingsRowEntry rows scanned in order by DoSearchHP; their order decides which sizes
        /// become candidates.
        /// </summary>
        public ArrayList spMappingsRows = new ArrayList();
        public FAN()
        {   
        }

        

        /// <summary>
        /// Loads dataFileName into size_to_area_list and curve. The XML is read by child position,
        /// not by element name. Each call appends to size_to_area_list and curve.curveEntries
        /// without clearing them, so calling it twice on one instance leaves duplicate entries.
        /// </summary>
        public void initReader()
        {
            XmlDocument doc = new XmlDocument();
            string dirname = System.IO.Directory.GetCurrentDirectory();
            string filename = dirname + @"\Data\" + dataFileName;
            doc.Load(filename);   
            
            // The document's first child node is taken as the root whose two children are read
            // below.
            XmlNode node = doc.FirstChild;                                    

            XmlNode size_to_area_node = null;
            XmlNode curve_node = null;

            XmlNode size_node = null;
            XmlNode area_node = null;

            int sz = 0;
            double area = 0.0;

            Size_Area_Entry size_area_entry = null;
            XmlNode curveEntries_node_c = null;
            XmlNode hp_node_c = null;
            XmlNode sp_node_c = null;
            XmlNode cfm_node_c = null;
            Curve_Entry curve_entry = null;
            

            // The root must have exactly two children, the size-to-area section first and the
            // curve section second. With any other count both stay null.
            if (node.ChildNodes.Count == 2)
            {
                size_to_area_node = node.ChildNodes[0];
                curve_node = node.ChildNodes[1];
            }

            

            foreach (XmlNode inner_node in size_to_area_node.ChildNodes)
            {
                // Each table entry needs exactly two children, size then area; entries with any
                // other count are skipped. int.Parse and double.Parse use the current culture, and
                // a malformed number throws FormatException.
                if (inner_node.ChildNodes.Count == 2)
                {
                    size_node = inner_node.ChildNodes[0];
                    area_node = inner_node.ChildNodes[1];
                    sz = int.Parse(size_node.InnerText);
                    area = double.Parse(area_node.InnerText);

                    size_area_entry = new Size_Area_Entry();
                    size_area_entry.Size = sz;
                    size_area_entry.Area = area;
                    size_to_area_list.Add(size_area_entry);                                       
                }
            }

            
            // The curve section is positional: size, RPM, then the list of points. It is read only
            // when it has exactly three children.
            if (curve_node.ChildNodes.Count == 3)
            {
                    curve.Size = int.Parse(curve_node.ChildNodes[0].InnerText);
                    //for axial fans
                    if (type != "Hi-Pressure" && type != "SWSI-2")
                    {
                        // The reference size goes through convertSize so it is numbered like the
                        // converted candidate sizes that DoSearch scales to. A size missing from
                        // convertSize's table becomes 0.
                        curve.Size = convertSize(curve.Size);
                    }
                    curve.RPM = int.Parse(curve_node.ChildNodes[1].InnerText);
                    curveEntries_node_c = curve_node.ChildNodes[2];
                    foreach (XmlNode curveEntry_node_c in curveEntries_node_c.ChildNodes)
                    {
                        // Each point holds HP, SP and CFM in that order, with CFM parsed as an
                        // integer. Points with another child count are skipped.
                        if (curveEntry_node_c.ChildNodes.Count == 3)
                        {
                            hp_node_c = curveEntry_node_c.ChildNodes[0];
                            sp_node_c = curveEntry_node_c.ChildNodes[1];
                            cfm_node_c = curveEntry_node_c.ChildNodes[2];
                            curve_entry = new Curve_Entry();
                            curve_entry.HP = double.Parse(hp_node_c.InnerText);
                            curve_entry.SP = double.Parse(sp_node_c.InnerText);
                            curve_entry.CFM = int.Parse(cfm_node_c.InnerText);
                            curve.curveEntries.Add(curve_entry);
                        }
                    }
            }
        }
        
        /// <summary>
        /// Dispatches on the exact type string. The two types sent to DoSearchHP are the same two
        /// for which initReader leaves the reference size unconverted.
        /// </summary>
        public ArrayList DoSearchEx(SearchParams searchParams)
        {
            if ((this.type == "Hi-Pressure") || (this.type == "SWSI-2"))
            {                                
                return DoSearchHP(searchParams);
            }
            else if (this.type == "Axial2")
            {
                return DoSearchAxial2(searchParams);
            }
            else
            {
                return DoSearch(searchParams);
            }                        
        }

        /// <summary>
        /// Used for any type other than Hi-Pressure, SWSI-2 and Axial2. Each outlet velocity yields
        /// at most one candidate size from the area table. Each candidate is then tried over the
        /// RPM range with the FAN's asymmetric tolerances. Only candidates that match at some RPM
        /// are returned, in candidate order.
        /// </summary>
        public ArrayList DoSearch(SearchParams searchParams)
        {
            ArrayList sizeOptionsList = new ArrayList();
            ArrayList searchResultList = new ArrayList();
            ArrayList outletVelocities = new ArrayList();
            SearchResult resultItem,resultItemSR;
            int outputCFM;
            int userCFM;
            double outputHP, outputSP;
            Curve_Entry curveEntryObj;

            Curve generatedCurve = null;
            int resultCurveIndex = -1;

            userCFM = searchParams.flow;
            double userSP = searchParams.staticPressure;
            double dischargeArea;
            
            //calculate the outlet velocity = discharge areas
            if (searchParams.outletVelocity != -1)
            {
                // -1 marks that the user gave no velocity. A user value, if present, is tried
                // before the defaults.
                outletVelocities.Add(searchParams.outletVelocity);
            }

            //add the defaults to the array
            if (searchParams.defaultOV)
            {                
                for (int i = 0; i < this.defaultOV.Count; i++)
                {
                    outletVelocities.Add(defaultOV[i]);                    
                }
            }

            IEnumerator ie = outletVelocities.GetEnumerator();
            while (ie.MoveNext())
            {
                resultItem = new SearchResult();
                // The velocity becomes a required discharge area, flow / ov, computed in floating
                // point. With a positive flow, an ov of 0 gives an infinite area that no table
                // entry exceeds, so that velocity yields no candidate.
                int ov = (int)ie.Current;
                dischargeArea = (double)searchParams.flow / ov;
                // Example: flow 10000 and ov 2000 give an area of 5.0; with table areas 3.2, 4.8
                // and 5.6 in that order, the 5.6 entry is the fit. Two velocities that land on the
                // same entry make two candidates of the same size.
                Size_Area_Entry closestFit = FindClosestAreatoSize(size_to_area_list, dischargeArea, searchParams.type);
                if (closestFit != null)
                {
                    resultItem.TYPE = searchParams.type;
                    resultItem.SIZE = closestFit.Size;
                    resultItem.ORIGINAL_SIZE = closestFit.Size;
                    // SIZE is converted so it is numbered like the converted reference size during
                    // scaling. ORIGINAL_SIZE keeps the table value for the class lookup, and SIZE
                    // is converted back before the result is returned.
                    resultItem.SIZE = convertSize(resultItem.SIZE);
                    resultItem.FLOW = searchParams.flow;
                    resultItem.STATICPRESSURE = searchParams.staticPressure;
                    // RPM 1820 and HP 1.0 are placeholders. A candidate is returned only after a
                    // match, and the match overwrites both.
                    resultItem.RPM = 1820;
                    resultItem.HP = 1.0;
                    // The actual velocity through the chosen size, truncated: flow 10000 over area
                    // 5.6 is 1785.7, stored as 1785. It feeds the velocity-pressure term of the
                    // efficiency below.
                    resultItem.OV = (int) (searchParams.flow / closestFit.Area);
                    resultItem.temperature = searchParams.temperature;
                    resultItem.altitude = searchParams.altitude;
                    
                    sizeOptionsList.Add(resultItem);                    
                }                                     
            }

            //fans from sizeOptionsList are candidates for fills            
            ie = sizeOptionsList.GetEnumerator();
            while (ie.MoveNext())
            {
                int knownSize;
                int knownRPM;
                int unknownSize;
                int unknownRPM;
                resultItemSR = (SearchResult)ie.Current;

                knownSize = curve.Size;
                knownRPM = curve.RPM;     
                unknownSize = resultItemSR.SIZE;
                                
                // Speeds are tried upward from RPMStart. Because unknownRPM is declared outside
                // the for, it still holds the matching speed after the break.
                for (unknownRPM = RPMStart; unknownRPM < RPMEnd; unknownRPM++)
                {                                        
                    IEnumerator curveEntryIterator = curve.curveEntries.GetEnumerator();
                    
                    generatedCurve = new Curve();
                    generatedCurve.RPM = unknownRPM;
                    generatedCurve.Size = unknownSize;

                    while (curveEntryIterator.MoveNext())
                    {
                        curveEntryObj = (Curve_Entry)curveEntryIterator.Current;

                        // Utility's CFM, SP and HP helpers rescale each reference point from the
                        // reference size and RPM to the candidate size and trial RPM. The new
                        // curve has the same number of points in the same order.
                        outputCFM = Utility.calculateCFM2(curveEntryObj.CFM, knownRPM, unknownRPM, knownSize, unknownSize);
                        outputSP = Utility.calculateSP2(curveEntryObj.SP, knownRPM, unknownRPM, knownSize, unknownSize);
                        outputHP = Utility.calculateHP2(curveEntryObj.HP, knownRPM, unknownRPM, knownSize, unknownSize);

                        Curve_Entry curve_entry = new Curve_Entry();
                        curve_entry.SP = outputSP;
                        curve_entry.HP = outputHP;
                        curve_entry.CFM = outputCFM;
                        generatedCurve.curveEntries.Add(curve_entry);                        
                    }



                    //has the desired fall on the current curve
                    resultCurveIndex = isClose(generatedCurve, userCFM, userSP, CFMPercentagePlus, CFMPercentageMinus, SPPercentagePlus, SPPercentageMinus);
                    // Every RPM pass reassigns resultCurveIndex, so a candidate that matches at no
                    // RPM leaves it at -1 and is dropped. On a match, generatedCurve is the curve
                    // for the matching speed and the index points into it.
                    if (resultCurveIndex != -1)
                    {
                        //found 
                        break;
                    }
                    //if not then lets continue iteration                    
                }

                //did we find a result ?
                if (resultCurveIndex != -1)
                {
                    // The matched point supplies only HP. Its CFM and SP are not copied, so the
                    // result keeps the requested flow and pressure.
                    Curve_Entry SelectedCurveEntry = (Curve_Entry)generatedCurve.curveEntries[resultCurveIndex];
                    //set the new RPM on the result
                    resultItemSR.RPM = unknownRPM;
                    resultItemSR.HP = SelectedCurveEntry.HP;

                    int tempRPM = (int)resultItemSR.RPM;


                    ClassEntry closestClassRow;
                    // The class is the lowest one whose RPM maximum is at least the speed.
                    // Example: maxima 1000, 1300, 1600 and 1900 with a speed of 1200 give
                    // Class-II. A speed above the fourth maximum, or a size with no row, leaves
                    // Class unassigned.
                    if (this.classesRows == null || this.classesRows.Count == 0)
                    {
                        resultItemSR.Class = "Unknown";
                    }
                    else
                    {
                        closestClassRow = getClassEntrybySize(resultItemSR.ORIGINAL_SIZE);
                        if (closestClassRow != null)
                        {
                            if (tempRPM <= closestClassRow.class1RPMMax)
                            {
                                resultItemSR.Class = "Class-I";
                            }
                            else if ((tempRPM > closestClassRow.class1RPMMax) && (tempRPM <= closestClassRow.class2RPMMax))
                            {
                                resultItemSR.Class = "Class-II";
                            }
                            else if ((tempRPM > closestClassRow.class2RPMMax) && (tempRPM <= closestClassRow.class3RPMMax))
                            {
                                resultItemSR.Class = "Class-III";
                            }
                            else if ((tempRPM > closestClassRow.class3RPMMax) && (tempRPM <= closestClassRow.class4RPMMax))
                            {
                                resultItemSR.Class = "Class-IV";
                            }
                        }
                    }

                    //new efficiency formula 

                    //Tipping Speed = OV/4005 (wheel velocity factor)

                    int ov = resultItemSR.OV;
                    double staticPressure = resultItemSR.STATICPRESSURE;
                    double cfm = resultItemSR.FLOW;
                    double hp = resultItemSR.HP;


                    // Example: OV 1785 gives y = 0.4457 and a velocity pressure of 0.1986. With SP
                    // 2.0 the total is 2.1986, and with flow 10000 and HP 5 the efficiency is
                    // 21986 / 318 = 69.14. The math is done in double, so an HP of 0 yields
                    // infinity or NaN rather than an exception.
                    double y = ((double)ov) / 4005;
                    double velocity_pressure = Math.Pow(y, 2);
                    double total_pressure = velocity_pressure + staticPressure;
                    double total_efficiency = (cfm * total_pressure) / (63.6 * hp);
                    total_efficiency = Math.Round(total_efficiency, 2);
                    //Total Efficiency = (CFM * Total Pressure) / (63.6 * HP)
                    resultItemSR.efficiency = total_efficiency;
                                            
                    // Results carry the unconverted table size. A size outside convertSize's table
                    // became 0 earlier and stays 0 here.
                    resultItemSR.SIZE = convertBackSize(resultItemSR.SIZE);
                    searchResultList.Add(resultItemSR);
                }
            }

            return searchResultList;
        }

        /// <summary>
        /// Used for the Hi-Pressure and SWSI-2 types. Candidate sizes come from spMappingsRows
        /// instead of the area table. Each candidate is tried over the RPM range through isCloseHP
        /// with a fixed 5% tolerance. At most three matching candidates are returned, with
        /// horsepower scaled to the requested flow.
        /// </summary>
        public ArrayList DoSearchHP(SearchParams searchParams)
        {
            ArrayList sizeOptionsList = new ArrayList();
            ArrayList searchResultList = new ArrayList();
            

            IEnumerator ie = spMappingsRows.GetEnumerator();
            SpMappingsRowEntry spMappingsRow=null;
            int firstFitSize = -1;
            int curIndex = 0;
            while (ie.MoveNext())
            {
                // curIndex counts the rows visited, including the matched one, so after the break
                // it is the index of the row that follows the match.
                curIndex++;
                spMappingsRow = (SpMappingsRowEntry)ie.Current;
                // A row fits when the pressure is above its MinSP and at most its MaxSP. With rows
                // 0-2 and 2-4, a pressure of exactly 2.0 picks the first row.
                if (searchParams.staticPressure > spMappingsRow.MinSP && searchParams.staticPressure <= spMappingsRow.MaxSP)
                {
                    firstFitSize = spMappingsRow.Size;
                    break;
                }
            }

            SearchResult resultItem, resultItemSR;
            int outputCFM;
            int userCFM;
            double outputHP, outputSP;
            Curve_Entry curveEntryObj;

            Curve generatedCurve = null;
            int resultCurveIndex = -1;

            userCFM = searchParams.flow;
            double userSP = searchParams.staticPressure;            
            
            resultItem = new SearchResult();
            resultItem.TYPE = searchParams.type;
            // The size is used as stored, with no convertSize step, just as initReader skips
            // conversion of the reference size for these two types.
            resultItem.SIZE = firstFitSize;
            resultItem.FLOW = searchParams.flow;
            resultItem.STATICPRESSURE = searchParams.staticPressure;
            // OV 0 makes the velocity-pressure term of the efficiency zero. RPM 100 and HP 1.0 are
            // placeholders that a match overwrites.
            resultItem.OV = 0;
            resultItem.RPM = 100;
            resultItem.HP = 1.0;
            sizeOptionsList.Add(resultItem);

            // Candidates are the matched row's size followed by the size of every later row. With
            // no match, firstFitSize stays -1 and curIndex equals Count, so the only candidate
            // has size -1.
            for (int ix = curIndex; ix < spMappingsRows.Count; ix++)
            {   
                resultItem = new SearchResult();
                resultItem.TYPE = searchParams.type;
                resultItem.SIZE = ((SpMappingsRowEntry)(spMappingsRows[ix])).Size;
                resultItem.FLOW = searchParams.flow;
                resultItem.STATICPRESSURE = searchParams.staticPressure;
                resultItem.OV = 0;
                resultItem.RPM = 100;
                resultItem.HP = 1.0;
                sizeOptionsList.Add(resultItem);
            }



            //fans from sizeOptionsList are candidates for fills            
            ie = sizeOptionsList.GetEnumerator();
            int iterationCount = 0;
            while (ie.MoveNext())
            {
                int knownSize;
                int knownRPM;
                int unknownSize;
                int unknownRPM;
                resultItemSR = (SearchResult)ie.Current;

                knownSize = curve.Size;
                knownRPM = curve.RPM;
                unknownSize = resultItemSR.SIZE;

                for (unknownRPM = RPMStart; unknownRPM < RPMEnd; unknownRPM++)
                {
                    IEnumerator curveEntryIterator = curve.curveEntries.GetEnumerator();



                    generatedCurve = new Curve();
                    generatedCurve.RPM = unknownRPM;
                    generatedCurve.Size = unknownSize;

                    while (curveEntryIterator.MoveNext())
                    {
                        curveEntryObj = (Curve_Entry)curveEntryIterator.Current;

                        outputCFM = Utility.calculateCFM2(curveEntryObj.CFM, knownRPM, unknownRPM, knownSize, unknownSize);
                        outputSP = Utility.calculateSP2(curveEntryObj.SP, knownRPM, unknownRPM, knownSize, unknownSize);
                        outputHP = Utility.calculateHP2(curveEntryObj.HP, knownRPM, unknownRPM, knownSize, unknownSize);
                        // HP is rounded to two decimals on each scaled point, before the
                        // flow-ratio correction applied after a match.
                        outputHP = Math.Round(outputHP, 2);

                        Curve_Entry curve_entry = new Curve_Entry();
                        curve_entry.SP = outputSP;
                        curve_entry.HP = outputHP;
                        curve_entry.CFM = outputCFM;
                        generatedCurve.curveEntries.Add(curve_entry);
                    }

                    //has the desired fall on the current curve

                    const double cfmPercentageDeflection = 5.0;
                    const double spPercentageDeflection = 5.0;
                    
                    // The tolerances are fixed at 5% here. The FAN's CFMPercentagePlus/Minus and
                    // SPPercentagePlus/Minus fields are not used on this path.
                    resultCurveIndex = isCloseHP(generatedCurve, userCFM, userSP, cfmPercentageDeflection, spPercentageDeflection);
                    if (resultCurveIndex != -1)
                    {
                        //found 
                        break;
                    }
                    //if not then lets continue iteration                    
                }

                //did we find a result ?
                if (resultCurveIndex != -1)
                {
                    // Only matched candidates are counted. The fourth match ends the loop before
                    // that candidate is stored, so at most three results come back, in candidate
                    // order.
                    iterationCount++;
                    if (iterationCount > 3)
                    {
                        break;
                    }
                    Curve_Entry SelectedCurveEntry = (Curve_Entry)generatedCurve.curveEntries[resultCurveIndex];
                    //set the new RPM on the result
                    resultItemSR.RPM = unknownRPM;
                    resultItemSR.HP = SelectedCurveEntry.HP;

                    // HP is scaled by the ratio of the requested flow to the matched point's flow,
                    // and that ratio in percent becomes part of the type label. Example: request
                    // 5000, point 5200 and HP 10 give a ratio of 0.9615, HP 9.615 and the label
                    // Hi-Pressure-96.
                    double factor = (double)userCFM / SelectedCurveEntry.CFM;
                    resultItemSR.HP = resultItemSR.HP * factor;
                    factor = factor * 100.0;
                    factor = Math.Round(factor, 0);

                    // The label is built from the FAN's own type field, not from
                    // searchParams.type.
                    resultItemSR.TYPE = type + "-" + factor.ToString();
                    int tempRPM = (int)resultItemSR.RPM;


                    ClassEntry closestClassRow;
                    if (this.classesRows == null || this.classesRows.Count == 0)
                    {
                        resultItemSR.Class = "Unknown";
                    }
                    else
                    {
                        // The lookup uses SIZE directly, because sizes on this path are never
                        // converted.
                        closestClassRow = getClassEntrybySize(resultItemSR.SIZE);
                        if (closestClassRow != null)
                        {
                            if (tempRPM <= closestClassRow.class1RPMMax)
                            {
                                resultItemSR.Class = "Class-I";
                            }
                            else if ((tempRPM > closestClassRow.class1RPMMax) && (tempRPM <= closestClassRow.class2RPMMax))
                            {
                                resultItemSR.Class = "Class-II";
                            }
                            else if ((tempRPM > closestClassRow.class2RPMMax) && (tempRPM <= closestClassRow.class3RPMMax))
                            {
                                resultItemSR.Class = "Class-III";
                            }
                            else if ((tempRPM > closestClassRow.class3RPMMax) && (tempRPM <= closestClassRow.class4RPMMax))
                            {
                                resultItemSR.Class = "Class-IV";
                            }
                        }
                    }
                    //new efficiency formula 

                    //Tipping Speed = OV/4005 (wheel velocity factor)

                    int ov = resultItemSR.OV;
                    // OV is 0 for every candidate here, so only static pressure counts. Example:
                    // flow 5000, SP 6.0 and HP 9.615 give 30000 / 611.5 = 49.06.
                    double staticPressure = resultItemSR.STATICPRESSURE;
                    double cfm = resultItemSR.FLOW;
                    double hp = resultItemSR.HP;

                    
                    double y = ((double)ov) / 4005;
                    double velocity_pressure = Math.Pow(y, 2);
                    double total_pressure = velocity_pressure + staticPressure;
                    double total_efficiency = (cfm * total_pressure) / (63.6 * hp);
                    total_efficiency = Math.Round(total_efficiency, 2);
                    //Total Efficiency = (CFM * Total Pressure) / (63.6 * HP)
                    resultItemSR.efficiency = total_efficiency;

                    
                    searchResultList.Add(resultItemSR);
                }
            }

            return searchResultList;
        }

        /// <summary>
        /// Used for the Axial2 type. Like DoSearch, it turns each outlet velocity into a required
        /// area. It also adds the next two entries of the area table after each fit, so one
        /// velocity can yield up to three candidate sizes. Sizes are kept as table values
        /// throughout, with no conversion step.
        /// </summary>
        public ArrayList DoSearchAxial2(SearchParams searchParams)
        {
            ArrayList sizeOptionsList = new ArrayList();
            ArrayList searchResultList = new ArrayList();
            ArrayList outletVelocities = new ArrayList();
            SearchResult resultItem, resultItemSR;
            int outputCFM;
            int userCFM;
            double outputHP, outputSP;
            Curve_Entry curveEntryObj;

            Curve generatedCurve = null;
            int resultCurveIndex = -1;

            userCFM = searchParams.flow;
            double userSP = searchParams.staticPressure;
            double dischargeArea;

            //calculate the outlet velocity = discharge areas
            if (searchParams.outletVelocity != -1)
            {
                outletVelocities.Add(searchParams.outletVelocity);
            }

            //add the defaults to the array
            if (searchParams.defaultOV)
            {                
                for (int i = 0; i < this.defaultOV.Count; i++)
                {
                    outletVelocities.Add(defaultOV[i]);
                }
            }

            IEnumerator ie = outletVelocities.GetEnumerator();
            while (ie.MoveNext())
            {
                resultItem = new SearchResult();
                int ov = (int)ie.Current;
                dischargeArea = (double)searchParams.flow / ov;
                // The position of the fit in size_to_area_list is needed to reach the entries that
                // follow it.
                Size_Area_Result closestFit = FindClosestAreatoSizeWithIndex(size_to_area_list, dischargeArea, searchParams.type);
                if (closestFit == null)
                {
                    // A velocity with no larger area shows a message box and is skipped. The other
                    // velocities are still tried, so one search can show several messages.
                    MessageBox.Show("Fan not found");
                }
                else
                {
                    resultItem.TYPE = searchParams.type;
                    resultItem.SIZE = closestFit.entry.Size;
                    resultItem.FLOW = searchParams.flow;
                    resultItem.STATICPRESSURE = searchParams.staticPressure;
                    resultItem.RPM = 1820;
                    resultItem.HP = 1.0;
                    resultItem.OV = (int)(searchParams.flow / closestFit.entry.Area);
                    sizeOptionsList.Add(resultItem);

                    //get the next 2 sizes too

                    if (closestFit.index + 1 < size_to_area_list.Count)
                    {
                        // The next two entries in file order are added when they exist; the bounds
                        // checks drop them near the end of the table. Velocities whose fits lie
                        // close together can add the same size more than once.
                        Size_Area_Entry fit01 = (Size_Area_Entry)size_to_area_list[closestFit.index + 1];
                        resultItem = new SearchResult();
                        resultItem.TYPE = searchParams.type;
                        resultItem.SIZE = fit01.Size;
                        resultItem.FLOW = searchParams.flow;
                        resultItem.STATICPRESSURE = searchParams.staticPressure;
                        resultItem.RPM = 1820;
                        resultItem.HP = 1.0;
                        resultItem.OV = (int)(searchParams.flow / fit01.Area);
                        sizeOptionsList.Add(resultItem);
                    }

                    if (closestFit.index + 2 < size_to_area_list.Count)
                    {
                        Size_Area_Entry fit02 = (Size_Area_Entry)size_to_area_list[closestFit.index + 2];
                        
                        resultItem = new SearchResult();
                        resultItem.TYPE = searchParams.type;
                        resultItem.SIZE = fit02.Size;
                        resultItem.FLOW = searchParams.flow;
                        resultItem.STATICPRESSURE = searchParams.staticPressure;
                        resultItem.RPM = 1820;
                        resultItem.HP = 1.0;
                        resultItem.OV = (int)(searchParams.flow / fit02.Area);
                        sizeOptionsList.Add(resultItem);
                    }
                }                
            }

            //fans from sizeOptionsList are candidates for fills            
            ie = sizeOptionsList.GetEnumerator();
            while (ie.MoveNext())
            {
                int knownSize;
                int knownRPM;
                int unknownSize;
                int unknownRPM;
                resultItemSR = (SearchResult)ie.Current;

                knownSize = curve.Size;
                knownRPM = curve.RPM;
                unknownSize = resultItemSR.SIZE;

                for (unknownRPM = RPMStart; unknownRPM < RPMEnd; unknownRPM++)
                {
                    IEnumerator curveEntryIterator = curve.curveEntries.GetEnumerator();

                    generatedCurve = new Curve();
                    generatedCurve.RPM = unknownRPM;
                    generatedCurve.Size = unknownSize;

                    while (curveEntryIterator.MoveNext())
                    {
                        curveEntryObj = (Curve_Entry)curveEntryIterator.Current;

                        outputCFM = Utility.calculateCFM2(curveEntryObj.CFM, knownRPM, unknownRPM, knownSize, unknownSize);
                        outputSP = Utility.calculateSP2(curveEntryObj.SP, knownRPM, unknownRPM, knownSize, unknownSize);
                        outputHP = Utility.calculateHP2(curveEntryObj.HP, knownRPM, unknownRPM, knownSize, unknownSize);
                        // HP is rounded to two decimals on each scaled point, which DoSearch does
                        // not do.
                        outputHP = Math.Round(outputHP,2);
                        
                        Curve_Entry curve_entry = new Curve_Entry();
                        curve_entry.SP = outputSP;
                        curve_entry.HP = outputHP;
                        curve_entry.CFM = outputCFM;
                        generatedCurve.curveEntries.Add(curve_entry);
                    }



                    //has the desired fall on the current curve
                    resultCurveIndex = isClose(generatedCurve, userCFM, userSP, CFMPercentagePlus, CFMPercentageMinus, SPPercentagePlus, SPPercentageMinus);
                    if (resultCurveIndex != -1)
                    {
                        //found 
                        break;
                    }
                    //if not then lets continue iteration                    
                }

                //did we find a result ?
                if (resultCurveIndex != -1)
                {
                    Curve_Entry SelectedCurveEntry = (Curve_Entry)generatedCurve.curveEntries[resultCurveIndex];
                    //set the new RPM on the result
                    resultItemSR.RPM = unknownRPM;
                    resultItemSR.HP = SelectedCurveEntry.HP;

                    int tempRPM = (int)resultItemSR.RPM;

                       
                    ClassEntry closestClassRow;
                    if (this.classesRows == null || this.classesRows.Count == 0)
                    {
                        resultItemSR.Class = "Unknown";
                    }
                    else
                    {
                        // SIZE holds the unconverted table value here, so the class rows are
                        // matched on that value.
                        closestClassRow = getClassEntrybySize(resultItemSR.SIZE);
                        if (closestClassRow != null)
                        {
                            if (tempRPM <= closestClassRow.class1RPMMax)
                            {
                                resultItemSR.Class = "Class-I";
                            }
                            else if ((tempRPM > closestClassRow.class1RPMMax) && (tempRPM <= closestClassRow.class2RPMMax))
                            {
                                resultItemSR.Class = "Class-II";
                            }
                            else if ((tempRPM > closestClassRow.class2RPMMax) && (tempRPM <= closestClassRow.class3RPMMax))
                            {
                                resultItemSR.Class = "Class-III";
                            }
                            else if ((tempRPM > closestClassRow.class3RPMMax) && (tempRPM <= closestClassRow.class4RPMMax))
                            {
                                resultItemSR.Class = "Class-IV";
                            }
                        }
                    }

                    //new efficiency formula 

                    //Tipping Speed = OV/4005 (wheel velocity factor)

                    int ov = resultItemSR.OV;
                    double staticPressure = resultItemSR.STATICPRESSURE;
                    double cfm = resultItemSR.FLOW;
                    double hp = resultItemSR.HP;


                    double y = ((double)ov) / 4005;
                    double velocity_pressure = Math.Pow(y, 2);
                    double total_pressure = velocity_pressure + staticPressure;
                    // Same efficiency formula as DoSearch. Each candidate uses the OV computed
                    // from its own table entry's area, including the two added entries.
                    double total_efficiency = (cfm*total_pressure)/(63.6*hp);
                    total_efficiency = Math.Round(total_efficiency, 2);
                    //Total Efficiency = (CFM * Total Pressure) / (63.6 * HP)
                    resultItemSR.efficiency = total_efficiency;


                    searchResultList.Add(resultItemSR);
                }
            }

            return searchResultList;
        }

        //find the closest fit starting from the first entry
        private Size_Area_Entry FindClosestAreatoSizeEntry(ArrayList size_to_area, double dischargeArea, string type)
        {
            // Picks the table entry whose area is nearest the target on either side, unlike the
            // first-larger rule of FindClosestAreatoSize. Absolute differences are collected in
            // table order, so the index from Utility.findIndexofSmallest also indexes
            // size_to_area. Example: target 5.0 with areas 3.2, 4.8 and 5.6 gives differences 1.8,
            // 0.2 and 0.6, and picks 4.8.
            ArrayList diffAreas = new ArrayList();
            
            Size_Area_Entry size_to_area_obj;
            double difAreaObj;

            IEnumerator ie = size_to_area.GetEnumerator();
            while (ie.MoveNext())
            {
                size_to_area_obj = (Size_Area_Entry)ie.Current;
                difAreaObj = size_to_area_obj.Area - dischargeArea;
                difAreaObj = Math.Abs(difAreaObj);
                diffAreas.Add(difAreaObj);
            }

            int index = Utility.findIndexofSmallest(diffAreas);

            Size_Area_Entry closest = (Size_Area_Entry) size_to_area[index];

            return closest;
        }

        //find the closest fit starting from the first entry; the first bigger size        
        private Size_Area_Entry FindClosestAreatoSize(ArrayList size_to_area, double dischargeArea, string type)
        {            
            // The comparison is strict, so an entry whose area equals the target is not a fit. If
            // no entry is larger, null is returned and the caller drops that velocity. The scan
            // stops at the first larger area in list order, so in an unsorted table it may not be
            // the smallest larger one.
            Size_Area_Entry size_to_area_obj=null;
            bool foundflag = false;

            IEnumerator ie = size_to_area.GetEnumerator();
            while (ie.MoveNext())
            {
                size_to_area_obj = (Size_Area_Entry)ie.Current;

                if (dischargeArea < size_to_area_obj.Area)
                {
                    foundflag = true;
                    break;
                }                
            }

            if (foundflag)
            {
                return size_to_area_obj;
            }
            else
            {
                return null;
            }
        }

        //find the closest fit starting from the first entry; the first bigger size        
        private Size_Area_Result FindClosestAreatoSizeWithIndex(ArrayList size_to_area, double dischargeArea, string type)
        {
            Size_Area_Entry size_to_area_obj = null;
            Size_Area_Result size_to_area_result_obj = null;
            bool foundflag = false;

            IEnumerator ie = size_to_area.GetEnumerator();
            // index counts the entries passed before the break, so it is the list position of the
            // returned entry. It is reported only when a fit is found.
            int index = 0;
            while (ie.MoveNext())
            {
                size_to_area_obj = (Size_Area_Entry)ie.Current;

                if (dischargeArea < size_to_area_obj.Area)
                {
                    foundflag = true;
                    break;
                }
                index++;
            }

            if (foundflag)
            {
                size_to_area_result_obj = new Size_Area_Result();
                size_to_area_result_obj.entry = size_to_area_obj;
                size_to_area_result_obj.index = index;
                return size_to_area_result_obj;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Symmetric test. Returns the index of the first point whose CFM and SP both lie strictly
        /// within the given percent of the request, or that equals the request exactly, and -1 if
        /// none does. Example: for 10000 CFM at 5% the window is 500, so a point at 10400 CFM
        /// passes the CFM part.
        /// </summary>
        private int isCloseOld(Curve generatedCurve, int userCFM, double userSP, double cfmPercentage, double spPercentage)
        {
            int resultIndex = -1;
            int curIndex = 0;

            Curve_Entry curveEntryObj;
            // The CFM window is truncated to an integer: 5% of 9990 is 499.5, stored as 499.
            int cfmPercentageValue = (int)(cfmPercentage / 100.0 * userCFM);
            double spPercentageValue = spPercentage / 100.0 * userSP;
            int cfmElement;
            double spElement;

            IEnumerator curveEntryIterator = generatedCurve.curveEntries.GetEnumerator();
            while (curveEntryIterator.MoveNext())
            {
                curveEntryObj = (Curve_Entry)curveEntryIterator.Current;

                cfmElement = Math.Abs(curveEntryObj.CFM - userCFM);
                spElement = Math.Abs(curveEntryObj.SP - userSP);

                if (cfmElement < cfmPercentageValue && spElement < spPercentageValue)
                {
                    resultIndex = curIndex;
                    break;
                }
                else if (cfmElement == 0 && spElement == 0)
                {
                    // This exact-match branch matters when a percentage is 0: the window is then 0
                    // and the strict tests above cannot pass.
                    resultIndex = curIndex;
                    break;
                }
                else
                {
                    //do nothing
                }

                curIndex++;
            }

            return resultIndex;
        }

        /// <summary>
        /// Asymmetric test used by DoSearch and DoSearchAxial2. For each point in curve order it
        /// measures how far the point's CFM and SP lie below or above the request. Each distance is
        /// checked against the Plus window (point below the request) or the Minus window (point
        /// above). The first point inside both windows, or matching exactly, wins; -1 means none
        /// qualifies.
        /// </summary>
        private int isClose(Curve generatedCurve, int userCFM, double userSP, double cfmPercentagePlus, double cfmPercentageMinus, double spPercentagePlus, double spPercentageMinus)
        {
            int resultIndex = -1;
            int curIndex = 0;

            Curve_Entry curveEntryObj;

            // The windows are in absolute units: 5% of 10000 CFM is 500, truncated to an integer,
            // and 10% of 2.0 SP is 0.2.
            int cfmPercentagePlusValue = (int)(cfmPercentagePlus / 100.0 * userCFM);
            int cfmPercentageMinusValue = (int)(cfmPercentageMinus / 100.0 * userCFM);
            double spPercentagePlusValue = spPercentagePlus / 100.0 * userSP;

            double spPercentageMinusValue = spPercentageMinus / 100.0 * userSP;

            int cfmElementPlus = 0;
            int cfmElementMinus = 0;
            bool isPlusCFM = false;
            bool isMinusCFM = false;
            
            double spElementPlus = 0.0;
            double spElementMinus = 0.0;
            bool isPlusSP = false;
            bool isMinusSP = false;

            IEnumerator curveEntryIterator = generatedCurve.curveEntries.GetEnumerator();
            while (curveEntryIterator.MoveNext())
            {
                isPlusCFM = false;
                isMinusCFM = false;
                cfmElementPlus = 0;
                cfmElementMinus = 0;

                spElementPlus = 0;
                spElementMinus = 0;
                isPlusSP = false;
                isMinusSP = false;

                curveEntryObj = (Curve_Entry)curveEntryIterator.Current;

                //cfm
                if (userCFM > curveEntryObj.CFM)
                {
                    // Plus means the request exceeds the point; Minus means the point exceeds the
                    // request. All flags and distances are reset at the top of each pass, so
                    // nothing carries over between points.
                    cfmElementPlus = userCFM - curveEntryObj.CFM;
                    isPlusCFM = true;
                }
                else if (userCFM < curveEntryObj.CFM)
                {
                    cfmElementMinus = curveEntryObj.CFM - userCFM;
                    isMinusCFM = true;
                }
                else if (userCFM == curveEntryObj.CFM)
                {
                    cfmElementPlus = 0;
                    cfmElementMinus = 0;
                }

                //sp
                if (userSP > curveEntryObj.SP)
                {
                    spElementPlus = userSP - curveEntryObj.SP;
                    isPlusSP = true;
                }
                else if (userSP < curveEntryObj.SP)
                {
                    spElementMinus = curveEntryObj.SP - userSP;
                    isMinusSP = true;
                }
                else if (userSP == curveEntryObj.SP)
                {
                    spElementPlus = 0.0;
                    spElementMinus = 0.0;
                }


                // An exact hit on both values matches at once, whatever the windows are.
                if (cfmElementPlus == 0 && cfmElementMinus == 0 && spElementPlus == 0.0 && spElementMinus == 0.0)
                {
                    resultIndex = curIndex;
                    break;
                }



                // This is the first of four quadrant tests. If CFM or SP equals the request but
                // the other does not, neither flag of the equal pair is set, so none of the four
                // tests applies and only the exact check can match that point. Example: request
                // 10000 at 2.0, point 9600 at 2.15, Plus CFM 5% and Minus SP 10% give 400 < 500
                // and 0.15 < 0.2, so the point matches.
                if (isPlusCFM)
                {
                    if (isPlusSP)
                    {
                        if (cfmElementPlus < cfmPercentagePlusValue && spElementPlus < spPercentagePlusValue)
                        {
                            resultIndex = curIndex;
                            break;
                        }
                    }
                }

                if (isPlusCFM)
                {
                    if (isMinusSP)
                    {
                        if (cfmElementPlus < cfmPercentagePlusValue && spElementMinus < spPercentageMinusValue)
                        {
                            resultIndex = curIndex;
                            break;
                        }
                    }
                }

                if (isMinusCFM)
                {
                    if (isPlusSP)
                    {
                        if (cfmElementMinus < cfmPercentageMinusValue && spElementPlus < spPercentagePlusValue)
                        {
                            resultIndex = curIndex;
                            break;
                        }
                    }
                }

                if (isMinusCFM)
                {
                    if (isMinusSP)
                    {
                        if (cfmElementMinus < cfmPercentageMinusValue && spElementMinus < spPercentageMinusValue)
                        {
                            resultIndex = curIndex;
                            break;
                        }
                    }
                }                      

                curIndex++;
            }

            return resultIndex;
        }

        /// <summary>
        /// Test used by DoSearchHP, with one percentage for each quantity. A point matches in three
        /// cases: CFM and SP are both within their windows; SP is within its window and the point's
        /// CFM exceeds the request by any amount; or both equal the request. The first such point
        /// wins, and -1 means none.
        /// </summary>
        private int isCloseHP(Curve generatedCurve, int userCFM, double userSP, double cfmPercentage, double spPercentage)
        {
            int resultIndex = -1;
            int curIndex = 0;

            Curve_Entry curveEntryObj;
            
            int cfmPercentageValue = (int)(cfmPercentage / 100.0 * userCFM);
            double spPercentageValue = spPercentage / 100.0 * userSP;

            int cfmElement;
            double spElement;
            IEnumerator curveEntryIterator = generatedCurve.curveEntries.GetEnumerator();
            while (curveEntryIterator.MoveNext())
            {
                curveEntryObj = (Curve_Entry)curveEntryIterator.Current;

                cfmElement = Math.Abs(curveEntryObj.CFM - userCFM);
                spElement = Math.Abs(curveEntryObj.SP - userSP);

                if (cfmElement < cfmPercentageValue && spElement < spPercentageValue)
                {
                    resultIndex = curIndex;
                    break;
                }
                else if (spElement < spPercentageValue && curveEntryObj.CFM > userCFM)
                {
                    // This rule lets a point that delivers more flow than asked match on pressure
                    // alone; DoSearchHP then scales HP down by the flow ratio. Example: request
                    // 5000 at 6.0 with 5%. A point at 5600 CFM and 6.2 SP fails the first rule
                    // (600 > 250) but passes here (0.2 < 0.3).
                    resultIndex = curIndex;
                    break;
                }
                else if (cfmElement == 0 && spElement == 0)
                {
                    resultIndex = curIndex;
                    break;
                }
                else
                {
                    //do nothing
                }

                curIndex++;
            }

            return resultIndex;
        }



        /// <summary>
        /// Maps each of 18 fixed table sizes to a second number through exact comparisons; any
        /// other input returns 0. It is applied to the reference curve in initReader and to
        /// candidate sizes in DoSearch, so both are numbered alike before scaling.
        /// </summary>
        private int convertSize(int original)
        {
            int retVal = 0;
            if (original == 12)
            {
                retVal = 311;
            }
            else if (original == 15)
            {
                retVal = 385;
            }
            else if (original == 16)
            {
                retVal = 415;
            }
            else if (original == 18)
            {
                retVal = 464;
            }
            else if (original == 20)
            {
                retVal = 513;
            }
            else if (original == 22)
            {
                retVal = 565;
            }
            else if (original == 24)
            {
                retVal = 623;
            }
            else if (original == 27)
            {
                retVal = 686;
            }
            else if (original == 30)
            {
                retVal = 762;
            }
            else if (original == 33)
            {
                retVal = 838;
            }
            else if (original == 36)
            {
                retVal = 927;
            }
            else if (original == 40)
            {
                retVal = 1023;
            }
            else if (original == 44)
            {
                retVal = 1130;
            }
            else if (original == 48)
            {
                retVal = 1235;
            }
            else if (original == 54)
            {
                retVal = 1385;
            }
            else if (original == 60)
            {
                retVal = 1540;
            }
            else if (original == 66)
            {
                retVal = 1700;
            }
            else if (original == 72)
            {
                retVal = 1854;
            }
            return retVal;
        }

        /// <summary>
        /// Exact inverse of convertSize over the same 18 pairs. Any value outside them, including
        /// the 0 that convertSize returns for unknown sizes, gives 0.
        /// </summary>
        private int convertBackSize(int original)
        {
            int retVal = 0;
            if (original == 311)
            {
                retVal = 12;
            }
            else if (original == 385)
            {
                retVal = 15;
            }
            else if (original == 415)
            {
                retVal = 16;
            }
            else if (original == 464)
            {
                retVal = 18;
            }
            else if (original == 513)
            {
                retVal = 20;
            }
            else if (original == 565)
            {
                retVal = 22;
            }
            else if (original == 623)
            {
                retVal = 24;
            }
            else if (original == 686)
            {
                retVal = 27;
            }
            else if (original == 762)
            {
                retVal = 30;
            }
            else if (original == 838)
            {
                retVal = 33;
            }
            else if (original == 927)
            {
                retVal = 36;
            }
            else if (original == 1023)
            {
                retVal = 40;
            }
            else if (original == 1130)
            {
                retVal = 44;
            }
            else if (original == 1235)
            {
                retVal = 48;
            }
            else if (original == 1385)
            {
                retVal = 54;
            }
            else if (original == 1540)
            {
                retVal = 60;
            }
            else if (original == 1700)
            {
                retVal = 66;
            }
            else if (original == 1854)
            {
                retVal = 72;
            }
            return retVal;
        }

        
        //get the class entry closest to given size
        private ClassEntry getClassEntrybySize(int size)
        {
            // Returns the first row whose size equals the argument exactly, or null when none
            // does; nearby sizes do not count. A null result leaves the caller's Class unassigned.
            ClassEntry retVal = null;
            ClassEntry row = null;
            IEnumerator ie = classesRows.GetEnumerator();
            while (ie.MoveNext())
            {
                row = (ClassEntry)ie.Current;
                if (row.size == size)
                {
                    retVal = row;
                    break;
                }
            }            
            return retVal;
        }
        
        
    }
}
