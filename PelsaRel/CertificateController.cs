using PelsaRel.Enums;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;

namespace PelsaRel
{
    /// <summary>
    /// Installs and renews the SSL certificate bound to a hosted API's subdomain port.
    /// </summary>
    public class CertificateController
    {
        public const string APPID = "00112233-4455-6677-8899-AABBCCDDEEFF";
        public const string NOME_CERTIFICADO_SSL = "sollanix.net.pfx";
        public const string NOME_PROJETO = "CertificadoSSL";

        /// <summary>
        /// Reports only failure. On success completeEvent is never invoked.
        /// </summary>
        public static void InstallCertificate(APIClientProject api, Action<bool> completeEvent)
        {
            Controllers.FilesController.Clean(PathTypes.DOWNLOAD, "certificados");
            Controllers.FilesController.DownloadCertificate(NOME_PROJETO, NOME_CERTIFICADO_SSL);
            if (!AppCmd.InstallCert(NOME_CERTIFICADO_SSL))
            {
                completeEvent.Invoke(false);
            }
        }

        /// <summary>
        /// When the bound hash is already current, reports true. Otherwise it installs, removes the
        /// old binding and adds the new one, invoking false for each failing step. A failed install
        /// stops there and keeps the old binding; past it, a failure does not stop, so the callback
        /// may be invoked twice.
        /// </summary>
        public static void UpdateCertificate(APIClientProject api, Action<bool> completeEvent)
        {
            Controllers.FilesController.Clean(PathTypes.DOWNLOAD, "certificados");
            if (!AppCmd.IsLastHash(api.SubdomainPort))
            {
                Controllers.FilesController.DownloadCertificate(NOME_PROJETO, NOME_CERTIFICADO_SSL);
                if (!AppCmd.InstallCert(NOME_CERTIFICADO_SSL))
                {
                    completeEvent.Invoke(false);
                    return;
                }
                if (!AppCmd.RemoveCert(api.SubdomainPort))
                {
                    completeEvent.Invoke(false);
                }
                if (!AppCmd.AddNewCert(api.SubdomainPort))
                {
                    completeEvent.Invoke(false);
                }
            }
            else
            {
                completeEvent.Invoke(true);
            }
        }

        /// <summary>
        /// Port 0 means no binding exists, so it counts as updated.
        /// </summary>
        public static bool IsUpdated(int subdomainPort)
        {
            return subdomainPort == 0 || AppCmd.IsLastHash(subdomainPort);
        }

    }
}
