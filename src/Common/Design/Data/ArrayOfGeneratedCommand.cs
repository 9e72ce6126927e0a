/*
 * Holds a list of pre-generated commands. The list can be deep-copied and asked whether it holds
 * any command.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// 事前生成コマンドのリスト
    /// </summary>
    [Serializable]
    public class ArrayOfGeneratedCommand : MLDataCollectionBase<GeneratedCommand>
    {
        /// <summary>
        /// 各コマンドも複製したリストを返します。
        /// </summary>
        public override object Clone()
        {
            ArrayOfGeneratedCommand oClone = new ArrayOfGeneratedCommand();
            foreach (GeneratedCommand oCommand in this)
            {
                // Each command is cloned too, so the copy shares no command objects with this
                // list.
                oClone.Add(oCommand.Clone() as GeneratedCommand);
            }
            return oClone;
        }

        /// <summary>
        /// コマンドが 1 件以上あるかを取得します。
        /// </summary>
        public bool IsExists()
        {
            // An empty list gives false.
            return this.Count > 0;
        }
    }
}
