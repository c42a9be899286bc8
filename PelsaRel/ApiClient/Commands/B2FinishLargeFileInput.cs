/*
 * Request body that lists the SHA1 of every uploaded part along with the large file's id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelsaRel.ApiClient.Commands
{
    public class B2FinishLargeFileInput
    {
        /// <summary>
        /// Partes a serem enviadas
        /// </summary>
        [JsonProperty("partSha1Array")]
        public List<string> Sha1List { get; private set; }
        
        [JsonProperty("fileId")]
        public string FileId { get; set; }

        /// <summary>
        /// Replaces any earlier list on each call and keeps the hashes in partList order. A null
        /// partList throws.
        /// </summary>
        public B2FinishLargeFileInput AddSha1List(List<B2PartUploadOutput> partList)
        {
            Sha1List = new List<string>();
            partList.ForEach(s => this.Sha1List.Add(s.ContentSha1));

            return this;
        }
    }
}
