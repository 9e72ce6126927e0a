/*
 * Computes a logical AND over string arguments. The output is "True" only when every argument is
 * exactly "True", and "False" otherwise. The boolean return value reports whether evaluation ran,
 * not the logical result.
 */
using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Functions
{
    public class And : IMLFunction
    {
        #region IMLFunction メンバ

        /// <summary>
        /// 関数の実行.
        /// </summary>
        /// <param name="oArguments">引数.</param>
        /// <param name="sOutData">データ.</param>
        /// <returns>true = 成功、false = 失敗</returns>
        public bool Run(List<string> oArguments, out string sOutData)
        {
            sOutData = string.Empty;

            try
            {
                //①引数の検査
                if (oArguments == null)
                {
                    return false;
                }
                // An empty list counts as a failure rather than giving a vacuous "True".
                if (oArguments.Count < 1)
                {
                    return false;
                }

                //②すべての引数で検索する
                sOutData = "True";
                foreach(string sData in oArguments)
                {
                    //1つでも「True」でないない場合は終了
                    if(sData != "True"){
                        sOutData = "False";
                        break;
                    }
                }

                return true;
            }
            catch
            { }
            return false;
        }

        #endregion
    }
}
