/*
 * Uploads files to Backblaze B2 over its v2 HTTP API. Every authorization comes from a fresh call,
 * and its API URL and token feed the upload-URL and large-file requests. UploadFile sends a whole
 * file in one request. UploadLargeFile runs start, part-URL, part uploads and finish in that
 * order, passing the file id from the start step to each later step. All requests go through
 * SendRequest, which uses one shared static HttpClient, resends once on a 500 response and
 * deserializes the JSON reply into the requested type.
 */
using PelsaRel.ApiClient.Commands;
using PelsaRel.Functions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace PelsaRel.ApiClient
{
    public class B2ClientHandler
    {
        /// <summary>
        /// Used by Authorization only when the B2Url app setting is absent; the other requests use
        /// the ApiUrl returned by authorization.
        /// </summary>
        private const string BaseUrlBackBlaze = "https://api.backblazeb2.com";
        private const string AuthorizationResource = "/b2api/v2/b2_authorize_account";
        private const string GetUploadUrlResource = "/b2api/v2/b2_get_upload_url";
        private const string GetPartUploadUrlResource = "/b2api/v2/b2_get_upload_part_url";
        private const string StartLargeFileResource = "/b2api/v2/b2_start_large_file";
        private const string FinishLargeFileResource = "/b2api/v2/b2_finish_large_file";

        /// <summary>
        /// Base64 of the UTF-8 "keyId:applicationKey" pair, sent as HTTP Basic credentials by
        /// Authorization.
        /// </summary>
        private string _credential = Convert.ToBase64String(Encoding.UTF8.GetBytes("<B2_KEY_ID>:<B2_APPLICATION_KEY>"));

        /// <summary>
        /// One client is shared by every instance and call. The 30-minute timeout applies to each
        /// send, including whole-file uploads and uploads of 100,000,000-byte parts.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromMinutes(30) };

        public async Task<T> SendRequest<T>(HttpRequestMessage request)
        {
            // A request message can be sent only once, so its body is read first for the copy sent again
            // after an internal server error.
            var body = request.Content == null ? null : await request.Content.ReadAsByteArrayAsync();
            var res = await Client.SendAsync(request);

            // Only a 500 triggers the single resend. The copy gets the same method, URI, body
            // bytes and headers, and whatever status the second try returns is kept.
            if (res.StatusCode.Equals(HttpStatusCode.InternalServerError))
            {
                var copy = new HttpRequestMessage(request.Method, request.RequestUri) { Content = body == null ? null : new ByteArrayContent(body) };
                foreach (var header in request.Headers) copy.Headers.TryAddWithoutValidation(header.Key, header.Value);
                // Content headers such as Content-Type and Content-Length exist only with a body,
                // so they are copied only then.
                if (body != null)
                    foreach (var header in request.Content.Headers) copy.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                res = await Client.SendAsync(copy);
            }

            // The body is deserialized whatever the final status code is, so an error reply is
            // also deserialized into T.
            var content = await res.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(content);
        }

        /// <summary>
        /// Gets the account authorization (API URL, token, allowed bucket) using Basic credentials.
        /// Results are not cached, so GetUploadUrl and UploadLargeFile each start with a fresh
        /// call.
        /// </summary>
        public async Task<B2AuthorizationOutput> Authorization()
        {
            var request = new HttpRequestMessage
            {

                Method = HttpMethod.Get,
                RequestUri = new Uri($"{ConfigurationManager.AppSettings["B2Url"] ?? BaseUrlBackBlaze}{AuthorizationResource}"),
            };

            request.Headers.TryAddWithoutValidation(
                "Authorization",
                $"Basic {_credential}");

            return await SendRequest<B2AuthorizationOutput>(request);
        }

        /// <summary>
        /// Asks for an upload URL and token for the parts of the large file with this id. The id is
        /// placed into the JSON body as is, without escaping.
        /// </summary>
        public async Task<B2GetPartUploadUrlOutput> GetPartUploadUrl(B2AuthorizationOutput authorization, string fileId)
        {

            var content = @"{""fileId"":""" + fileId + @"""}";

            var request = new HttpRequestMessage
            {

                Method = HttpMethod.Post,
                RequestUri = new Uri(authorization.ApiUrl + GetPartUploadUrlResource),
                Content = new StringContent(content)
            };

            request.Headers.TryAddWithoutValidation(
                "Authorization",
                authorization.Token);

            // Set after construction because StringContent defaults to text/plain.
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            return await SendRequest<B2GetPartUploadUrlOutput>(request);
        }

        /// <summary>
        /// Authorizes, then requests a single-file upload URL for the bucket named in the
        /// authorization's allowed properties.
        /// </summary>
        public async Task<B2GetUploadUrlOutput> GetUploadUrl()
        {
            var authorization = await Authorization();
            var content = @"{""bucketId"":""" + authorization.AllowedProperties.BucketId + @"""}";

            var request = new HttpRequestMessage
            {

                Method = HttpMethod.Post,
                RequestUri = new Uri(authorization.ApiUrl + GetUploadUrlResource),
                Content = new StringContent(content)
            };

            request.Headers.TryAddWithoutValidation(
                "Authorization",
                authorization.Token);

            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            return await SendRequest<B2GetUploadUrlOutput>(request);
        }

        /// <summary>
        /// Uploads a whole file in one request: the file is read fully into memory, hashed with
        /// SHA1 and posted to a freshly requested upload URL.
        /// </summary>
        public async Task<B2UploadOutput> UploadFile(B2UploadInput input)
        {
            var uploadUrl = await GetUploadUrl();

            var info = new FileInfo(input.FileDirectory);

            var file = File.ReadAllBytes(input.FileDirectory);

            var sha1 = ComputeHash.GetSHA1Hash(file);

            var request = new HttpRequestMessage
            {

                Method = HttpMethod.Post,
                RequestUri = new Uri(uploadUrl.UploadUrl),
                Content = new ByteArrayContent(file)
            };

            request.Headers.TryAddWithoutValidation(
                "Authorization",
                uploadUrl.Token);
            // B2 takes the percent-encoded file name from this header. Only the last path segment
            // of FileDirectory is used, e.g. C:\out\a b.zip becomes a%20b.zip.
            request.Headers.Add("X-Bz-File-Name", Uri.EscapeDataString(info.Name));
            request.Headers.Add("X-Bz-Content-Sha1", sha1);

            // The content type is fixed to application/zip whatever the file holds.
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
            request.Content.Headers.ContentLength = file.Length;

            return await SendRequest<B2UploadOutput>(request);
        }

        /// <summary>
        /// Sends the file in parts of 100,000,000 bytes to one part URL, one after another, and
        /// returns each part's reply in part order. Example: a 250,000,000-byte file gives parts 1
        /// and 2 of 100,000,000 bytes and part 3 of 50,000,000, and the loop ends when totalSent
        /// reaches 250,000,000. An empty file still sends one zero-byte part, because the do-while
        /// body runs once before the check.
        /// </summary>
        public async Task<List<B2PartUploadOutput>> UploadFilePart(B2UploadInput input, B2GetPartUploadUrlOutput uploadUrl, string fileId)
        {
            var result = new List<B2PartUploadOutput>();

            var info = new FileInfo(input.FileDirectory);

            var fileSize = info.Length;
            var totalSent = 0L;

            var partSize = 100_000_000L;
            // Keeps the full part size, because partSize is shrunk for the last part.
            var partMinSize = partSize;

            var data = new byte[partSize];

            var partNo = 1;

            do
            {
                // Última parte do arquivo
                if ((fileSize - totalSent) < partMinSize)
                {
                    // Shrinking both the size and the buffer makes the hash and ContentLength
                    // cover only the remaining bytes, not leftover data from the previous part.
                    partSize = (fileSize - totalSent);
                    data = new byte[partSize];
                }

                // The file is reopened for each part and positioned just after the bytes already
                // sent.
                using (FileStream file = File.OpenRead(input.FileDirectory))
                {
                    file.Seek(totalSent, SeekOrigin.Begin);

                    file.Read(data, 0, (int)partSize);
                }

                var request = new HttpRequestMessage
                {

                    Method = HttpMethod.Post,
                    RequestUri = new Uri(uploadUrl.UploadUrl),
                    Content = new ByteArrayContent(data)
                };

                var sha1 = ComputeHash.GetSHA1Hash(data);

                request.Headers.TryAddWithoutValidation(
                    "Authorization",
                    uploadUrl.Token);
                // Part numbers start at 1 and rise by one per request.
                request.Headers.Add("X-Bz-Part-Number", partNo.ToString());
                request.Headers.Add("X-Bz-Content-Sha1", sha1);

                request.Content.Headers.ContentLength = data.Length;

                // Each part is awaited before the next is read, so only one part buffer is in
                // flight at a time.
                var part = await SendRequest<B2PartUploadOutput>(request);

                result.Add(part);

                partNo++;
                totalSent += partSize;
            } while (totalSent < fileSize);

            return result;
        }

        /// <summary>
        /// Order matters: the start call creates the file id that the part-URL request, the part
        /// uploads and the finish call all need, and finish must come after every part is sent. The
        /// one authorization fetched here is reused for the start, part-URL and finish requests.
        /// </summary>
        public async Task<B2UploadOutput> UploadLargeFile(B2UploadInput input)
        {
            var authorization = await Authorization();

            var largeFile = await StartLargeFile(authorization, input);

            var uploadUrl = await GetPartUploadUrl(authorization, largeFile.FileId);

            var parts = await UploadFilePart(input, uploadUrl, largeFile.FileId);

            var finish = new B2FinishLargeFileInput
            {
                FileId = largeFile.FileId
            };
            // The finish input is filled from the part replies, kept in the order the parts were
            // uploaded.
            finish.AddSha1List(parts);

            var finishPayload = JsonConvert.SerializeObject(finish);

            var request = new HttpRequestMessage
            {

                Method = HttpMethod.Post,
                RequestUri = new Uri(authorization.ApiUrl + FinishLargeFileResource),
                Content = new StringContent(finishPayload)
            };

            request.Headers.TryAddWithoutValidation(
                "Authorization",
                authorization.Token);

            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            return await SendRequest<B2UploadOutput>(request);
        }

        /// <summary>
        /// Begins a large file in the allowed bucket with content type application/zip; the reply
        /// carries the new file id.
        /// </summary>
        public async Task<B2StartLargFileOutput> StartLargeFile(B2AuthorizationOutput authorization, B2UploadInput input)
        {
            // JsonConvert.ToString quotes and escapes the file name, so names with quotes or
            // backslashes stay valid JSON. The bucket id is inserted without escaping.
            var bodyRequest = @"{""bucketId"":""" + authorization.AllowedProperties.BucketId + @""",""fileName"":" + JsonConvert.ToString(input.FileName) + @",""contentType"":""application/zip""}";

            var request = new HttpRequestMessage
            {

                Method = HttpMethod.Post,
                RequestUri = new Uri(authorization.ApiUrl + StartLargeFileResource),
                Content = new StringContent(bodyRequest)
            };

            request.Headers.TryAddWithoutValidation(
                "Authorization",
                authorization.Token);

            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            // StringContent encodes as UTF-8 by default, so this count matches the body sent, e.g.
            // 2 bytes for each é.
            request.Content.Headers.ContentLength = Encoding.UTF8.GetByteCount(bodyRequest);

            return await SendRequest<B2StartLargFileOutput>(request);
        }
    }
}
