namespace TIME.Core {
    /// <summary>
    /// Specification for arguments regarding <see cref="Model.UpdateProgress"/> among others.
    /// </summary>
    public class ProgressEventArgs {
        public double percentageComplete;
        public string message=""; 


        public ProgressEventArgs(double per) { percentageComplete = per; }

        public ProgressEventArgs(string msg) { message = msg; }

        public ProgressEventArgs(double per, string msg) {
            percentageComplete = per;
            message = msg;
        }

        /// <summary>
        /// Gets the proportion of whatever task is being reported complete.
        /// </summary>
        public double proportionComplete { get { return percentageComplete/100; } }
    }
}
