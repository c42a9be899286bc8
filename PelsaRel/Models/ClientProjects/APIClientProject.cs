/*
 * Client project hosted as an API site, adding a site name, port, subdomain settings, CurrentHash
 * and MoniAddress to the base project data. Each value has a fluent setter that returns the same
 * instance. SaveState snapshots the current values into OriginalState as a separate object built
 * through those setters.
 */
namespace PelsaRel.Models.ClientProjects
{
    public class APIClientProject : ClientProject
    {
        public string SiteName { get; private set; }

        public int Port { get; private set; }

        public bool UseSubdomain { get; private set; }

        public string SubdomainName { get; private set; }

        public int SubdomainPort { get; private set; }

        public string CurrentHash { get; private set; }

        public string MoniAddress { get; private set; }

        /// <summary>
        /// Leaves every property at its default; SaveState starts from such an instance.
        /// </summary>
        protected APIClientProject() { }

        /// <summary>
        /// siteName is trimmed, so it must not be null. The subdomain fields, hash and MoniAddress
        /// stay at their defaults until set.
        /// </summary>
        public APIClientProject(string projectId, string siteName, int port, string path)
        {
            SetProjectID(projectId);
            SetDirectoryPath(path);
            SetSiteName(siteName.Trim());
            SetPort(port);
        }

        public APIClientProject SetSiteName(string value)
        {
            SiteName = value;
            return this;
        }

        public APIClientProject SetPort(int value)
        {
            Port = value;
            return this;
        }

        public APIClientProject SetUseSubdomain(bool value)
        {
            UseSubdomain = value;
            return this;
        }

        public APIClientProject SetSubdomainName(string value)
        {
            // Null stays null; any other name is stored lowercased, e.g. Api becomes api.
            SubdomainName = value?.ToLower();
            return this;
        }

        public APIClientProject SetSubdomainPort(int value)
        {
            SubdomainPort = value;
            return this;
        }

        public APIClientProject SetCurrentHash(string value)
        {
            CurrentHash = value;
            return this;
        }

        public APIClientProject SetMoniAddress(string value)
        {
            MoniAddress = value;
            return this;
        }

        /// <summary>
        /// Builds a new instance and copies base and API fields into it one setter at a time, so
        /// later changes to this object do not reach OriginalState. A field added to the class has
        /// to be copied here too to be part of the snapshot.
        /// </summary>
        public override void SaveState()
        {
            var copy = new APIClientProject();
            copy.SetClientProjectID(ClientProjectID);
            copy.SetProjectID(ProjectID);
            copy.SetDirectoryPath(DirectoryPath);
            copy.SetDataBase(DataBase);
            copy.SetCurrentVersion(CurrentVersion);
            copy.SetLastUpdate(LastUpdate);
            copy.SetSiteName(SiteName);
            copy.SetPort(Port);
            copy.SetUseSubdomain(UseSubdomain);
            copy.SetSubdomainName(SubdomainName);
            copy.SetSubdomainPort(SubdomainPort);
            copy.SetCurrentHash(CurrentHash);
            copy.SetMoniAddress(MoniAddress);
            OriginalState = copy;
        }
    }
}
