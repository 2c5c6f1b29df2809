namespace Workflow
{
    public partial class frmHost
    {
        private void RegisterAssignJobs()
        {
        }
    }
}
