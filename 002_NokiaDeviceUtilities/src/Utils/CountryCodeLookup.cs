/*
 * Maps a three-digit mobile country code string to a two-letter country code through a fixed table
 * held in memory. The constructor fills a 236-row, two-column string array in which column 0 holds
 * the code and column 1 the country letters, with a final "END" row marking the end.
 * LookupCountryCode scans that array from row 0 until it finds a match or reaches the marker.
 * SimData.CountryCode builds a fresh instance whenever its cached value is null and stores the
 * result, so the table is built at most once per MCC assignment on a SimData. Lookups return an
 * empty string, never null, when nothing matches.
 */
using System;
using System.IO.IsolatedStorage;

namespace Nokia.Device.Utilities.Utils
{
    /// <summary>
    /// This class defines methods to provide country code for a given mobile country code.
    /// </summary>
    internal class CountryCodeLookup
    {
        /// <summary>
        /// Row table set once by the constructor and only read afterwards; each row is {mcc,
        /// country}, and the scan depends on a row whose column 0 is exactly "END" coming at or
        /// before the array's last index.
        /// </summary>
        private string[,] countryCodesArray;
        /// <summary>
        /// Returns two letter country code for a given mobile country code.
        /// </summary>
        /// <param name="mcc"></param>
        /// <returns>If successfull returns two letter country code else empty string</returns>
        internal string LookupCountryCode(string mcc)
        {
            // Null or empty input skips the scan entirely and falls through to the empty-string
            // return, so a SimData with a null MCC gets "" rather than an exception.
            if (!string.IsNullOrEmpty(mcc))
            {
                // The loop has no bound on i other than the sentinel. For an unknown code such as
                // "999" it visits rows 0 through 234, stops at row 235 where column 0 is "END",
                // and never reads past the array. Without that row inside the array, a scan for an
                // unknown code would run to index 236 and throw IndexOutOfRangeException. Because
                // the sentinel test runs before the match test, an input of "END" also returns
                // empty.
                for (int i = 0; countryCodesArray[i, 0] != "END" ; i++)
                {
                    // string.Equals does an ordinal, case-sensitive comparison, so the input must
                    // be exactly the three digits with no padding or spaces: "302" matches, while
                    // "302 " or " 302" does not.
                    if (string.Equals(countryCodesArray[i, 0], mcc))
                    {
                        // Returns the first matching row, so table order decides the answer when a
                        // code occurs twice: "340" is found at row 82 and yields "GP", and the
                        // later "340" row is never reached. Example: "404", the emulator's MCC,
                        // stops at row 93 and returns "IN".
                        return countryCodesArray[i, 1];
                    }
                }
            }
            // Reached for null, empty, unmatched or "END" input. SimData.CountryCode caches this
            // empty string as a real answer, since it only recomputes when its field is null.
            return string.Empty;
        }

        /// <summary>
        /// Default constructor initializes countryCodesArray array with mobile country codes and respective two letter country codes. 
        /// </summary>
        public CountryCodeLookup()
        {
            // 236 rows: indexes 0 to 234 hold 235 code pairs and index 235 holds the sentinel.
            // Adding a country means growing this size and keeping the "END" row as the last one
            // written. A row left unset has null in column 0, which is not equal to "END" and
            // never equals a non-empty input, so the scan passes over such gaps without matching
            // or stopping.
            string[,] array = new string[236,2];
            // Rows follow no numeric order, so the lookup is a linear scan. Codes are stored as
            // strings so they compare directly with the MCC string SimData holds, which
            // DeviceManager produces with Convert.ToString on the integer it reads from the
            // platform.
            array[0, 0] = "412";
            array[0, 1] = "AF";
            array[1, 0] = "276";
            array[1, 1] = "AL";
            array[2, 0] = "603";
            array[2, 1] = "DZ";
            array[3, 0] = "544";
            array[3, 1] = "AS";
            array[4, 0] = "213";
            array[4, 1] = "AD";
            array[5, 0] = "631";
            array[5, 1] = "AO";
            array[6, 0] = "365";
            array[6, 1] = "AI";
            array[7, 0] = "344";
            array[7, 1] = "AG";
            array[8, 0] = "722";
            array[8, 1] = "AR";
            array[9, 0] = "283";
            array[9, 1] = "AM";
            array[10, 0] = "363";
            array[10, 1] = "AW";
            array[11, 0] = "505";
            array[11, 1] = "AU";
            array[12, 0] = "232";
            array[12, 1] = "AT";
            array[13, 0] = "400";
            array[13, 1] = "AZ";
            array[14, 0] = "364";
            array[14, 1] = "BS";
            array[15, 0] = "426";
            array[15, 1] = "BH";
            array[16, 0] = "470";
            array[16, 1] = "BD";
            array[17, 0] = "342";
            array[17, 1] = "BB";
            array[18, 0] = "257";
            array[18, 1] = "BY";
            array[19, 0] = "206";
            array[19, 1] = "BE";
            array[20, 0] = "702";
            array[20, 1] = "BZ";
            array[21, 0] = "616";
            array[21, 1] = "BJ";
            array[22, 0] = "350";
            array[22, 1] = "BM";
            array[23, 0] = "402";
            array[23, 1] = "BT";
            array[24, 0] = "736";
            array[24, 1] = "BO";
            array[25, 0] = "218";
            array[25, 1] = "BA";
            array[26, 0] = "652";
            array[26, 1] = "BW";
            array[27, 0] = "724";
            array[27, 1] = "BR";
            array[28, 0] = "348";
            array[28, 1] = "VG";
            array[29, 0] = "528";
            array[29, 1] = "BN";
            array[30, 0] = "284";
            array[30, 1] = "BG";
            array[31, 0] = "613";
            array[31, 1] = "BF";
            array[32, 0] = "642";
            array[32, 1] = "BI";
            array[33, 0] = "456";
            array[33, 1] = "KH";
            array[34, 0] = "624";
            array[34, 1] = "CM";
            // "302" is the only code here mapped to "CA"; together with rows 217 to 223 it covers
            // the eight codes that SimData.IsMCCBelongsToUsOrCanada tests, giving "CA" for "302"
            // and "US" for "310" through "316".
            array[35, 0] = "302";
            array[35, 1] = "CA";
            array[36, 0] = "625";
            array[36, 1] = "CV";
            array[37, 0] = "346";
            array[37, 1] = "KY";
            array[38, 0] = "623";
            array[38, 1] = "CF";
            array[39, 0] = "622";
            array[39, 1] = "TD";
            array[40, 0] = "730";
            array[40, 1] = "CL";
            array[41, 0] = "460";
            array[41, 1] = "CN";
            // Several countries own more than one code, each as its own row: "460" and "461" both
            // give "CN", as do "404", "405" and "406" for "IN", and "440" and "441" for "JP".
            // Column 1 is therefore not unique, and the table cannot be read backwards to find a
            // single code for a country.
            array[42, 0] = "461";
            array[42, 1] = "CN";
            array[43, 0] = "732";
            array[43, 1] = "CO";
            array[44, 0] = "654";
            array[44, 1] = "KM";
            array[45, 0] = "629";
            array[45, 1] = "CG";
            array[46, 0] = "548";
            array[46, 1] = "CK";
            array[47, 0] = "712";
            array[47, 1] = "CR";
            array[48, 0] = "612";
            array[48, 1] = "CI";
            array[49, 0] = "219";
            array[49, 1] = "HR";
            array[50, 0] = "368";
            array[50, 1] = "CU";
            array[51, 0] = "280";
            array[51, 1] = "CY";
            array[52, 0] = "230";
            array[52, 1] = "CZ";
            array[53, 0] = "630";
            array[53, 1] = "CD";
            array[54, 0] = "238";
            array[54, 1] = "DK";
            array[55, 0] = "638";
            array[55, 1] = "DJ";
            array[56, 0] = "366";
            array[56, 1] = "DM";
            array[57, 0] = "370";
            array[57, 1] = "DO";
            array[58, 0] = "514";
            array[58, 1] = "TL";
            array[59, 0] = "740";
            array[59, 1] = "EC";
            array[60, 0] = "602";
            array[60, 1] = "EG";
            array[61, 0] = "706";
            array[61, 1] = "SV";
            array[62, 0] = "627";
            array[62, 1] = "GQ";
            array[63, 0] = "657";
            array[63, 1] = "ER";
            array[64, 0] = "248";
            array[64, 1] = "EE";
            array[65, 0] = "636";
            array[65, 1] = "ET";
            array[66, 0] = "750";
            array[66, 1] = "FK";
            array[67, 0] = "288";
            array[67, 1] = "FO";
            array[68, 0] = "542";
            array[68, 1] = "FJ";
            array[69, 0] = "244";
            array[69, 1] = "FI";
            array[70, 0] = "208";
            array[70, 1] = "FR";
            array[71, 0] = "742";
            array[71, 1] = "GF";
            array[72, 0] = "547";
            array[72, 1] = "PF";
            array[73, 0] = "628";
            array[73, 1] = "GA";
            array[74, 0] = "607";
            array[74, 1] = "GM";
            array[75, 0] = "282";
            array[75, 1] = "GE";
            array[76, 0] = "262";
            array[76, 1] = "DE";
            array[77, 0] = "620";
            array[77, 1] = "GH";
            array[78, 0] = "266";
            array[78, 1] = "GI";
            array[79, 0] = "202";
            array[79, 1] = "GR";
            array[80, 0] = "290";
            array[80, 1] = "GL";
            array[81, 0] = "352";
            array[81, 1] = "GD";
            // Row 82 is the first "340" entry, so any lookup of "340" ends here with "GP".
            array[82, 0] = "340";
            array[82, 1] = "GP";
            array[83, 0] = "535";
            array[83, 1] = "GU";
            array[84, 0] = "704";
            array[84, 1] = "GT";
            array[85, 0] = "611";
            array[85, 1] = "GN";
            array[86, 0] = "632";
            array[86, 1] = "GW";
            array[87, 0] = "738";
            array[87, 1] = "GY";
            array[88, 0] = "372";
            array[88, 1] = "HT";
            array[89, 0] = "708";
            array[89, 1] = "HN";
            array[90, 0] = "454";
            array[90, 1] = "HK";
            array[91, 0] = "216";
            array[91, 1] = "HU";
            array[92, 0] = "274";
            array[92, 1] = "IS";
            array[93, 0] = "404";
            array[93, 1] = "IN";
            array[94, 0] = "405";
            array[94, 1] = "IN";
            array[95, 0] = "406";
            array[95, 1] = "IN";
            array[96, 0] = "510";
            array[96, 1] = "ID";
            array[97, 0] = "432";
            array[97, 1] = "IR";
            array[98, 0] = "418";
            array[98, 1] = "IQ";
            array[99, 0] = "272";
            array[99, 1] = "IE";
            array[100, 0] = "425";
            array[100, 1] = "IL";
            array[101, 0] = "222";
            array[101, 1] = "IT";
            array[102, 0] = "338";
            array[102, 1] = "JM";
            array[103, 0] = "441";
            array[103, 1] = "JP";
            array[104, 0] = "440";
            array[104, 1] = "JP";
            array[105, 0] = "416";
            array[105, 1] = "JO";
            array[106, 0] = "401";
            array[106, 1] = "KZ";
            array[107, 0] = "639";
            array[107, 1] = "KE";
            array[108, 0] = "545";
            array[108, 1] = "KI";
            array[109, 0] = "467";
            array[109, 1] = "KP";
            array[110, 0] = "450";
            array[110, 1] = "KR";
            array[111, 0] = "419";
            array[111, 1] = "KW";
            array[112, 0] = "437";
            array[112, 1] = "KG";
            array[113, 0] = "457";
            array[113, 1] = "LA";
            array[114, 0] = "247";
            array[114, 1] = "LV";
            array[115, 0] = "415";
            array[115, 1] = "LB";
            array[116, 0] = "651";
            array[116, 1] = "LS";
            array[117, 0] = "618";
            array[117, 1] = "LR";
            array[118, 0] = "606";
            array[118, 1] = "LY";
            array[119, 0] = "295";
            array[119, 1] = "LI";
            array[120, 0] = "246";
            array[120, 1] = "LT";
            array[121, 0] = "270";
            array[121, 1] = "LU";
            array[122, 0] = "455";
            array[122, 1] = "MO";
            array[123, 0] = "294";
            array[123, 1] = "MK";
            array[124, 0] = "646";
            array[124, 1] = "MG";
            array[125, 0] = "650";
            array[125, 1] = "MW";
            array[126, 0] = "502";
            array[126, 1] = "MY";
            array[127, 0] = "472";
            array[127, 1] = "MV";
            array[128, 0] = "610";
            array[128, 1] = "ML";
            array[129, 0] = "278";
            array[129, 1] = "MT";
            array[130, 0] = "551";
            array[130, 1] = "MH";
            // This second "340" row repeats the code from row 82; because the scan returns at the
            // first hit, "MQ" is never returned by LookupCountryCode.
            array[131, 0] = "340";
            array[131, 1] = "MQ";
            array[132, 0] = "609";
            array[132, 1] = "MR";
            array[133, 0] = "617";
            array[133, 1] = "MU";
            array[134, 0] = "334";
            array[134, 1] = "MX";
            array[135, 0] = "550";
            array[135, 1] = "FM";
            array[136, 0] = "259";
            array[136, 1] = "MD";
            array[137, 0] = "212";
            array[137, 1] = "MC";
            array[138, 0] = "428";
            array[138, 1] = "MN";
            array[139, 0] = "297";
            array[139, 1] = "ME";
            array[140, 0] = "354";
            array[140, 1] = "MS";
            array[141, 0] = "604";
            array[141, 1] = "MA";
            array[142, 0] = "643";
            array[142, 1] = "MZ";
            array[143, 0] = "414";
            array[143, 1] = "MM";
            array[144, 0] = "649";
            array[144, 1] = "NA";
            array[145, 0] = "536";
            array[145, 1] = "NR";
            array[146, 0] = "429";
            array[146, 1] = "NP";
            array[147, 0] = "204";
            array[147, 1] = "NL";
            array[148, 0] = "362";
            array[148, 1] = "AN";
            array[149, 0] = "546";
            array[149, 1] = "NC";
            array[150, 0] = "530";
            array[150, 1] = "NZ";
            array[151, 0] = "710";
            array[151, 1] = "NI";
            array[152, 0] = "614";
            array[152, 1] = "NE";
            array[153, 0] = "621";
            array[153, 1] = "NG";
            array[154, 0] = "534";
            array[154, 1] = "MP";
            array[155, 0] = "242";
            array[155, 1] = "NO";
            array[156, 0] = "422";
            array[156, 1] = "OM";
            array[157, 0] = "410";
            array[157, 1] = "PK";
            array[158, 0] = "552";
            array[158, 1] = "PW";
            array[159, 0] = "423";
            array[159, 1] = "PS";
            array[160, 0] = "714";
            array[160, 1] = "PA";
            array[161, 0] = "537";
            array[161, 1] = "PG";
            array[162, 0] = "744";
            array[162, 1] = "PY";
            array[163, 0] = "716";
            array[163, 1] = "PE";
            array[164, 0] = "515";
            array[164, 1] = "PH";
            array[165, 0] = "260";
            array[165, 1] = "PL";
            array[166, 0] = "268";
            array[166, 1] = "PT";
            array[167, 0] = "330";
            array[167, 1] = "PR";
            array[168, 0] = "427";
            array[168, 1] = "QA";
            array[169, 0] = "647";
            array[169, 1] = "RE";
            array[170, 0] = "226";
            array[170, 1] = "RO";
            array[171, 0] = "250";
            array[171, 1] = "RU";
            array[172, 0] = "635";
            array[172, 1] = "RW";
            array[173, 0] = "356";
            array[173, 1] = "KN";
            array[174, 0] = "358";
            array[174, 1] = "LC";
            array[175, 0] = "308";
            array[175, 1] = "PM";
            array[176, 0] = "360";
            array[176, 1] = "VC";
            array[177, 0] = "549";
            array[177, 1] = "WS";
            array[178, 0] = "292";
            array[178, 1] = "SM";
            array[179, 0] = "626";
            array[179, 1] = "ST";
            array[180, 0] = "420";
            array[180, 1] = "SA";
            array[181, 0] = "608";
            array[181, 1] = "SN";
            array[182, 0] = "220";
            array[182, 1] = "RS";
            array[183, 0] = "633";
            array[183, 1] = "SC";
            array[184, 0] = "619";
            array[184, 1] = "SL";
            array[185, 0] = "525";
            array[185, 1] = "SG";
            array[186, 0] = "231";
            array[186, 1] = "SK";
            array[187, 0] = "293";
            array[187, 1] = "SI";
            array[188, 0] = "540";
            array[188, 1] = "SB";
            array[189, 0] = "637";
            array[189, 1] = "SO";
            array[190, 0] = "655";
            array[190, 1] = "ZA";
            array[191, 0] = "214";
            array[191, 1] = "ES";
            array[192, 0] = "413";
            array[192, 1] = "LK";
            array[193, 0] = "634";
            array[193, 1] = "SD";
            array[194, 0] = "746";
            array[194, 1] = "SR";
            array[195, 0] = "653";
            array[195, 1] = "SZ";
            array[196, 0] = "240";
            array[196, 1] = "SE";
            array[197, 0] = "228";
            array[197, 1] = "CH";
            array[198, 0] = "417";
            array[198, 1] = "SY";
            array[199, 0] = "466";
            array[199, 1] = "TW";
            array[200, 0] = "436";
            array[200, 1] = "TJ";
            array[201, 0] = "640";
            array[201, 1] = "TZ";
            array[202, 0] = "520";
            array[202, 1] = "TH";
            array[203, 0] = "615";
            array[203, 1] = "TG";
            array[204, 0] = "539";
            array[204, 1] = "TO";
            array[205, 0] = "374";
            array[205, 1] = "TT";
            array[206, 0] = "605";
            array[206, 1] = "TN";
            array[207, 0] = "286";
            array[207, 1] = "TR";
            array[208, 0] = "438";
            array[208, 1] = "TM";
            array[209, 0] = "376";
            array[209, 1] = "TC";
            array[210, 0] = "641";
            array[210, 1] = "UG";
            array[211, 0] = "255";
            array[211, 1] = "UA";
            array[212, 0] = "424";
            array[212, 1] = "AE";
            // Three rows, "424", "430" and "431", map to "AE", and just below "234" and "235" both
            // map to "GB".
            array[213, 0] = "430";
            array[213, 1] = "AE";
            array[214, 0] = "431";
            array[214, 1] = "AE";
            array[215, 0] = "235";
            array[215, 1] = "GB";
            array[216, 0] = "234";
            array[216, 1] = "GB";
            // Seven consecutive rows, "310" through "316", map to "US"; a lookup of any of them
            // stops within this block.
            array[217, 0] = "310";
            array[217, 1] = "US";
            array[218, 0] = "311";
            array[218, 1] = "US";
            array[219, 0] = "312";
            array[219, 1] = "US";
            array[220, 0] = "313";
            array[220, 1] = "US";
            array[221, 0] = "314";
            array[221, 1] = "US";
            array[222, 0] = "315";
            array[222, 1] = "US";
            array[223, 0] = "316";
            array[223, 1] = "US";
            array[224, 0] = "332";
            array[224, 1] = "VI";
            array[225, 0] = "748";
            array[225, 1] = "UY";
            array[226, 0] = "434";
            array[226, 1] = "UZ";
            array[227, 0] = "541";
            array[227, 1] = "VU";
            array[228, 0] = "225";
            array[228, 1] = "VA";
            array[229, 0] = "734";
            array[229, 1] = "VE";
            array[230, 0] = "452";
            array[230, 1] = "VN";
            array[231, 0] = "543";
            array[231, 1] = "WF";
            array[232, 0] = "421";
            array[232, 1] = "YE";
            array[233, 0] = "645";
            array[233, 1] = "ZM";
            array[234, 0] = "648";
            array[234, 1] = "ZW";
            // Sentinel row: both columns hold "END" but only column 0 is tested by the scan, so
            // this must stay the last filled row and no real entry may use "END" as its code.
            array[235, 0] = "END";
            array[235, 1] = "END";
            // Assigned only after every row is written, so once the constructor returns the field
            // holds the complete table including the sentinel.
            countryCodesArray = array;
        }
    }
}
