/*
 * Pairs the description of a field with the error found in it.
 */
namespace PelsaRel.Models
{
    public class ClientProjectError
    {

        public string FieldDescription;
        public string ErrorDescription;
        public ClientProjectError(string field, string error)
        {
            FieldDescription = field;
            ErrorDescription = error;
        }

    }
}
