/*
 * Records the current local time once in validation.dat, encoding each of its 14 digits and
 * leaving an existing file untouched.
 */
using System;
using System.IO;

namespace timefile
{
    class Program {
        static void Main(string[] args) {
            bool fileExists = File.Exists("validation.dat");
            if (fileExists)
            {
                return;
            }
            DateTime dateTime = DateTime.Now;
            string formattedDateTime = dateTime.ToString("yyyyMMddHHmmss");
            string modifiedTime = "";
            int i = 0;

            while (i<14) 
            {
                string digit = formattedDateTime.Substring(i, 1);
                int digitInt = Int32.Parse(digit);
                // Each digit becomes its value plus 9 as four hex digits, so 5 gives 14, written
                // 000e.
                digitInt += 9;
                modifiedTime += digitInt.ToString("x4");
                i += 1;
            }

            BinaryWriter writer = new BinaryWriter(File.OpenWrite("validation.dat"));
            using (writer) 
            {
                // BinaryWriter prefixes the string with its encoded length.
                writer.Write(modifiedTime);
            }
        }
    }
}
