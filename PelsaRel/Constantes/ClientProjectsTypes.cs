/*
 * Fixed catalogue of the project types the program handles, each a static instance holding an id,
 * display name, project kind, version file, remote directory and priority. GetTypes gathers the
 * instances into a new list on each call, and GetType finds one by id or display name.
 * GetIgnoredFilesToUpdate gives, per project id, the files and folders listed as excluded from
 * updates. The fluent SetDeprecated and SetDirectoryName calls adjust an instance right after
 * construction, inside its static initializer.
 */
using PelsaRel.Enums;
using System;
using System.Collections.Generic;

namespace PelsaRel.Constantes
{
    public class ClientProjectsTypes
    {
        public static readonly ClientProjectsTypes IXVEREN_SERVICE = new(
            "IxverenServiceWebApi",
            "Ixveren Service",
            ProjectTypes.API,
            "IxverenServiceWebApiVersion.txt",
            "ixveren-service-web-api",
            0);

        public static readonly ClientProjectsTypes PORTAL = new(
            "portalservice",
            "Portal do cliente",
            ProjectTypes.IXVEREN_CHILD,
            "PortalVersion.txt",
            "portal-service",
            1);

        /// <summary>
        /// SetDirectoryName gives this entry "portalservice", the same directory name PORTAL gets
        /// from its lowercased id, while its remote directory differs.
        /// </summary>
        public static readonly ClientProjectsTypes PORTAL_NEW = new ClientProjectsTypes(
            "portal-service-new",
            "Portal do cliente (Novo)",
            ProjectTypes.IXVEREN_CHILD,
            "PortalVersion.txt",
            "portal-service-new",
            2).SetDirectoryName("portalservice");

        /// <summary>
        /// SetDeprecated only marks the entry; it still appears in GetTypes.
        /// </summary>
        public static readonly ClientProjectsTypes GESTOR_ONLINE = new ClientProjectsTypes(
            "DashBoard",
            "Gestor Online",
            ProjectTypes.IXVEREN_CHILD,
            "DashboardVersion.txt",
            "dashboard",
            3).SetDeprecated();

        public static readonly ClientProjectsTypes GERADOR_RELATORIOS = new ClientProjectsTypes(
            "GeradorRelatorio",
            "Gerador de Relatórios",
            ProjectTypes.IXVEREN_CHILD,
            "GeradorRelatorioVersion.txt",
            "gerador-relatorio",
            4).SetDeprecated();

        public static readonly ClientProjectsTypes MOBILE_WEB_API = new(
            "WebApiMobile",
            "API Ixverenção",
            ProjectTypes.API,
            "WebApiMobileVersion.txt",
            "web-api-mobile",
            5);

        /// <summary>
        /// The only entry built with the longer constructor, so it alone has a shortcut, service
        /// names and executable names. Every other entry keeps an empty Services list and a null
        /// NamesExe.
        /// </summary>
        public static readonly ClientProjectsTypes MESSAGE_HUB = new(
            "MessageHub",
            "Message Hub",
            ProjectTypes.SETUPEXE,
            "MessageHubVersion.txt",
            "message-hub",
            "MessageHubManager",
            new[] { "MessageHubGuardian", "MessageHubService" },
            11,
            new[] { "MessageHubManager" });

        /// <summary>
        /// An empty file version name means no version file is set for this type.
        /// </summary>
        public static readonly ClientProjectsTypes GRDESKTOP = new(
            "GRDesktop",
            "Gerador de Relatórios (Novo)",
            ProjectTypes.DESKTOP_APPLICATION,
            string.Empty,
            "gr-desktop",
            6);

        public static readonly ClientProjectsTypes ONPREMISES = new(
            "OnPremises",
            "Inside On-Premises",
            ProjectTypes.API,
            "OnPremisesVersion.txt",
            "on-premises",
            7);

        public static readonly ClientProjectsTypes SERVICENFSE = new(
            "ServiceNFSe",
            "Service NFS-e",
            ProjectTypes.DESKTOP_APPLICATION,
            string.Empty,
            "service-nfse",
            8);

        public static readonly ClientProjectsTypes OnPremisesNovo = new(
            "OnPremisesNew",
            "Inside On-Premises (Novo)",
            ProjectTypes.API,
            "OnPremisesVersion.txt",
            "on-premises-new",
            9);

        #region CyviRel

        /// <summary>
        /// The CyviRel entries pass installable false and share the remote directory cyvirel.
        /// </summary>
        public static readonly ClientProjectsTypes AtualizadorDll = new(
            "PelsaRel",
            "Dll CyviRel",
            ProjectTypes.DLL,
            string.Empty,
            "cyvirel",
            8, false);

        public static readonly ClientProjectsTypes CyviRelGuardian = new(
            "CyviRelGuardian",
            "CyviRel - Guardian",
            ProjectTypes.SERVICE,
            string.Empty,
            "cyvirel",
            9, false);

        public static readonly ClientProjectsTypes CyviRelService = new(
            "CyviRelService",
            "CyviRel - Service",
            ProjectTypes.SERVICE,
            string.Empty,
            "cyvirel",
            10, false);
        #endregion End_CyviRel

        /// <summary>
        /// Returns a new list each time, so callers may change it without touching the catalogue.
        /// The order is the order listed here, not Priority order.
        /// </summary>
        public static List<ClientProjectsTypes> GetTypes()
        {
            return new List<ClientProjectsTypes>
            {
                IXVEREN_SERVICE,
                PORTAL,
                PORTAL_NEW,
                GESTOR_ONLINE,
                GERADOR_RELATORIOS,
                MOBILE_WEB_API,
                MESSAGE_HUB,
                GRDESKTOP,
                ONPREMISES,
                SERVICENFSE,
                AtualizadorDll,
                CyviRelGuardian,
                CyviRelService,
                OnPremisesNovo
            };
        }

        /// <summary>
        /// Matches Id or Name exactly and case-sensitively, returning the first hit in GetTypes
        /// order or null when nothing matches. For example, both "Message Hub" and "MessageHub"
        /// find MESSAGE_HUB.
        /// </summary>
        public static ClientProjectsTypes GetType(string projectID)
        {
            return GetTypes().Find(p => p.Id == projectID || p.Name == projectID);
        }

        /// <summary>
        /// Matches on id strings only, not on display names. An id with no case, such as PelsaRel,
        /// gets an empty list, never null. Some ids share one list, e.g. portalservice and
        /// portal-service-new.
        /// </summary>
        internal static List<string> GetIgnoredFilesToUpdate(string projectID)
        {
            var listIgnore = new List<string>();
            switch (projectID)
            {
                case "IxverenServiceWebApi":
                case "IxverenServiceAtualizador":
                    listIgnore = new List<string>
                    {
                        "UraIxverencao.config",
                        "MailerNet.config",
                        "AppSettings.config",
                        "AppSettings.config.example"
                    };
                    break;
                case "portalservice":
                case "portal-service-new":
                    listIgnore = new List<string>
                    {
                        "\\img",
                        "\\css\\config.css"
                    };
                    break;
                case "WebApiMobile":
                    listIgnore = new List<string>
                    {
                        "Web.config"
                    };
                    break;
                case "MessageHub":
                    listIgnore = new List<string>
                    {
                        "\\Data",
                        "\\Log",
                        "\\appsettings.json"
                    };
                    break;
                case "GRDesktop":
                    listIgnore = new List<string> { "GRDesktop.cnf", "\\data" };
                    break;
                case "OnPremises":
                    listIgnore = new List<string>
                    {
                        "web.config",
                        "appsettings.Production.json"
                    };
                    break;
                case "OnPremisesNew":
                    listIgnore = new List<string>
                    {
                        "web.config",
                        "appsettings.json"
                    };
                    break;
            }

            return listIgnore;
        }

        /// <summary>
        /// Defaults: no shortcut, an empty Services list, not deprecated, NamesExe null and
        /// DirectoryName set to the lowercased id, e.g. WebApiMobile gives webapimobile.
        /// Installable is true unless false is passed.
        /// </summary>
        public ClientProjectsTypes(string id, string name, ProjectTypes type, string fileVersion, string remoteDirectory, int priority, bool installable = true)
        {
            Id = id;
            Name = name;
            Type = type;
            FileVersion = fileVersion;
            RemoteDirectory = remoteDirectory;
            Shortcut = string.Empty;
            Services = new List<string>();
            Installable = installable;
            Deprecated = false;
            DirectoryName = id.ToLower();
            Priority = priority;
        }

        /// <summary>
        /// Runs the basic constructor first, then sets the shortcut and copies services and
        /// namesExe into new lists. Installable keeps its default of true.
        /// </summary>
        public ClientProjectsTypes(string id, string name, ProjectTypes type, string fileVersion, string remoteDirectory, string shortcut, IEnumerable<string> services, int priority, IEnumerable<string> namesExe) :
            this(id, name, type, fileVersion, remoteDirectory, priority)
        {
            Shortcut = shortcut;
            Services = new List<string>(services);
            NamesExe = new List<string>(namesExe);
        }

        public string Id { get; set; }

        public string Name { get; set; }

        // Arquivo que valida o qual a versão do projeto
        public string FileVersion { get; set; }

        public ProjectTypes Type { get; set; }

        public string Shortcut { get; set; }

        public List<string> Services { get; set; }

        public string RemoteDirectory { get; set; }

        /// <summary>
        /// Set only in the constructor, since there is no setter.
        /// </summary>
        public bool Installable { get; }

        public bool Deprecated { get; private set; }

        public string DirectoryName { get; private set; }

        public int Priority { get; set; }

        public List<string> NamesExe { get; set; }

        /// <summary>
        /// Returns the same instance so the call can be chained on a constructor.
        /// </summary>
        public ClientProjectsTypes SetDeprecated()
        {
            Deprecated = true;
            return this;
        }

        public ClientProjectsTypes SetDirectoryName(string name)
        {
            // The name is stored lowercased and trimmed, so " Portal " becomes "portal".
            DirectoryName = name.ToLower().Trim();
            return this;
        }
    }
}
