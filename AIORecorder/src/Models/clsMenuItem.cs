/*
 * Menu entry data: a title, an icon source and a target Type.
 */
using System;

namespace AIORecorder.Models
{

    public class clsMenuItem
    {
        public string strTitle { get; set; }
        public string strIconSource { get; set; }
        public Type typeTargetType { get; set; }
    }
}
