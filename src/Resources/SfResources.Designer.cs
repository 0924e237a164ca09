namespace B2BAdmin50.Resources {
    /// <summary>
    ///   Resource class for the Syncfusion UI strings in SfResources.resx.
    /// </summary>
    public class SfResources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal SfResources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("B2BAdmin50.Resources.SfResources", typeof(SfResources).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
