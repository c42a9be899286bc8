/*
 * Holds one server's state: its databases, client projects, unit numbers, scheduled updates,
 * service statuses, versions and parallelism limits. Properties have private setters and change
 * only through fluent Set and Add methods that return the same instance, so calls can be chained.
 * The constructor creates every list, so the Add methods work on a new instance. Both service
 * statuses start as SERVICE_STATUS_CHANGING until set. Lookups search the Projects list, either by
 * client project id or for expired certificates.
 */
using PelsaRel.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelsaRel.Models
{
    public class Server
    {
        /// <summary>
        /// Id, User, LastCheck and MaxDegreeOfParallelism stay unset until their setters run, while
        /// the version and nickname strings start empty rather than null.
        /// </summary>
        public Server()
        {
            DataBases = new List<DataBase>();
            Projects = new List<ClientProject>();
            Unidades = new List<int>();
            ScheduledUpdates = new List<ScheduledUpdate>();
            UpdaterStatus = ServiceStates.SERVICE_STATUS_CHANGING;
            GuardianStatus = ServiceStates.SERVICE_STATUS_CHANGING;
        }

        public string Id { get; private set; }

        public List<DataBase> DataBases { get; private set; }

        public List<ClientProject> Projects { get; private set; }

        public List<int> Unidades { get; private set; }

        public DateTime LastCheck { get; private set; }

        public ServiceStates UpdaterStatus { get; private set; }

        public ServiceStates GuardianStatus { get; private set; }

        public string DllVersion { get; private set; } = string.Empty;

        public string FormVersion { get; private set; } = string.Empty;

        public string ServerNickname { get; private set; } = string.Empty;

        public bool Internal { get; private set; }

        public string User { get; private set; }

        public MaxDegreeOfParallelism MaxDegreeOfParallelism { get; private set; }

        public List<ScheduledUpdate> ScheduledUpdates { get; private set; }

        public Server SetId(string value)
        {
            Id = value;
            return this;
        }

        public Server SetUser(string value)
        {
            User = value;
            return this;
        }

        public Server SetInternal(bool value)
        {
            Internal = value;
            return this;
        }

        /// <summary>
        /// Appends the whole collection, keeping any duplicates.
        /// </summary>
        public Server AddUnidades(IEnumerable<int> collection)
        {
            Unidades.AddRange(collection);
            return this;
        }

        public Server AddDataBases(DataBase item)
        {
            DataBases.Add(item);
            return this;
        }

        public Server AddProject(ClientProject item)
        {
            Projects.Add(item);
            return this;
        }

        public Server SetLastCheck(DateTime value)
        {
            LastCheck = value;
            return this;
        }

        public Server SetUpdaterStatus(ServiceStates value)
        {
            UpdaterStatus = value;
            return this;
        }

        public Server SetGuardianStatus(ServiceStates value)
        {
            GuardianStatus = value;
            return this;
        }

        public Server SetDllVersion(string value)
        {
            DllVersion = value;
            return this;
        }

        public Server SetFormVersion(string value)
        {
            FormVersion = value;
            return this;
        }

        public Server SetServerNickname(string value)
        {
            ServerNickname = value;
            return this;
        }

        /// <summary>
        /// Note the argument order, with task first. A null value becomes 1, e.g.
        /// SetMaxDegree(null, 4) gives Task 1 and ProjectUpdate 4. Until this runs,
        /// MaxDegreeOfParallelism is null.
        /// </summary>
        public Server SetMaxDegree(int? task, int? projectUpdate)
        {
            MaxDegreeOfParallelism = new MaxDegreeOfParallelism
            {
                ProjectUpdate = projectUpdate ?? 1,
                Task = task ?? 1
            };
            return this;
        }

        public Server AddScheduledUpdate(ScheduledUpdate value)
        {
            ScheduledUpdates.Add(value);
            return this;
        }

        /// <summary>
        /// Returns the first project with that client project id, or null when none matches.
        /// </summary>
        public ClientProject GetProjectByClientProjectId(string clientProjectId)
        {
            return Projects.FirstOrDefault(x => x.ClientProjectID == clientProjectId);
        }

        /// <summary>
        /// The filter runs lazily, each time the result is enumerated, so it reflects the projects
        /// and certificates at that moment.
        /// </summary>
        public IEnumerable<ClientProject> GetProjectsWithExpiredCertificate()
        {
            return Projects.Where(project => project.IsCertificateExpired());
        }
    }
}
