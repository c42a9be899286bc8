/*
 * Setup-executable project that adds an instance name, stored lowercased and without diacritics.
 */
using PelsaRel.Functions;

namespace PelsaRel.Models.ClientProjects
{
    public class SetupExeProject : ClientProject
    {
        public string InstanceName { get; private set; }

        protected SetupExeProject() { }

        public SetupExeProject(string projectId, string directoryPath)
        {
            SetProjectID(projectId);
            SetDirectoryPath(directoryPath);
        }

        public SetupExeProject SetInstanceName(string value)
        {
            // Null becomes an empty string before lowercasing and diacritic removal.
            InstanceName = Helpers.RemoveDiacritics((value ?? "").ToLower());
            return this;
        }
    }
}
