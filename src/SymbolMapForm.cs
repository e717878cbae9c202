using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using DokumentLibrary;

namespace optimaEdi
{
    /// <summary>
    /// Mapowanie symboli rejestrów źródła na symbole Optimy (dbo.SymbolMap), Sym_Rodzaj jak dsKsiegowosc.RodzajImportu.
    /// </summary>
    public partial class SymbolMapForm : Form
    {
        private SqlDataAdapter da;

        public SymbolMapForm()
        {
            InitializeComponent();
            dsDokumentOpt.PolaczSql(Program.Login);
            SqlConnection conn = dsDokument.conn;
            da = new SqlDataAdapter("select Sym_Id, Sym_Rodzaj, Sym_Zrodlo, Sym_Optima from dbo.SymbolMap order by Sym_Rodzaj, Sym_Zrodlo", conn);
            da.InsertCommand = new SqlCommand("insert into dbo.SymbolMap (Sym_Rodzaj, Sym_Zrodlo, Sym_Optima) values (@Sym_Rodzaj, @Sym_Zrodlo, @Sym_Optima)", conn);
            da.UpdateCommand = new SqlCommand("update dbo.SymbolMap set Sym_Rodzaj = @Sym_Rodzaj, Sym_Zrodlo = @Sym_Zrodlo, Sym_Optima = @Sym_Optima where Sym_Id = @Sym_Id", conn);
            da.DeleteCommand = new SqlCommand("delete from dbo.SymbolMap where Sym_Id = @Sym_Id", conn);
            foreach (SqlCommand cmd in new[] { da.InsertCommand, da.UpdateCommand, da.DeleteCommand })
            {
                foreach (string kolumna in new[] { "Sym_Id", "Sym_Rodzaj", "Sym_Zrodlo", "Sym_Optima" })
                {
                    cmd.Parameters.Add(new SqlParameter { ParameterName = "@" + kolumna, SourceColumn = kolumna });
                }
            }
            da.Fill(dsKsiegowosc1.SymbolMap);
        }

        private void bZapisz_Click(object sender, EventArgs e)
        {
            dgvMapowanie.EndEdit();
            BindingContext[dsKsiegowosc1, "SymbolMap"].EndCurrentEdit();
            da.Update(dsKsiegowosc1.SymbolMap);
            Close();
        }
    }
}
