/*
 * Logical OR over string arguments. A null or empty list returns false with an empty output.
 * Otherwise the output is "True" when any argument equals "True" exactly, with case mattering, and
 * "False" otherwise; the method then returns true. Example: ["False", "true"] gives "False".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5.Common.Variable;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Functions
{
    public class Or : IMLFunction
    {
        public bool Run(List<string> oArguments, out String sOutData)
        {
            sOutData = String.Empty;
            try
            {
                if (oArguments == null) return false;
                if (oArguments.Count < 1) return false;
                sOutData = "False";
                foreach (var sArgument in oArguments)
                {
                    if (sArgument == "True")
                    {
                        sOutData = "True";
                    }
                }
                return true;
            }
            catch { }
            // This is reached only if the loop throws.
            return false;
        }
    }
}
