/*
 * Builds a details-view list with one column and two groups of two items each, fills a form with
 * it, and runs the message loop.
 */
using Inside.Windows.Forms.Components;
using System;
using System.Windows.Forms;

// Example of Inside.Windows.Forms' CollapsibleListView: two groups of items, set collapsed once
// the window shows.
internal static class Program
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        var lista = new CollapsibleListView { Dock = DockStyle.Fill, View = View.Details };
        lista.Columns.Add("Projeto", 200);
        foreach (var nome in new[] { "APIs", "Aplicações" })
        {
            var grupo = new ListViewGroup(nome);
            lista.Groups.Add(grupo);
            lista.Items.Add(new ListViewItem(nome + " 1", grupo));
            lista.Items.Add(new ListViewItem(nome + " 2", grupo));
        }
        var form = new Form { Text = "CollapsibleListView", Width = 320, Height = 240 };
        form.Controls.Add(lista);
        // Collapsing is deferred to Shown, so it runs once the form and list are on screen.
        form.Shown += (s, e) => lista.SetGroupCollapse();
        Application.Run(form);
    }
}
