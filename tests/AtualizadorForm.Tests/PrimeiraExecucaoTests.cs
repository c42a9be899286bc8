using AtualizadorForm.DataBaseComponent.DevExp;
using AtualizadorForm.Tests.Infra;
using DevExpress.XtraEditors;
using PelsaRel;
using PelsaRel.Models;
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
        private static DialogResult Gravar(string senha)
        {
            Ui.Limpar();
            ApplicationController.Instancia.SetServer(new Server());
            Ui.AoAbrir<NewDatabaseFormDev>(form =>
            {
                var componente = Ui.Campo<DatabaseComponentDev>(form, "databaseComponentDev");
                Ui.Campo<TextEdit>(componente, "txtServer").Text = StandIns.ServidorSql;
                Ui.Campo<TextEdit>(componente, "txtNameDatabase").Text = "ClienteA";
                Ui.Campo<TextEdit>(componente, "txtUser").Text = "clientea";
                Ui.Campo<TextEdit>(componente, "txtPassword").Text = senha;
                Ui.Campo<SimpleButton>(componente, "gravarButton").PerformClick();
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
            Assert.Equal(controller.Server.Id, controller.GetApplicationID());
            var servidor = StandIns.ServidorNaApi(controller.Server.Id);
            Assert.Equal(new[] { 101, 102, 103 }, servidor["units"].Select(u => (int)u));
            Assert.Equal("ClienteA", controller.Server.DataBases.Single().ToShow().Name);
        }

        [Fact]
        public void SenhaErradaNaoRegistraNada()
        {
            var servidores = StandIns.LerEstado()["servers"].Count();

            Gravar("errada");

            Assert.Contains("Não foi possível realizar a conexão com o banco de dados!", Ui.Mensagens);
            Assert.True(ApplicationController.Instancia.IsNewServer());
            Assert.Equal(servidores, StandIns.LerEstado()["servers"].Count());
        }
    }
}
