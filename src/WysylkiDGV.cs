/*
 * A grid control that shows a planning dataset as a table with one row per product and one
 * read-only column per day, with each cell holding that day's quantity rounded to a whole number.
 * FillUp rebuilds the grid from Plan and keeps the selected cell where it can. When Sumowanie is
 * on, Sumuj adds the values of the selected cells for each row and each column and writes the
 * totals into the headers. The obliczenia flag is set during rebuilds, bulk selections and
 * summing, so the selection events those steps cause neither reach subscribers nor start another
 * sum.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Linq;

namespace optimaEdi
{
    public class WysylkiDGV : DataGridView
    {
        dsPlanowanie plan;
        /// <summary>
        /// Maps each product name, as stored in plan.Towary, to its row index. getCell looks a row
        /// up by name, and getCellFiltr scans it in reverse to find the name for a row.
        /// </summary>
        Hashtable indeksyWierszy;
        private Point mouseLastPos;
        private HitTestInfo PressedPosition;

        /// <summary>
        /// While obliczenia is set, the base handler is skipped, so SelectionChanged subscribers
        /// are not notified and the headers are not recomputed for each cell changed in a batch.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            if (!obliczenia)
            {
                base.OnSelectionChanged(e);
                if (Sumowanie)
                {
                    Sumuj();
                }
            }
        }
        private bool sumowanie = false;
        private bool obliczenia = false;

        private bool mouseWasPressed = false;
        private bool shiftPressed = false;
        private DataGridViewCell selectedCell = null;        


        public WysylkiDGV()
            : base()
        {
            
        }



        public bool Sumowanie
        {
            get
            {
                return sumowanie;
            }
            set
            {
                sumowanie = value;
                // Sums are recomputed at once, so turning summing off also removes the totals
                // already shown in the headers.
                Sumuj();
            }
        }

        public bool Obliczenia
        {
            get
            {
                return obliczenia;
            }
            set
            {
                obliczenia = value;
            }
        }

        public dsPlanowanie Plan
        {
            set
            {
                plan = value;
            }
            get
            {
                return plan;
            }
        }

        /// <summary>
        /// Remembers the selected cell as a row index and a column name. If nothing is selected, it
        /// falls back to row 0 and today's column.
        /// </summary>
        public void FillUp()
        {
            obliczenia = true;
            int indexRow = 0;
            string indexCol = DateTime.Today.ToShortDateString();
            if (this.SelectedCells != null && this.SelectedCells.Count > 0)
            {
                indexRow = this.SelectedCells[0].RowIndex;
                indexCol = this.SelectedCells[0].OwningColumn.Name;
            }

            CleanUp();

            DateTime dt = plan.pierwszyDzien;
            DateTime ostatniDzien = plan.ostatniDzien;
            // Extending the range to today makes today's column exist, so the default column for
            // the selection can be found whenever the plan starts on or before today.
            if (ostatniDzien < DateTime.Today)
            {
                ostatniDzien = DateTime.Today;
            }
            for (; dt <= ostatniDzien; dt = dt.AddDays(1))
            {
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.HeaderText = dt.ToShortDateString() + " " + dt.DayOfWeek.ToString();
                col.FillWeight = 200;
                // The column name is the short date text alone. Day keys in plan.Towary must match
                // it exactly for getCell to find their cells.
                col.Name = dt.ToShortDateString();
                col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                col.ReadOnly = true;
                Columns.Add(col);
            }

            indeksyWierszy = new Hashtable();
            if (plan != null && plan.Towary != null)
            {
                foreach (string TwrNazwa in plan.Towary.Keys)
                {
                    // Rows.Add() returns the index of the new row.
                    DataGridViewRow row = Rows[Rows.Add()];
                    row.Height = 35;
                    // Commas become dots in the header only; indeksyWierszy keeps the original
                    // name, which getCellFiltr takes for its filter.
                    row.HeaderCell.Value = TwrNazwa.Replace(",", ".");
                    indeksyWierszy.Add(TwrNazwa, row.Index);
                }
                // All rows are created before any value is set, so every name is already in
                // indeksyWierszy when getCell is called. Days without an entry keep a null value,
                // and Sumuj skips those cells.
                foreach (string TwrNazwa in plan.Towary.Keys)
                {
                    Hashtable dni = (Hashtable)plan.Towary[TwrNazwa];
                    foreach (string Data in dni.Keys)
                    {
                        var cell = getCell(Data, TwrNazwa);
                        cell.Value = Math.Round((decimal)dni[Data], 0);
                    }
                }
                ReadOnly = true;
                
                this.AllowDrop = true;

                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToOrderColumns = false;

                RowHeadersWidth = 200;
                ColumnHeadersHeight = 50;

                
                // Clears the selection that the rebuild left on the current cell, so only the
                // restored cell ends up selected.
                if (CurrentCell != null) CurrentCell.Selected = false;
                if (Rows.Count > 0)
                {
                    // A rebuilt plan may have fewer rows or other days than before; fall back to
                    // the first row or column.
                    if (indexRow >= Rows.Count)
                    {
                        indexRow = 0;
                    }
                    if (!Columns.Contains(indexCol))
                    {
                        indexCol = Columns[0].Name;
                    }
                    Rows[indexRow].Cells[indexCol].Selected = true;
                }
                if (SelectedCells!=null && SelectedCells.Count>0) CurrentCell = SelectedCells[0];
                
            }
            
            obliczenia = false;
        }

        public void CleanUp()
        {
            // Rows and then columns are removed from the last index down, so the indexes still to
            // be removed do not shift.
            for (int i = Rows.Count - 1; i >= 0; i--)
            {
                Rows.RemoveAt(i);
            }
            for (int i = Columns.Count - 1; i >= 0; i--)
            {
                Columns.RemoveAt(i);
            }
        }

        /// <summary>
        /// dt is a column name, meaning the short date text, and TwrNazwa is the original product
        /// key, not the header text with dots.
        /// </summary>
        public DataGridViewCell getCell(string dt,string TwrNazwa)
        {
            int rowIndex = (int)indeksyWierszy[TwrNazwa];
            return Rows[rowIndex].Cells[dt];
        }

        public string getCellFiltr(DataGridViewCell cell)
        {
            // Finds the product by scanning for the key whose stored row index matches the cell.
            // First throws if no key maps to that row.
            string TwrNazwa = indeksyWierszy.Keys.Cast<string>().First(k => (int)indeksyWierszy[k] == cell.RowIndex);
            string dt = Columns[cell.ColumnIndex].Name;
            // Builds a filter expression on TwrNazwa and Data. Single quotes are doubled so that
            // names containing quotes stay inside the string literals.
            return "( TwrNazwa = '"+TwrNazwa.Replace("'", "''")+"' AND Data = '"+dt.Replace("'", "''")+"')";
        }

        /// <summary>
        /// Does nothing while obliczenia is already set, which stops the header updates below from
        /// starting it again.
        /// </summary>
        public void Sumuj()
        {
            if (obliczenia == false)
            {
                obliczenia = true;
                Hashtable wiersze = new Hashtable();
                Hashtable kolumny = new Hashtable();
                decimal val;
                string rowName;
                decimal rowVal;
                string colName;
                decimal colVal;
                if (Sumowanie)
                {
                    foreach (DataGridViewCell dc in SelectedCells)
                    {
                        if (dc.Value != null)
                        {
                            val = (decimal)dc.Value;
                            rowName = (string)Rows[dc.RowIndex].HeaderCell.Value;
                            // Headers may already hold "name|\n total". Only the text before the
                            // first '|' is used as the key.
                            rowName = rowName.Split('|')[0];
                            if (wiersze.ContainsKey(rowName))
                            {
                                rowVal = (decimal)wiersze[rowName];
                                rowVal += val;

                                wiersze[rowName] = rowVal;
                            }
                            else
                            {
                                wiersze.Add(rowName, val);
                            }

                            colName = Columns[dc.ColumnIndex].Name;
                            if (kolumny.ContainsKey(colName))
                            {
                                colVal = (decimal)kolumny[colName];
                                colVal += val;

                                kolumny[colName] = colVal;
                            }
                            else
                            {
                                kolumny.Add(colName, val);
                            }
                        }
                    }
                }

                // Every row header is rewritten, so rows with no selected cells show a total of 0.
                // For example, if 10 and 5 are selected in row A on the same day, the result is
                // "A|\n15" for that row, "|\n15" after that day's header and "|\n0" for every
                // other row and column.
                foreach (DataGridViewRow row in Rows)
                {
                    if (row.HeaderCell.Value != null)
                    {
                        rowName = (string)row.HeaderCell.Value;
                        rowName = rowName.Split('|')[0];
                        if (Sumowanie)
                        {
                            rowVal = 0;
                            if (wiersze.ContainsKey(rowName))
                            {
                                rowVal = (decimal)wiersze[rowName];
                            }

                            row.HeaderCell.Value = rowName + "|\n" + rowVal;
                        }
                        else
                        {
                            row.HeaderCell.Value = rowName;
                        }
                    }
                }

                foreach (DataGridViewColumn col in Columns)
                {
                    colName = col.Name;

                    if (Sumowanie)
                    {
                        colVal = 0;
                        if (kolumny.ContainsKey(colName))
                        {
                            colVal = (decimal)kolumny[colName];
                        }
                        // Cutting the header at '|' before appending the total keeps repeated
                        // calls from adding a second suffix.
                        col.HeaderText = col.HeaderText.Split('|')[0] + "|\n" + colVal;
                    }
                    else
                    {
                        col.HeaderText = col.HeaderText.Split('|')[0];
                    }
                }
                obliczenia = false;
            }
        }

        /// <summary>
        /// Selects every cell in the current row with events held back, then raises a single
        /// selection change, which sums once when summing is on.
        /// </summary>
        public void ZaznaczWiersz()
        {
            if (this.CurrentCell != null)
            {
                obliczenia = true;
                foreach (DataGridViewCell dc in this.CurrentCell.OwningRow.Cells)
                {
                    dc.Selected = true;
                }
                obliczenia = false;
                OnSelectionChanged(null);
            }
        }
        /// <summary>
        /// Works like ZaznaczWiersz, but selects the current cell's column in every row.
        /// </summary>
        public void ZnaczKolumne()
        {
            if (this.CurrentCell != null)
            {
                obliczenia = true;
                foreach (DataGridViewRow row in this.Rows)
                {
                    row.Cells[this.CurrentCell.ColumnIndex].Selected = true;
                }
                obliczenia = false;
                OnSelectionChanged(null);
            }
        }
    }
}
