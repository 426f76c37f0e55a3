using System;
using System.Collections.Generic;

namespace PmxLib
{
    /// <summary>
    /// Model display and IK on/off key. IK bones are named.
    /// </summary>
    public class VmdVisibleIK : VmdFrameBase
    {
        public class IK
        {
            public string IKName = "";
            public bool Enable = true;
        }

        public bool Visible = true;
        public List<IK> IKList = new List<IK>();
    }
}
