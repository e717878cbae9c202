/*
 * Moves documents into the target database through CDN COM sessions, taking them from a remote SQL
 * database, files or a collector, and settles order corrections against earlier documents of the
 * same party. importSchemat chooses the source by scheme type. importujZodleglejBazy loads headers
 * over remoteConn and passes them to saveNaglowkiToOptima. That method either groups headers by
 * warehouse symbol or loads each header into its own instance, can show dokForm, then calls
 * saveToOptima and runs the scheme's after-import query. saveToOptima resolves the contractor
 * through getKnt and each goods row through getTowar, creating missing ones, before it builds the
 * document. The static conn, opened by PolaczSql, and the sessions created from Program.Login are
 * shared by these calls, so PolaczSql has to succeed before any method that uses conn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using ADODB;
using CDNBase;
using CDNHeal;
using CDNHlmn;
using CDNKH;
using CDNKonfig;
using CDNTwrb1;
using DokumentLibrary;


namespace optimaEdi
{

    /// <summary>
    /// Extends dsDokument, whose Naglowki, Elements, ListaTrn, KorektaZamowienia, Faktury and
    /// FsDoKorekty tables hold the loaded rows. One instance carries one import batch or one
    /// document at a time, and methods that Clear and then Fill these tables overwrite what an
    /// earlier call left there.
    /// </summary>
    class dsDokumentOpt : dsDokument
    {

        /// <summary>
        /// Builds an ADO.NET connection string from the ADO connection properties of a CDN session
        /// and opens it into the shared static conn. Returns false when login is null or when
        /// opening throws, and in that case the error is shown in a message box. An open conn is
        /// closed before it is replaced, so a failed call leaves no open connection behind.
        /// </summary>
        public static bool PolaczSql(ILogin login)
        {
            if (login != null)
            {
                bool sukces = false;
                // The session is created only so its connection properties can be read; nothing is
                // saved through it.
                CDNBase.AdoSession Sesja = login.CreateSession();

                //Get all properties of the connection.
                String Bufor = "";
                for (int i = 0; i < Sesja.Connection.Properties.Count; i++)
                {
                    Bufor = Bufor + " Properties[" + i + "] " + Sesja.Connection.Properties[i].Name + " : " + Sesja.Connection.Properties[i].Value;
                }

                // Each value is read by its fixed position in the provider's property list. A
                // provider that exposed its properties in a different order would produce a wrong
                // connection string here.
                string dataSource = Sesja.Connection.Properties[15].Value.ToString();
                string initialCatalog = Sesja.Connection.Properties[0].Value.ToString();
                // Integrated security is chosen whenever this property holds a value other than
                // null or the empty string.
                bool integratedSecurity = (Sesja.Connection.Properties[65].Value != null && (Sesja.Connection.Properties[65].Value) != "");

                string user = Sesja.Connection.Properties[68].Value.ToString();
                string password = Sesja.Connection.Properties[66].Value.ToString();

                // With integrated security the user and password read above are left out of the
                // string; otherwise both are embedded as SQL login credentials.
                if (integratedSecurity == true)
                {
                    Bufor = "Data Source=" + dataSource + ";Initial Catalog=" + initialCatalog + ";Integrated Security=SSPI";
                }
                else
                {
                    Bufor = "Data Source=" + dataSource + ";Initial Catalog=" + initialCatalog + ";User Id = " + user + "; Password = " + password;
                }

                // The previous shared connection is closed before a new object is assigned, so any
                // caller still holding the old conn finds it closed.
                if (conn != null && conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }

                try
                {
                    conn = new SqlConnection(Bufor);
                    conn.Open();
                    sukces = true;
                }
                catch (System.Exception e)
                {
                    MessageBox.Show("Błąd :" + e.ToString());
                }

                return (sukces);
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// Adds a fixed sample goods record through a Towary collection and saves the session. The
        /// name is read back through Nazwa1 before the code and rates are set, and it is printed to
        /// the console after the save.
        /// </summary>
        protected static void DodanieTowaru(AdoSession Sesja)
        {
            //Tworzymy towar na kolekcji dzięki czemu obiekt po dodaniu jest od razu gotowy do edycji.
            var Towar = (Towary)Sesja.CreateObject("CDN.Towary", null);
            var NowyTowar = (ITowar)Towar.AddNew();
            NowyTowar.Nazwa = "Nowy towar dodany z C#";
            String nazwa = NowyTowar.Nazwa1;
            NowyTowar.Kod = "NOWY_C#";
            NowyTowar.Stawka = 22.0m;
            NowyTowar.StawkaVat = "22.00";
            NowyTowar.StawkaVatZak = "22.00";
            NowyTowar.StawkaZak = 22.0m;
            NowyTowar.JM = "SZT";
            // Save commits every object created in this session, including the new goods record.
            Sesja.Save();

            Console.WriteLine("Towar dodany: " + nazwa);
        }



        /// <summary>
        /// Returns the distinct MAG_Symbol values of all header rows in the order they are first
        /// seen. For example, headers with symbols A, B, A give [A, B], and an empty Naglowki gives
        /// an empty list. saveNaglowkiToOptima uses this list to build one document per warehouse.
        /// </summary>
        public List<string> getMagazyny()
        {
            List<string> list = new List<string>();
            foreach (NaglowkiRow nag in Naglowki)
            {
                if (!list.Contains(nag.MAG_Symbol))
                {
                    list.Add(nag.MAG_Symbol);
                }
            }

            return list;
        }


        /// <summary>
        /// To polecenie generuje warunek where dla tych dokumentów z magazynu które mają być wyeksportowane
        /// </summary>
        public string createDokNagFromDokList(string mag)
        {
            // Builds the list as "( id1, id2 )" from TrN_TrNID of the headers that have the given
            // symbol, so ids 5 and 9 give "( 5, 9 )". When Naglowki is empty the result is the
            // empty string. When there are headers but none match, the result is "(  )".
            string cond = "";
            try
            {
                if (Naglowki.Count > 0)
                {
                    cond = "( ";
                    bool pierwszy = true;
                    foreach (NaglowkiRow nag in Naglowki.Select("MAG_Symbol='" + mag + "'"))
                    {
                        if (pierwszy)
                        {
                            pierwszy = false;
                        }
                        else
                        {
                            cond = cond + ", ";
                        }
                        cond = cond + nag.TrN_TrNID;
                    }

                    cond = cond + " )";
                }
                // InvoiceMag is set on every call that gets past the loop, including calls with an
                // empty Naglowki. saveToOptima falls back to it when the scheme names no
                // warehouse.
                InvoiceMag = mag;
            }
            catch (Exception e)
            {
                // Errors are only shown to the user; the caller still gets whatever part of the
                // list was built before the failure.
                MessageBox.Show(e.Message);
            }

            return cond;
        }



        /// <summary>
        /// Runs the scheme's after-import query for one header without creating a document. It
        /// passes an ImportResoult with Numer "-brak-" and Id 0, and it does nothing when
        /// Isc_AfterQuery is empty.
        /// </summary>
        public static void ustawJakoZaimportowane(dsDokument.NaglowkiRow nag, dsSchematyImportu.ImportSchematRow schemat)
        {
            if (schemat.Isc_AfterQuery != "")
            {
                ImportResoult ir = new ImportResoult();
                ir.Numer = "-brak-";
                ir.Id = 0;
                DokumentLibrary.dsDokument.updateAfterImport(schemat.Isc_AfterQuery, nag.TrN_TrNID, schemat.Isc_Id, ir);
            }
        }


        /// <summary>
        /// Saves the loaded headers as documents in one of two modes chosen by Isc_Agregate. When
        /// it is non-zero, the elements of all headers in a warehouse are loaded into this instance
        /// and saved as one document, and the after-import query then runs for each of those
        /// headers with the same result. When it is zero, each Unchanged header is loaded into a
        /// new dsDokumentOpt and saved on its own. The conn parameter is the source connection for
        /// loading elements.
        /// </summary>
        public void saveNaglowkiToOptima(bool loguj, bool zapisz, bool EkranPosredni, dsSchematyImportu.ImportSchematRow schemat, SqlConnection conn)
        {
            Program.po.addStep("Funkcja saveNaglowkiToOptima(). czy schemat jest agregowany "+schemat.Isc_Agregate);
            if (schemat.Isc_Agregate != 0)
            {
                // The price settings are kept on this instance so every warehouse pass loads and
                // adjusts its elements with the same values.
                ZmienCeneProcent = schemat.Isc_ImpChangePriceProc;
                CenaId = schemat.Isc_ImpPrice;
                Program.po.addStep("Schemat agregowany po magazynach" + schemat.Isc_Name);
                foreach (string magN in getMagazyny())
                {
                    Program.po.addStep("Pobieraj elementy dla magazyn" + magN);
                    // The element query is filtered by the header id list for this warehouse.
                    // createDokNagFromDokList also sets InvoiceMag as it builds that list.
                    getElemFromDataBase(conn, 0, CenaId, "", createDokNagFromDokList(magN), schemat.Isc_ImpElemQuery);

                    // Runs after each element load with the scheme's Isc_ImpChangePriceProc value,
                    // so it acts only on this warehouse's freshly loaded elements.
                    ZmienCeneOProcent(ZmienCeneProcent);
                    // Set again after the load so that saveToOptima uses this warehouse symbol
                    // when the scheme names none.
                    InvoiceMag = magN;

                    {
                        // The intermediate form can cancel the save: the document is written only
                        // when dokForm reports zapisz. With EkranPosredni false the document is
                        // always written.
                        bool zrob = false;
                        if (EkranPosredni)
                        {
                            // In aggregated mode the form edits this instance directly, so any
                            // changes made in it go straight into the save below.
                            dokForm ddt = new dokForm();
                            ddt.dsDokument1 = this;
                            ddt.ShowDialog();
                            if (ddt.zapisz)
                            {
                                zrob = true;
                            }
                        }
                        else
                        {
                            zrob = true;
                        }

                        if (zrob == true)
                        {
                            dsDokument.ImportResoult ir = saveToOptima(loguj, schemat);
                            // The after-import query runs only when the save produced a document
                            // id. saveToOptima leaves Id unset when Elements is empty or when any
                            // step throws.
                            if (schemat.Isc_AfterQuery != "" && ir.Id != 0)
                            {
                                foreach (NaglowkiRow nag in Naglowki.Select("MAG_Symbol='" + magN + "'"))
                                {
                                    DokumentLibrary.dsDokument.updateAfterImport(schemat.Isc_AfterQuery, nag.TrN_TrNID, schemat.Isc_Id, ir);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Each header gets its own fresh data set, so elements of different headers never
                // mix in one document.
                foreach (NaglowkiRow nag in Naglowki)
                {
                    // Only rows still in the Unchanged state are processed; added, modified and
                    // deleted rows in Naglowki are skipped.
                    if (nag.RowState == System.Data.DataRowState.Unchanged)
                    {
                        dsDokumentOpt nowe = new dsDokumentOpt();

                        nowe.ZmienCeneProcent = schemat.Isc_ImpChangePriceProc;
                        // Reloads this header and its elements by id, using the scheme's header
                        // and element queries and its price id.
                        nowe.getFromDataBase(conn, nag.TrN_TrNID, schemat.Isc_ImpPrice, "", schemat.Isc_ImpNagQuery, schemat.Isc_ImpElemQuery);

                        bool zrob = false;
                        if (EkranPosredni)
                        {
                            dokForm ddt = new dokForm();
                            ddt.dsDokument1 = nowe;
                            ddt.ShowDialog();
                            if (ddt.zapisz)
                            {
                                zrob = true;
                                // The data set is taken back from the form after it closes, so the
                                // document saved is the one the form holds.
                                nowe = (dsDokumentOpt)ddt.dsDokument1;
                            }
                        }
                        else
                        {
                            zrob = true;
                        }

                        if (zrob == true)
                        {
                            dsDokument.ImportResoult ir = nowe.saveToOptima(loguj, schemat);
                            if (schemat.Isc_AfterQuery != "" && ir.Id != 0)
                            {
                                DokumentLibrary.dsDokument.updateAfterImport(schemat.Isc_AfterQuery, nag.TrN_TrNID, schemat.Isc_Id, ir);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Maps each element's unit of measure through the configuration's getJM and fills an empty
        /// pack unit with the mapped main unit. Nothing is done when Deserializuj returns null. A
        /// failure on one row is swallowed and the loop moves on to the next row.
        /// </summary>
        public void sprawdzJednoski()
        {
            dsKonfiguracja cfg = dsKonfiguracja.Deserializuj(dsKonfiguracja.getPath());
            if (cfg != null)
            {
                foreach (ElementsRow ele in Elements)
                {
                    try
                    {
                        ele.UnitOfMeasure = cfg.getJM(ele.UnitOfMeasure);
                        if (ele.PackItemUnitOfMeasure != null && ele.PackItemUnitOfMeasure != "")
                        {
                            ele.PackItemUnitOfMeasure = cfg.getJM(ele.PackItemUnitOfMeasure);
                        }
                        else
                        {
                            ele.PackItemUnitOfMeasure = ele.UnitOfMeasure;
                        }
                    }
                    catch (System.Exception ) { }
                }
            }
        }


        /// <summary>
        /// Gets the order-correction schemes, imports each one from the remote database with no
        /// forms, and then settles its corrections. The schemes are looked up over the shared
        /// dsDokument.conn, while the settling uses the conn passed in.
        /// </summary>
        public void pobierajZamowieniaKorektyIrealizuj(bool loguj, SqlConnection conn)
        {
            Program.po.addStep("Pobieraj i realizuj zamówienia na korekty. Pobieram schemat ");
            dsSchematyImportu.ImportSchematRow[] schematy = dsSchematyImportu.getSchematy(
                dsSchematyImportu.SchematDomyslny.ZamowieniaKorekty, dsDokument.conn);
            if (schematy == null && Properties.Settings.Default.ZamowieniaKorektySchemat != 0) //Jeśli nie udało się pobrać schematów z SQL, a jest schemat w konfiguracji użytkownika
            {
                schematy = new dsSchematyImportu.ImportSchematRow[1];
                schematy[0] = getSchematKorektaZamowien();
            }


            // With no scheme from either SQL or the settings, nothing is imported or settled.
            if (schematy != null)
            foreach (DokumentLibrary.dsSchematyImportu.ImportSchematRow schemat in schematy)
            {
                Program.po.addStep("Pobierz z odległej bazy " + schemat.Isc_Name);   
                importujZodleglejBazy(schemat, false, false);

                Program.po.addStep("Realizuj zamówienia na koremty ");
                realizujListeKorektNaZamowienie(loguj, conn, schemat);
            }
        }



        /// <summary>
        /// Turns the scheme into a WHERE fragment. The document type is always added, and the DDF
        /// id is added only when it is non-zero. For example, Isc_ImpTyp 5 with Isc_ImpDDF 0 gives
        /// " and TrN_TypDokumentu  =5 ". Check-in is requested when Isc_ImpDokCheckIn is positive.
        /// </summary>
        public void realizujListeKorektNaZamowienie(bool loguj, SqlConnection conn, DokumentLibrary.dsSchematyImportu.ImportSchematRow schemat)
        {
            string cond = " and TrN_TypDokumentu  =" + schemat.Isc_ImpTyp;

            if (schemat.Isc_ImpDDF != 0)
            {
                cond = cond + " and TrN_DDFId =" + schemat.Isc_ImpDDF;
            }
            cond = cond + " ";
            realizujListeKorektNaZamowienie(loguj, conn, cond, schemat.Isc_ImpDokCheckIn > 0);
        }


        /// <summary>
        /// Deletes unlinked rows with porzadkujZamowieniaNaKorekte, fills ListaTrn from the list
        /// query, and settles each listed order through ralizacjaKorektyZamowienia. A failure in
        /// the cleanup is only logged and the listing still runs. An exception while listing or
        /// settling ends the loop for all remaining orders.
        /// </summary>
        public void realizujListeKorektNaZamowienie(bool loguj, SqlConnection conn, string cond, bool zatwierdz)
        {
            Program.po.addMainStep("funkcja realizujListeKorektNaZamowienie() ");
            try
            {
                SqlCommand command = new SqlCommand(DokumentLibrary.dsDokument.porzadkujZamowieniaNaKorekte, conn);
                int i = command.ExecuteNonQuery();
                Program.po.addStep("Porządki w bazie usunięto " + i + " nie powiązanych wierszy");
            }
            catch (Exception exb)
            {
                Program.po.addStep("Wystąpił błąd podczas porządków " + exb);
            }
            // The list query must contain the literal text COND; every occurrence of it is
            // replaced by the fragment.
            string qur = DokumentLibrary.dsDokument.getListaZamowieniaNaKorekte.Replace("COND", cond);
            SqlDataAdapter daZam = new SqlDataAdapter(qur
                ,
                conn);

            Program.po.addMainStep("Pobieram listę korekt zamówień do realizacji ");
            Program.po.addStep(qur);
            try
            {
                // Cleared first because Fill adds rows to the table, and orders from an earlier
                // run would otherwise be settled again.
                ListaTrn.Clear();
                daZam.Fill(ListaTrn);
                Program.po.addMainStep("Ilość zamówień do realizacji  " + ListaTrn.Count);
                if (ListaTrn.Count > 0)
                {
                    foreach (ListaTrnRow nag in ListaTrn)
                    {
                        this.ralizacjaKorektyZamowienia(loguj, conn, nag.TrN_TrNId, zatwierdz);
                    }
                }
            }
            catch (Exception exb)
            {
                Program.po.addStep("Wystąpił błąd podczas pobierania listy korekt zamówień do realizacji " + exb);
            }
        }
              


        /// <summary>
        /// Settles one order correction by creating correction documents against earlier documents
        /// with the same TrN_PodId and TrN_MagZrdId. Correction lines carry in TrE_DoKorekty the
        /// quantity still needed for each goods id. Candidates are checked newest first. Each
        /// candidate that can absorb part of the need gets a correction limited to the matching
        /// lines, and the need is lowered in memory. The pairing is then recorded in
        /// CDN.KorektyZamowien. The loop stops once no line has any need left.
        /// </summary>
        public void ralizacjaKorektyZamowienia(bool loguj, SqlConnection conn, int TrNId, bool zatwierdz)
        {
            Program.po.addStep("Start ralizacjaKorektyZamowienia() TrN_Id:" + TrNId);
            if (loguj)
            {
                // When loguj is false, Program.Login must already be logged in, because the
                // session below is created from it.
                Program.LogowanieAutomatyczne();
            }
            CDNBase.AdoSession Sesja = Program.Login.CreateSession();
            // Cleared because Fill adds rows; stale lines from a previous order would otherwise
            // count toward this one.
            this.KorektaZamowienia.Clear();
            SqlDataAdapter daKorektaZam = new SqlDataAdapter(DokumentLibrary.dsDokument.getZamowienieKorekta + "  and TrE_TrNId =" + TrNId, conn);
            Program.po.addStep("Wykonuje zapytanie() " + daKorektaZam.SelectCommand.CommandText);

            try
            { daKorektaZam.Fill(KorektaZamowienia); }
            catch (Exception err)
            {
                MessageBox.Show("Błąd podczas pobierania danych " + err);
                Program.po.addStep("Błąd podczas pobierania danych " + err);
                Program.po.addStep("Query " + daKorektaZam.SelectCommand.CommandText);
            }
            // When no correction lines were loaded, the method ends here.
            if (KorektaZamowienia.Count != 0)
            {
                Program.po.addMainStep("Funkcja ralizacjaKorektyZamowienia() " + KorektaZamowienia[0].TrN_NumerPelny + " pozycji:" + KorektaZamowienia[0].TrN_NumerPelny);
                // Candidates are documents of type 302 that are not corrections, not cancelled and
                // not in the buffer, and that share the first correction line's TrN_PodId and
                // TrN_MagZrdId. All lines of one order carry the same header values, so row 0
                // stands for all of them. The newest documents come first.
                string query = " select TrN_TrNId, TrN_DataDok, TrN_NumerPelny from CDN.TraNag where   TrN_TypDokumentu = 302 and TrN_Korekta=0   and TrN_Anulowany = 0 and TrN_Bufor = 0   and TrN_PodId = " + KorektaZamowienia[0].TrN_PodId + " and TrN_MagZrdId = " + KorektaZamowienia[0].TrN_MagZrdId + " ORDER BY TrN_DataDok DESC ";

                Program.po.addStep("Pobieram faktury które nadają się do kroekty. Query  " + query);
                SqlDataAdapter faktury = new SqlDataAdapter(
                query
                ,
                conn);
                this.Faktury.Clear();
                try
                { faktury.Fill(Faktury); }
                catch (Exception err)
                {
                    MessageBox.Show("Błąd podczas pobierania danych " + err);
                    Program.po.addStep("Błąd podczas pobierania danych " + err);
                    Program.po.addStep("Query " + faktury.SelectCommand.CommandText);
                }

                Program.po.addStep("Pobieram liste faktur sprzedaży które mogą być źródłami dla korekt. Zaczynam pętle. Ilość faktur: " + Faktury.Count);
                if (Faktury.Count > 0)
                {
                    // Each candidate is checked in memory before any COM object is created, so
                    // documents that cannot help are skipped without touching the session.
                    foreach (FakturyRow fak in Faktury)
                    {
                        FsDoKorekty.Clear();
                        SqlDataAdapter faktPoz = new SqlDataAdapter(
                        DokumentLibrary.dsDokument.getFakturaPozycjeDoKorekty + " and TrE_TrNId = " + fak.TrN_TrNId
                         ,
                         conn);
                        try
                        { faktPoz.Fill(FsDoKorekty); }
                        catch (Exception err)
                        {
                            MessageBox.Show("Błąd podczas pobierania danych elementyDoKorekty " + err);
                            Program.po.addStep("Błąd podczas pobierania danych elementyDoKorekty " + err);
                            Program.po.addStep("Query elementyDoKorekty " + faktPoz.SelectCommand.CommandText);
                        }
                        Program.po.addStep("Sprawdzamy czy można skorygować fakutre " + fak.TrN_NumerPelny + ". Ilość elementów: " + FsDoKorekty.Count);
                        if (FsDoKorekty.Count > 0)
                        {
                            foreach (FsDoKorektyRow pozF in FsDoKorekty)
                            {
                                // Looks up correction lines for the same goods id that still have
                                // a non-zero need.
                                DokumentLibrary.dsDokument.KorektaZamowieniaRow[] s = (DokumentLibrary.dsDokument.KorektaZamowieniaRow[])KorektaZamowienia.Select("TrE_DoKorekty<>0 and TrE_TwrId=" + pozF.TrE_TwrId);
                                if (s.Length > 0)
                                {
                                    if (pozF.TrE_DoKorekty != 0)
                                    {
                                        // The document line's TrE_DoKorekty is negated before the
                                        // comparison. With a need of 5 and a line value of -3 the
                                        // proposal is min(5, 3) = 3. A positive line value gives a
                                        // negative proposal.
                                        double Korekta = Math.Min(s[0].TrE_DoKorekty, -pozF.TrE_DoKorekty);
                                        pozF.TrE_IloscKorektaProp = Korekta;
                                        Program.po.addMainStep("Można skorygować element:" + pozF.TrE_Lp + " twrid: " + pozF.TrE_TwrId + " koreta o " + Korekta);
                                    }
                                }
                            }
                            // The candidate is skipped when no line received a non-zero proposal.
                            if (FsDoKorekty.Select("TrE_IloscKorektaProp<>0").Length == 0)
                            {
                                Program.po.addStep("nie ma na tym dokumencie elementów, które by pasowąły do tej korkety");
                                continue;
                            }
                        }
                        else
                        {
                            Program.po.addStep("nie ma po co kontynować całkowita korekta dokumentu brak elementów");
                            continue;
                        }

                        Program.po.addMainStep("Tworze Korektę do TrNId:" + fak.TrN_NumerPelny);
                        try
                        {
                            // The loop below reads splyw.Elementy without adding any lines, so it
                            // relies on the lines that are present once OryginalID points at the
                            // candidate document.
                            var fs = (DokumentyHaMag)Sesja.CreateObject("CDN.DokumentyHaMag", null);
                            var splyw = (IDokumentHaMag)fs.AddNew();
                            int korekta = 1;
                            int fsRodzajZAM = 302;
                            // Rodzaj is the type times 1000 plus the correction flag: 302 * 1000 +
                            // 1 = 302001.
                            int fsRodzajOpt = fsRodzajZAM * 1000;

                            splyw.Rodzaj = fsRodzajOpt + korekta;
                            splyw.TypDokumentu = fsRodzajZAM;
                            splyw.Korekta = korekta;
                            splyw.OryginalID = fak.TrN_TrNId;

                            // zatwierdz comes from the scheme's Isc_ImpDokCheckIn > 0 or from the
                            // caller's flag.
                            if (zatwierdz)
                            {
                                splyw.Bufor = 0;
                            }
                            else
                            {
                                splyw.Bufor = 1;

                            }


                            // The category text names the full number of the order correction
                            // being settled, linking the new document to it.
                            splyw.KategoriaOpis = "Wygenerowany dla :" + KorektaZamowienia[0].TrN_NumerPelny;


                            // Collects the Lp of every corrected line; any line whose Lp is not in
                            // this list is deleted before saving.
                            List<int> elementy = new List<int>();

                            // The INSERT uses the text FakturaID as a placeholder, because the new
                            // document's id is known only after Sesja.Save; the placeholder is
                            // replaced at that point.
                            string insertOp = " INSERT INTO [CDN].[KorektyZamowien]  ([Kzm_TrNId],[Kzm_TrEId],[Kzm_KorId],[Kzm_KorEId],[Kzm_Ilosc]) VALUES ";
                            bool pierwszy1 = true;
                            FsDoKorektyRow fr;
                            // This second pass over the new document's lines sets the actual
                            // quantities and lowers the in-memory need. The pass above only
                            // proposed amounts.
                            for (int i = 0; i < splyw.Elementy.Count; i++)
                            {
                                var newPoz = (IElementHaMag)splyw.Elementy[i];
                                DokumentLibrary.dsDokument.KorektaZamowieniaRow[] s = (DokumentLibrary.dsDokument.KorektaZamowieniaRow[])KorektaZamowienia.Select("TrE_DoKorekty<>0 and TrE_TwrId=" + newPoz.TowarID);
                                fr = null;
                                try
                                {
                                    // When no proposal line has this Lp, the indexing exception is
                                    // swallowed and fr stays null.
                                    fr = (FsDoKorektyRow)FsDoKorekty.Select("TrE_Lp=" + newPoz.Lp)[0];
                                }
                                catch { }

                                double iloscFS = 0;
                                if (fr != null)
                                {
                                    iloscFS = fr.TrE_IloscKorektaProp;
                                }
                                if (s.Length > 0)
                                {
                                    // Only lines with a negative Ilosc are corrected, and the
                                    // amount is capped by the remaining need. For example, a need
                                    // of 5 with Ilosc -8 gives Korekta 5 and sets Ilosc to -5.
                                    if (newPoz.Ilosc < 0)
                                    {
                                        double Korekta = Math.Min(s[0].TrE_DoKorekty, -newPoz.Ilosc);
                                        newPoz.Ilosc = -Korekta;
                                        Program.po.addMainStep("Koryguje element:" + newPoz.Lp + " twr: " + newPoz.TowarKod + " koreta o " + Korekta);

                                        // Lowering the in-memory need means a later candidate
                                        // takes only the rest, and the final check can stop the
                                        // loop once nothing is left.
                                        s[0].TrE_DoKorekty = s[0].TrE_DoKorekty - Korekta;

                                        if (pierwszy1)
                                        {
                                            pierwszy1 = false;
                                        }
                                        else
                                        {
                                            insertOp = insertOp + ",";
                                        }
                                        // Each value tuple pairs the order line with the
                                        // correction line, found by the new document id and Lp.
                                        // The quantity is written with a dot decimal separator, so
                                        // 2,5 from a comma culture becomes 2.5 in the SQL.
                                        insertOp = insertOp + "( " + s[0].TrN_TrNId + ", " + s[0].TrE_TrEId + ", FakturaID , (select TrE_TrEId from CDN.TraElem where TrE_TrNId= FakturaID and TrE_Lp =" + newPoz.Lp + ") ," + Korekta.ToString().Replace(",", ".") + ")";
                                        elementy.Add(newPoz.Lp);
                                    }
                                }
                            }

                            // When no line was corrected, the session is discarded below, so
                            // nothing is saved for this candidate.
                            if (elementy.Count > 0)
                            {
                                Program.po.addMainStep("Usuwam pozycje nie korygowane");
                                // The loop walks backwards so that deleting a line does not shift
                                // the indexes still to be visited.
                                for (int i = splyw.Elementy.Count - 1; i >= 0; i--)
                                {
                                    var newPoz = (IElementHaMag)splyw.Elementy[i];
                                    if (!elementy.Contains(newPoz.Lp))
                                    {
                                        splyw.Elementy.Delete("TrE_Lp=" + newPoz.Lp);
                                    }
                                }
                                Program.po.addMainStep("Zapisuje dokument");
                                // The save has to come first so that splyw.ID holds the new
                                // document's id for the INSERT.
                                Sesja.Save();

                                insertOp = insertOp.Replace("FakturaID", splyw.ID.ToString());
                                SqlCommand command = new SqlCommand(insertOp, conn);
                                try
                                {
                                    Program.po.addMainStep("Dodanie do bazy informacji o dokonanych korektach");
                                    // A failed INSERT is shown and logged, but the correction
                                    // document stays saved and the in-memory need stays lowered.
                                    command.ExecuteScalar();
                                }
                                catch (Exception exb)
                                {
                                    MessageBox.Show("Błąd podczas update query na KorektyZamowienia " + exb);
                                    Program.po.addStep("Błąd podczas query " + exb);
                                    Program.po.addStep("Query :" + insertOp);
                                }

                                if (KorektaZamowienia.Select("TrE_DoKorekty<>0").Length == 0)
                                {
                                    //wszystkie pozycje zostały skorygowane
                                    break;
                                }
                            }
                            else
                            {
                                Program.po.addMainStep("Żadna z pozycji dokumentu nie była korygowana");
                                // A fresh session replaces the old one so that the unsaved
                                // document is not written by a later Save.
                                splyw = null;
                                Sesja = null;
                                Sesja = Program.Login.CreateSession();
                            }


                        }
                        catch (Exception exc)
                        {
                            // Any failure abandons this candidate's document by replacing the
                            // session, and the loop goes on with the next candidate. Needs lowered
                            // before the failure stay lowered.
                            Program.po.addMainStep("Błąd podczas tworzenia korekty. Tworzę nową sesje " + exc);
                            Sesja = null;
                            Sesja = Program.Login.CreateSession();
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Unpacks the scheme's document kind, type, contractor id, warehouse symbol, DDF id,
        /// check-in flag and payment form id into the full overload.
        /// </summary>
        public ImportResoult saveToOptima(Boolean loguj, dsSchematyImportu.ImportSchematRow schemat)
        {
            return this.saveToOptima(loguj, schemat.Isc_ImpRodzaj, schemat.Isc_ImpTyp, schemat.Isc_ImpKnt, schemat.Isc_ImpMag, schemat.Isc_ImpDDF, (schemat.Isc_ImpDokCheckIn > 0), schemat.Isc_ImpFpId);

        }



            /// <summary>
            /// Creates one document from Elements and returns its ID and full number. When Elements
            /// is empty or any step throws, it returns the new ImportResoult without setting Id or
            /// Numer, and errors are shown together with the last logged step. The steps run in
            /// this order: set SellerId, resolve the contractor, resolve or create every goods item
            /// and save, build the header and lines, set the buffer state, and save again. When
            /// loguj is set, the method logs in first and logs out in finally.
            /// </summary>
            public ImportResoult saveToOptima(Boolean loguj, int rodzajDokumentu, int typDokumentu, int KntId, string magazynSymbol, int DDF, bool zatwierdz, int fpId)
            {
                ImportResoult wynik = new ImportResoult();
            if (Elements.Count > 0)
            { 
                try
                {
                    if (loguj) { Program.LogowanieAutomatyczne(); }
                    // SellerId is set first so that getKnt looks the contractor up by id; a value
                    // of 0 makes it search by GLN, code and tax id instead.
                    SellerId = KntId;
                    CDNBase.AdoSession Sesja = Program.Login.CreateSession();
                    var knt = getKnt(Sesja);

                    Program.po.addStep("Ustalam Kontrahenta " + knt);

                    Program.po.addMainStep("Sprawdzam towary na dokumencie ");
                    foreach (ElementsRow eRow in Elements)
                    {
                        getTowar(eRow, Sesja, knt);
                    }

                    // Commits whatever getTowar left pending in the session before the document
                    // object is created.
                    Sesja.Save();

                    Program.po.addMainStep("Tworze Nagłówek FZ");
                    var dokHaMag = (DokumentyHaMag)Sesja.CreateObject("CDN.DokumentyHaMag", null);
                    var newDokHaMag = (IDokumentHaMag)dokHaMag.AddNew();

                    CDNBase.ICollection kolFP = (CDNBase.ICollection)Sesja.CreateObject("CDN.FormyPlatnosci", null);

                    OP_KASBOLib.FormaPlatnosci fp = null;
                    // An fpId of 0 leaves the document with its default payment form.
                    if (fpId != 0)
                    {
                        fp = (OP_KASBOLib.FormaPlatnosci)kolFP["FPl_FPlId = " + fpId];
                    }
                    // TrN_Korekta is added to the kind, so kind 1000 with TrN_Korekta 1 gives
                    // 1001.
                    newDokHaMag.Rodzaj = rodzajDokumentu + TrN_Korekta;
                    newDokHaMag.TypDokumentu = typDokumentu;


                    // A numbering definition is looked up only for non-correction documents. When
                    // the lookup throws or finds nothing, the numerator keeps its default.
                    if (DDF != 0 && TrN_Korekta == 0)
                    {
                        DefinicjaDokumentu ddt = null;
                        try
                        {
                            DefinicjeDokumentow ddts = (DefinicjeDokumentow)Sesja.CreateObject("CDN.DefinicjeDokumentow", null);
                            ddt = (DefinicjaDokumentu)ddts["DDf_DDfID =" + DDF + " and DDf_Klasa=" + typDokumentu];
                        }
                        catch { }
                        if (ddt != null)
                        {
                            OP_KASBOLib.INumerator ddtn =(OP_KASBOLib.INumerator) newDokHaMag.Numerator;
                            ddtn.DefinicjaDokumentu = ddt;
                        }
                    }



                    // OryginalID from TrN_ZwrIdOpt links a correction to its source document. The
                    // contractor is assigned below only when Korekta is 0.
                    newDokHaMag.Korekta = TrN_Korekta;
                    newDokHaMag.OryginalID = TrN_ZwrIdOpt;

                    if (knt != null && newDokHaMag.Korekta == 0)
                    {
                        Program.po.addStep("Dodaje Kontrahenta na dokument " + knt.Akronim);
                        newDokHaMag.Podmiot = ((IPodmiot)knt);
                    }

                    if (fp != null)
                    {
                        newDokHaMag.FormaPlatnosci = fp;
                    }

                    Program.po.addStep("Ustawiam daty dokumentu" + InvoiceDate);
                    newDokHaMag.DataDok = InvoiceDate;

                    Program.po.addStep("Ustawiam daty sprzedazy" + SalesDate);
                    newDokHaMag.DataSprzedazy = SalesDate;
                    // Only the log step depends on the length check; NumerObcy is assigned on
                    // every document.
                    if (InvoiceNumber.Length > 0) Program.po.addStep("Ustawiam numer obcy" + InvoiceNumber); newDokHaMag.NumerObcy = InvoiceNumber;

                    Program.po.addStep("Ustawiam data platnosci" + InvoicePaymentDueDate);
                    newDokHaMag.Termin = InvoicePaymentDueDate;

                    bool zmianaPlatnosci = false;
                    // This applies to a payment form with Termin 0 and Typ 1 whose due date
                    // differs from the document date. For such a form, automatic settlement is
                    // turned on and payment generation on save is unblocked. When the document is
                    // checked in, the totals are recomputed and the amounts due regenerated.
                    if (newDokHaMag.FormaPlatnosci.Termin == 0 && newDokHaMag.FormaPlatnosci.Typ == 1 && newDokHaMag.Termin != newDokHaMag.DataDok)
                    {
                        zmianaPlatnosci = true;
                        newDokHaMag.PlatnoscDokumentu.BlokadaGeneracjiPlatnosciPrzyZapisie = 0;
                        newDokHaMag.PlatnoscDokumentu.RozliczeniaAutomatyczne = 1;
                    }

                    // The warehouse is set only for non-corrections. A scheme symbol that is blank
                    // or equal to dsKonfiguracja.MagDef defers to InvoiceMag, which the aggregated
                    // path sets per warehouse. Quotes are doubled inside the filter.
                    if (TrN_Korekta == 0)
                    {
                        Magazyny kolMag;
                        Magazyn mag;
                        try
                        {
                            kolMag = (Magazyny)Sesja.CreateObject("CDN.Magazyny", null);
                            if (magazynSymbol.Trim() != "" && magazynSymbol.Trim() != dsKonfiguracja.MagDef)
                            {
                                mag = (Magazyn)kolMag["Mag_Symbol ='" + magazynSymbol.Trim().Replace("'", "''") + "'"];
                                newDokHaMag.MagazynZrodlowy = mag;
                            }
                            else
                            {
                                mag = (Magazyn)kolMag["Mag_Symbol ='" + InvoiceMag.Replace("'", "''") + "'"];
                                newDokHaMag.MagazynZrodlowy = mag;
                            }
                        }
                        catch (Exception e)
                        {
                            // A missing or failing warehouse lookup is only logged, and the
                            // document keeps its default warehouse.
                            Program.po.addStep("Błąd podczas szukania magazynu" + e);
                        }
                    }

                    Program.po.addStep("Dodaje pozycje na dokument");
                    var newElements = newDokHaMag.Elementy;

                    // For corrections the lines come from the original document and are matched to
                    // Elements by OrgLp. TrN_Korekta 1 replaces the quantity and 2 replaces the
                    // net price. Lines with no matching element are collected for deletion.
                    if (TrN_Korekta != 0)
                    {
                        List<int> usunac = new List<int>();
                        for (int i = 0; i < newDokHaMag.Elementy.Count; i++)
                        {
                            var newPoz = (IElementHaMag)newDokHaMag.Elementy[i];
                            ElementsRow elr = null;
                            try { elr = (ElementsRow)Elements.Select("OrgLp=" + newPoz.Lp)[0]; }
                            catch { }
                            if (elr != null)
                            {
                                if (TrN_Korekta == 1)
                                {
                                    newPoz.Ilosc = (double)elr.InvoiceQuantity;
                                }
                                else if (TrN_Korekta == 2)
                                {
                                    newPoz.CenaWWD = elr.InvoiceUnitNetPrice;
                                }
                            }
                            else
                            {
                                usunac.Add(newPoz.Lp);
                            }
                        }

                        // Deletion waits until after the loop so that the index walk over Elementy
                        // is not disturbed.
                        if (usunac.Count > 0)
                        {

                            foreach (int i in usunac)
                            {
                                newDokHaMag.Elementy.Delete("TrE_Lp=" + i);
                            }
                        }
                    }
                    else
                    {
                        // A new document gets one line per element, addressed by the OptimaKod
                        // that getTowar wrote back. A TaxRate of 0 keeps the goods item's own
                        // rate.
                        foreach (ElementsRow eRow in Elements)
                        {
                            IElementHaMag newElement = (IElementHaMag)newElements.AddNew();
                            Program.po.addStep("Dodje pozycja " + eRow.Name + "-" + eRow.OptimaKod + ", " + eRow.InvoiceQuantity + "," + eRow.NetAmount);
                            newElement.TowarKod = eRow.OptimaKod;
                            newElement.Ilosc = (double)eRow.InvoiceQuantity;
                            newElement.WartoscNetto = eRow.NetAmount;
                            if (eRow.TaxRate != 0)
                            {
                                newElement.Stawka = eRow.TaxRate;
                            }
                        }
                    }



                    Program.po.addStep("Zapis dokumentu");

                    // PrzeliczAgregaty runs before Bufor is cleared and PrzegenerujKwotyDoZaplaty
                    // runs after it, and both run only when the payment change above applied.
                    if (zatwierdz)
                    {
                        if (zmianaPlatnosci)
                        {
                            newDokHaMag.PrzeliczAgregaty(0);
                        }

                        newDokHaMag.Bufor = 0;
                        if (zmianaPlatnosci)
                        {
                            newDokHaMag.PlatnoscDokumentu.PrzegenerujKwotyDoZaplaty();
                        }
                    }
                    else
                    {
                        newDokHaMag.Bufor = 1;
                    }
                Sesja.Save();

                // ID and NumerPelny are read after Save, once the document has been written.
                wynik.Id = newDokHaMag.ID;
                wynik.Numer = newDokHaMag.NumerPelny;



                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {
                    // Shows the inner exception's message when there is one, otherwise the message
                    // of the exception itself, each prefixed with the last logged step.
                    if (comEx.InnerException != null)
                    {
                        MessageBox.Show("Ostatni krok: " + Program.po + ", Błąd: " + comEx.InnerException.Message);
                    }
                    else
                    {
                        MessageBox.Show("Ostatni krok: " + Program.po + " Błąd: " + comEx.Message);
                    }
                }
                catch (System.Exception exc)
                {
                    if (exc.InnerException != null)
                    {
                        MessageBox.Show("Ostatni krok: " + Program.po + " Błąd: " + exc.InnerException.Message);
                    }
                    else
                    {
                        MessageBox.Show("Ostatni krok: " + Program.po + " Błąd: " + exc.Message);
                    }
                }
                finally
                {
                    // Logs out in every case, including after a failure, but only when this call
                    // logged in.
                    if (loguj)
                    {
                        Program.Wylogowanie();
                    }
                }
            }
            return wynik;

        }




        /// <summary>
        /// Finds the contractor in this order: by SellerId; by GLN among active contractors; by
        /// code; by tax id with any country prefix split off, again among active contractors; and
        /// finally by the full tax id used as a code. A lookup that throws counts as not found.
        /// When nothing matches, a contractor is created from the seller fields and saved. The
        /// method returns null when SellerId finds nothing and tax id, GLN and code are all empty.
        /// </summary>
        public CDNHeal.IKontrahent getKnt(CDNBase.AdoSession Sesja)
        {
            CDNHeal.IKontrahent knt = null;
            CDNBase.ICollection kntColl = (CDNBase.ICollection)Sesja.CreateObject("CDN.Kontrahenci", null);
            // nip only decides whether the searches run at all; the searches themselves use
            // SellerTaxID.
            string nip = SellerTaxID.Replace("-", "");//Numer Nip


            if (SellerId != 0)
            {
                try
                {
                    Program.po.addStep("Szukam Kontrahenta  po ID: " + SellerId);
                    knt = (CDNHeal.IKontrahent)kntColl["Knt_KntId= " + SellerId];
                }
                catch (Exception e)
                {
                }
            }

            Program.po.addStep("Szukam Kontrahenta " + SellerName);
            // Searches run only when the id lookup found nothing and at least one of tax id, GLN
            // or code has text. A seller name on its own never starts a search or a creation.
            if (knt == null && (nip != "" || SellerILN != "" || SellerCode != ""))
            {
                // GLN and code values of a single character are not used for lookup.
                if (SellerILN.Trim().Length > 1)
                {
                    try
                    {
                        Program.po.addStep("Szukam Kontrahenta  po ILN: " + SellerILN);
                        knt = (CDNHeal.IKontrahent)kntColl["Knt_GLN= '" + SellerILN.Replace("'", "''") + "' and Knt_Nieaktywny = 0 "];
                    }
                    catch (Exception e)
                    {
                    }
                }
                if (knt == null)
                {
                    if (SellerCode.Trim().Length > 1)
                    {
                        try
                        {
                            Program.po.addStep("Szukam Kontrahenta  po Kodzie: " + SellerCode);
                            knt = (CDNHeal.IKontrahent)kntColl["Knt_Kod= '" + SellerCode.Replace("'", "''") + "'"];
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
                if (knt == null)
                {
                    // When the first digit is not at position 0, the first two characters are
                    // taken as the country. For example, "PL1234567890" gives country "PL" and
                    // taxId "1234567890". With no digit at all, or a digit at position 0, the
                    // whole value stays as taxId and the country is PL.
                    int indexTaxIDNumber = SellerTaxID.IndexOfAny(Cyfry, 0);
                    string country = "PL";
                    string taxId = SellerTaxID;

                    if (indexTaxIDNumber > 0)
                    {
                        country = SellerTaxID.Substring(0, 2);
                        taxId = SellerTaxID.Substring(2, SellerTaxID.Length - 2);
                    }

                    if (taxId.Length > 0)
                    {
                        try
                        {
                            taxId = taxId.Replace("-", "");
                            Program.po.addStep("Szukam Kontrahenta  po NIP: " + taxId);
                            knt = (CDNHeal.IKontrahent)kntColl["(Knt_NIP= '" + taxId.Replace("'", "''") + "' OR Knt_NipE= '" + taxId.Replace("'", "''") + "') and Knt_Nieaktywny = 0 "];
                        }
                        catch (Exception e)
                        {
                        }

                    }
                    // The last lookup tries the unchanged tax id as the contractor code.
                    if (knt == null && SellerTaxID.Trim().Length > 1)
                    {
                        try
                        {
                            Program.po.addStep("Szukam Kontrahenta  po Nipie: " + SellerTaxID);
                            knt = (CDNHeal.IKontrahent)kntColl["Knt_Kod= '" + SellerTaxID.Replace("'", "''") + "'"];
                        }
                        catch (Exception e)
                        {
                        }
                    }
                    if (knt == null)
                    {
                        // A contractor is created only when tax id, name or code has text. Akronim
                        // takes the code, or the tax id when there is no code. Nazwa1 takes the
                        // name, then the code, then the tax id.
                        if (SellerTaxID.Trim().Length > 0 || SellerName.Trim().Length > 0 || SellerCode.Trim().Length > 0)
                        {
                            knt = (CDNHeal.IKontrahent)kntColl.AddNew();
                            Program.po.addStep("Dodaje Kontrahenta " + SellerTaxID);
                            CDNHeal.IAdres kntAdres = knt.Adres;
                            CDNHeal.INumerNIP kntNIP = knt.NumerNIP;
                            // GetAdres fills the contractor's own address object from the seller
                            // fields.
                            GetAdres(ref kntAdres);
                            try
                            {
                                // A NIP that UstawNIP rejects is ignored, and the contractor is
                                // still created without it.
                                kntNIP.UstawNIP(country, taxId, 1);
                            }
                            catch (System.Exception )
                            {
                            }
                            if (SellerCode == "")
                            {
                                knt.Akronim = SellerTaxID;
                            }
                            else
                            {
                                knt.Akronim = SellerCode;
                            }
                            if (SellerName != "")
                            {
                                knt.Nazwa1 = SellerName;
                            }
                            else if (SellerCode != "")
                            {
                                knt.Nazwa1 = SellerCode;
                            }
                            else
                            {
                                knt.Nazwa1 = SellerTaxID;
                            }
                            knt.GLN = SellerILN;
                            knt.RachunekNr = SellerAccountNumber;
                            string nazwaPelna = knt.NazwaPelna;
                            string fp = "przelew";
                            CDNBase.ICollection kolFP = (CDNBase.ICollection)Sesja.CreateObject("CDN.FormyPlatnosci", null);
                            // The payment form "przelew" is looked up by name, and the contractor
                            // is saved at once so the document built afterwards can refer to it.
                            OP_KASBOLib.FormaPlatnosci forma = (OP_KASBOLib.FormaPlatnosci)kolFP["FPl_Nazwa = '" + fp + "'"];
                            knt.FormaPlatnosci = forma;
                            Sesja.Save();
                        }
                    }
                    Program.po.addStep("Kontrahent dodany " + SellerName);
                }
            }

            return knt;
        }


        /// <summary>
        /// The digit set is used to find where numbers begin in tax ids and street addresses.
        /// </summary>
        static readonly char[] Cyfry = new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        /// <summary>
        /// Copies the seller address into Adres and splits SellerStreetAndNumber into street, house
        /// and flat. Any exception is swallowed, and the fields already set stay as they are.
        /// Returns the same object that was passed in.
        /// </summary>
        private CDNHeal.IAdres GetAdres(ref CDNHeal.IAdres Adres)
        {
            try
            {
                if (SellerStreetAndNumber.Length > 0)
                {
                    // Splits "Street 12/3" into street "Street", house "12" and flat "/3"; the
                    // flat part keeps the slash because Substring starts at the slash itself. The
                    // house number is the last word with a digit before the slash, so "3 Maja 12"
                    // keeps the street "3 Maja".
                    int NumerLokaluIndex = SellerStreetAndNumber.IndexOf('/');
                    if (NumerLokaluIndex == -1)
                    {
                        NumerLokaluIndex = SellerStreetAndNumber.Length;
                    }
                    // Traced for "Street 12/3": the slash is at 9 and the last digit before it at
                    // 8. The space before that is at 6, so the house number starts at 7. The
                    // result is NrLokalu "/3", NrDomu "12" and Ulica "Street".
                    int OstatniaCyfra = SellerStreetAndNumber.LastIndexOfAny(Cyfry, Math.Max(NumerLokaluIndex - 1, 0));
                    int IndexOfNumberInStreet = SellerStreetAndNumber.IndexOfAny(Cyfry, SellerStreetAndNumber.LastIndexOf(' ', Math.Max(OstatniaCyfra, 0)) + 1);
                    // When no digit is found, the whole text becomes the street and the house
                    // number is empty.
                    if (IndexOfNumberInStreet == -1)
                    {
                        IndexOfNumberInStreet = SellerStreetAndNumber.Length;
                    }
                    Adres.NrLokalu = SellerStreetAndNumber.Substring(NumerLokaluIndex).Trim();

                    //Numer Domu
                    Adres.NrDomu = SellerStreetAndNumber.Substring(IndexOfNumberInStreet, (SellerStreetAndNumber.Length - IndexOfNumberInStreet) - Adres.NrLokalu.Length).Trim();

                    //Ulica
                    Adres.Ulica = SellerStreetAndNumber.Substring(0, IndexOfNumberInStreet).Trim();
                }

                Adres.KodPocztowy = SellerPostalCode;

                Adres.Kraj = SellerCountry;

                Adres.Miasto = SellerCityName;
            }
            catch (Exception e)
            {

            }
            return Adres;
        }


        /// <summary>
        /// A unit of measure is the group of type 32 with that name, created when it is missing.
        /// </summary>
        public static CDNHeal.CfgGrupa getUM(String jm, AdoSession Sesja)
        {
            return (getGrupa(jm, Sesja, 32));
        }


        /// <summary>
        /// Finds the CfgGrupa with the given type and name. When the lookup throws or returns
        /// nothing, a new group is added with Nazwa and Opis both set to the name. The new group is
        /// not saved here; it waits for the caller's Sesja.Save.
        /// </summary>
        public static CDNHeal.CfgGrupa getGrupa(String jm, AdoSession Sesja, int typ)
        {
            CDNHeal.CfgGrupy grupy = (CDNHeal.CfgGrupy)Sesja.CreateObject("CDN.CfgGrupy", null);


            //Wyszukiwanie

            CDNHeal.CfgGrupa grupa = null;
            try
            {
                grupa = (CDNHeal.CfgGrupa)grupy[
                " Gru_Typ=" + typ + " and Gru_Nazwa = '" + jm.Replace("'", "''") + "'"];
            }
            catch { }
            if (grupa == null)
            {
                grupa = (CDNHeal.CfgGrupa)grupy.AddNew();
                grupa.Typ = typ;
                grupa.Nazwa = jm;
                grupa.Opis = jm;
            }
            return (grupa);
        }


        /// <summary>
        /// Resolves the goods item for one element. It tries the EAN first, matching the EAN field,
        /// the code or the extra EAN table. Next it tries the code or the supplier code. If both
        /// fail, it creates and saves a new item. The found or created item's ID and Kod are
        /// written back to the row as OptimaId and OptimaKod, which saveToOptima uses to build the
        /// lines.
        /// </summary>
        protected static ITowar getTowar(ElementsRow eRow, AdoSession Sesja, IKontrahent knt)
        {
            // Trimming first lets a padded value such as " 123 " match a stored "123".
            eRow.EAN = eRow.EAN.Trim();
            eRow.Code = eRow.Code.Trim();

            CDNTwrb1.ITowar Towar = null;

            CDNTwrb1.Towary Towary;

            //znajdz towar
            Towary = (CDNTwrb1.Towary)Sesja.CreateObject("CDN.Towary", null);

            if (eRow.EAN != null && eRow.EAN != "")
            {
                Program.po.addStep("Szukam towaru o ean: " + eRow.EAN);
                try
                {
                    string ean = eRow.EAN.Replace("'", "''");
                    Towar = (ITowar)Towary["Twr_EAN= '" + ean + "' OR Twr_Kod = '" + ean + "' OR EXISTS ( select * from [CDN].[TwrEan] where TwE_TwrId = Twr_TwrId and TwE_EAN = '" + ean + "' )"];
                }
                catch (Exception e)
                {
                }
            }

            if (Towar == null && eRow.Code != null)
            {
                Program.po.addStep("Szukam towaru o kodzie" + eRow.Code);
                try
                {
                    string kod = eRow.Code.Replace("'", "''");
                    Towar = (ITowar)Towary["Twr_Kod= '" + kod + "' OR Twr_KodDostawcy= '" + kod + "'"];
                }
                catch (Exception e)
                {
                }
            }

            if (Towar == null)
            {
                Towar = (ITowar)Towary.AddNew();
                Towar.Nazwa = eRow.Name;
                if (knt != null) { Towar.Dostawca = knt; }
                // The code takes priority for Kod, and the EAN is used when there is no code. The
                // EANasCode setting makes the EAN the code even when a code exists.
                if (eRow.Code != null && eRow.Code != "")
                {
                    Towar.Kod = eRow.Code;
                    Towar.KodDostawcy = eRow.Code;
                }
                else
                {
                    Towar.Kod = eRow.EAN;

                }
                if (eRow.EAN != null && eRow.EAN != "")
                {
                    Towar.UstawEAN(eRow.EAN);

                    if (Properties.Settings.Default.EANasCode)
                    {
                        Towar.Kod = eRow.EAN;
                    }

                }
                // The sales VAT text is fixed here; the numeric rates are replaced only for a
                // non-zero TaxRate.
                Towar.StawkaVat = "23.00 %";
                if (eRow.TaxRate != 0)
                {
                    Towar.Stawka = eRow.TaxRate;
                    Towar.StawkaZak = eRow.TaxRate;
                }


                // getUM may add a new unit group, and it is saved together with the goods item
                // below.
                Towar.JM = getUM(eRow.UnitOfMeasure, Sesja).Nazwa;
                // Stock levels are percentages of the invoiced quantity. For example, 40 units
                // with IloscMinimalna 25 give 10. Ten units with 25 give Math.Round(2.5) = 2,
                // because Math.Round rounds halves to the even number.
                Towar.IloscMin = (int)Math.Round(eRow.InvoiceQuantity * Properties.Settings.Default.IloscMinimalna / 100, 0);
                Towar.IloscMax = (int)Math.Round(eRow.InvoiceQuantity * Properties.Settings.Default.IloscMaksymalna / 100, 0);
                Towar.IloscZam = (int)Math.Round(eRow.InvoiceQuantity * Properties.Settings.Default.ZamawiajPo / 100, 0);

                //dodaj grupę
                if (Properties.Settings.Default.GrupaDomyslnaTwrImport != "")
                {
                    // The default group becomes the main group by GIDNumer and is also added to
                    // the item's group list.
                    CDNTwrb1.ITwrGrupa grupa = dsMigracja.getGrupaTwr(Sesja, Properties.Settings.Default.GrupaDomyslnaTwrImport);
                    if (grupa != null)
                    {
                        Towar.TwGGIDNumer = grupa.GIDNumer;
                        CDNTwrb1.ITwrGrupa tg = (CDNTwrb1.ITwrGrupa)Towar.Grupy.AddNew();
                        tg.GIDNumer = grupa.GIDNumer;
                        tg.Kod = grupa.Kod;
                        tg.Nazwa = grupa.Nazwa;
                    }
                }

                //dodanie cen
                Towar.NumerCeny = Properties.Settings.Default.ImpIdCeny;
                // Every price whose name contains ZAKUP, in any letter case, receives the invoice
                // unit net price.
                foreach (CDNTwrb1.ICena cena in Towar.Ceny)
                {
                    if (cena.NazwaCeny.ToUpper().Contains("ZAKUP"))
                    {
                        cena.WartoscNetto = eRow.InvoiceUnitNetPrice;
                    }
                }

                Sesja.Save();
                Program.po.addStep("Towar dodany: " + eRow.Name);
            }
            if (Towar != null)
            {
                eRow.OptimaId = Towar.ID;
                eRow.OptimaKod = Towar.Kod;
            }
            return Towar;
        }


        /// <summary>
        /// Loads the plan scheme by the id in the settings, or the default plan scheme when that
        /// setting is 0.
        /// </summary>
        public static dsSchematyImportu.ImportSchematRow getSchematPlany()
        {
            dsSchematyImportu.ImportSchematRow schemat = null;
            int idSchematu = Properties.Settings.Default.PlanSchemat;
            if (idSchematu != 0)
            {
                schemat = dsPobieraniePlikow.getSchemat(idSchematu);
            }
            else
            {
                schemat = dsPobieraniePlikow.getSchemat(dsSchematyImportu.SchematDomyslny.Plany);
            }
            return (schemat);
        }

        /// <summary>
        /// Loads the EDI scheme the same way: by the id in the settings when it is non-zero,
        /// otherwise the default EDI scheme.
        /// </summary>
        public static dsSchematyImportu.ImportSchematRow getSchematEDI()
        {
            dsSchematyImportu.ImportSchematRow schemat = null;
            int idSchematu = Properties.Settings.Default.EDISchemat;
            if (idSchematu != 0)
            {
                schemat = dsPobieraniePlikow.getSchemat(idSchematu);
            }
            else
            {
                schemat = dsPobieraniePlikow.getSchemat(dsSchematyImportu.SchematDomyslny.EDI);
            }
            return (schemat);
        }

        /// <summary>
        /// Loads the general import scheme by the id in the settings, or the default scheme when
        /// that setting is 0.
        /// </summary>
        public static dsSchematyImportu.ImportSchematRow getSchematDomyslny()
        {
            dsSchematyImportu.ImportSchematRow schemat = null;
            int idSchematu = Properties.Settings.Default.DomyślnySchematImportu;
            if (idSchematu != 0)
            {
                schemat = dsPobieraniePlikow.getSchemat(idSchematu);
            }
            else
            {
                schemat = dsPobieraniePlikow.getSchemat(dsSchematyImportu.SchematDomyslny.Domyslny);
            }
            return (schemat);
        }

        /// <summary>
        /// Loads the order-correction scheme by the id in the settings, or the default
        /// order-correction scheme when that setting is 0.
        /// </summary>
        public static dsSchematyImportu.ImportSchematRow getSchematKorektaZamowien()
        {
            dsSchematyImportu.ImportSchematRow schemat = null;
            int idSchematu = Properties.Settings.Default.ZamowieniaKorektySchemat;
            if (idSchematu != 0)
            {
                schemat = dsPobieraniePlikow.getSchemat(idSchematu);
            }
            else
            {
                schemat = dsPobieraniePlikow.getSchemat(dsSchematyImportu.SchematDomyslny.ZamowieniaKorekty);
            }
            return (schemat);
        }

        /// <summary>
        /// Loads the collector scheme by the id in the settings, or the default collector scheme
        /// when that setting is 0.
        /// </summary>
        public static dsSchematyImportu.ImportSchematRow getSchematKolektor()
        {
            dsSchematyImportu.ImportSchematRow schemat = null;
            int idSchematu = Properties.Settings.Default.KolektorSchemat;
            if (idSchematu != 0)
            {
                schemat = dsPobieraniePlikow.getSchemat(idSchematu);
            }
            else
            {
                schemat = dsPobieraniePlikow.getSchemat(dsSchematyImportu.SchematDomyslny.Kolektor);
            }
            return (schemat);
        }


       


        /// <summary>
        /// Imports the plan scheme from the remote database with no forms, reconnects conn from
        /// Program.Login, and then runs the scheme's Isc_PreQuery through dsPlanowanie.updatePlany
        /// on that connection.
        /// </summary>
        public static void importPlany()
        {

            dsSchematyImportu.ImportSchematRow schemat = getSchematPlany();
            importujZodleglejBazy(schemat, false, false);

            dsDokumentOpt.PolaczSql(Program.Login);
            dsPlanowanie.updatePlany(conn, schemat.Isc_PreQuery);



        }

        /// <summary>
        /// Runs one scheme from start to finish. pokażForm and ekranPosredni control the dialogs,
        /// procedura enables the follow-up step, and loguj is passed on to the settling of order
        /// corrections.
        /// </summary>
        public void importSchemat(DokumentLibrary.dsSchematyImportu.ImportSchematRow schemat, bool pokażForm, bool ekranPosredni = false, bool import = true, bool procedura = true, bool loguj = false)
        {

            // Type 1 reads from a remote database, 11 to 20 from files, and 100 from the
            // collector; after that, an order-correction scheme runs order corrections and a plan
            // scheme runs plan updates.
            if (schemat.Isc_Typ == 1)
            {
                importujZodleglejBazy(schemat, pokażForm, ekranPosredni);
            }
            else if (schemat.Isc_Typ >= 11 && schemat.Isc_Typ <= 20)
            {
                dsPobieraniePlikow dp = new dsPobieraniePlikow();
                dp.ProcesujAutomat(schemat, ekranPosredni);
            }
            else if (schemat.Isc_Typ == 100)
            {
                ImportKolektor(schemat, ekranPosredni);
            }

            // Both follow-up steps reconnect conn through PolaczSql first, so they work on the
            // connection built from Program.Login after the import.
            if (procedura)
            {
                if (schemat.Isc_Default == (int)dsSchematyImportu.SchematDomyslny.ZamowieniaKorekty)
                {
                    Program.po.addStep("Realizuj zamówienia na koremty dla schematu " + schemat.Isc_Name);   
                    dsDokumentOpt.PolaczSql(Program.Login);
                    realizujListeKorektNaZamowienie(loguj, conn, schemat);
                }
                else if (schemat.Isc_Default == (int)dsSchematyImportu.SchematDomyslny.Plany)
                {
                    dsDokumentOpt.PolaczSql(Program.Login);
                    dsPlanowanie.updatePlany(conn, schemat.Isc_PreQuery);
                }
            }
        }



        /// <summary>
        /// Runs the download program unless PominKolektor is set. When the program returns 0, or
        /// was skipped, it reads the collector file into this instance, maps the units, can show
        /// dokForm, and saves one document with the scheme. A non-zero return from uruchomProgram
        /// ends the import.
        /// </summary>
        public void ImportKolektor(dsSchematyImportu.ImportSchematRow schemat, bool ekranPosredni)
        {
            SellerId = schemat.Isc_ImpKnt;
            bool ok = false;
            if (!Properties.Settings.Default.PominKolektor)
            {
                ok = (uruchomProgram(Properties.Settings.Default.downloadPath, Properties.Settings.Default.downloadFile, true) != 0);
            }
            if (!ok)
            {
                readKolektor(Properties.Settings.Default.downloadFile, 
                    Properties.Settings.Default.dowEanIdx, 
                    Properties.Settings.Default.dowQuantIdx, 
                    Properties.Settings.Default.dowPriceIdx, 
                    Properties.Settings.Default.dowNameIdx, 
                    Properties.Settings.Default.CenaWgroszach);
                sprawdzJednoski();

                bool zrob = !ekranPosredni;
                if (ekranPosredni)
                {
                    dokForm ddt = new dokForm();
                    ddt.dsDokument1 = this;
                    ddt.ShowDialog();
                    zrob = ddt.zapisz;
                }
                if (zrob == true)
                {
                    saveToOptima(false, schemat);
                }
            }
        }



        /// <summary>
        /// When the scheme has a pre query, remoteConn is connected and the query is run there
        /// first. With pokażForm, ImportZdalnyForm receives the data set and the scheme, and its
        /// Zapisz and OknaPosrednie decide whether to save and whether to show intermediate
        /// screens. Without the form, headers are loaded straight from remoteConn using the
        /// scheme's condition and query. The save goes through saveNaglowkiToOptima on remoteConn
        /// with loguj false.
        /// </summary>
        public static void importujZodleglejBazy(dsSchematyImportu.ImportSchematRow schemat, bool pokażForm, bool ekranPosredni)
        {

            if (schemat.Isc_PreQuery != null && schemat.Isc_PreQuery != "")
            {
                dsDokument.PolaczRemoteSql(schemat);
                Program.po.addStep("uruchamiam procedurę pre na zdalnej bazie" + schemat.Isc_PreQuery);
                dsPlanowanie.updatePlany(remoteConn, schemat.Isc_PreQuery);
            }

            dsDokumentOpt dd = new dsDokumentOpt();
            bool zrob = !pokażForm;
            if (pokażForm)
            {
                ImportZdalnyForm importForm = new ImportZdalnyForm();
                importForm.dsDokument1 = dd;
                importForm.schemat = schemat;
                importForm.ShowDialog();
                zrob = importForm.Zapisz;
                ekranPosredni = importForm.OknaPosrednie;
            }
            else
            {
                // The remote connection is made again here even when the pre query already
                // connected it, so the header load always starts from a fresh remoteConn.
                dsDokument.PolaczRemoteSql(schemat);
                dd.getNagFromDataBaseFiltr(remoteConn, schemat.Isc_ImpNagCond, schemat.Isc_ImpNagQuery);
            }

            if (zrob)
            {
                dd.saveNaglowkiToOptima(false, false, ekranPosredni, schemat, remoteConn);
            }
        }

    }
}
