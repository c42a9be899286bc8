using PelsaRel.Constantes;
using PelsaRel.Controllers;
using PelsaRel.DAO;
using PelsaRel.Enums;
using PelsaRel.Functions;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PelsaRel.Models
{
    /// <summary>
    /// Static wrapper around cmd.exe, netsh, certutil and appcmd. Most methods judge success by
    /// scanning standard output for the text "ERROR" or by checking whether the output is empty,
    /// not by the exit code.
    /// </summary>
    public class AppCmd
    {
        #region :: Sites ::

        /// <summary>
        /// Adiciona um site
        /// </summary>
        /// <param name="name">Nome do publicação</param>
        /// <param name="port">Porta que ficará publicada</param>
        /// <param name="dir">Diretório da aplicação</param>
        /// <returns></returns>
        public static bool CreateSite(string name, int port, string dir, bool onlyHttps = false, string domain = "")
        {
            try
            {
                // The name and domain go into cmd unquoted, so every cmd metacharacter is
                // stripped. The directory is quoted, so only the characters that could leave the
                // quotes are removed.
                name = ToCmdArg(name);
                dir = ToCmdQuotedArg(dir);
                domain = ToCmdArg(domain);

                // Cria o processo que será executado e define os atributos necessários
                var proc = new Process();
                var startInfo = GetProcess();

                // Adiciona o site
                var result = string.Empty;
                // An HTTPS-only site is created with no binding at all. The HTTPS binding is added
                // only after appcmd reports success, and a failed binding fails the creation.
                if (onlyHttps)
                {
                    startInfo.Arguments = $"/c %SYSTEMROOT%\\System32\\inetsrv\\appcmd add site /name:{name} /physicalpath:\"{dir}\"";
                    // Atualiza e inicia o processo
                    proc.StartInfo = startInfo;
                    // The same Process object is reused for every step. Each ReadToEnd waits for
                    // that step's output to finish before the next Start.
                    proc.Start();
                    result = proc.StandardOutput.ReadToEnd();

                    // Verifica se retorna null ou se contém o termo ERROR
                    if (!string.IsNullOrEmpty(result) && !result.Contains("ERROR") && !AddHttpsSiteBinding(name, port, domain))
                    {
                        return false;
                    }
                }
                else
                {
                    startInfo.Arguments = $"/c %SYSTEMROOT%\\System32\\inetsrv\\appcmd add site /name:{name} /bindings:http://*:{port} /physicalpath:\"{dir}\"";
                    // Atualiza e inicia o processo
                    proc.StartInfo = startInfo;
                    proc.Start();
                    result = proc.StandardOutput.ReadToEnd();
                }


                // Verifica se retorna null ou se contém o termo ERROR
                if (string.IsNullOrEmpty(result) || result.Contains("ERROR"))
                {
                    return false;
                }

                // Adiciona o apppool
                startInfo.Arguments = $"/c %SYSTEMROOT%\\System32\\inetsrv\\appcmd add apppool /name:{name}";
                // Atualiza e inicia o processo
                proc.StartInfo = startInfo;
                proc.Start();
                //Faz a leitura da saida do cmd para ver se existe algum erro
                result = proc.StandardOutput.ReadToEnd();
                // Verifica se retorna null ou se contém o termo ERROR
                if (string.IsNullOrEmpty(result) || result.Contains("ERROR"))
                {
                    return false;
                }

                // Atualiza o site para utilizar o apppool
                startInfo.Arguments = $"/c %SYSTEMROOT%\\System32\\inetsrv\\appcmd set site /site.name:{name} /[path='/'].applicationPool:{name}";
                // Atualiza e inicia o processo
                proc.StartInfo = startInfo;
                proc.Start();
                result = proc.StandardOutput.ReadToEnd();
                // Verifica se retorna null ou se contém o termo ERROR
                if (string.IsNullOrEmpty(result) || result.Contains("ERROR"))
                {
                    return false;
                }
                
                // The output of the identity change is read but not checked. A failure here does
                // not stop the method from returning true.
                startInfo.Arguments = $"/c %windir%\\system32\\inetsrv\\appcmd.exe set AppPool {name} -processModel.identityType:NetworkService";
                proc.StartInfo = startInfo;
                proc.Start();
                result = proc.StandardOutput.ReadToEnd();

                Enable32Bits(name);

                return true;
            }
            catch (Exception e)
            {
                // Only the message is carried over. The stack trace and exception type of the
                // original error are lost.
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        ///     Inicia uma publicação: inicia a app pool e o site
        /// </summary>
        /// <param name="siteName">Nome do site</param>
        /// <returns></returns>
        public static bool StartSite(string siteName)
        {
            try
            {
                siteName = ToCmdArg(siteName);
                var proc = new Process();
                var startInfo = GetProcess();
                // Starts only the site. The app pool is not started here.
                startInfo.Arguments = $@"/c %SYSTEMROOT%\System32\inetsrv\appcmd START SITE ""{siteName}""";
                proc.StartInfo = startInfo;
                proc.Start();
                var result = proc.StandardOutput.ReadToEnd();

                return !(string.IsNullOrEmpty(result) || result.Contains("ERROR"));
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        ///     Para uma publicação: para a app pool e o site
        /// </summary>
        /// <param name="siteName">Nome do site</param>
        /// <returns></returns>
        public static bool StopSite(string siteName)
        {
            try
            {
                siteName = ToCmdArg(siteName);
                var proc = new Process();
                var startInfo = GetProcess();
                startInfo.Arguments = $@"/c %SYSTEMROOT%\System32\inetsrv\appcmd STOP SITE ""{siteName}""";
                proc.StartInfo = startInfo;
                proc.Start();
                var result = proc.StandardOutput.ReadToEnd();

                return !(string.IsNullOrEmpty(result) || result.Contains("ERROR"));
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        ///     Remove a pub desejado apartir do seu nome
        /// </summary>
        /// <param name="name">Nome do site (que é o mesmo da pool)</param>
        /// <returns></returns>
        public static bool RemoveSite(string name)
        {
            try
            {
                name = ToCmdArg(name);

                // Cria o processo que será executado e define os atributos necessários
                var proc = new Process();
                var startInfo = GetProcess();

                // Realiza a remoção do site
                startInfo.Arguments = $@"/c %SYSTEMROOT%\System32\inetsrv\appcmd DELETE SITE ""{name}""";
                proc.StartInfo = startInfo;
                proc.Start();
                var result = proc.StandardOutput.ReadToEnd();
                if (string.IsNullOrEmpty(result) || result.Contains("ERROR"))
                {
                    return false;
                }

                // Realiza a remoção do app pool
                startInfo.Arguments = $@"/c %SYSTEMROOT%\System32\inetsrv\appcmd DELETE APPPOOL ""{name}""";
                proc.StartInfo = startInfo;
                proc.Start();
                result = proc.StandardOutput.ReadToEnd();
                if (string.IsNullOrEmpty(result) || result.Contains("ERROR"))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Informa se a porta informada está sendo utilizada
        /// </summary>
        /// <param name="port">Porta a ser procurada</param>
        /// <returns>Dispobilidade da porta</returns>
        public static bool PortIsAvailable(int port)
        {
            try
            {
                var proc = new Process();
                var startInfo = GetProcess();
                // findstr keeps every line containing ":port", e.g. ":8080" for port 80, so the port
                // counts as in use only when a line's local address (second column) ends in it.
                startInfo.Arguments = $@"/c netstat -ano | findStr :{port}";
                proc.StartInfo = startInfo;
                proc.Start();
                var result = proc.StandardOutput.ReadToEnd();
                
                return !result.Split('\n').Any(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(1)?.EndsWith($":{port}") == true);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Informa se o nome do site informado está livre
        /// </summary>
        /// <param name="name">Nome do site buscado</param>
        /// <returns>Disponibilidade do Nome</returns>
        public static bool SiteIsAvailable(string name)
        {
            try
            {
                name = ToCmdArg(name);
                var proc = new Process();
                var startInfo = GetProcess();
                // appcmd LIST SITE prints an ERROR line when no site matches, so that or empty
                // output means the name is free.
                startInfo.Arguments = $@"/c %SYSTEMROOT%\System32\inetsrv\appcmd LIST SITE ""{name}""";
                proc.StartInfo = startInfo;
                proc.Start();
                var result = proc.StandardOutput.ReadToEnd();

                return string.IsNullOrEmpty(result) || result.Contains("ERROR");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Informa se o site informado existe
        /// </summary>
        /// <param name="name">Nome do site buscado</param>
        /// <returns>Existência do site</returns>
        public static bool SiteExists(string name)
        {
            try
            {
                name = ToCmdArg(name);
                var proc = new Process();
                var startInfo = GetProcess();
                startInfo.Arguments = $@"/c %SYSTEMROOT%\System32\inetsrv\appcmd LIST SITE ""{name}""";
                proc.StartInfo = startInfo;
                proc.Start();
                var result = proc.StandardOutput.ReadToEnd();
                return !(string.IsNullOrEmpty(result) || result.Contains("ERROR"));
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Informa o status do site informado
        /// </summary>
        /// <param name="name">Nome do site buscado</param>
        /// <returns>Se o site está iniciado</returns>
        public static bool StatusSite(string name)
        {
            try
            {
                name = ToCmdArg(name);
                var proc = new Process();
                var startInfo = GetProcess();
                startInfo.Arguments = $@"/c %SYSTEMROOT%\System32\inetsrv\appcmd LIST SITE ""{name}""";
                proc.StartInfo = startInfo;
                proc.Start();
                var result = proc.StandardOutput.ReadToEnd();
                // Looks for the state text that appcmd prints in the site's listing line.
                return result.Contains("Started");
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        /// <summary>
        /// Instala o certificado na máquina a partir do arquivo de CERTIFICADOS (PROCESSO SERÁ INTERROMPIDO DEVIDO AO COMMAND CMD)
        /// </summary>
        /// <param name="certFileName">Caminho do arquivo de certificados</param>
        /// <returns></returns>
        public static bool InstallCert(string certFileName)
        {
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            procInf.Arguments = @"/c CERTUTIL -F -P PFX_PASSWORD_PLACEHOLDER -IMPORTPFX """ + FilesController.GetPath(PathTypes.DOWNLOAD, "certificados") + @"\" + ToCmdQuotedArg(certFileName) + @"""";
            proc.StartInfo = procInf;
            proc.Start();
            proc.StandardOutput.ReadToEnd();

            // Always returns true. The certutil output is read but never inspected.
            return true;
        }

        /// <summary>
        /// Faz a desvinculação de um certificado a uma porta
        /// </summary>
        /// <param name="port">Porta vinculada ao certificado</param>
        /// <returns></returns>
        public static bool RemoveCert(int port)
        {
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            procInf.Arguments = $@"/c NETSH HTTP DELETE SSLCERT IPPORT=0.0.0.0:{port}";
            proc.StartInfo = procInf;
            proc.Start();
            proc.StandardOutput.ReadToEnd();
            return true;
        }
        
        /// <summary>
        /// Adiciona o certificado para o ssl
        /// </summary>
        /// <param name="pubName">Nome da publicação (IIS)</param>
        /// <param name="port">Porta de Binding do Subdomínio</param>
        /// <param name="domain">Domínio da api</param>
        /// <returns></returns>
        public static bool AddHttpsSiteBinding(string pubName, int port, string domain)
        {
            pubName = ToCmdArg(pubName);
            domain = ToCmdArg(domain);
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            // The host name is always the given subdomain plus the fixed apps host domain. For
            // example, domain "abc" and port 4433 give "*:4433:abc.apps-host.example".
            procInf.Arguments = $@"/c %SYSTEMROOT%\system32\inetsrv\appcmd.exe SET SITE /site.name:{pubName} /+bindings.[protocol='https',bindingInformation='*:{port}:{domain}.apps-host.example']";
            proc.StartInfo = procInf;
            proc.Start();
            var result = proc.StandardOutput.ReadToEnd();
            return !(string.IsNullOrEmpty(result) || result.Contains("ERROR"));
        }

        /// <summary>
        /// Adiciona o ssl para uma porta da API
        /// </summary>
        /// <param name="port">Porta do Subdomínio</param>
        /// <returns></returns>
        public static bool AddNewCert(int port)
        {
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            // Binds whatever hash GetLastHash returns from the LocalMachine My store to all IPv4
            // addresses on the port.
            procInf.Arguments = $@"/c NETSH HTTP ADD SSLCERT IPPORT=0.0.0.0:{port} CERTSTORENAME=My CERTHASH={GetLastHash()} APPID={{{CertificateController.APPID}}}";

            proc.StartInfo = procInf;
            proc.Start();
            proc.StandardOutput.ReadToEnd();
            return true;
        }

        /// <summary>
        /// Verifica se o ssl das portas atendem ao padrão que está no DB
        /// </summary>
        /// <param name="port">Porta da API</param>
        /// <returns></returns>
        public static bool IsLastHash(int port)
        {
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            procInf.Arguments = $@"/c NETSH HTTP SHOW sslcert ipport=0.0.0.0:{port}";
            proc.StartInfo = procInf;
            proc.Start();
            var ssl = proc.StandardOutput.ReadToEnd();

            string hash = GetLastHash();
            return ssl.Contains(hash);
        }

        /// <summary>
        /// Retorna a versão/hash atual do certificado do SSL
        /// </summary>
        /// <returns></returns>
        public static string GetLastHash()
        {
            return ApplicationController.Instancia.ProjectHandler.GetLastVersion("CertificadoSSL");
        }

        /// <summary>
        /// Atualiza o CyviRel
        /// </summary>
        public static void UpdateAtualizadorForm()
        {
            // Fire-and-forget: the installer runs elevated through the shell, and nothing waits
            // for it or checks its result.
            Task.Factory.StartNew(() =>
            {
                Process proc = new Process();
                ProcessStartInfo procInf = new ProcessStartInfo()
                {
                    FileName = FilesController.GetPath(PathTypes.DOWNLOAD, "CyviRelForm") + "CyviRelSetup.exe",
                    Verb = "runas"
                };
                procInf.Arguments = "/silent";

                proc.StartInfo = procInf;
                proc.Start();
            });
        }

        /// <summary>
        /// Abre as porta informadas no parâmetro no firewall do windows
        /// </summary>
        /// <param name="ports">Portas a serem abertas</param>
        /// <returns></returns>
        public static bool OpenTCPPorts(int[] ports)
        {
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            // Every call adds another rule with the same name, and the ports are joined with
            // commas. For example, {80,443} gives "localport=80,443".
            procInf.Arguments = $@"/c netsh advfirewall firewall add rule name=""SollaNixTCP"" DIR=in action=allow protocol=TCP localport=" + string.Join(",", ports);
            proc.StartInfo = procInf;
            proc.Start();
            proc.StandardOutput.ReadToEnd();
            return true;
        }

        /// <summary>
        /// Altera o nome da pub name
        /// </summary>
        /// <param name="originalPubName">Nome original da pub name</param>
        /// <param name="pubName">Novo nome da pub</param>
        /// <returns></returns>
        public static bool ChangeSiteName(string originalPubName, string pubName)
        {
            originalPubName = ToCmdArg(originalPubName);
            pubName = ToCmdArg(pubName);
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            procInf.Arguments = $@"/c %SYSTEMROOT%\system32\inetsrv\appcmd.exe SET SITE /site.name:{originalPubName} /name:{pubName}";
            proc.StartInfo = procInf;
            proc.Start();
            proc.StandardOutput.ReadToEnd();
            return true;
        }

        /// <summary>
        /// Altera o domínio e a port da pub
        /// </summary>
        /// <param name="pubName">Nome da pub</param>
        /// <param name="originalPort">Porta original da pub</param>
        /// <param name="port">Nova porta da pub</param>
        /// <returns></returns>
        public static bool ChangeDomainPort(string pubName, int originalPort, int port)
        {
            pubName = ToCmdArg(pubName);
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            // Rewrites only the HTTP binding with an empty host whose port equals originalPort. If
            // no binding matches, nothing changes.
            procInf.Arguments = $@"/c %SYSTEMROOT%\system32\inetsrv\appcmd.exe SET SITE {pubName} -bindings.[protocol='http',bindingInformation='*:{originalPort}:'].bindingInformation:*:{port}:";
            proc.StartInfo = procInf;
            proc.Start();
            proc.StandardOutput.ReadToEnd();
            return true;
        }

        /// <summary>
        /// Altera o subdomínio em uma pub byid do subdomain
        /// </summary>
        /// <param name="pubName">Nome da pub</param>
        /// <param name="originalSubdomainName">Nome original do subdomínio</param>
        /// <param name="originalSubdomainPort">Porta original do subdomínio</param>
        /// <param name="subdomainName">Novo nome do subdomínio</param>
        /// <param name="subdomainPort">Nova porta do subdomínio</param>
        /// <returns></returns>
        public static bool ChangeSubDomainNameAndSubdomainPort(string pubName, string originalSubdomainName, int originalSubdomainPort, string subdomainName, int subdomainPort)
        {
            pubName = ToCmdArg(pubName);
            originalSubdomainName = ToCmdArg(originalSubdomainName);
            subdomainName = ToCmdArg(subdomainName);
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            // The old binding must match the port and subdomain exactly, or the change has no
            // target.
            procInf.Arguments = $@"/c %SYSTEMROOT%\system32\inetsrv\appcmd.exe SET SITE {pubName} -bindings.[protocol='https',bindingInformation='*:{originalSubdomainPort}:" + originalSubdomainName + ".apps-host.example'].bindingInformation:*:" + subdomainPort + ":" + subdomainName + ".apps-host.example";
            proc.StartInfo = procInf;
            proc.Start();
            proc.StandardOutput.ReadToEnd();
            return true;
        }

        /// <summary>
        /// Remove o subdomínio da pub byid do subdomain
        /// </summary>
        /// <param name="pubName">Nome da pub</param>
        /// <param name="originalSubdomainName">Nome original do subdomínio</param>
        /// <param name="originalSubdomainPort">Porta original do subdomínio</param>
        /// <returns></returns>
        public static bool RemoveSubdomain(string pubName, string originalSubdomainName, int originalSubdomainPort)
        {
            pubName = ToCmdArg(pubName);
            originalSubdomainName = ToCmdArg(originalSubdomainName);
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            procInf.Arguments = $@"/c %SYSTEMROOT%\system32\inetsrv\appcmd.exe SET SITE {pubName} /-bindings.[protocol='https',bindingInformation='*:{originalSubdomainPort}:" + originalSubdomainName + ".apps-host.example']";
            proc.StartInfo = procInf;
            proc.Start();
            proc.StandardOutput.ReadToEnd();
            return true;
        }

        /// <summary>
        ///     Limpa o cache do IIS.
        ///     O arquivo web.config deve estar com a propriedade de compilação da web api definida como <![CDATA[<httpRuntime targetFramework="4.5" />]]>,
        ///     caso contrário o cache não será carregado novamente.
        /// </summary>
        /// <returns></returns>
        public static bool ClearIISCache()
        {
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            string serviceName = ClientProjectsTypes.IXVEREN_SERVICE.Id;

            procInf.Arguments = "/c iisreset /status";
            proc.StartInfo = procInf;
            proc.Start();
            LogsCyviRel.Write(LogLevels.Information, serviceName, LogTypes.Information, $"Status IIS (Antes atualização) - {proc.StandardOutput.ReadToEnd()}");
            StartIISServices(false);

            try
            {
                procInf.Arguments = @"/c rd /s /q ""C:\Windows\Microsoft.NET\Framework64\v4.0.30319\Temporary ASP.NET Files\root""";
                proc.StartInfo = procInf;
                proc.Start();
                proc.StandardOutput.ReadToEnd();
            }
            catch (Exception ex)
            {
                LogsCyviRel.Write(LogLevels.Error, serviceName, LogTypes.Information, $"Erro ao limpar cache - {ex.Message}");
            }
            finally
            {
                // The restart sits in finally so IIS comes back up even when the delete throws.
                StartIISServices(true);
            }

            procInf.Arguments = "/c iisreset /status";
            proc.StartInfo = procInf;
            proc.Start();
            LogsCyviRel.Write(LogLevels.Information, serviceName, LogTypes.Information, $"Status IIS (Depois atualização) - {proc.StandardOutput.ReadToEnd()}");

            return true;
        }

        /// <summary>
        ///     Limpa o cache do IIS.
        ///     O arquivo web.config deve estar com a propriedade de compilação da web api definida como <![CDATA[<httpRuntime targetFramework="4.5" />]]>,
        ///     caso contrário o cache não será carregado novamente.
        /// </summary>
        /// <returns></returns>
        public static Task ClearIISCashAsync()
        {
            // The bool result is wrapped in a Task whose value callers only see if they cast it.
            return Task.Factory.StartNew(() =>
            {
                return ClearIISCache();
            });
        }

        /// <summary>
        ///     inicia ou para todos os serviços que contém no iis
        /// </summary>
        /// <returns></returns>
        public static bool StartIISServices(bool iniciar)
        {
            Process proc = new Process();
            ProcessStartInfo procInf = GetProcess();
            procInf.Arguments = "/c iisreset /status";
            proc.StartInfo = procInf;
            proc.Start();
            var serviceies = proc.StandardOutput.ReadToEnd();
            System.Collections.Generic.List<string> serviceLines = new System.Collections.Generic.List<string>();
            // The output is split on '\r' only, so each line still starts with '\n'. The later
            // Trim removes it from the service name.
            serviceLines.AddRange(serviceies.Split('\r'));
            serviceLines = serviceLines.Where(x => x.Contains('(') && x.Contains(')')).ToList();

            foreach (string serviceLine in serviceLines)
            {
                string service = serviceLine.Substring(serviceLine.IndexOf('(') + 1, serviceLine.IndexOf(')') - serviceLine.IndexOf('(') - 1).Trim();
                if (iniciar)
                {
                    procInf.Arguments = $"/c net start {service.Trim()} /y";
                    proc.StartInfo = procInf;
                    proc.Start();
                    proc.StandardOutput.ReadToEnd();
                }
                else
                {
                    procInf.Arguments = $"/c net stop {service.Trim()} /y";
                    proc.StartInfo = procInf;
                    proc.Start();
                    proc.StandardOutput.ReadToEnd();
                }
            }

            return true;
        }

        // Define o starinfo padrão para todos os processos
        private static ProcessStartInfo GetProcess()
        {
            // The "runas" verb has no effect when UseShellExecute is false. Elevation comes from
            // the calling process.
            return new ProcessStartInfo()
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                LoadUserProfile = false,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                FileName = "cmd.exe",
                Verb = "runas"
            };
        }

        // Remove os caracteres especiais do cmd para evitar a injeção de comandos
        private static string ToCmdArg(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            // Strips & | < > ^ " % and line breaks. For example, "a&b" becomes "ab". Null and
            // empty input are returned unchanged.
            return new string(value.Where(c => "&|<>^\"%\r\n".IndexOf(c) < 0).ToArray());
        }

        // Remove os caracteres que permitem sair de um valor entre aspas no cmd
        private static string ToCmdQuotedArg(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            // Only the quote, % and line breaks are removed, because the other metacharacters are
            // harmless inside quotes.
            return new string(value.Where(c => "\"%\r\n".IndexOf(c) < 0).ToArray());
        }

        /// <summary>
        /// Habilita o site para rodar em 32 bits
        /// </summary>
        /// <param name="siteName"></param>
        /// <returns></returns>
        public static bool Enable32Bits(string siteName)
        {
            siteName = ToCmdArg(siteName);
            var proc = new Process();
            var startInfo = GetProcess();
            startInfo.Arguments = @"/c %SYSTEMROOT%\System32\inetsrv\appcmd list apppool " + siteName + " /text:enable32BitAppOnWin64";
            proc.StartInfo = startInfo;
            proc.Start();
            var result = proc.StandardOutput.ReadToEnd();

            // appcmd /text prints the bare value. "true" means the flag is already set, so nothing
            // is changed.
            if (result.Trim().Equals("true"))
                return true;
            else
            {
                startInfo.Arguments = @"/c %SYSTEMROOT%\System32\inetsrv\appcmd set apppool " + siteName + " /enable32BitAppOnWin64:true";
                proc.StartInfo = startInfo;
                proc.Start();
                result = proc.StandardOutput.ReadToEnd();
            }

            return !(string.IsNullOrEmpty(result) || result.Contains("ERROR"));
        }


        /// <summary>
        /// Registra a biblioteca
        /// </summary>
        /// <param name="fileDirectory"></param>
        public static void RegistraDll(string fileDirectory)
        {
            // A missing file is silently ignored.
            if (File.Exists(fileDirectory))
            {
                // Cria o processo que será executado e define os atributos necessários
                Process proc = new Process();
                ProcessStartInfo procInf = GetProcess();
                procInf.Arguments = @"/c regsvr32 /s """ + ToCmdQuotedArg(fileDirectory) + @"""";
                proc.StartInfo = procInf;
                proc.Start();
                proc.StandardOutput.ReadToEnd();
            }
        }
    }
}
