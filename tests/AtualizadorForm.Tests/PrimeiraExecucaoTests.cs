/*
 * These tests drive the first-run registration through the new-database dialog. Gravar resets the
 * Ui helper and gives the controller an empty Server, then queues a handler that fills the
 * dialog's database component and clicks save. It then shows the dialog modally through Ui.Run and
 * returns its result. Each test checks the messages Ui collected, the controller's server state
 * and the server record read back through StandIns. The handler is queued with Ui.AoAbrir before
 * ShowDialog is called so that it acts on that dialog.
 */
using AtualizadorForm.DataBaseComponent.DevExp;
using AtualizadorForm.Tests.Infra;
using DevExpress.XtraEditors;
using PelsaRel;
using PelsaRel.Models;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AtualizadorForm.Tests
{
    /// <summary>
    /// J2: the first run registers the server with its first database.
    /// </summary>
    [Collection("StandIns")]
    public class PrimeiraExecucaoTests
    {
        /// <summary>
        /// Parameters default to the ClienteA database and login, so callers only vary what the
        /// test is about, such as a wrong password.
        /// </summary>
        private static DialogResult Gravar(string senha, string banco = "ClienteA", string usuario = "clientea")
        {
            Ui.Limpar();
            // An empty Server is what IsNewServer reports as new, so a failed save leaves the
            // controller in that state.
            ApplicationController.Instancia.SetServer(new Server());
            Ui.AoAbrir<NewDatabaseFormDev>(form =>
            {
                var componente = Ui.Campo<DatabaseComponentDev>(form, "databaseComponentDev");
                Ui.Campo<TextEdit>(componente, "txtServer").Text = StandIns.ServidorSql;
                Ui.Campo<TextEdit>(componente, "txtNameDatabase").Text = banco;
                Ui.Campo<TextEdit>(componente, "txtUser").Text = usuario;
                Ui.Campo<TextEdit>(componente, "txtPassword").Text = senha;
                Ui.Campo<SimpleButton>(componente, "gravarButton").PerformClick();
                // A refused save leaves DialogResult at None and the modal dialog open, so the
                // dialog is closed here to let ShowDialog return instead of blocking the test.
                if (form.DialogResult == DialogResult.None)
                {
                    form.Close();
                }
            });
            return Ui.Run(() =>
            {
                using (var form = new NewDatabaseFormDev())
                {
                    return form.ShowDialog();
                }
            });
        }

        [Fact]
        public void RegistraServidorComAsUnidadesDoBanco()
        {
            Assert.Equal(DialogResult.OK, Gravar("ClienteA@1"));

            Assert.Contains("Conexão realizada com sucesso.", Ui.Mensagens);
            var controller = ApplicationController.Instancia;
            Assert.False(controller.IsNewServer());
            // A successful first save must also store the server's id as the application id.
            Assert.Equal(controller.Server.Id, controller.GetApplicationID());
            var servidor = StandIns.ServidorNaApi(controller.Server.Id);
            // The server record in the API must list the units 101, 102 and 103 for the ClienteA
            // database.
            Assert.Equal(new[] { 101, 102, 103 }, servidor["units"].Select(u => (int)u));
            Assert.Equal("ClienteA", controller.Server.DataBases.Single().ToShow().Name);
        }

        /// <summary>
        /// The server found by the new catalog's unit holds that unit in another database, and the
        /// catalog's data in a third: the replacement is refused and nothing is removed.
        /// </summary>
        [Fact]
        public void SubstituicaoQueNaoPodeSerGravadaNaoRemoveOBancoExistente()
        {
            // A fresh catalog name and unit number on each run keep reruns from colliding with
            // data left by earlier runs. The unit is at least 5000.
            var catalogo = "Unico" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var unidade = 5000 + new Random().Next(1000000);
            // The catalog is created through master first, because the Unidades table can only be
            // made after the database exists.
            using (var con = new SqlConnection($"Data Source={StandIns.ServidorSql};Initial Catalog=master;User ID=sa;Password=Senha@123"))
            using (var cmd = new SqlCommand($"CREATE DATABASE {catalogo}", con))
            {
                con.Open();
                cmd.ExecuteNonQuery();
            }
            using (var con = new SqlConnection($"Data Source={StandIns.ServidorSql};Initial Catalog={catalogo};User ID=sa;Password=Senha@123"))
            using (var cmd = new SqlCommand("CREATE TABLE Unidades (CodUnidade INT)", con))
            {
                con.Open();
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO Unidades (CodUnidade) VALUES (@unidade)";
                cmd.Parameters.AddWithValue("@unidade", (long)unidade);
                cmd.ExecuteNonQuery();
            }
            var controller = ApplicationController.Instancia;
            controller.SetServer(new Server());
            // ClienteA is registered holding `unidade`, and the new catalog is registered under
            // `unidade + 1`. The catalog's own Unidades row still names `unidade`, so the unit
            // found in it points at ClienteA's entry while the catalog name is already registered.
            controller.SaveServer(new DataBase(StandIns.ServidorSql, "ClienteA", "clientea", "ClienteA@1", new[] { unidade }));
            controller.SaveServer(new DataBase(StandIns.ServidorSql, catalogo, "sa", "Senha@123", new[] { unidade + 1 }));
            var id = controller.Server.Id;

            // The dialog still closes with OK; the refusal is only visible in the message and in
            // the unchanged server.
            Assert.Equal(DialogResult.OK, Gravar("Senha@123", catalogo, "sa"));

            Assert.Contains("Banco de dados já está cadastrado.", Ui.Mensagens);
            Assert.Equal(id, controller.Server.Id);
            // Both databases stay registered, in their original order.
            Assert.Equal(new[] { "ClienteA", catalogo }, controller.Server.DataBases.Select(b => b.ToShow().Name));
        }

        [Fact]
        public void SenhaErradaNaoRegistraNada()
        {
            // The count of servers in the state is taken first, so the check below proves a failed
            // connection adds none.
            var servidores = StandIns.LerEstado()["servers"].Count();

            Gravar("errada");

            Assert.Contains("Não foi possível realizar a conexão com o banco de dados!", Ui.Mensagens);
            Assert.True(ApplicationController.Instancia.IsNewServer());
            Assert.Equal(servidores, StandIns.LerEstado()["servers"].Count());
        }
    }
}
