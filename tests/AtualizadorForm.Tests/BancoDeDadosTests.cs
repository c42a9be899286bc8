using AtualizadorForm.Controllers;
using AtualizadorForm.DataBaseComponent.DevExp;
using AtualizadorForm.Tests.Infra;
using AtualizadorForm.UserControlsMenus;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using PelsaRel;
using PelsaRel.Functions;
using PelsaRel.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AtualizadorForm.Tests
{
    /// <summary>
    /// J19: Banco de Dados → Conexões lists, adds, edits and removes the server's databases.
    /// </summary>
    [Collection("StandIns")]
    public class BancoDeDadosTests
    {
        private static UcBancoDeDados AbrirConexoes()
        {
            Ui.Limpar();
            StandIns.NovoServidor();
            var pagina = Ui.Run(() => UcBancoDeDados.Instance);
            Ui.Run(() =>
            {
                // Editing refreshes the Projetos page too, so it is set up as FrmPrincipal does.
                UcProjetos.Instance.InitiateControllerInstance(ApplicationController.Instancia, new ProgressBarControl(), new LabelControl(), ModelViewController.Instancia);
                pagina.InitiateControllerInstance(ApplicationController.Instancia, ModelViewController.Instancia);
                pagina.RefreshData();
            });
            return pagina;
        }

        /// <summary>
        /// The grid's DataSource is read back as the page's list of rows, which is exactly what the
        /// page displays.
        /// </summary>
        private static List<UcBancoDeDados.Linha> Linhas(UcBancoDeDados pagina)
            => Ui.Run(() => (List<UcBancoDeDados.Linha>)Ui.Campo<GridControl>(pagina, "gridCtrlBancos").DataSource);

        /// <summary>
        /// Rows are numbered from 0 in grid order. When linha is null, the button acts on whatever
        /// selection the grid already has.
        /// </summary>
        private static void Clicar(UcBancoDeDados pagina, string botao, int? linha = null) => Ui.Run(() =>
        {
            if (linha != null)
            {
                Ui.Campo<GridView>(pagina, "gridViewBancos").SelectRow(linha.Value);
            }
            Ui.Campo<SimpleButton>(pagina, botao).PerformClick();
        });

        /// <summary>
        /// This is static and is written by the dialog handler, so it is only meaningful right
        /// after the click that opened that dialog.
        /// </summary>
        private static DialogResult resultado;

        /// <summary>
        /// Fills the dialog's fields (already loaded with the database when editing) and saves; a
        /// dialog left open by the save is closed, its result kept in resultado.
        /// </summary>
        private static void GravarNoDialogo(string banco, string usuario, string senha)
        {
            Ui.AoAbrir<NewDatabaseFormDev>(form =>
            {
                var componente = Ui.Campo<DatabaseComponentDev>(form, "databaseComponentDev");
                Ui.Campo<TextEdit>(componente, "txtServer").Text = StandIns.ServidorSql;
                Ui.Campo<TextEdit>(componente, "txtNameDatabase").Text = banco;
                Ui.Campo<TextEdit>(componente, "txtUser").Text = usuario;
                Ui.Campo<TextEdit>(componente, "txtPassword").Text = senha;
                Ui.Campo<SimpleButton>(componente, "gravarButton").PerformClick();
                resultado = form.DialogResult;
                // A refused save leaves DialogResult at None with the dialog still open, so it is
                // closed here to let the test continue.
                if (resultado == DialogResult.None)
                {
                    form.Close();
                }
            });
        }

        /// <summary>
        /// Names are stored encrypted in the API. Units are joined with "," and no spaces, unlike
        /// the grid, which shows "101, 102, 103".
        /// </summary>
        private static List<(string Nome, string Unidades)> BancosNaApi() => StandIns.ServidorNaApi(ApplicationController.Instancia.Server.Id)["databases"]
            .Select(d => (Encryption.Decrypt((string)d["name"]), string.Join(",", d["units"].Select(u => (int)u)))).ToList();

        [Fact]
        public void ListaMostraOsBancosDecriptadosComUnidades()
        {
            var pagina = AbrirConexoes();

            var linha = Linhas(pagina).Single();

            Assert.Equal((StandIns.ServidorSql, "ClienteA", "clientea", "101, 102, 103"), (linha.Servidor, linha.Nome, linha.Usuario, linha.Unidades));
            // Editar is disabled while the test has not selected a row.
            Assert.False(Ui.Run(() => Ui.Campo<SimpleButton>(pagina, "btnEditar").Enabled));
        }

        [Fact]
        public void AdicionarCadastraOutroBanco()
        {
            var pagina = AbrirConexoes();
            GravarNoDialogo("ClienteB", "clienteb", "ClienteB@1");

            Clicar(pagina, "btnAdicionar");

            Assert.Contains("Banco de dados adicionado com sucesso.", Ui.Mensagens);
            Assert.Equal(new[] { ("ClienteA", "101,102,103"), ("ClienteB", "201,202") }, BancosNaApi());
            Assert.Equal(new[] { "ClienteA", "ClienteB" }, Linhas(pagina).Select(l => l.Nome));
        }

        [Fact]
        public void BancoJaCadastradoERecusado()
        {
            var pagina = AbrirConexoes();
            GravarNoDialogo("ClienteA", "clientea", "ClienteA@1");

            Clicar(pagina, "btnAdicionar");

            Assert.Contains(Ui.Mensagens, m => m.StartsWith("Banco de dados já está cadastrado."));
            // The refused duplicate keeps the dialog open, and nothing is added to the API or to
            // the grid.
            Assert.Equal(DialogResult.None, resultado);
            Assert.Single(BancosNaApi());
            Assert.Single(Linhas(pagina));
        }

        [Fact]
        public void EditarParaOsDadosDeOutroBancoERecusado()
        {
            var pagina = AbrirConexoes();
            // The second database is saved through the controller, not through the page, and
            // RefreshData then makes row 0 ClienteA and row 1 ClienteB.
            ApplicationController.Instancia.SaveServer(new DataBase(StandIns.ServidorSql, "ClienteB", "clienteb", "ClienteB@1", new[] { 201, 202 }));
            Ui.Run(() => pagina.RefreshData());
            GravarNoDialogo("ClienteB", "clienteb", "ClienteB@1");

            // Editing ClienteA to ClienteB's data would create a duplicate, so both entries must
            // stay as they were.
            Clicar(pagina, "btnEditar", 0);

            Assert.Contains(Ui.Mensagens, m => m.StartsWith("Banco de dados já está cadastrado."));
            Assert.DoesNotContain("Banco de dados atualizado com sucesso.", Ui.Mensagens);
            Assert.Equal(new[] { ("ClienteA", "101,102,103"), ("ClienteB", "201,202") }, BancosNaApi());
        }

        [Fact]
        public void EditarBancoQueDivideUnidadeComOutroAlteraSoEle()
        {
            var pagina = AbrirConexoes();
            // ClienteB shares unit 101 with ClienteA. Editing row 1 must change only ClienteB,
            // which ends with units 201 and 202 while ClienteA keeps 101 to 103.
            ApplicationController.Instancia.SaveServer(new DataBase(StandIns.ServidorSql, "ClienteB", "clienteb", "ClienteB@1", new[] { 101 }));
            Ui.Run(() => pagina.RefreshData());
            GravarNoDialogo("ClienteB", "sa", "Senha@123");

            Clicar(pagina, "btnEditar", 1);

            Assert.Contains("Banco de dados atualizado com sucesso.", Ui.Mensagens);
            Assert.Equal(new[] { ("ClienteA", "101,102,103"), ("ClienteB", "201,202") }, BancosNaApi());
        }

        [Fact]
        public void EditarAtualizaOBancoEReativaSeusProjetos()
        {
            var pagina = AbrirConexoes();
            var controller = ApplicationController.Instancia;
            var banco = controller.Server.DataBases.Single();
            controller.AddProject(new ClientProject().SetProjectID("CyviRelForm").SetDataBase(banco.Id).SetCurrentVersion("1.0.0.0").SetDirectoryPath(StandIns.Pasta));
            // The project linked to the database is switched off first, so that the test can see
            // the edit switch it back on.
            controller.UpdateProject(controller.Server.Projects.Single().SetStatus(false));
            GravarNoDialogo("ClienteB", "clienteb", "ClienteB@1");

            Clicar(pagina, "btnEditar", 0);

            Assert.Contains("Banco de dados atualizado com sucesso.", Ui.Mensagens);
            Assert.Contains(Ui.Mensagens, m => m.Contains("possui um ou mais projetos vinculados"));
            Assert.Equal(new[] { ("ClienteB", "201,202") }, BancosNaApi());
            var naApi = StandIns.ServidorNaApi(controller.Server.Id);
            // The database keeps its id although its name and user change, so the project still
            // points at it.
            Assert.Equal(banco.Id, (string)naApi["databases"].Single()["databaseId"]);
            var projeto = naApi["projects"].Single();
            Assert.Equal(banco.Id, (string)projeto["dataBase"]);
            Assert.True((bool)projeto["status"]);
            Assert.Equal("ClienteB", Linhas(pagina).Single().Nome);
        }

        [Fact]
        public void RemoverSoApagaDepoisDoSim()
        {
            var pagina = AbrirConexoes();
            ApplicationController.Instancia.SaveServer(new DataBase(StandIns.ServidorSql, "ClienteB", "clienteb", "ClienteB@1", new[] { 201, 202 }));
            Ui.Run(() => pagina.RefreshData());

            // The first removal is answered No, so both databases must remain.
            Ui.Responder(DialogResult.No);
            Clicar(pagina, "btnRemover", 1);
            Assert.Equal(2, BancosNaApi().Count);

            Ui.Responder(DialogResult.Yes);
            Clicar(pagina, "btnRemover", 1);

            // Index 0 holds the question asked by the first click, so index 1 is the question of
            // the second click, the one answered Yes.
            Assert.Equal("Deseja remover o banco de dados ClienteB?", Ui.Mensagens[1]);
            Assert.Contains("Banco de dados removido com sucesso.", Ui.Mensagens);
            Assert.Equal(new[] { ("ClienteA", "101,102,103") }, BancosNaApi());
            Assert.Equal(new[] { "ClienteA" }, Linhas(pagina).Select(l => l.Nome));
        }
    }
}
