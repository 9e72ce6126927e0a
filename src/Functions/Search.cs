/*
 * Runs a search over string arguments: the first is the text, the second the search term, and an
 * optional third picks the mode. Run writes "True" or "False" to sOutData and returns true when
 * the arguments were usable. It returns false with empty output for a null list, a count other
 * than two or three, an unknown mode or any exception.
 */
namespace TELRIVIA.MLV5.Functions
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    using System.Globalization;

    /// <summary>
    /// 検索関数
    /// </summary>
    public class Search : IMLFunction
    {
        public bool Run( List<string> oArguments, out string sOutData )
        {
            sOutData = string.Empty;

            try
            {
                if( oArguments == null )
                {
                    return false;
                }


                if( (oArguments.Count != 2) && (oArguments.Count != 3) )
                {
                    return false;
                }

                // With two arguments both sides are lowercased with the current culture before the
                // substring test; an empty term is found at position 0 and gives True.
                if( oArguments.Count == 2 )
                {
                    // 大文字小文字を区別しない
                    if( oArguments[0].ToLower().IndexOf(oArguments[1].ToLower())>=0 )
                    {
                        sOutData = "True";
                    }
                    else
                    {
                        sOutData = "False";
                    }
                }
                else
                {
                    // Mode "0" is a case-sensitive substring test and mode "1" a wildcard match;
                    // any other third value makes Run return false.
                    if( oArguments[2] == "0" )
                    {
                        // 大文字小文字を区別
                        if( oArguments[0].IndexOf(oArguments[1])>=0 )
                        {
                            sOutData = "True";
                        }
                        else
                        {
                            sOutData = "False";
                        }
                    }
                    else if( oArguments[2] == "1" )
                    {
                        // ワイルドカード
                        StringBuilder oStrbuy = new StringBuilder();

                        // Wildcards become a regex: * as .*, ? as any one character, # as a digit,
                        // everything else escaped. Walking text elements keeps a surrogate pair or
                        // combining sequence together while escaping. Example: term A?C gives
                        // .*A.C.*$, which matches xxABCyy.
                        oStrbuy.Append(".*");

                        TextElementEnumerator TE = StringInfo.GetTextElementEnumerator(oArguments[1] );
                        while( TE.MoveNext() )
                        {
                            string oWord = TE.GetTextElement();

                            if( oWord == "*" )
                            {
                                oStrbuy.Append(".*");
                            }
                            else if( oWord == "?" )
                            {
                                oStrbuy.Append(".");
                            }
                            else if( oWord == "#" )
                            {
                                oStrbuy.Append("\\d");
                            }
                            else
                            {
                                oStrbuy.Append(Regex.Escape(oWord));
                            }
                        }

                        oStrbuy.Append(".*");

                        string oPat = oStrbuy.ToString()+"$";

                        // The leading and trailing .* make this a contains test despite the $;
                        // Singleline lets . cross line breaks, and with no IgnoreCase the match is
                        // case-sensitive.
                        if( Regex.IsMatch(oArguments[0], oPat, RegexOptions.Singleline|RegexOptions.CultureInvariant) == true )
                        {
                            sOutData = "True";
                        }
                        else
                        {
                            sOutData = "False";
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {

            }

            // Reached only through the empty catch, so any exception ends as false with no output.
            return false;
        }
    }
}
