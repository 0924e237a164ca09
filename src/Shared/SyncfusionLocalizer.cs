/*
 * Supplies Syncfusion component text from the SfResources resource manager, both as a lookup by
 * key and as the manager itself.
 */
using B2BAdmin50.Resources;
using Syncfusion.Blazor;
using System.Resources;

namespace B2BAdmin50.Shared
{
    public class SyncfusionLocalizer : ISyncfusionStringLocalizer
    {
        public string GetText(string key)
        {
            return SfResources.ResourceManager.GetString(key);
        }

        public ResourceManager ResourceManager
        {
            get
            {
                return SfResources.ResourceManager;
            }
        }
    }
}
