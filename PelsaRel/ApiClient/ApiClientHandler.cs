/*
 * Wraps a remote REST API behind synchronous RestSharp calls, and every method follows the same
 * pattern. It forces the TLS flags, builds a request from a resource path, usually a serverId
 * header, and a JSON body, then executes it. Any non-200 status is handed to
 * ProcessarErroApiResponse, which always throws. A 200 reply is deserialized into the
 * DefaultResponse envelope, and the method returns its Success flag or the first entry of Data.
 * Projects is the only call that uses the second client. GetCurrentServer and both RecoverServerId
 * overloads treat 404 as "not found" rather than as an error. UpdateServerIp is the only request
 * that skips the error handler.
 */
using PelsaRel.ApiClient.Commands;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace PelsaRel.ApiClient
{
    public class ApiClientHandler
    {
        /// <summary>
        /// Most resource paths start with a slash and carry every identifier in headers, query
        /// parameters or the body. The templates with {0} and {1} get those identifiers placed in
        /// the path instead.
        /// </summary>
        private const string ProjectListResource = "/api/v1/projects/projectlist";

        private const string RecoverServerIdResource = "/api/v1/servers/recoverserverid";

        private const string GetCurrentServerResource = "/api/v1/servers/getcurrentserver";

        private const string NewServerResource = "/api/v1/servers/newserver";

        private const string RemoveDatabaseResource = "/api/v1/servers/removedatabase";

        private const string NewScheduledUpdateResource = "/api/v1/servers/addscheduledupdate";

        private const string RemoveScheduledUpdateResource = "/api/v1/servers/removescheduledupdate";

        private const string UpdateScheduledUpdateResource = "/api/v1/servers/updatescheduledupdates";

        private const string UpdateLastCheckResource = "/api/v1/servers/updateLastCheck";

        private const string UpdateServicesStatusResource = "/api/v1/servers/updateservicesstatus";

        private const string UpdateServerNicknameResource = "/api/v1/servers/updateservernickname";

        private const string UpdateMaxDegreeOfParallelismResource = "/api/v1/servers/updatemaxdegreeofparallelism";

        private const string AddDataBaseResource = "/api/v1/servers/adddatabase";

        private const string AddProjectResource = "/api/v1/servers/addproject";

        /// <summary>
        /// Filled by String.Format in UpdateProject rather than by RestSharp URL segments, and it
        /// has no leading slash.
        /// </summary>
        private const string UpdateProjectResource = "api/v1/servers/{0}/updateproject/{1}";

        private const string RemoveProjectResource = "/api/v1/servers/removeproject";

        private const string UpdateVersionProjectResource = "/api/v1/servers/updateversionproject";

        private const string UpdateDatabaseProjectResource = "/api/v1/servers/updatedatabaseproject";

        private const string UpdateDllVersionResource = "/api/v1/servers/updatedllversion";

        private const string UpdateFormVersionResource = "/api/v1/servers/updateformversion";

        private const string HealthCheckResource = "/api/v1/healthcheck/checkhealth";

        private const string AddBackupConfigResource = "/api/v1/servers/savebackupconfig";

        private const string NewBackupResource = "/api/v1/backup/newbackup";
        
        /// <summary>
        /// RestSharp replaces the {0} and {1} placeholders through AddUrlSegment("0") and
        /// AddUrlSegment("1") in UpdateDatabase.
        /// </summary>
        private const string UpdateDatabaseResource = "/api/v1/servers/{0}/updatedatabase/{1}";
        
        /// <summary>
        /// Its {0} is filled through AddUrlSegment("0") in UpdateServerIp.
        /// </summary>
        private const string UpdateServerIpResource = "/api/v1/servers/{0}/update-ip";
        
        /// <summary>
        /// Client for the main API, used by every request method except Projects.
        /// </summary>
        private readonly RestClient restClient;

        /// <summary>
        /// Client for the project list, which falls back to the main API address when urlProject is
        /// null or empty.
        /// </summary>
        private readonly RestClient projectClient;

        public ApiClientHandler(string urlApi, string urlProject = "")
        {
            this.restClient = new RestClient(urlApi);

            this.projectClient = new RestClient(string.IsNullOrEmpty(urlProject) ? urlApi : urlProject);
        }

        /// <summary>
        /// Leaves both clients null.
        /// </summary>
        protected ApiClientHandler()
        {
        }

        /// <summary>
        /// Returns true only for an HTTP 200 from the health check. A transport failure comes back
        /// with StatusCode 0 instead of an exception, so it gives false.
        /// </summary>
        public bool ApiEstaOnline()
        {
            // ServicePointManager.SecurityProtocol is process-wide, so each call sets TLS 1.0, 1.1
            // and 1.2 again before sending. This affects every other HTTPS connection in the
            // process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(HealthCheckResource, Method.GET);

            var response = this.restClient.Execute(restRequest);

            return response.StatusCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// Turns a failed response into an exception and never returns normally. It picks the
        /// message in order: the transport error text, the raw body when that isn't parseable JSON,
        /// the joined envelope errors, or else the status description.
        /// </summary>
        private void ProcessarErroApiResponse(IRestResponse response)
        {
            try
            {
                // StatusCode 0 means no HTTP response arrived at all, such as a DNS failure or a
                // refused connection, so only the captured exception text is available.
                if (response.StatusCode == 0)
                {
                    throw new Exception(response.ErrorException.Message + "\n" +
                                        response.ErrorException?.InnerException?.Message);
                }

                DefaultResponse defaultResponse;
                try
                {
                    defaultResponse = JsonConvert.DeserializeObject<DefaultResponse>(response.Content);
                }
                catch (Exception)
                {
                    //Se der erro na deserialização significa que a resposta está vindo em string
                    throw new Exception(response.Content ?? "");
                }

                // Errors are joined with newlines, so ["a","b"] becomes "a\nb". A body that
                // deserializes to null, such as the JSON literal null, falls back to
                // StatusDescription.
                var msgErro = defaultResponse != null ?
                    String.Join("\n", defaultResponse.Errors) :
                    response.StatusDescription;

                throw new Exception(msgErro);
            }
            catch (Exception e)
            {
                // Every exception from the block above is rethrown as a plain Exception that
                // carries only the message. Callers therefore cannot tell a transport error from
                // an API error by exception type.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns Data[0], which is itself the whole project sequence, because the envelope's Data
        /// array holds a single list. An empty Data array makes that index throw.
        /// </summary>
        public IEnumerable<ProjectOutput> Projects(string[] projects)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(ProjectListResource, Method.GET);

            // Each id becomes a repeated query parameter, so ["7","9"] gives
            // ?projectIds=7&projectIds=9. An empty array sends none.
            foreach (string project in projects) restRequest.AddQueryParameter("projectIds", project);

            // This is the one request that goes to projectClient, which may point at a different
            // host than restClient.
            var response = this.projectClient.Execute(restRequest);

            // Because ProcessarErroApiResponse always throws, execution continues past this line
            // only on a 200.
            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            var command = JsonConvert.DeserializeObject<DefaultResponse<IEnumerable<ProjectOutput>>>(response.Content);

            return command.Data[0];
        }

        public ServerOutput GetCurrentServer(string serverId)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(GetCurrentServerResource, Method.GET);

            restRequest.AddHeader("serverId", serverId);

            var response = this.restClient.Execute(restRequest);

            // A 404 means the server is not registered and yields null. Callers must check for
            // null before using the result.
            if (response.StatusCode == HttpStatusCode.NotFound) return null;

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            var command = JsonConvert.DeserializeObject<DefaultResponse<ServerOutput>>(response.Content);

            return command.Data[0];
        }

        /// <summary>
        /// Looks up an existing server id by its units and returns string.Empty on 404 instead of
        /// throwing.
        /// </summary>
        public string RecoverServerId(IEnumerable<int> unidades)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(RecoverServerIdResource, Method.GET);

            // Units go out as repeated query parameters, so [3,5] gives ?Units=3&Units=5.
            foreach (var unidade in unidades)
            {
                restRequest.AddQueryParameter("Units", unidade.ToString());
            }

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode == HttpStatusCode.NotFound) return string.Empty;

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            var command = JsonConvert.DeserializeObject<DefaultResponse<ServerIdOutput>>(response.Content);

            return command.Data[0].Id;
        }

        /// <summary>
        /// Uses the same endpoint as the overload above, but identifies the server by a User query
        /// parameter. It also returns string.Empty on 404.
        /// </summary>
        public string RecoverServerId(string userName)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(RecoverServerIdResource, Method.GET);

            restRequest.AddQueryParameter("User", userName);

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode == HttpStatusCode.NotFound) return string.Empty;

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            var command = JsonConvert.DeserializeObject<DefaultResponse<ServerIdOutput>>(response.Content);

            return command.Data[0].Id;
        }

        /// <summary>
        /// Registers a server with a POST and returns the id the API assigns, read from Data[0].Id.
        /// </summary>
        public string NewServer(NewServerInput server)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(NewServerResource, Method.POST);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(server));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            var command = JsonConvert.DeserializeObject<DefaultResponse<ServerIdOutput>>(response.Content);

            return command.Data[0].Id;
        }

        /// <summary>
        /// Shared PUT pattern for the update calls: serverId header, JSON body, then the envelope's
        /// Success flag. A 200 whose body says success false returns false without throwing.
        /// </summary>
        public bool UpdateLastCheck(UpdateLastCheckInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(UpdateLastCheckResource, Method.PUT);

            // The server id travels both as this header and inside the serialized body.
            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool UpdateServerNick(ServerNicknameInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(UpdateServerNicknameResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool UpdateMaxDegree(ServerMaxDegreeOfParallelismInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(UpdateMaxDegreeOfParallelismResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool UpdateServicesStatus(UpdateServicesStatusInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(UpdateServicesStatusResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool AddDataBase(AddDatabaseInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(AddDataBaseResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool RemoveDatabase(InputDeleteDatabase input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // DELETE with a JSON body. The record to remove is identified by the body plus the
            // serverId header.
            RestRequest restRequest = new RestRequest(RemoveDatabaseResource, Method.DELETE);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool AddScheduledUpdate(AddScheduledUpdateInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(NewScheduledUpdateResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            // The scheduled id is sent as a second header, in addition to its place in the body.
            restRequest.AddHeader("scheduledId", input.ScheduledId);

            // Unlike most calls, this one passes the object itself. RestSharp's configured
            // serializer therefore produces the body, not JsonConvert.
            restRequest.AddJsonBody(input);

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool UpdateScheduledUpdate(UpdateScheduledUpdateInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(UpdateScheduledUpdateResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            // This call also hands the object to RestSharp for serialization rather than a
            // JsonConvert string.
            restRequest.AddJsonBody(input);

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool RemoverScheduledUpdate(RemoveScheduledUpdateInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(RemoveScheduledUpdateResource, Method.DELETE);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool AddProject(AddProjectInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(AddProjectResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool UpdateProject(UpdateProjectInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // The ids go into the path, so ServerId "s1" and ClientProjectId "p2" give
            // "api/v1/servers/s1/updateproject/p2". No serverId header is added.
            RestRequest restRequest = new RestRequest(String.Format(UpdateProjectResource, input.ServerId, input.ClientProjectId), Method.PUT);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool RemoveProject(RemoveProjectInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(RemoveProjectResource, Method.DELETE);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool UpdateVersionProject(UpdateVersionProjectInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(UpdateVersionProjectResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        /// <summary>
        /// Builds and runs its request through the MontarRequisicao and ExecutarRequisicao pair
        /// instead of repeating the pattern inline.
        /// </summary>
        public bool UpdateDllVersion(UpdateDllVersionInput input)
        {
            return ExecutarRequisicao(MontarRequisicao(UpdateDllVersionResource, "serverId", input)).Success;
        }

        public bool UpdateFormVersion(UpdateFormVersionInput input)
        {
            return ExecutarRequisicao(MontarRequisicao(UpdateFormVersionResource, "serverId", input)).Success;
        }

        /// <summary>
        /// Public request builder. It always uses PUT, puts input.ServerId in a header named by
        /// headerName, and attaches the serialized input. The result is meant to be passed to
        /// ExecutarRequisicao.
        /// </summary>
        public RestRequest MontarRequisicao(string resource, string headerName, ServerInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(resource, Method.PUT);

            restRequest.AddHeader(headerName, input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            return restRequest;
        }

        /// <summary>
        /// Runs a prepared request on restClient and returns the whole envelope, so callers can
        /// read Message or Errors as well as Success.
        /// </summary>
        public DefaultResponse ExecutarRequisicao(RestRequest request)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var response = this.restClient.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content);
        }

        public bool UpdateDatabaseProject(UpdateDatabaseProjectInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(UpdateDatabaseProjectResource, Method.PUT);

            restRequest.AddHeader("serverId", input.ServerId);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        public bool AddBackupConfig(AddBackupConfigInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(AddBackupConfigResource, Method.PUT);

            // The backup configuration is keyed by both server and database headers.
            restRequest.AddHeader("serverId", input.ServerId)
                .AddHeader("databaseId", input.DataBaseId)
                .AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return JsonConvert.DeserializeObject<DefaultResponse>(response.Content).Success;
        }

        /// <summary>
        /// Ignores the response body. A 200 returns true and any other status throws, so this
        /// method never returns false.
        /// </summary>
        public bool NewBackup(NewBackupInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(NewBackupResource, Method.POST);

            restRequest.AddHeader("serverId", input.ServerId)
                       .AddJsonBody(JsonConvert.SerializeObject(input));

            var response = this.restClient.Execute(restRequest);

            if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

            return response.StatusCode == HttpStatusCode.OK;
        }

        public bool UpdateDatabase(UpdateDatabaseInput input)
        {
             ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

             RestRequest restRequest = new RestRequest(UpdateDatabaseResource, Method.PUT);

             // The serverId header and URL segments "0" and "1" all come from the input, so server
             // "s1" and database "d4" target "/api/v1/servers/s1/updatedatabase/d4".
             restRequest.AddHeader("serverId", input.ServerId)
                 .AddJsonBody(JsonConvert.SerializeObject(input))
                 .AddUrlSegment("0", input.ServerId)
                 .AddUrlSegment("1", input.DatabaseId);

             var response = this.restClient.Execute(restRequest);

             if (response.StatusCode != HttpStatusCode.OK) ProcessarErroApiResponse(response);

             return response.StatusCode == HttpStatusCode.OK;
        }
        
        /// <summary>
        /// Does not call ProcessarErroApiResponse: any non-200, including a transport failure with
        /// status 0, returns false without throwing. It also sends no serverId header.
        /// </summary>
        public bool UpdateServerIp(UpdateServerIpInput input)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RestRequest restRequest = new RestRequest(UpdateServerIpResource, Method.PUT);

            restRequest.AddJsonBody(JsonConvert.SerializeObject(input))
                .AddUrlSegment("0", input.ServerId);

            var response = this.restClient.Execute(restRequest);

            return response.StatusCode == HttpStatusCode.OK;
        }
    }
}
