using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    [Serializable]
    public class AIEdit : MLDataBase
    {
        public override object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
