using PelsaRel.Constantes;
using PelsaRel.Handlers;
using PelsaRel.Models;
using System.Drawing;

namespace AtualizadorForm.ViewModels
{
    /// <summary>
    /// One row of the Projetos grid: the fields the grid's columns bind by name.
    /// </summary>
    public class ProjectViewModel
    {
        private static readonly Image Ativo = Quadrado(Color.ForestGreen);
        private static readonly Image Inativo = Quadrado(Color.Firebrick);

        public ProjectViewModel(ClientProject project, Server server)
        {
            ClientProjectID = project.ClientProjectID;
            // A project id with no known type, such as the updater's own "CyviRelForm", shows the id.
            Project = ClientProjectsTypes.GetType(project.ProjectID)?.Name ?? project.ProjectID;
            Version = project.CurrentVersion;
            Database = server.DataBases.Find(db => db.Id == project.DataBase)?.ToShow().Name ?? string.Empty;
            Path = project.DirectoryPath;
            Details = new ProjectHandlerFactory(server, project).Details();
            StatusImg = project.Status ? Ativo : Inativo;
        }

        public string ClientProjectID { get; }
        public string Project { get; }
        public string Version { get; }
        public string Database { get; }
        public string Path { get; }
        public string Details { get; }
        public Image StatusImg { get; }

        private static Image Quadrado(Color cor)
        {
            var imagem = new Bitmap(14, 14);
            using (var g = Graphics.FromImage(imagem))
            {
                g.Clear(cor);
            }
            return imagem;
        }
    }
}
