namespace VELMELIN.Particles.LicensingCompiledTimeURL {
    /// <summary>
    /// Defines the Rapid Truck Kit website's root URLs supporting API-keys.
    /// </summary>
    public sealed class LicensingRootURLs {
        /// <summary>
        /// The Rapid Truck Kit website's root URL supporting configurations using API-keys.
        /// </summary>
        public const string ROOT_URL =
            "https://rtkapi.licensing.example";

        /// <summary>
        /// Secret string for API-key encryption and decryption.
        /// </summary>
        public const string API_KEY =
            "YOUR_API_KEY_SECRET";

        private LicensingRootURLs() {
        }
    }
}
