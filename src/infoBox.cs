/*
 * Shows a dialog before an import of ledger entries. It displays how many documents are waiting,
 * lets the user choose to save the session after each document or in batches, and lets them filter
 * the DekNag grid by register or by category, plus a document-date range. Every change to a filter
 * control calls refreshFiltr, which rebuilds dekNagBindingSource.Filter from the Rejestr, Rodzaj,
 * DataOd and DataDo properties. After the form closes, the caller reads Importuj and the choice
 * properties. Within this class, only the start button sets Importuj to true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace optimaEdi
{
    public class infoBox : Form
    {
        private Button bPrzerwijImport;
        private GroupBox groupBox1;
        private Label label1;
        private NumericUpDown nudPaczkaDok;
        private RadioButton rbPaczkami;
        private RadioButton rbPoKazdym;
        private Button bImportuj;
        private Label label2;
        private Label label3;
        private Label lIle;
        private SplitContainer splitContainer1;
        private DataGridView dgvDekNag;
        private BindingSource dekNagBindingSource;
        public dsKsiegowosc dsKsiegowosc1;
        private CheckBox cbRejestrImport;
        private DataGridView dgvRejestr;
        private BindingSource rejestryBindingSource;
        private CheckBox cbKategoriaImport;
        private DataGridView dgvRodzaj;
        private BindingSource kategorieBindingSource;
        private DataGridViewTextBoxColumn symbolDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn nazwaDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DateTimePicker dtpDo;
        private DateTimePicker dtpOd;
        private Label label4;
        private CheckBox cbDaty;
        private DataGridViewTextBoxColumn symbolDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn Ilosc;
        private DataGridViewTextBoxColumn deNDeNIdDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNOObIdDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNDziennikDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNStornoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DeN_NrDowodu;
        private DataGridViewTextBoxColumn DeN_Miesiac;
        private DataGridViewTextBoxColumn deNDataDokDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNDataOpeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNDataWysDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNIdentKsiegDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNDokumentDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNKategoriaDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn DeN_Rok;
        private DataGridViewTextBoxColumn deNTSZalDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn deNTSModDataGridViewTextBoxColumn;
        private CheckBox cbBledne;
        private Button bPominImport;
        private CheckBox cbAgreguj;

        System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Stays false when the user aborts, skips rows or simply closes the window, so the caller
        /// can tell a real start apart from everything else.
        /// </summary>
        public Boolean Importuj = false;
        /// <summary>
        /// Passed to dodajImportDoLoga when rows are skipped, so the caller has to set it before
        /// showing the form or the entries are logged under 0.
        /// </summary>
        public int SesId = 0;
        public infoBox()
            : base()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grids reach the Rejestry, Kategorie and DekNag tables of dsKsiegowosc1 through
        /// binding sources. The register grid, the category grid and both date pickers start
        /// disabled and are enabled only by their checkboxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new GroupBox();
            this.label1 = new Label();
            this.nudPaczkaDok = new NumericUpDown();
            this.rbPaczkami = new RadioButton();
            this.rbPoKazdym = new RadioButton();
            this.label2 = new Label();
            this.label3 = new Label();
            this.lIle = new Label();
            this.splitContainer1 = new SplitContainer();
            this.cbBledne = new CheckBox();
            this.cbDaty = new CheckBox();
            this.label4 = new Label();
            this.dtpDo = new DateTimePicker();
            this.dtpOd = new DateTimePicker();
            this.cbRejestrImport = new CheckBox();
            this.dgvRejestr = new DataGridView();
            this.symbolDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.Ilosc = new DataGridViewTextBoxColumn();
            this.rejestryBindingSource = new BindingSource(this.components);
            this.dsKsiegowosc1 = new dsKsiegowosc();
            this.cbKategoriaImport = new CheckBox();
            this.dgvRodzaj = new DataGridView();
            this.symbolDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.nazwaDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.kategorieBindingSource = new BindingSource(this.components);
            this.dgvDekNag = new DataGridView();
            this.deNDeNIdDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNOObIdDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNDziennikDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNStornoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.DeN_NrDowodu = new DataGridViewTextBoxColumn();
            this.DeN_Miesiac = new DataGridViewTextBoxColumn();
            this.deNDataDokDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNDataOpeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNDataWysDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNIdentKsiegDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNDokumentDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNKategoriaDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.DeN_Rok = new DataGridViewTextBoxColumn();
            this.deNTSZalDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.deNTSModDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dekNagBindingSource = new BindingSource(this.components);
            this.cbAgreguj = new CheckBox();
            this.bPrzerwijImport = new Button();
            this.bPominImport = new Button();
            this.bImportuj = new Button();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.nudPaczkaDok)).BeginInit();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)(this.dgvRejestr)).BeginInit();
            ((ISupportInitialize)(this.rejestryBindingSource)).BeginInit();
            ((ISupportInitialize)(this.dsKsiegowosc1)).BeginInit();
            ((ISupportInitialize)(this.dgvRodzaj)).BeginInit();
            ((ISupportInitialize)(this.kategorieBindingSource)).BeginInit();
            ((ISupportInitialize)(this.dgvDekNag)).BeginInit();
            ((ISupportInitialize)(this.dekNagBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.nudPaczkaDok);
            this.groupBox1.Controls.Add(this.rbPaczkami);
            this.groupBox1.Controls.Add(this.rbPoKazdym);
            this.groupBox1.Location = new Point(12, 46);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(286, 67);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sposób zapisu sesji";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(151, 44);
            this.label1.Name = "label1";
            this.label1.Size = new Size(68, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "dokumentów";
            this.label1.Click += new EventHandler(this.label1_Click);
            // 
            // nudPaczkaDok
            // 
            this.nudPaczkaDok.Location = new Point(95, 40);
            this.nudPaczkaDok.Maximum = new Decimal(new int[] { 1000000, 0, 0, 0 });
            this.nudPaczkaDok.Name = "nudPaczkaDok";
            this.nudPaczkaDok.Size = new Size(50, 20);
            this.nudPaczkaDok.TabIndex = 2;
            this.nudPaczkaDok.ValueChanged += new EventHandler(this.nudPaczkaDok_ValueChanged);
            // 
            // rbPaczkami
            // 
            this.rbPaczkami.AutoSize = true;
            this.rbPaczkami.Location = new Point(4, 40);
            this.rbPaczkami.Name = "rbPaczkami";
            this.rbPaczkami.Size = new Size(89, 17);
            this.rbPaczkami.TabIndex = 1;
            this.rbPaczkami.Text = "Pakietami po ";
            this.rbPaczkami.UseVisualStyleBackColor = true;
            this.rbPaczkami.CheckedChanged += new EventHandler(this.rbPaczkami_CheckedChanged);
            // 
            // rbPoKazdym
            // 
            this.rbPoKazdym.AutoSize = true;
            this.rbPoKazdym.Checked = true;
            this.rbPoKazdym.Location = new Point(5, 20);
            this.rbPoKazdym.Name = "rbPoKazdym";
            this.rbPoKazdym.Size = new Size(179, 17);
            this.rbPoKazdym.TabIndex = 0;
            this.rbPoKazdym.TabStop = true;
            this.rbPoKazdym.Text = "Po każdym dokumencie (wolniej)";
            this.rbPoKazdym.UseVisualStyleBackColor = true;
            this.rbPoKazdym.CheckedChanged += new EventHandler(this.rbPoKazdym_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(140, 26);
            this.label2.Name = "label2";
            this.label2.Size = new Size(128, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Czy kontynuować import?";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(137, 9);
            this.label3.Name = "label3";
            this.label3.Size = new Size(161, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Dokumentów do zaimportowania";
            // 
            // lIle
            // 
            this.lIle.Font = new Font("Microsoft Sans Serif", 20.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lIle.ForeColor = SystemColors.MenuHighlight;
            this.lIle.Location = new Point(6, 9);
            this.lIle.Name = "lIle";
            this.lIle.Size = new Size(118, 34);
            this.lIle.TabIndex = 5;
            this.lIle.Text = "1234";
            this.lIle.TextAlign = ContentAlignment.MiddleRight;
            this.lIle.Click += new EventHandler(this.lIle_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.bPominImport);
            this.splitContainer1.Panel1.Controls.Add(this.cbAgreguj);
            this.splitContainer1.Panel1.Controls.Add(this.cbBledne);
            this.splitContainer1.Panel1.Controls.Add(this.cbDaty);
            this.splitContainer1.Panel1.Controls.Add(this.label4);
            this.splitContainer1.Panel1.Controls.Add(this.dtpDo);
            this.splitContainer1.Panel1.Controls.Add(this.dtpOd);
            this.splitContainer1.Panel1.Controls.Add(this.cbRejestrImport);
            this.splitContainer1.Panel1.Controls.Add(this.dgvRejestr);
            this.splitContainer1.Panel1.Controls.Add(this.cbKategoriaImport);
            this.splitContainer1.Panel1.Controls.Add(this.dgvRodzaj);
            this.splitContainer1.Panel1.Controls.Add(this.bImportuj);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.lIle);
            this.splitContainer1.Panel1.Controls.Add(this.bPrzerwijImport);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.dgvDekNag);
            this.splitContainer1.Size = new Size(808, 441);
            this.splitContainer1.SplitterDistance = 216;
            this.splitContainer1.TabIndex = 6;
            // 
            // cbBledne
            // 
            this.cbBledne.AutoSize = true;
            this.cbBledne.Location = new Point(17, 187);
            this.cbBledne.Name = "cbBledne";
            this.cbBledne.Size = new Size(131, 17);
            this.cbBledne.TabIndex = 14;
            this.cbBledne.Text = "Pokaż błędne dekrety";
            this.cbBledne.UseVisualStyleBackColor = true;
            this.cbBledne.CheckedChanged += new EventHandler(this.cbBledne_CheckedChanged);
            // 
            // cbDaty
            // 
            this.cbDaty.AutoSize = true;
            this.cbDaty.Location = new Point(339, 185);
            this.cbDaty.Name = "cbDaty";
            this.cbDaty.Size = new Size(63, 17);
            this.cbDaty.TabIndex = 13;
            this.cbDaty.Text = "wg daty";
            this.cbDaty.UseVisualStyleBackColor = true;
            this.cbDaty.CheckedChanged += new EventHandler(this.cbDaty_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(597, 186);
            this.label4.Name = "label4";
            this.label4.Size = new Size(10, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "-";
            // 
            // dtpDo
            // 
            this.dtpDo.Enabled = false;
            this.dtpDo.Location = new Point(617, 182);
            this.dtpDo.Name = "dtpDo";
            this.dtpDo.Size = new Size(179, 20);
            this.dtpDo.TabIndex = 11;
            this.dtpDo.ValueChanged += new EventHandler(this.dtpDo_ValueChanged);
            // 
            // dtpOd
            // 
            this.dtpOd.Enabled = false;
            this.dtpOd.Location = new Point(426, 182);
            this.dtpOd.Name = "dtpOd";
            this.dtpOd.Size = new Size(162, 20);
            this.dtpOd.TabIndex = 10;
            this.dtpOd.ValueChanged += new EventHandler(this.dtpOd_ValueChanged);
            // 
            // cbRejestrImport
            // 
            this.cbRejestrImport.AutoSize = true;
            this.cbRejestrImport.Location = new Point(580, 6);
            this.cbRejestrImport.Name = "cbRejestrImport";
            this.cbRejestrImport.Size = new Size(117, 17);
            this.cbRejestrImport.TabIndex = 9;
            this.cbRejestrImport.Text = "Importuj wg rejestru";
            this.cbRejestrImport.UseVisualStyleBackColor = true;
            this.cbRejestrImport.CheckedChanged += new EventHandler(this.cbRejestrImport_CheckedChanged);
            // 
            // dgvRejestr
            // 
            this.dgvRejestr.AllowUserToAddRows = false;
            this.dgvRejestr.AllowUserToDeleteRows = false;
            this.dgvRejestr.AutoGenerateColumns = false;
            this.dgvRejestr.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRejestr.Columns.AddRange(new DataGridViewColumn[] {
                this.symbolDataGridViewTextBoxColumn,
                this.Ilosc});
            this.dgvRejestr.DataSource = this.rejestryBindingSource;
            this.dgvRejestr.Enabled = false;
            this.dgvRejestr.Location = new Point(594, 27);
            this.dgvRejestr.MultiSelect = false;
            this.dgvRejestr.Name = "dgvRejestr";
            this.dgvRejestr.ReadOnly = true;
            this.dgvRejestr.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvRejestr.Size = new Size(202, 150);
            this.dgvRejestr.TabIndex = 8;
            this.dgvRejestr.SelectionChanged += new EventHandler(this.dgvRejestr_SelectionChanged);
            // 
            // symbolDataGridViewTextBoxColumn
            // 
            this.symbolDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.symbolDataGridViewTextBoxColumn.DataPropertyName = "Symbol";
            this.symbolDataGridViewTextBoxColumn.HeaderText = "Symbol";
            this.symbolDataGridViewTextBoxColumn.Name = "symbolDataGridViewTextBoxColumn";
            this.symbolDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // Ilosc
            // 
            this.Ilosc.DataPropertyName = "Ilosc";
            this.Ilosc.HeaderText = "Ilosc";
            this.Ilosc.Name = "Ilosc";
            this.Ilosc.ReadOnly = true;
            this.Ilosc.Width = 50;
            // 
            // rejestryBindingSource
            // 
            this.rejestryBindingSource.DataMember = "Rejestry";
            this.rejestryBindingSource.DataSource = this.dsKsiegowosc1;
            // 
            // dsKsiegowosc1
            // 
            this.dsKsiegowosc1.DataSetName = "dsKsiegowosc";
            this.dsKsiegowosc1.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            // 
            // cbKategoriaImport
            // 
            this.cbKategoriaImport.AutoSize = true;
            this.cbKategoriaImport.Location = new Point(339, 5);
            this.cbKategoriaImport.Name = "cbKategoriaImport";
            this.cbKategoriaImport.Size = new Size(117, 17);
            this.cbKategoriaImport.TabIndex = 7;
            this.cbKategoriaImport.Text = "Importuj wg rodzaju";
            this.cbKategoriaImport.UseVisualStyleBackColor = true;
            this.cbKategoriaImport.CheckedChanged += new EventHandler(this.cbKategoriaImport_CheckedChanged);
            // 
            // dgvRodzaj
            // 
            this.dgvRodzaj.AllowUserToAddRows = false;
            this.dgvRodzaj.AllowUserToDeleteRows = false;
            this.dgvRodzaj.AutoGenerateColumns = false;
            this.dgvRodzaj.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRodzaj.Columns.AddRange(new DataGridViewColumn[] {
                this.symbolDataGridViewTextBoxColumn1,
                this.nazwaDataGridViewTextBoxColumn,
                this.dataGridViewTextBoxColumn1});
            this.dgvRodzaj.DataSource = this.kategorieBindingSource;
            this.dgvRodzaj.Enabled = false;
            this.dgvRodzaj.Location = new Point(339, 26);
            this.dgvRodzaj.MultiSelect = false;
            this.dgvRodzaj.Name = "dgvRodzaj";
            this.dgvRodzaj.ReadOnly = true;
            this.dgvRodzaj.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvRodzaj.Size = new Size(249, 150);
            this.dgvRodzaj.TabIndex = 6;
            this.dgvRodzaj.SelectionChanged += new EventHandler(this.dgvRodzaj_SelectionChanged);
            // 
            // symbolDataGridViewTextBoxColumn1
            // 
            this.symbolDataGridViewTextBoxColumn1.DataPropertyName = "Symbol";
            this.symbolDataGridViewTextBoxColumn1.HeaderText = "S";
            this.symbolDataGridViewTextBoxColumn1.Name = "symbolDataGridViewTextBoxColumn1";
            this.symbolDataGridViewTextBoxColumn1.ReadOnly = true;
            this.symbolDataGridViewTextBoxColumn1.Width = 20;
            // 
            // nazwaDataGridViewTextBoxColumn
            // 
            this.nazwaDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.nazwaDataGridViewTextBoxColumn.DataPropertyName = "Nazwa";
            this.nazwaDataGridViewTextBoxColumn.HeaderText = "Nazwa";
            this.nazwaDataGridViewTextBoxColumn.Name = "nazwaDataGridViewTextBoxColumn";
            this.nazwaDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Ilosc";
            this.dataGridViewTextBoxColumn1.HeaderText = "Ilosc";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // kategorieBindingSource
            // 
            this.kategorieBindingSource.DataMember = "Kategorie";
            this.kategorieBindingSource.DataSource = this.dsKsiegowosc1;
            // 
            // dgvDekNag
            // 
            this.dgvDekNag.AllowUserToAddRows = false;
            this.dgvDekNag.AutoGenerateColumns = false;
            this.dgvDekNag.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDekNag.Columns.AddRange(new DataGridViewColumn[] {
                this.deNDeNIdDataGridViewTextBoxColumn,
                this.deNOObIdDataGridViewTextBoxColumn,
                this.deNDziennikDataGridViewTextBoxColumn,
                this.deNStornoDataGridViewTextBoxColumn,
                this.DeN_NrDowodu,
                this.DeN_Miesiac,
                this.deNDataDokDataGridViewTextBoxColumn,
                this.deNDataOpeDataGridViewTextBoxColumn,
                this.deNDataWysDataGridViewTextBoxColumn,
                this.deNIdentKsiegDataGridViewTextBoxColumn,
                this.deNDokumentDataGridViewTextBoxColumn,
                this.deNKategoriaDataGridViewTextBoxColumn,
                this.DeN_Rok,
                this.deNTSZalDataGridViewTextBoxColumn,
                this.deNTSModDataGridViewTextBoxColumn});
            this.dgvDekNag.DataSource = this.dekNagBindingSource;
            this.dgvDekNag.Dock = DockStyle.Fill;
            this.dgvDekNag.Location = new Point(0, 0);
            this.dgvDekNag.Name = "dgvDekNag";
            this.dgvDekNag.ReadOnly = true;
            this.dgvDekNag.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvDekNag.Size = new Size(808, 221);
            this.dgvDekNag.TabIndex = 0;
            // 
            // deNDeNIdDataGridViewTextBoxColumn
            // 
            this.deNDeNIdDataGridViewTextBoxColumn.DataPropertyName = "DeN_DeNId";
            this.deNDeNIdDataGridViewTextBoxColumn.HeaderText = "DeN_DeNId";
            this.deNDeNIdDataGridViewTextBoxColumn.Name = "deNDeNIdDataGridViewTextBoxColumn";
            this.deNDeNIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNDeNIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // deNOObIdDataGridViewTextBoxColumn
            // 
            this.deNOObIdDataGridViewTextBoxColumn.DataPropertyName = "DeN_OObId";
            this.deNOObIdDataGridViewTextBoxColumn.HeaderText = "DeN_OObId";
            this.deNOObIdDataGridViewTextBoxColumn.Name = "deNOObIdDataGridViewTextBoxColumn";
            this.deNOObIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNOObIdDataGridViewTextBoxColumn.Visible = false;
            // 
            // deNDziennikDataGridViewTextBoxColumn
            // 
            this.deNDziennikDataGridViewTextBoxColumn.DataPropertyName = "DeN_Dziennik";
            this.deNDziennikDataGridViewTextBoxColumn.HeaderText = "DeN_Dziennik";
            this.deNDziennikDataGridViewTextBoxColumn.Name = "deNDziennikDataGridViewTextBoxColumn";
            this.deNDziennikDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // deNStornoDataGridViewTextBoxColumn
            // 
            this.deNStornoDataGridViewTextBoxColumn.DataPropertyName = "DeN_Storno";
            this.deNStornoDataGridViewTextBoxColumn.HeaderText = "DeN_Storno";
            this.deNStornoDataGridViewTextBoxColumn.Name = "deNStornoDataGridViewTextBoxColumn";
            this.deNStornoDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNStornoDataGridViewTextBoxColumn.Visible = false;
            // 
            // DeN_NrDowodu
            // 
            this.DeN_NrDowodu.DataPropertyName = "DeN_NrDowodu";
            this.DeN_NrDowodu.HeaderText = "DeN_NrDowodu";
            this.DeN_NrDowodu.Name = "DeN_NrDowodu";
            this.DeN_NrDowodu.ReadOnly = true;
            this.DeN_NrDowodu.Width = 50;
            // 
            // DeN_Miesiac
            // 
            this.DeN_Miesiac.DataPropertyName = "DeN_Miesiac";
            this.DeN_Miesiac.HeaderText = "DeN_Miesiac";
            this.DeN_Miesiac.Name = "DeN_Miesiac";
            this.DeN_Miesiac.ReadOnly = true;
            // 
            // deNDataDokDataGridViewTextBoxColumn
            // 
            this.deNDataDokDataGridViewTextBoxColumn.DataPropertyName = "DeN_DataDok";
            this.deNDataDokDataGridViewTextBoxColumn.HeaderText = "DeN_DataDok";
            this.deNDataDokDataGridViewTextBoxColumn.Name = "deNDataDokDataGridViewTextBoxColumn";
            this.deNDataDokDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // deNDataOpeDataGridViewTextBoxColumn
            // 
            this.deNDataOpeDataGridViewTextBoxColumn.DataPropertyName = "DeN_DataOpe";
            this.deNDataOpeDataGridViewTextBoxColumn.HeaderText = "DeN_DataOpe";
            this.deNDataOpeDataGridViewTextBoxColumn.Name = "deNDataOpeDataGridViewTextBoxColumn";
            this.deNDataOpeDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNDataOpeDataGridViewTextBoxColumn.Visible = false;
            // 
            // deNDataWysDataGridViewTextBoxColumn
            // 
            this.deNDataWysDataGridViewTextBoxColumn.DataPropertyName = "DeN_DataWys";
            this.deNDataWysDataGridViewTextBoxColumn.HeaderText = "DeN_DataWys";
            this.deNDataWysDataGridViewTextBoxColumn.Name = "deNDataWysDataGridViewTextBoxColumn";
            this.deNDataWysDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNDataWysDataGridViewTextBoxColumn.Visible = false;
            // 
            // deNIdentKsiegDataGridViewTextBoxColumn
            // 
            this.deNIdentKsiegDataGridViewTextBoxColumn.DataPropertyName = "DeN_IdentKsieg";
            this.deNIdentKsiegDataGridViewTextBoxColumn.FillWeight = 200F;
            this.deNIdentKsiegDataGridViewTextBoxColumn.HeaderText = "DeN_IdentKsieg";
            this.deNIdentKsiegDataGridViewTextBoxColumn.Name = "deNIdentKsiegDataGridViewTextBoxColumn";
            this.deNIdentKsiegDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNIdentKsiegDataGridViewTextBoxColumn.Width = 200;
            // 
            // deNDokumentDataGridViewTextBoxColumn
            // 
            this.deNDokumentDataGridViewTextBoxColumn.DataPropertyName = "DeN_Dokument";
            this.deNDokumentDataGridViewTextBoxColumn.FillWeight = 200F;
            this.deNDokumentDataGridViewTextBoxColumn.HeaderText = "DeN_Dokument";
            this.deNDokumentDataGridViewTextBoxColumn.Name = "deNDokumentDataGridViewTextBoxColumn";
            this.deNDokumentDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNDokumentDataGridViewTextBoxColumn.Width = 200;
            // 
            // deNKategoriaDataGridViewTextBoxColumn
            // 
            this.deNKategoriaDataGridViewTextBoxColumn.DataPropertyName = "DeN_Kategoria";
            this.deNKategoriaDataGridViewTextBoxColumn.HeaderText = "DeN_Kategoria";
            this.deNKategoriaDataGridViewTextBoxColumn.Name = "deNKategoriaDataGridViewTextBoxColumn";
            this.deNKategoriaDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNKategoriaDataGridViewTextBoxColumn.Visible = false;
            // 
            // DeN_Rok
            // 
            this.DeN_Rok.DataPropertyName = "DeN_Rok";
            this.DeN_Rok.HeaderText = "DeN_Rok";
            this.DeN_Rok.Name = "DeN_Rok";
            this.DeN_Rok.ReadOnly = true;
            // 
            // deNTSZalDataGridViewTextBoxColumn
            // 
            this.deNTSZalDataGridViewTextBoxColumn.DataPropertyName = "DeN_TS_Zal";
            this.deNTSZalDataGridViewTextBoxColumn.HeaderText = "DeN_TS_Zal";
            this.deNTSZalDataGridViewTextBoxColumn.Name = "deNTSZalDataGridViewTextBoxColumn";
            this.deNTSZalDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // deNTSModDataGridViewTextBoxColumn
            // 
            this.deNTSModDataGridViewTextBoxColumn.DataPropertyName = "DeN_TS_Mod";
            this.deNTSModDataGridViewTextBoxColumn.HeaderText = "DeN_TS_Mod";
            this.deNTSModDataGridViewTextBoxColumn.Name = "deNTSModDataGridViewTextBoxColumn";
            this.deNTSModDataGridViewTextBoxColumn.ReadOnly = true;
            this.deNTSModDataGridViewTextBoxColumn.Visible = false;
            // 
            // dekNagBindingSource
            // 
            this.dekNagBindingSource.DataMember = "DekNag";
            this.dekNagBindingSource.DataSource = this.dsKsiegowosc1;
            // 
            // cbAgreguj
            // 
            this.cbAgreguj.AutoSize = true;
            this.cbAgreguj.Location = new Point(17, 119);
            this.cbAgreguj.Name = "cbAgreguj";
            this.cbAgreguj.Size = new Size(149, 17);
            this.cbAgreguj.TabIndex = 15;
            this.cbAgreguj.Text = "Agreguj Pozycje dekretów";
            this.cbAgreguj.UseVisualStyleBackColor = true;
            // 
            // bPrzerwijImport
            // 
            this.bPrzerwijImport.DialogResult = DialogResult.Cancel;
            this.bPrzerwijImport.Image = optimaEdi.Properties.Resources._01;
            this.bPrzerwijImport.ImageAlign = ContentAlignment.MiddleLeft;
            this.bPrzerwijImport.Location = new Point(12, 139);
            this.bPrzerwijImport.Name = "bPrzerwijImport";
            this.bPrzerwijImport.Size = new Size(125, 39);
            this.bPrzerwijImport.TabIndex = 0;
            this.bPrzerwijImport.Text = "Przerwij import";
            this.bPrzerwijImport.UseVisualStyleBackColor = true;
            this.bPrzerwijImport.Click += new EventHandler(this.bPrzerwijImport_Click);
            // 
            // bPominImport
            // 
            this.bPominImport.Image = optimaEdi.Properties.Resources._50;
            this.bPominImport.ImageAlign = ContentAlignment.MiddleLeft;
            this.bPominImport.Location = new Point(153, 181);
            this.bPominImport.Name = "bPominImport";
            this.bPominImport.Size = new Size(145, 23);
            this.bPominImport.TabIndex = 16;
            this.bPominImport.Text = "Pomiń podczas importu";
            this.bPominImport.UseVisualStyleBackColor = true;
            this.bPominImport.Click += new EventHandler(this.bPominImport_Click);
            // 
            // bImportuj
            // 
            this.bImportuj.Image = optimaEdi.Properties.Resources._461;
            this.bImportuj.ImageAlign = ContentAlignment.MiddleLeft;
            this.bImportuj.Location = new Point(153, 139);
            this.bImportuj.Name = "bImportuj";
            this.bImportuj.Size = new Size(146, 39);
            this.bImportuj.TabIndex = 2;
            this.bImportuj.Text = "Rozpocznij Import";
            this.bImportuj.UseVisualStyleBackColor = true;
            this.bImportuj.Click += new EventHandler(this.bImportuj_Click);
            // 
            // infoBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bPrzerwijImport;
            this.ClientSize = new Size(808, 441);
            this.Controls.Add(this.splitContainer1);
            this.Name = "infoBox";
            this.Text = "Czy kontynuować import";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.nudPaczkaDok)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvRejestr)).EndInit();
            ((ISupportInitialize)(this.rejestryBindingSource)).EndInit();
            ((ISupportInitialize)(this.dsKsiegowosc1)).EndInit();
            ((ISupportInitialize)(this.dgvRodzaj)).EndInit();
            ((ISupportInitialize)(this.kategorieBindingSource)).EndInit();
            ((ISupportInitialize)(this.dgvDekNag)).EndInit();
            ((ISupportInitialize)(this.dekNagBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Also passed to getDek when cbBledne reloads the data. Ticking this box by itself does
        /// not reload anything.
        /// </summary>
        public Boolean Agreguj
        {
            get 
            {
                return cbAgreguj.Checked;
            }
        }


        public Boolean SesjaPoKazdym
        {
            get { return rbPoKazdym.Checked; }
        }

        /// <summary>
        /// Write-only. cbBledne_CheckedChanged sets it from the DekNag table count, which ignores
        /// the grid filter.
        /// </summary>
        public int ileDokumentow
        {
            set { lIle.Text = value.ToString(); }
        }

        /// <summary>
        /// Returns 0 in per-document mode. Otherwise it returns the spinner value, which can be 0
        /// to 1000000, so batched mode with the spinner at 0 also yields 0. The setter goes to
        /// NumericUpDown.Value, which throws outside that range.
        /// </summary>
        public int Paczka
        {
            get
            {
                if (rbPoKazdym.Checked) return 0;
                else return (int)nudPaczkaDok.Value;
            }
            set { nudPaczkaDok.Value = value; }
        }
        private void bImportuj_Click(object sender, EventArgs e)
        {
            Importuj=true;
            Close();
        }

        private void nudPaczkaDok_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Nothing happens here. The button's DialogResult of Cancel closes a form shown with
        /// ShowDialog, and Importuj stays false.
        /// </summary>
        private void bPrzerwijImport_Click(object sender, EventArgs e)
        {
        }

        private void rbPoKazdym_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rbPaczkami_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void lIle_Click(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void cbKategoriaImport_CheckedChanged(object sender, EventArgs e)
        {
            // The register and category filters exclude each other: ticking one unticks the
            // other, and unticking one leaves both off, for an unfiltered import.
            if (cbKategoriaImport.Checked) cbRejestrImport.Checked = false;
            // Unticking cbRejestrImport above has already run its own handler, which disabled that
            // grid and refreshed the filter. This call then refreshes again with the final state.
            dgvRodzaj.Enabled = cbKategoriaImport.Checked;
            refreshFiltr();
        }

        /// <summary>
        /// MultiSelect is off, so at most one row is selected. An empty string, when the box is
        /// unticked or no row is selected, means no category clause in refreshFiltr.
        /// </summary>
        public String Rodzaj
        {
            get 
            {
                if (cbKategoriaImport.Checked && dgvRodzaj.SelectedRows.Count>0)
                {
                    DataGridViewRow dgvr = dgvRodzaj.SelectedRows[0];
                    return ((dsKsiegowosc.KategorieRow)(((DataRowView)dgvr.DataBoundItem).Row)).Symbol;
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Same rules as Rodzaj, read from the register grid.
        /// </summary>
        public String Rejestr
        {
            get
            {
                if (cbRejestrImport.Checked && dgvRejestr.SelectedRows.Count > 0)
                {
                    DataGridViewRow dgvr = dgvRejestr.SelectedRows[0];
                    return ((dsKsiegowosc.RejestryRow)(((DataRowView)dgvr.DataBoundItem).Row)).Symbol;
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Builds a DataView row-filter expression. A register choice takes precedence over a
        /// category, because the category is only tested in the else branch. Doubling single quotes
        /// keeps a symbol such as O'K intact as 'O''K'. An empty result clears the filter and shows
        /// every row.
        /// </summary>
        public void refreshFiltr()
        {
            Boolean wZapytaniu = false;
            String zapytanie ="";
            if (Rejestr != "")
            {
                zapytanie = zapytanie + " ( DeN_Dziennik='" + Rejestr.Replace("'", "''") + "')";
                wZapytaniu=true;
            }
            else
            {
                if (Rodzaj != "")
                {
                    zapytanie = "( DeN_Kategoria='" + Rodzaj.Replace("'", "''") + "')";
                    wZapytaniu = true;
                }

            }

            if (cbDaty.Checked)
            {
                // DataOd and DataDo are read only when cbDaty is ticked, so their MinValue and
                // MaxValue fallbacks never reach this expression. ToShortDateString drops the time
                // part and uses the current culture's format.
                String wzorzec="( DeN_DataDok >= '" + DataOd.ToShortDateString() + "' AND DeN_DataDok <= '" + DataDo.ToShortDateString() + "' )";
                if (wZapytaniu) {
                    // Example: register ZAK with dates ticked gives " ( DeN_Dziennik='ZAK') AND (
                    // DeN_DataDok >= '…' AND DeN_DataDok <= '…' )". Without a register or
                    // category, the date clause stands alone.
                    wzorzec=" AND "+wzorzec;
                }
                zapytanie=zapytanie+wzorzec;
               
            }

            dekNagBindingSource.Filter = zapytanie;
        }

        private void cbRejestrImport_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of cbKategoriaImport_CheckedChanged. At most one of the two grids is enabled
            // at a time.
            if (cbRejestrImport.Checked) cbKategoriaImport.Checked = false;
            dgvRejestr.Enabled = cbRejestrImport.Checked;
            refreshFiltr();
        }

        private void dgvRodzaj_SelectionChanged(object sender, EventArgs e)
        {
            refreshFiltr();
        }

        private void dgvRejestr_SelectionChanged(object sender, EventArgs e)
        {
            refreshFiltr();
        }

        private void cbDaty_CheckedChanged(object sender, EventArgs e)
        {
            dtpDo.Enabled = cbDaty.Checked;
            dtpOd.Enabled = cbDaty.Checked;
            refreshFiltr();
        }

        /// <summary>
        /// Falls back to DateTime.MinValue and DataDo to DateTime.MaxValue, so a caller can apply
        /// the range without checking cbDaty.
        /// </summary>
        public DateTime DataOd
        {
            get
            {
                if (cbDaty.Checked)
                    return dtpOd.Value;
                else
                    return DateTime.MinValue;
            }
        }

        public DateTime DataDo
        {
            get
            {
                if (cbDaty.Checked)
                    return dtpDo.Value;
                else
                    return DateTime.MaxValue;
            }
        }
        private void dtpOd_ValueChanged(object sender, EventArgs e)
        {
            refreshFiltr();
        }

        private void dtpDo_ValueChanged(object sender, EventArgs e)
        {
            refreshFiltr();
        }

        /// <summary>
        /// Reloads the whole DekNag data through getDek, with flags for erroneous entries and for
        /// aggregation. Start is disabled while erroneous entries are shown, so an import cannot
        /// begin from that view.
        /// </summary>
        private void cbBledne_CheckedChanged(object sender, EventArgs e)
        {
            bImportuj.Enabled = !cbBledne.Checked;
            dsKsiegowosc1.getDek(DokumentLibrary.dsDokument.conn,cbBledne.Checked, cbAgreguj.Checked);
            ileDokumentow=dsKsiegowosc1.DekNag.Count;
        }

        /// <summary>
        /// MultiSelect is left at its default on dgvDekNag, so several rows can be skipped at once.
        /// Each one is logged as imported under SesId, which is what lets an import pass over it.
        /// </summary>
        private void bPominImport_Click(object sender, EventArgs e)
        {
            if (dgvDekNag.SelectedRows.Count > 0)
                try
                {
                    dsKsiegowosc.DekNagRow dekRow;
                    foreach (DataGridViewRow dgvr in dgvDekNag.SelectedRows)
                    {
                        dekRow = ((dsKsiegowosc.DekNagRow)(((DataRowView)dgvr.DataBoundItem).Row));
                        dsKsiegowosc1.dodajImportDoLoga(dsKsiegowosc.RodzajImportu.Dekrety, dekRow.DeN_DeNId, 0, SesId, dsKsiegowosc.StanImportu.zaimportowany);
                    }
                    // Closes without setting Importuj, so the caller sees that no import was
                    // requested.
                    Close();
                }
                catch (Exception blad)
                {
                    // The form stays open on error. Rows logged before the failing one are not
                    // undone here.
                    MessageBox.Show("Błąd :" + blad);
                }
        }
    }
}
