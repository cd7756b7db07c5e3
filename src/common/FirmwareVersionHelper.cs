/*
 * Compares dotted firmware version strings part by part as integers. Each test part is first
 * fitted to the digit count of the matching reference part. The first part that differs decides
 * the result, and equal versions count as larger-or-equal. The port commands use
 * MIN_SUPORTED_FW_VERSION as the reference.
 */
using System;
using System.Linq;

namespace ElineApp.common
{
    public static class FirmwareVersionHelper
    {
        public const String MIN_SUPORTED_FW_VERSION = "1.07.18";

        // referenceFw und fwToTest haben das gleiche Format
        public static bool IsLargerOrEqual(string referenceFw, string fwToTest)
        {
            var referenceSubversions = referenceFw.Split('.');
            var testSubversions = fwToTest.Split('.');


            // only compare as many digits as needed
            if (testSubversions.Length > referenceSubversions.Length)
            {
                testSubversions = testSubversions.Take(referenceSubversions.Length).ToArray();
            }

            for (int i = 0; i < testSubversions.Length; i++ )
            {
                var testSubversion = testSubversions[i];
                var referenceSubversion = referenceSubversions[i];

                // Extra digits are cut from the right and missing ones padded with zeros on the
                // right. Example: reference "1.07.18" against test "1.7.18" gives part 2 "70" vs
                // "07", so 70 > 7 and the result is true.
                if (testSubversion.Length > referenceSubversion.Length)
                {
                    testSubversion = testSubversion.Substring(0, referenceSubversion.Length);
                }

                if (testSubversion.Length < referenceSubversion.Length)
                {
                    testSubversion += new String('0', (referenceSubversion.Length - testSubversion.Length));
                }


                // A non-numeric part makes int.Parse throw a FormatException. In both commands
                // this lands in their general catch.
                int s = int.Parse(testSubversion);
                int r = int.Parse(referenceSubversion);

                if(s < r)
                {
                    return false;
                }

                // if the subversion are different then we can return true
                if (s > r)
                {
                    return true;
                }
            }
            return true;
        }
    }
}
