namespace ValleRia.Vars {
    /// <summary>
    /// The application's vars: one container that the content loaders fill (from the vars data
    /// shipped with the app) and that code reads through the typed getters.
    /// </summary>
    public static class Vars {
        private static readonly StandardVars s_container = new StandardVars(new BaseVars());

        public static IStandardVars Container {
            get {
                return s_container;
            }
        }

        /// <summary>
        /// The string var of the id, or the fallback when there is none.
        /// </summary>
        public static string String(string _id, string _fallback = null) {
            return s_container.GetString(_id, _fallback);
        }
    }
}
