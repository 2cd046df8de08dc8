/*
 * Serializable wrapper whose SendParameter carries one object through the pipe.
 */
using System;

namespace IXVEVO.Omen.Core.Common.PipeUtility
{
    [Serializable]
    public class PerseusRevMsg
    {
        public object SendParameter { get; set; }
    }
}
