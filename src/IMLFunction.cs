/*
 * Contract: Run takes string arguments, returns success, and outputs text.
 */
using System.Collections.Generic;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// 外部機能の呼び出しインターフェース
    /// </summary>
    public interface IMLFunction
    {
        bool Run(List<string> oArguments, out string sOutData);
    }
}
