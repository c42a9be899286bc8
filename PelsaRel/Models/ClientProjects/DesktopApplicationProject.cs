/*
 * Desktop application project whose constructor also creates its target directory when a path is
 * given.
 */
using System.IO;

namespace PelsaRel.Models.ClientProjects
{
    public class DesktopApplicationProject : ClientProject
    {

        protected DesktopApplicationProject() { }

        public DesktopApplicationProject(string projectID, string destPah)
        {
            SetProjectID(projectID);
            SetDirectoryPath(destPah);

            // A null or empty path skips the directory step. Otherwise the directory stored by
            // SetDirectoryPath is created if it is missing.
            if (string.IsNullOrEmpty(destPah)) { return; }

            if (!Directory.Exists(DirectoryPath))
            {
                Directory.CreateDirectory(DirectoryPath);
            }
        }
    }
}
