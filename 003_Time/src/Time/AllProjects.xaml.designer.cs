namespace Time {
    public partial class AllProjects : BaseContentPage<Project> {
        
        public AllProjects() {
            InitializeComponent();
        }
    }
}
