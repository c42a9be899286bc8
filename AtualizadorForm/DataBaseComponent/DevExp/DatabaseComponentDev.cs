/*
 * Lets the user enter and test a database connection (server, database, user, password) and
 * register it with the server held by the shared ApplicationController. It can create that server,
 * replace a database that already covers the same units, or edit a database loaded through
 * SetDataBase. At load, the save button is wired to GravarButton_Click when the controller has no
 * server yet and to AdicionarBanco_Click otherwise. The production check box and domain-user field
 * are shown or hidden depending on whether the access environment is internal. Both handlers test
 * the connection, read the unit list from that database, and use the units to find a server,
 * detect overlapping databases and repoint linked projects.
 */
using PelsaRel;
using PelsaRel.Models;
using Inside.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PelsaRel.Functions;

namespace AtualizadorForm.DataBaseComponent.DevExp
{
    public partial class DatabaseComponentDev : DevExpress.XtraEditors.XtraUserControl
    {
        private readonly ApplicationController controller;
        /// <summary>
        /// Set only by SetDataBase; AtualizaBancoDados reads it, so it must be set before an edit
        /// is saved.
        /// </summary>
        private DataBase database;
        /// <summary>
        /// Captured once in the constructor and read only in the Load handler;
        /// ValidarAcessoInternoInside queries the environment again instead of using it.
        /// </summary>
        private bool _ambiente;

        /// <summary>
        /// Switches AdicionarBanco_Click from adding a new database to updating the one passed to
        /// SetDataBase; nothing in this class resets it to false.
        /// </summary>
        public bool EditingDatabase { get; private set; }

        public DatabaseComponentDev()
        {
            InitializeComponent();
            _ambiente = AmbienteAcesso.ValidarAmbienteAcessoInterno();
            controller = ApplicationController.Instancia;
        }

        public void SetDataBase(DataBase database)
        {
            // Set before the fields are filled so the next save through AdicionarBanco_Click
            // updates this record rather than adding one.
            EditingDatabase = true;
            this.database = database;
            CarregaCamposEdicao();
        }

        /// <summary>
        /// Stored fields are encrypted and are decrypted only for display.
        /// </summary>
        private void CarregaCamposEdicao()
        {
            txtServer.Text = Encryption.Decrypt(database.Server);
            txtNameDatabase.Text = Encryption.Decrypt(database.Name);
            txtUser.Text = Encryption.Decrypt(database.User);
            txtPassword.Text = Encryption.Decrypt(database.Password);
        }

        private bool ValidarConexaoComBancoDados()
        {
            // Uses the raw text of the four fields as typed, so a failed test stops both save
            // paths before any unit list is read or anything is stored.
            bool AcessoOk = DataBaseController.TestaConnection(txtServer.Text, txtNameDatabase.Text, txtUser.Text, txtPassword.Text);
            if (!AcessoOk)
            {
                CustomDialog.ShowInformation(this, "Não foi possível realizar a conexão com o banco de dados!");
            }

            return AcessoOk;
        }

        private bool ValidarDadosHomologacao()
        {
            // Passes in production mode regardless of the domain user; otherwise the domain user
            // must be non-empty and differ from the placeholder. For example, with production
            // unchecked, "" and "nome.sobrenome" both fail, while "ana.souza" passes.
            var OkValidacao = ((chkProdution.Checked) || (!string.IsNullOrEmpty(txtUserDomain.Text) && txtUserDomain.Text != "nome.sobrenome"));

            if (!OkValidacao)
            {
                CustomDialog.ShowInformation(this, "Usuário de dominio é obrigatório.\nPor favor, informe-o Ex: nome.sobrenome");
            }
            return OkValidacao;
        }

        public void ValidarAcessoInternoInside()
        {
            // Rechecks the environment at call time instead of using the value captured in the
            // constructor.
            bool _interno = AmbienteAcesso.ValidarAmbienteAcessoInterno();

            if (_interno)
            {
                string user = System.Security.Principal.WindowsIdentity.GetCurrent().Name.Split('\\').LastOrDefault();
                txtUserDomain.Text = user;
                // On an internal environment this unchecks production, so the caller's later read
                // of chkProdution.Checked switches to the domain-user lookup and the server is
                // marked internal.
                chkProdution.Checked = !_interno;
            }

        }

        /// <summary>
        /// Save path for when no server exists yet: it finds or creates the server, replaces any
        /// database that already covers the same units, repoints projects from a replaced database,
        /// and records the check time.
        /// </summary>
        private void GravarButton_Click(object sender, EventArgs e)
        {
            var timer = new System.Diagnostics.Stopwatch();
            try
            {
                timer.Start();

                if (!ValidarConexaoComBancoDados())
                {
                    return;
                }

                if (!ValidarDadosHomologacao())
                {
                    return;
                }

                var unidades = DataBaseController.ObterListaUnidades(this.txtServer.Text, this.txtNameDatabase.Text,
                    this.txtUser.Text, txtPassword.Text).ToList();

                if (chkProdution.Checked)
                {
                    // Runs after the unit list is read and before chkProdution.Checked is read
                    // again below, so an internal environment changes which server lookup is used.
                    ValidarAcessoInternoInside();
                }

                var serverId = chkProdution.Checked
                    ? controller.ServerController.GetServerIdFromUnidades(unidades)
                    : controller.ServerController.GetServerFromIdUserDomain(txtUserDomain.Text);

                // An empty id means no existing server matched, and the controller is left as it
                // was, so IsNewServer below decides whether a new server is created.
                if (!string.IsNullOrEmpty(serverId))
                {
                    controller.RefreshServer(serverId);
                }

                DataBase removedDb = null;
                // Replacement is only attempted when some database of the current server already
                // holds at least one of the units read from the new connection.
                if (UnidadesCadastradas(unidades))
                {
                    SubstituirBancoDados(unidades, out removedDb);
                }

                if (removedDb != null)
                {
                    AtualizarReferenciaBDRemovido(unidades, removedDb);
                }

                // Still true when no server id was found above, so the entered database becomes
                // the first database of a new server.
                if (controller.IsNewServer())
                {
                    AdicionarNovoServidor(unidades);
                }

                controller.UpdateLastCheck();
                CustomDialog.ShowInformation(this, "Conexão realizada com sucesso.");

                ReturnToParent();
                Clean();
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, $"{ex.Message}\n\r{ex.StackTrace}");
            }
            finally
            {
                timer.Stop();
                // Written in finally, so the elapsed time is logged even after an early return on
                // failed validation or after an exception.
                LogsCyviRel.Write(LogLevels.Error, "Atualizador", LogTypes.Information, $"Banco adicionado em (ms): {timer.Elapsed.TotalMilliseconds}");
            }
        }

        /// <summary>
        /// Save path for an existing server: it updates the database given to SetDataBase when
        /// editing, otherwise adds a new database.
        /// </summary>
        private void AdicionarBanco_Click(object sender, EventArgs e)
        {
            var timer = new System.Diagnostics.Stopwatch();
            try
            {
                timer.Start();
                if (!ValidarConexaoComBancoDados())
                {
                    return;
                }
                var unidades = DataBaseController.ObterListaUnidades(this.txtServer.Text, this.txtNameDatabase.Text,
                                      this.txtUser.Text, txtPassword.Text)?.ToList() ?? new List<int>();
                if (EditingDatabase)
                {
                    if (!AtualizaBancoDados(unidades))
                    {
                        return;
                    }
                }
                else
                {
                    AdicionaBancoDados(unidades);
                }
                // Only a save closes the dialog and clears the fields; a failed connection test, an
                // error or a cancelled confirmation leaves them for the user to correct.
                ReturnToParent();
                Clean();
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, $"{ex.Message}\n\r{ex.StackTrace}");
            }
            finally
            {
                timer.Stop();
                LogsCyviRel.Write(LogLevels.Error, "Atualizador", LogTypes.Information, $"Banco adicionado em (ms): {timer.Elapsed.TotalMilliseconds}");
            }
        }

        private void AdicionaBancoDados(List<int> unidades)
        {
            if (!AdicionarNovoBancoDados(unidades))
            {
                // The exception is caught in AdicionarBanco_Click and its message is shown, so the
                // dialog stays open.
                throw new Exception("Banco de dados já está cadastrado.");
            }

            controller.UpdateLastCheck();
            CustomDialog.ShowInformation(this, "Banco de dados adicionado com sucesso.");
        }

        private bool AtualizaBancoDados(List<int> unidades)
        {
            // The edited database is the one loaded into the dialog, whatever units it or the
            // others hold.
            var databaseToUpdate = database;
            var databaseProjects = FindProjectsByDatabase(databaseToUpdate.Id);
            // The user is only asked to confirm when at least one project points to the edited
            // database's id; with none, the update runs without a prompt.
            if (databaseProjects.Count() > 0)
            {
                if (!MessageBox.Show("O banco de dados que está sendo alterado possui um ou mais projetos vinculados a ele." +
                    "\nAo alterar para outro banco de dados, esses projetos serão vinculados ao novo banco de dados informado." +
                    "\nTem certeza que deseja fazer a alteração?", string.Empty, MessageBoxButtons.OKCancel).Equals(DialogResult.OK))
                {
                    return false;
                }
            }

            if (!AtualizarBancoDados(databaseToUpdate, unidades, databaseProjects))
            {
                throw new Exception("Banco de dados já está cadastrado.");
            }
            // Refreshes the projects screen because linked projects may have been marked active
            // and re-saved by AtualizarBancoDados.
            UserControlsMenus.UcProjetos.Instance.RefreshData();
            CustomDialog.ShowInformation(this, "Banco de dados atualizado com sucesso.");
            return true;
        }

        private IEnumerable<ClientProject> FindProjectsByDatabase(string databaseId)
        {
            // Where is deferred, so the filter over controller.Server.Projects runs again on each
            // enumeration, both in Count() and later in ToList().
            return controller.Server.Projects.Where(x => x.DataBase.Equals(databaseId));
        }

        private bool IsServerInternal()
        {
            // A server not yet saved has no stored flag, so "internal" is taken from the
            // production check box: unchecked means internal.
            if (controller.IsNewServer())
            {
                return !chkProdution.Checked;
            }
            return controller.Server.Internal;
        }

        /// <summary>
        /// Removes the database that shares the units (after user confirmation) and then saves the
        /// new one; bancoDadosRemovido stays null when nothing was removed, and the caller uses
        /// that to skip repointing projects.
        /// </summary>
        private void SubstituirBancoDados(List<int> unidades, out DataBase bancoDadosRemovido)
        {
            RemoverBancoDadosExistente(unidades, out bancoDadosRemovido);
            if (bancoDadosRemovido == null)
            {
                return;
            }

            if (!AdicionarNovoBancoDados(unidades))
            {
                CustomDialog.ShowInformation(this, "Banco de dados já está cadastrado.");
            }
        }

        private void RemoverBancoDadosExistente(List<int> unidades, out DataBase removedDb)
        {
            removedDb = null;

            // No replacement is offered when no database shares the units or when the server is
            // internal.
            if (!UnidadesCadastradas(unidades) || IsServerInternal())
            {
                return;
            }

            if (MessageBox.Show("Banco de dados informado possui uma ou mais unidades já cadastradas" +
                "\nDeseja substituir os dados existentes pelos novos dados informados?"
                , string.Empty, MessageBoxButtons.OKCancel)
                .Equals(DialogResult.OK))
            {
                removedDb = GetDatabaseByUnits(unidades);
                // It is removed only when the new data can then be saved: no other database holds
                // the same connection, so the replacement never loses the existing one.
                var novo = new DataBase(this.txtServer.Text, this.txtNameDatabase.Text, this.txtUser.Text, this.txtPassword.Text, unidades);
                // Removal is only aborted when the controller rejects the new record and its
                // connection string also differs from the removed one, ignoring case. Re-entering
                // the same connection with changed units therefore still replaces it.
                if (!controller.IsValidToSave(novo) && !novo.ConnectionString.Equals(removedDb.ConnectionString, StringComparison.OrdinalIgnoreCase))
                {
                    removedDb = null;
                    CustomDialog.ShowInformation(this, "Banco de dados já está cadastrado.");
                    return;
                }
                RemoverDB(removedDb);
            }
        }

        private void AtualizarReferenciaBDRemovido(List<int> unidades, DataBase removedDb)
        {
            // Looks up the database that now holds the units, after the old one was removed and
            // the new one saved, and moves every project from the removed id to its id.
            var newDatabase = GetDatabaseByUnits(unidades);
            UpdateProjectsDatabaseId(removedDb.Id, newDatabase.Id);
        }

        /// <summary>
        /// Public counterpart of the GravarButton_Click flow, taking the units from the caller.
        /// When a server id is found it replaces overlapping databases before refreshing to that
        /// server; otherwise it creates a new server. removedDb reports any database that was
        /// replaced.
        /// </summary>
        public void CriarServidor(IEnumerable<int> unidades, out DataBase removedDb)
        {
            removedDb = null;
            if (!ValidarConexaoComBancoDados())
            {
                return;
            }

            if (!ValidarDadosHomologacao())
            {
                return;
            }

            var serverId = chkProdution.Checked
                        ? controller.GetServerIdFromUnidades(unidades)
                        : controller.GetServerFromIdUserDomain(txtUserDomain.Text);

            if (!string.IsNullOrWhiteSpace(serverId))
            {
                SubstituirBancoDados(unidades.ToList(), out removedDb);
                controller.RefreshServer(serverId);
                return;
            }

            AdicionarNovoServidor(unidades);
        }

        private void AdicionarNovoServidor(IEnumerable<int> unidades)
        {
            // A server object is created only when the controller holds none; an existing one is
            // reused and overwritten with the flags below.
            if (controller.Server == null)
            {
                controller.SetServer(new Server());
            }

            // Production unchecked marks the server internal, and the domain user is stored even
            // when the field was hidden.
            controller.Server.SetInternal(!chkProdution.Checked);
            controller.Server.SetUser(txtUserDomain.Text);

            controller.SaveServer(
                new DataBase(
                this.txtServer.Text,
                this.txtNameDatabase.Text,
                this.txtUser.Text,
                this.txtPassword.Text,
                unidades));
        }

        private bool AdicionarNovoBancoDados(IEnumerable<int> unidades)
        {
            var database = new DataBase(
                    this.txtServer.Text,
                    this.txtNameDatabase.Text,
                    this.txtUser.Text,
                    this.txtPassword.Text,
                    unidades);

            // Returns false without saving when the controller rejects the record.
            // AdicionaBancoDados turns that into an exception, while SubstituirBancoDados only
            // shows a message.
            if (!controller.IsValidToSave(database))
            {
                return false;
            }

            controller.SaveServer(database);
            return true;
        }

        private bool AtualizarBancoDados(DataBase database, IEnumerable<int> unidades, IEnumerable<ClientProject> projects)
        {
            // Reuses the id of the edited database so projects that reference it stay linked after
            // the fields change.
            var updated = new DataBase(
                database.Id,
                this.txtServer.Text,
                this.txtNameDatabase.Text,
                this.txtUser.Text,
                this.txtPassword.Text,
                unidades);

            // Returns false without saving when the controller rejects the record; the caller
            // then reports the database as already registered.
            if (!controller.IsValidToSave(updated))
            {
                return false;
            }

            controller.UpdateDatabase(updated);
            // ToList runs the deferred project query once more, now after UpdateDatabase, and
            // every matching project is marked active, saved, and passed to its handler's
            // AfterEdit.
            projects.ToList().ForEach(x =>
            {
                x.Status = true;
                controller.UpdateProject(x);

                var handler = new PelsaRel.Handlers.ProjectHandlerFactory(controller.Server, x);
                handler.AfterEdit(true);

            });

            return true;
        }

        private DataBase GetDatabaseByUnits(IEnumerable<int> unidades)
        {
            // Searches by unit order first, so the first input unit held by any database decides
            // the result. With units [5, 2], database A holding [2] and B holding [5], it returns
            // B; it returns null when no database holds any unit.
            foreach (var unidade in unidades.ToList())
            {
                foreach (var db in controller.Server.DataBases.ToList())
                {
                    if (db.Unidades.ToList().Contains(unidade)) return db;
                }
            }

            return null;
        }

        private bool UnidadesCadastradas(IEnumerable<int> unidades)
        {
            foreach (var database in controller.Server.DataBases)
            {
                // True as soon as any database shares at least one unit; an empty unit list never
                // matches and gives false.
                if (database.Unidades.Any(u => unidades.ToList().Contains(u)))
                {
                    return true;
                }
            }
            return false;
        }

        private void RemoverDB(DataBase dbToBeRemoved)
        {
            // A null argument does nothing. After removal the server is refreshed so later lookups
            // over controller.Server.DataBases no longer see the removed record.
            if (dbToBeRemoved != null)
            {
                controller.RemoveDatabase(dbToBeRemoved);
                controller.RefreshServer(controller.Server.Id);
            }
        }

        private void UpdateProjectsDatabaseId(string oldDatabaseId, string newDatabaseId)
        {
            // Only projects whose database id equals the removed id are changed, and each one is
            // persisted individually.
            var projectsByDb = controller.Server.Projects.FindAll(x => x.DataBase == oldDatabaseId);
            foreach (var project in projectsByDb)
            {
                project.SetDataBase(newDatabaseId);
                controller.UpdateDatabaseProject(project);
            }
        }

        /// <summary>
        /// Clears only the connection fields; the domain user and the production check box keep
        /// their values.
        /// </summary>
        private void Clean()
        {
            txtServer.Text = "";
            txtNameDatabase.Text = "";
            txtUser.Text = "";
            txtPassword.Text = "";
        }

        private void ReturnToParent()
        {
            // Closes the dialog with OK only when hosted by the form with that name; on any other
            // host the control stays open after a save.
            if (ParentForm.Name == "NewDatabaseFormDev")
            {
                Form parent = ParentForm;
                parent.DialogResult = DialogResult.OK;
                parent.Close();
            }
        }

        private void DatabaseComponentDev_Load(object sender, EventArgs e)
        {
            try
            {
                // The choice between a new and an existing server is made once at load, so the
                // handler attached below is fixed for the control's lifetime.
                if (controller.IsNewServer())
                {

                    // Internal environment with no server: production is unchecked and hidden, so
                    // the server will be marked internal and the domain user is required.
                    if (_ambiente)
                    {
                        //sou interno já do Inside entro como internos!
                        txtUserDomain.Visible = true;
                        txtUserDomain.Enabled = false;
                        chkProdution.Checked = false;
                        chkProdution.Visible = false;
                        gravarButton.Click += GravarButton_Click;
                    }
                    else
                    {
                        //sou externo não sou do inside, trato como cliente
                        txtUserDomain.Visible = true;
                        txtUserDomain.Enabled = false;
                        chkProdution.Checked = true;
                        chkProdution.Visible = true;
                        gravarButton.Click += GravarButton_Click;
                    }
                }
                else
                {
                    if (_ambiente)
                    {
                        //sou interno 
                        txtUserDomain.Visible = false;
                        txtUserDomain.Enabled = false;
                        chkProdution.Checked = false;
                        chkProdution.Visible = false;
                        gravarButton.Click += AdicionarBanco_Click;
                    }
                    else
                    {
                        //sou externo 
                        txtUserDomain.Visible = false;
                        txtUserDomain.Enabled = false;
                        chkProdution.Visible = true;
                        chkProdution.Checked = true;
                        gravarButton.Click += AdicionarBanco_Click;
                    }
                }

            }
            catch
            {

            }
        }

        private void txtUserDomain_Enter(object sender, EventArgs e)
        {
            // Clears the placeholder on entry so the user types over it, matching the placeholder
            // rejected by ValidarDadosHomologacao.
            if (this.txtUserDomain.Text == "nome.sobrenome")
            {
                this.txtUserDomain.Text = "";
            }
        }

        private void chkProdution_CheckedChanged(object sender, EventArgs e)
        {
            // The domain user is only editable in non-production mode, the only mode whose
            // validation and server lookup use it.
            if (chkProdution.Checked)
            {
                txtUserDomain.Enabled = false;

            }
            else
            {
                txtUserDomain.Enabled = true;
            }
        }

        private void txtServer_Leave(object sender, EventArgs e)
        {
            // Typing that one specific server forces non-production mode, which in turn enables
            // the domain-user field.
            if (txtServer.Text.ToLower().Equals(@"192.168.0.18\db"))
            {
                chkProdution.Checked = false;
            }
        }
    }
}
