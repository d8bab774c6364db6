using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Nokia.Device.Utilities.Utils;
namespace Nokia.Device.Utilities.Data
{
    /// <summary>
    /// This class provides sim properties.
    /// </summary>
    public class SimData
    {
        //The variable to hold Country code
        private string _countryCode;
        /// <summary>
        /// Cached values depend on these two fields. The MCC setter clears _countryCode and the
        /// BaseMSIN setter clears _hashedMSIN, so a cache is never kept for an older input.
        /// </summary>
        private string _mcc;
        private string _baseMSIN;
        private byte[] _hashedMSIN;
        /// <summary>
        /// Mobile country code values
        /// </summary>
        private List<string> usAndCanadaMcc = new List<string> { "302", "310", "311", "312", "313", "314", "315", "316" };
        /// <summary>
        /// All of these fields are set once in the constructor, because every setter is private.
        /// </summary>
        private string _IMSI;
        private string _lac;
        private string _cellId;
        private string _mnc;

        /// <summary>
        /// An internal constructor. To be invoked when object is getting created.
        /// </summary>
        /// <param name="imsi"><see cref="String"/> The sim IMSI.</param>
        /// <param name="mcc"><see cref="String"/> The three-digit mobile country code.</param>
        /// <param name="mnc"><see cref="String"/> The two-digit mobile network code.</param>
        /// <param name="baseMSIN"><see cref="String"/> The base MSIN.</param>
        /// <param name="lac"><see cref="String"/> The LAC of the current network cell.</param>
        /// <param name="cellId"><see cref="String"/> The ID of the current network cell.</param>
        internal SimData(String imsi, String mcc, String mnc, String baseMSIN, String lac, String cellId)
        {
            // Each setter clears its dependent cache as it runs, so the order of these assignments
            // has no effect.
            IMSI = imsi;
            MCC = mcc;
            MNC = mnc;
            BaseMSIN = baseMSIN;
            LAC = lac;
            CellId = cellId;
        }

        /// <summary>
        /// Represents sim IMSI.
        /// </summary>
        public string IMSI
        {
            get { return _IMSI; }
            private set { _IMSI = value; }
        }

        /// <summary>
        /// Represents LAC of the current network cell.
        /// </summary>
        public string LAC
        {
            get { return _lac; }
            private set { _lac = value; }
        }

        /// <summary>
        /// Represents ID of the current network cell.
        /// </summary>
        public string CellId
        {
            get { return _cellId; }
            private set { _cellId = value; }
        }

        /// <summary>
        /// Represents three-digit mobile country code.
        /// </summary>
        public string MCC
        {
            get
            {
                return _mcc;
            }
            private set
            {
                _mcc = value;
                // Cleared so that the next CountryCode read looks up the new MCC again.
                _countryCode = null;
            }
        }

        /// <summary>
        /// Represents two-digit mobile network code.
        /// </summary>
        public string MNC
        {
            get { return _mnc; }
            private set { _mnc = value; }
        }

        /// <summary>
        /// Represents MSIN (Mobile subscription identification number) without Country code(mobile country code), if any, and National destination code(mobile network code).
        /// </summary>
        public string BaseMSIN
        {
            get
            {
                return _baseMSIN;
            }
            private set
            {
                _baseMSIN = value;
                // Cleared so that the next HashedMSIN read hashes the new value instead of
                // returning an older digest.
                _hashedMSIN = null;
            }
        }

        /// <summary>
        /// Represents hashed MSIN using SHA1 Hashing algorithm. And returns a byte array value.
        /// </summary>
        /// <example>
        /// <code>
        /// SimData sim = deviceManager.GetActiveSimDetails();
        /// sim.HashedMSIN //Result will be a byte array
        /// </code>
        /// </example>
        public byte[] HashedMSIN
        {
            get
            {
                // The hash is computed on first read and then reused. Callers get the same array
                // instance each time, so changing its bytes changes what later readers see.
                if (_hashedMSIN == null)
                {
                    HashAlgorithm ha = new SHA1Managed();
                    // The hash is taken over the UTF-8 bytes of the digit string, not over a
                    // numeric value, and always gives 20 bytes. A null _baseMSIN makes GetBytes
                    // throw here.
                    _hashedMSIN = ha.ComputeHash(Encoding.UTF8.GetBytes(_baseMSIN));
                }
                return _hashedMSIN;
            }
        }

        /// <summary>
        /// Represents two letter country code from mobile country code. 
        /// </summary>
        public string CountryCode
        {
            get
            {
                // An unknown MCC gives string.Empty, which is not null, so a failed lookup is
                // cached as well and is not repeated.
                if (_countryCode == null)
                {
                    // A new lookup table is built on each cache miss. This happens at most once
                    // per MCC value.
                    CountryCodeLookup countryCodeLookup = new CountryCodeLookup();
                    _countryCode = countryCodeLookup.LookupCountryCode(_mcc);
                }
                return _countryCode;
            }
        }

        /// <summary>
        /// Check whether object is valid.
        /// </summary>
        /// <returns></returns>
        public bool HasValidData()
        {
            // IMSI, LAC and CellId are not checked, so an object with empty location fields can
            // still count as valid.
            return !string.IsNullOrEmpty(BaseMSIN)
                && !string.IsNullOrEmpty(MCC)
                && !string.IsNullOrEmpty(MNC);
        }

        /// <summary>
        /// Check whether mobile country code is of US or Canada.
        /// Values 302,310,311,312,313,314,315 and 316 are of US and Canada.
        /// </summary>
        public bool IsMCCBelongsToUsOrCanada()
        {
            // The match is an exact string comparison. A value such as " 310" or "0310" does not
            // match.
            return usAndCanadaMcc.Contains(MCC);
        }
    }
}
