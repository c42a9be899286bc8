/*
 * Models an installed client project with chainable setters. SaveState copies the current values
 * into OriginalState, so later edits can be compared with the saved snapshot. Priority, the type
 * checks and the deprecation check each look up the project's type by ProjectID through
 * ClientProjectsTypes on every call.
 */
using PelsaRel.Constantes;
using PelsaRel.Enums;
using PelsaRel.Functions;
using System;

namespace PelsaRel.Models
{
    public class ClientProject
    {
        public string ClientProjectID { get; private set; }
        public string ProjectID { get; private set; }
        public string DirectoryPath { get; private set; }
        public string DataBase { get; private set; }
        public string CurrentVersion { get; private set; }
        public DateTime LastUpdate { get; private set; }
        public ClientProject OriginalState { get; protected set; }
        public bool Status { get; set; }
        /// <summary>
        /// Read from the project type each time, so it follows the type table and not a stored
        /// value.
        /// </summary>
        public int Priority { get => ClientProjectsTypes.GetType(ProjectID).Priority; }

        /// <summary>
        /// The snapshot copies everything except Status, and its own OriginalState stays null.
        /// </summary>
        public virtual void SaveState()
        {
            OriginalState = new ClientProject();
            OriginalState.SetClientProjectID(this.ClientProjectID);
            OriginalState.SetProjectID(this.ProjectID);
            OriginalState.SetDirectoryPath(this.DirectoryPath);
            OriginalState.SetDataBase(this.DataBase);
            OriginalState.SetCurrentVersion(this.CurrentVersion);
            OriginalState.SetLastUpdate(this.LastUpdate);
        }

        public ClientProject SetClientProjectID(string value)
        {
            this.ClientProjectID = value;
            return this;
        }

        public ClientProject SetProjectID(string value)
        {
            this.ProjectID = value;
            return this;
        }

        public ClientProject SetDirectoryPath(string value)
        {
            this.DirectoryPath = value;
            return this;
        }

        public ClientProject SetDataBase(string value)
        {
            this.DataBase = value;
            return this;
        }

        public ClientProject SetCurrentVersion(string value)
        {
            this.CurrentVersion = value;
            return this;
        }

        public ClientProject SetLastUpdate(DateTime value)
        {
            this.LastUpdate = value;
            return this;
        }

        public ClientProject SetStatus(bool value)
        {
            this.Status = value;
            return this;
        }

        public ClientProjectsTypes GetProjectType(string value)
        {
            return ClientProjectsTypes.GetType(value);
        }

        public bool IsProjectType(ProjectTypes type)
        {
            return ClientProjectsTypes.GetType(ProjectID).Type.Equals(type);
        }

        /// <summary>
        /// The check compares type names, so only an object whose runtime class is named
        /// APIClientProject qualifies, and its certificate is checked by its SubdomainPort. Every
        /// other project returns false.
        /// </summary>
        public bool IsCertificateExpired()
        {
            return GetType().Name == typeof(Models.ClientProjects.APIClientProject).Name && !CertificateController.IsUpdated(((Models.ClientProjects.APIClientProject)this).SubdomainPort);
        }

        /// <summary>
        /// A ProjectID with no known type counts as not deprecated.
        /// </summary>
        public bool IsDepracated()
        {
            return ClientProjectsTypes.GetType(ProjectID)?.Deprecated ?? false;
        }

    }
}
