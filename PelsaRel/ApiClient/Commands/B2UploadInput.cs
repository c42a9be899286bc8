/*
 * Fluent holder for a directory and a file name, where each Set method stores its argument and
 * returns the same instance. It carries no JSON attributes.
 */
namespace PelsaRel.ApiClient.Commands
{
    public class B2UploadInput
    {
        public string? FileDirectory { get; private set; }
        public string? FileName { get; private set; }

        public B2UploadInput SetFileDirectory(string fileDirectory)
        {
            FileDirectory = fileDirectory;
            return this;
        }
        public B2UploadInput SetFileName(string fileName)
        {
            FileName = fileName;
            return this;
        }
    }

    
}
