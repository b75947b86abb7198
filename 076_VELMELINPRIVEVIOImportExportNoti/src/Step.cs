namespace VELMELIN.RTK.ImportExport.Notifications {
    /// <summary>
    /// One stage of a job: its name, the text shown while it runs, and its place in the order
    /// (0 when not given).
    /// </summary>
    public class Step {
        public Step(string name, string progressMessage, int order = 0) {
            Name = name;
            ProgressMessage = progressMessage;
            Order = order;
        }

        public string Name { get; }

        public string ProgressMessage { get; }

        public int Order { get; }
    }
}
