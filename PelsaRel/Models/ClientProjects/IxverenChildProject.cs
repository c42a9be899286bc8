/*
 * Client project that only records its project id and directory path through the base setters.
 */
namespace PelsaRel.Models.ClientProjects
{
    public class IxverenChildProject : ClientProject
    {
        protected IxverenChildProject() { }

        public IxverenChildProject(string projectId, string directoryPath)
        {
            SetProjectID(projectId);
            SetDirectoryPath(directoryPath);
        }
    }
}
