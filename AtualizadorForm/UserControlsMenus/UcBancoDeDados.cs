/*
 * Page that lists the current server's databases in a read-only grid with checkbox row selection.
 * Each row is a Linha built from the database's ToShow() values and its units. The row keeps its
 * list index, so a selected row maps back to the DataBase in _controller.Server.DataBases. Add and
 * Edit open NewDatabaseFormDev modally. Remove asks first, calls RemoveDatabase and reloads the
 * server. Each of the three ends by rebuilding the grid. InitiateControllerInstance must run
 * before RefreshData or any button.
 */
using AtualizadorForm.Controllers;
using AtualizadorForm.DataBaseComponent.DevExp;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Inside.Windows.Forms;
using PelsaRel;
using PelsaRel.Models;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AtualizadorForm.UserControlsMenus
{
    /// <summary>
    /// Banco de Dados → Conexões: the server's databases, shown decrypted with their units, and
    /// adding, editing and removing the selected one.
    /// </summary>
    public class UcBancoDeDados : XtraUserControl
    {
        private static UcBancoDeDados _instance;
        private ApplicationController _controller;
        private ModelViewController _modelViewController;

        private readonly PanelControl panelBotoes;
        private readonly SimpleButton btnAdicionar;
        private readonly SimpleButton btnEditar;
        private readonly SimpleButton btnRemover;
        private readonly GridControl gridCtrlBancos;
        private readonly GridView gridViewBancos;

        public static UcBancoDeDados Instance => _instance ?? (_instance = new UcBancoDeDados());

        /// <summary>
        /// One row of the grid; Indice is the database's position in the server's list.
        /// </summary>
        public class Linha
        {
            /// <summary>
            /// Valid only while the server's list is as it was at the last RefreshData. This is why
            /// every action rebuilds the grid afterwards.
            /// </summary>
            public int Indice { get; set; }
            public string Servidor { get; set; }
            public string Nome { get; set; }
            public string Usuario { get; set; }
            /// <summary>
            /// The units joined with a comma and a space, for example "A, B".
            /// </summary>
            public string Unidades { get; set; }
        }

        public UcBancoDeDados()
        {
            btnAdicionar = Botao("ADICIONAR", 8, BtnAdicionar_Click);
            btnEditar = Botao("EDITAR", 124, BtnEditar_Click);
            btnRemover = Botao("REMOVER", 240, BtnRemover_Click);
            panelBotoes = new PanelControl { Dock = DockStyle.Top, Height = 46 };
            panelBotoes.Controls.AddRange(new Control[] { btnAdicionar, btnEditar, btnRemover });

            gridCtrlBancos = new GridControl { Dock = DockStyle.Fill };
            gridViewBancos = new GridView();
            gridViewBancos.Columns.AddRange(new[] { Coluna("Servidor", "Servidor", 0), Coluna("Banco de dados", "Nome", 1), Coluna("Usuário", "Usuario", 2), Coluna("Unidades", "Unidades", 3) });
            gridViewBancos.GridControl = gridCtrlBancos;
            gridViewBancos.OptionsBehavior.Editable = false;
            gridViewBancos.OptionsSelection.MultiSelect = true;
            // Rows are selected by their check boxes, and several may be checked at once.
            gridViewBancos.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            // Edit and Remove turn on only with exactly one row checked. With two rows checked,
            // both are off.
            gridViewBancos.SelectionChanged += (s, e) => RefreshButtons(gridViewBancos.GetSelectedRows().Length == 1);
            gridCtrlBancos.MainView = gridViewBancos;

            Controls.Add(gridCtrlBancos);
            // Added after the grid, so the top panel takes its strip first and the grid fills the
            // rest.
            Controls.Add(panelBotoes);
            Size = new Size(606, 618);
        }

        public void InitiateControllerInstance(ApplicationController controller, ModelViewController modelViewController)
        {
            _controller = controller;
            _modelViewController = modelViewController;
        }

        public void RefreshData()
        {
            // A null Server shows an empty grid.
            var bancos = _controller.Server?.DataBases ?? new System.Collections.Generic.List<DataBase>();
            // The Select overload with an index records each database's position in the list.
            gridCtrlBancos.DataSource = bancos.Select((db, i) => new Linha
            {
                Indice = i,
                Servidor = db.ToShow().Server,
                Nome = db.ToShow().Name,
                Usuario = db.ToShow().User,
                Unidades = string.Join(", ", db.Unidades)
            }).ToList();
            // After a reload, Edit and Remove stay off until a row is checked.
            RefreshButtons(false);
        }

        /// <summary>
        /// Adding is always possible; editing and removing need exactly one selected database.
        /// </summary>
        public void RefreshButtons(bool enable)
        {
            btnAdicionar.Enabled = true;
            btnEditar.Enabled = enable;
            btnRemover.Enabled = enable;
        }

        private DataBase BancoSelecionado()
        {
            // Single throws unless exactly one row is checked. Each caller runs this inside a try,
            // so the message ends up in a dialog.
            var linha = (Linha)gridViewBancos.GetRow(gridViewBancos.GetSelectedRows().Single());
            // Maps the row back through its stored index to the server's own DataBase object.
            return _controller.Server.DataBases[linha.Indice];
        }

        private void BtnAdicionar_Click(object sender, EventArgs e) => AbrirDialogo(() => new NewDatabaseFormDev());

        /// <summary>
        /// The lambda defers the selection lookup until it runs inside AbrirDialogo's try block.
        /// </summary>
        private void BtnEditar_Click(object sender, EventArgs e) => AbrirDialogo(() => new NewDatabaseFormDev(BancoSelecionado()));

        /// <summary>
        /// The database dialog saves by itself; the list is reloaded whatever happened.
        /// </summary>
        private void AbrirDialogo(Func<NewDatabaseFormDev> criar)
        {
            try
            {
                using (var form = criar())
                {
                    // The dialog's result is not checked, because the reload below covers every
                    // outcome.
                    form.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                // Runs after a save, a cancel or an error alike.
                RefreshData();
            }
        }

        private void BtnRemover_Click(object sender, EventArgs e)
        {
            try
            {
                var banco = BancoSelecionado();
                if (CustomDialog.ShowQuestion(this, $"Deseja remover o banco de dados {banco.ToShow().Name}?") != DialogResult.Yes)
                {
                    return;
                }
                // Removes the database, then reloads the server by its Id, so the grid reflects
                // what the server now holds.
                _controller.RemoveDatabase(banco);
                _controller.RefreshServer(_controller.Server.Id);
                CustomDialog.ShowInformation(this, "Banco de dados removido com sucesso.");
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                // Also runs after a declined question, which leaves the grid rebuilt and the
                // buttons reset.
                RefreshData();
            }
        }

        /// <summary>
        /// Buttons are 106 wide with 10 between them, which gives x values of 8, 124 and 240.
        /// </summary>
        private static SimpleButton Botao(string texto, int x, EventHandler click)
        {
            var botao = new SimpleButton { Text = texto, Location = new Point(x, 8), Size = new Size(106, 31) };
            botao.Appearance.Font = new Font("Segoe UI Semibold", 8.25F, FontStyle.Bold);
            botao.Click += click;
            return botao;
        }

        /// <summary>
        /// FieldName binds the column to the Linha property of the same name.
        /// </summary>
        private static GridColumn Coluna(string caption, string fieldName, int indice)
            => new GridColumn { Caption = caption, FieldName = fieldName, Visible = true, VisibleIndex = indice };
    }
}
