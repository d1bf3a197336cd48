/*
 * Holds a list of resource string items that starts empty rather than null, so callers can add to
 * it at once.
 */
using System.Collections.Generic;

namespace SolbeRex
{
    public class ResourceStrings
    {
        public ResourceStrings()
        {
            ResourceList = new List<ResourceStringItem>();
        }

        #region Properties
        public List<ResourceStringItem> ResourceList { get; set; }
        #endregion
    }
}
