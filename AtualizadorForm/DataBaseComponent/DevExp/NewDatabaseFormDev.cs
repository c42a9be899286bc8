using DevExpress.XtraEditors;
using PelsaRel.Models;
using System.Drawing;
using System.Windows.Forms;

namespace AtualizadorForm.DataBaseComponent.DevExp
{
    /// <summary>
    /// Dialog that hosts the database panel: the first run's server registration, adding a
    /// database, or editing the one given. The panel closes it with DialogResult.OK when it saves.
    /// </summary>
    public class NewDatabaseFormDev : XtraForm
    {
        private readonly DatabaseComponentDev databaseComponentDev;

        public NewDatabaseFormDev()
        {
            databaseComponentDev = new DatabaseComponentDev { Dock = DockStyle.Fill };
            Controls.Add(databaseComponentDev);
            Name = "NewDatabaseFormDev";
            Text = "Banco de Dados";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(334, 417);
            // Scaled with the font like the designer-made panels it hosts.
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
        }

        public NewDatabaseFormDev(DataBase dataBase) : this()
        {
            databaseComponentDev.SetDataBase(dataBase);
        }
    }
}
