/*
 * Page that loads and saves the backup routine of one database. It is normally reached through the
 * shared Instance. InitiateControllerInstance must supply the controller before RefreshData or any
 * button runs, since every lookup goes through _controller.Server. Choosing a database reloads its
 * folders and schedule summary and clears the day and hour inputs. Save merges those inputs into
 * the database's BackupSettings, and Clear empties its schedules and folders. Both pass the result
 * to SaveRotinaBackup and then rebuild the page.
 */
using AtualizadorForm.Controllers;
using DevExpress.XtraEditors;
using Inside.Windows.Forms;
using PelsaRel;
using PelsaRel.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace AtualizadorForm.UserControlsMenus
{
    /// <summary>
    /// Banco de Dados → Backup: the backup routine of the chosen database (backup folder, temporary
    /// folder, week days and hours), saved to the API.
    /// </summary>
    public class UcBackup : XtraUserControl
    {
        /// <summary>
        /// Created on first use of Instance. The public constructor still allows separate copies.
        /// </summary>
        private static UcBackup _instance;
        private ApplicationController _controller;
        private ModelViewController _modelViewController;

        private readonly LookUpEdit cbxBanco;
        private readonly TextEdit txtPastaBackup;
        private readonly TextEdit txtPastaTemporaria;
        private readonly TextEdit txtHorarios;
        private readonly List<CheckEdit> chkDias;
        private readonly LabelControl lblRotina;
        private readonly SimpleButton btnSalvar;
        private readonly SimpleButton btnLimpar;

        public static UcBackup Instance => _instance ?? (_instance = new UcBackup());

        public UcBackup()
        {
            cbxBanco = new LookUpEdit { Location = new Point(17, 17), Size = new Size(400, 22) };
            cbxBanco.Properties.NullText = "Selecione um banco de dados";
            // Any change of database reloads the routine fields for the new choice.
            cbxBanco.EditValueChanged += (s, e) => CarregarRotina();
            txtPastaBackup = Campo("Pasta do backup", 57);
            txtPastaTemporaria = Campo("Pasta temporária", 97);
            // Day captions come from Brazilian Portuguese whatever the machine's culture is.
            var cultura = new CultureInfo("pt-BR");
            // Day values follow DayOfWeek: 0 is Sunday.
            chkDias = Enumerable.Range(0, 7).Select(dia =>
            {
                // Tag keeps the day number that Save joins into the day list. Boxes are 84 apart,
                // so day 6 sits at x 521.
                var chk = new CheckEdit { Location = new Point(17 + dia * 84, 137), Size = new Size(84, 20), Tag = dia };
                chk.Properties.Caption = cultura.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)dia);
                return chk;
            }).ToList();
            // Hours are typed as comma-separated text and handed to SetValues as they are.
            txtHorarios = Campo("Horários (ex.: 2,14)", 167);
            lblRotina = new LabelControl { Location = new Point(17, 207), Size = new Size(580, 60) };
            btnSalvar = new SimpleButton { Text = "SALVAR", Location = new Point(17, 277), Size = new Size(106, 31) };
            btnSalvar.Click += BtnSalvar_Click;
            btnLimpar = new SimpleButton { Text = "LIMPAR", Location = new Point(133, 277), Size = new Size(106, 31) };
            btnLimpar.Click += BtnLimpar_Click;

            Controls.AddRange(new Control[] { cbxBanco, txtPastaBackup, txtPastaTemporaria, txtHorarios, lblRotina, btnSalvar, btnLimpar });
            Controls.AddRange(chkDias.ToArray());
            Size = new Size(606, 618);
        }

        public void InitiateControllerInstance(ApplicationController controller, ModelViewController modelViewController)
        {
            _controller = controller;
            _modelViewController = modelViewController;
        }

        /// <summary>
        /// Reloads the database list, keeping the chosen database when it is still there.
        /// </summary>
        public void RefreshData()
        {
            // Kept so the same database stays chosen after the list is rebuilt.
            var escolhido = cbxBanco.EditValue;
            // A null Server gives an empty lookup. Duplicate database Ids would make ToDictionary
            // throw.
            var bancos = (_controller.Server?.DataBases ?? new List<DataBase>()).ToDictionary(db => db.Id, db => db.ToShow().Name);
            cbxBanco.Properties.ValueMember = "Key";
            cbxBanco.Properties.DisplayMember = "Value";
            cbxBanco.Properties.DataSource = bancos;
            cbxBanco.Properties.PopulateColumns();
            cbxBanco.Properties.Columns["Value"].Caption = "Name";
            // As many rows as databases, so the whole list shows when it drops down.
            cbxBanco.Properties.DropDownRows = bancos.Count;
            // A chosen database that is gone from the list clears the choice. For example, a
            // removed Id becomes null, and the fields then empty out.
            cbxBanco.EditValue = escolhido != null && bancos.ContainsKey((string)escolhido) ? escolhido : null;
            // Called directly so the fields are reloaded from the current server even when the
            // selection did not change.
            CarregarRotina();
        }

        public void RefreshButtons(bool enable)
        {
            btnSalvar.Enabled = enable;
            btnLimpar.Enabled = enable;
        }

        /// <summary>
        /// Find gives null when no database has the selected Id.
        /// </summary>
        private DataBase BancoSelecionado()
            => _controller.Server.DataBases.Find(db => db.Id == (string)cbxBanco.EditValue);

        private void CarregarRotina()
        {
            // With no selection, the lookup is skipped and every field is emptied.
            var banco = cbxBanco.EditValue == null ? null : BancoSelecionado();
            txtPastaBackup.Text = banco?.BackupSettings.Directory ?? string.Empty;
            txtPastaTemporaria.Text = banco?.BackupSettings.TempDirectory ?? string.Empty;
            // Days and hours are never read back into the inputs. They start blank each time, and
            // only the summary label shows the existing schedule.
            txtHorarios.Text = string.Empty;
            chkDias.ForEach(chk => chk.Checked = false);
            lblRotina.Text = banco == null ? string.Empty : "Rotina: " + banco.BackupSettings.SchedulesToString();
            // Save and Clear are usable only while a database is selected.
            RefreshButtons(banco != null);
        }

        /// <summary>
        /// The checked days and typed hours are added to the routine the database already has.
        /// </summary>
        private void BtnSalvar_Click(object sender, EventArgs e)
        {
            try
            {
                var banco = BancoSelecionado();
                // For example, checking Sunday and Wednesday gives "0,3".
                var dias = string.Join(",", chkDias.Where(chk => chk.Checked).Select(chk => chk.Tag));
                // The settings returned by SetValues are what gets saved.
                var rotina = banco.BackupSettings.SetValues(txtPastaBackup.Text, txtPastaTemporaria.Text, dias, txtHorarios.Text);
                Salvar(rotina, banco.Id, "Rotina de backup salva com sucesso.");
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
        }

        private void BtnLimpar_Click(object sender, EventArgs e)
        {
            try
            {
                // Any answer other than Yes leaves the routine untouched.
                if (CustomDialog.ShowQuestion(this, "Deseja limpar a rotina de backup deste banco de dados?") != DialogResult.Yes)
                {
                    return;
                }
                var banco = BancoSelecionado();
                // Schedules and folders are both cleared before the settings are saved.
                Salvar(banco.BackupSettings.ClearSchedules().ClearFolders(), banco.Id, "Rotina de backup removida.");
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
        }

        private void Salvar(BackupSettings rotina, string dataBaseId, string mensagem)
        {
            // The controller's boolean result decides which message is shown.
            if (_controller.SaveRotinaBackup(rotina, dataBaseId))
            {
                CustomDialog.ShowInformation(this, mensagem);
            }
            else
            {
                CustomDialog.ShowInformation(this, "Não foi possível salvar a rotina de backup.");
            }
            // Rebuilds the page from _controller.Server after either outcome.
            RefreshData();
        }

        /// <summary>
        /// Builds a labelled 400-wide text box at x 17 and the given height on the page.
        /// </summary>
        private TextEdit Campo(string rotulo, int y)
        {
            var campo = new TextEdit { Location = new Point(17, y), Size = new Size(400, 34) };
            campo.Properties.AdvancedModeOptions.Label = rotulo;
            campo.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            return campo;
        }
    }
}
