// Stand-in for Unity Ads' show options (UnityEngine.Advertisements.ShowOptions).
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
