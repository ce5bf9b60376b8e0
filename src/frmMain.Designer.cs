using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuavaRo
{
  public partial class frmMain : Form
  {
    /// <summary>
    /// Builds the form's controls; the Fachrichtung list's first entry is an empty string, allowing
    /// no specialty.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
      pnlEingangsregistrierung = new System.Windows.Forms.Panel();
      pnlEingangFelder = new System.Windows.Forms.Panel();
      dtpEingangUhrzeit = new System.Windows.Forms.DateTimePicker();
      btnPersonenliste = new System.Windows.Forms.Button();
      lblIntubiert = new System.Windows.Forms.Label();
      chkIntubiert = new System.Windows.Forms.CheckBox();
      lblFachrichtung = new System.Windows.Forms.Label();
      cboFachrichtung = new System.Windows.Forms.ComboBox();
      btnDebug = new System.Windows.Forms.Button();
      chkSofortEintragen = new System.Windows.Forms.CheckBox();
      chkAutonummer = new System.Windows.Forms.CheckBox();
      btnEingangSpeichern = new System.Windows.Forms.Button();
      btnEingangAbbrechen = new System.Windows.Forms.Button();
      lblMerkmale = new System.Windows.Forms.Label();
      txtMerkmale = new System.Windows.Forms.TextBox();
      lblSichtungskategorie = new System.Windows.Forms.Label();
      selSichtungskategorie = new System.Windows.Forms.ComboBox();
      txtGeschlecht = new System.Windows.Forms.MaskedTextBox();
      txtGeburtsdatum = new System.Windows.Forms.MaskedTextBox();
      label2 = new System.Windows.Forms.Label();
      label3 = new System.Windows.Forms.Label();
      label7 = new System.Windows.Forms.Label();
      label4 = new System.Windows.Forms.Label();
      txtPLZ = new System.Windows.Forms.TextBox();
      lblStrasse = new System.Windows.Forms.Label();
      label12 = new System.Windows.Forms.Label();
      label6 = new System.Windows.Forms.Label();
      txtStaatBundesland = new System.Windows.Forms.TextBox();
      txtStrasse = new System.Windows.Forms.TextBox();
      label11 = new System.Windows.Forms.Label();
      txtVorname = new System.Windows.Forms.TextBox();
      txtName = new System.Windows.Forms.TextBox();
      label10 = new System.Windows.Forms.Label();
      txtNummer = new System.Windows.Forms.TextBox();
      txtOrt = new System.Windows.Forms.TextBox();
      label9 = new System.Windows.Forms.Label();
      label1 = new System.Windows.Forms.Label();
      mnuMain = new System.Windows.Forms.MenuStrip();
      dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      importierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      exportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      druckenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      tscbMode = new System.Windows.Forms.ToolStripComboBox();
      extrasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      personSuchenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      cSVExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      cSVExportAllerSammelplaetzeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      cSVExportAllerRegistrierungenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      gSLnetExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      alleEinträgeExportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      neueEinträgeExportierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
      listeLeerenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      optionenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      tstbSammelplatz = new System.Windows.Forms.ToolStripTextBox();
      hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      hilfeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
      seriennummerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      infoÜberRegistrierungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      tscbBetriebsmodus = new System.Windows.Forms.ToolStripComboBox();
      lsvPersonen = new System.Windows.Forms.ListView();
      clmNummer = new System.Windows.Forms.ColumnHeader();
      clmName = new System.Windows.Forms.ColumnHeader();
      clmVorname = new System.Windows.Forms.ColumnHeader();
      clmEingang = new System.Windows.Forms.ColumnHeader();
      clmAusgang = new System.Windows.Forms.ColumnHeader();
      clmSammelplatz = new System.Windows.Forms.ColumnHeader();
      clmSichtungskategorie = new System.Windows.Forms.ColumnHeader();
      clmFachrichtung = new System.Windows.Forms.ColumnHeader();
      clmTransportmittel = new System.Windows.Forms.ColumnHeader();
      clmZielort = new System.Windows.Forms.ColumnHeader();
      cmsPersonenliste = new System.Windows.Forms.ContextMenuStrip(components);
      ausgangBuchenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
      löschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      pnlStatus = new System.Windows.Forms.Panel();
      lblStatusTransportiertLeichtVerletzt = new System.Windows.Forms.Label();
      lblStatusTransportiertSchwerVerletzt = new System.Windows.Forms.Label();
      lblStatusAktuellLeichtVerletzt = new System.Windows.Forms.Label();
      lblStatusGesamtLeichtVerletzt = new System.Windows.Forms.Label();
      lblStatusAktuellSchwerVerletzt = new System.Windows.Forms.Label();
      lblStatusGesamtSchwerVerletzt = new System.Windows.Forms.Label();
      lblStatusTransportiertBetreuung = new System.Windows.Forms.Label();
      lblStatusTransportiertTot = new System.Windows.Forms.Label();
      lblStatusTransportiert4 = new System.Windows.Forms.Label();
      lblStatusTransportiert3 = new System.Windows.Forms.Label();
      lblStatusTransportiert2 = new System.Windows.Forms.Label();
      lblStatusTransportiert1 = new System.Windows.Forms.Label();
      lblStatusTransportiert = new System.Windows.Forms.Label();
      label22 = new System.Windows.Forms.Label();
      panel1 = new System.Windows.Forms.Panel();
      lblFehlerOnline = new System.Windows.Forms.Label();
      lblNetzwerk = new System.Windows.Forms.Label();
      ctxNetzwerk = new System.Windows.Forms.ContextMenuStrip(components);
      multicastNeuVerbindenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      multicastNetzwerkWechselnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      manuelleNetzwerkverbindungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      lblEntschluesselungsfehler = new System.Windows.Forms.Label();
      lblStatusWeiblich = new System.Windows.Forms.Label();
      lblStatusMaennlich = new System.Windows.Forms.Label();
      lblStatusWeiblichTitel = new System.Windows.Forms.Label();
      lblStatusMaennlichTitel = new System.Windows.Forms.Label();
      lblStatusAktuellBetreuung = new System.Windows.Forms.Label();
      lblStatusGesamtBetreuung = new System.Windows.Forms.Label();
      lblStatusAktuellTot = new System.Windows.Forms.Label();
      lblStatusAktuell4 = new System.Windows.Forms.Label();
      lblStatusAktuell3 = new System.Windows.Forms.Label();
      lblStatusAktuell2 = new System.Windows.Forms.Label();
      lblStatusAktuell1 = new System.Windows.Forms.Label();
      lblStatusGesamtTot = new System.Windows.Forms.Label();
      lblStatusGesamt4 = new System.Windows.Forms.Label();
      lblStatusGesamt3 = new System.Windows.Forms.Label();
      lblStatusGesamt2 = new System.Windows.Forms.Label();
      lblStatusGesamt1 = new System.Windows.Forms.Label();
      lblStatusAktuell = new System.Windows.Forms.Label();
      lblTitelStatusAktuell = new System.Windows.Forms.Label();
      lblStatusGesamt = new System.Windows.Forms.Label();
      label5 = new System.Windows.Forms.Label();
      pnlAusregistierung = new System.Windows.Forms.Panel();
      pnlAusgangFelder = new System.Windows.Forms.Panel();
      dtpAusgangUhrzeit = new System.Windows.Forms.DateTimePicker();
      lblAusgangUhrzeit = new System.Windows.Forms.Label();
      btnAusgangAbbrechen = new System.Windows.Forms.Button();
      lblAusgangFachrichtungTitel = new System.Windows.Forms.Label();
      lblAusgangIntubiertTitel = new System.Windows.Forms.Label();
      lblAusgangSichtungskategorieTitel = new System.Windows.Forms.Label();
      cboZielkrankenhaus = new System.Windows.Forms.ComboBox();
      lblAusgangSichtung = new System.Windows.Forms.Label();
      lblAusgangFachrichtung = new System.Windows.Forms.Label();
      lblAusgangIntubiert = new System.Windows.Forms.Label();
      cboTransportmittel = new System.Windows.Forms.ComboBox();
      lblAusgangNummer = new System.Windows.Forms.Label();
      lblZielkrankenhaus = new System.Windows.Forms.Label();
      txtAusgangNummer = new System.Windows.Forms.TextBox();
      lblTransportmittel = new System.Windows.Forms.Label();
      btnAustragen = new System.Windows.Forms.Button();
      label13 = new System.Windows.Forms.Label();
      tmrPing = new System.Windows.Forms.Timer(components);
      tmrDatenabgleich = new System.Windows.Forms.Timer(components);
      sfdExport = new System.Windows.Forms.SaveFileDialog();
      ofdImport = new System.Windows.Forms.OpenFileDialog();
      sfdCsvExport = new System.Windows.Forms.SaveFileDialog();
      tmrDebug = new System.Windows.Forms.Timer(components);
      ttIpAdressen = new System.Windows.Forms.ToolTip(components);
      tmrOnline = new System.Windows.Forms.Timer(components);
      tmrHeartbeat = new System.Windows.Forms.Timer(components);
      pnlEingangsregistrierung.SuspendLayout();
      pnlEingangFelder.SuspendLayout();
      mnuMain.SuspendLayout();
      cmsPersonenliste.SuspendLayout();
      pnlStatus.SuspendLayout();
      panel1.SuspendLayout();
      ctxNetzwerk.SuspendLayout();
      pnlAusregistierung.SuspendLayout();
      pnlAusgangFelder.SuspendLayout();
      SuspendLayout();
      // 
      // pnlEingangsregistrierung
      // 
      pnlEingangsregistrierung.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      pnlEingangsregistrierung.Controls.Add(pnlEingangFelder);
      pnlEingangsregistrierung.Controls.Add(label1);
      pnlEingangsregistrierung.Dock = System.Windows.Forms.DockStyle.Top;
      pnlEingangsregistrierung.Location = new System.Drawing.Point(0, 31);
      pnlEingangsregistrierung.Name = "pnlEingangsregistrierung";
      pnlEingangsregistrierung.Size = new System.Drawing.Size(1000, 249);
      pnlEingangsregistrierung.TabIndex = 1;
      // 
      // pnlEingangFelder
      // 
      pnlEingangFelder.Anchor = System.Windows.Forms.AnchorStyles.Top;
      pnlEingangFelder.BackColor = System.Drawing.Color.Transparent;
      pnlEingangFelder.Controls.Add(dtpEingangUhrzeit);
      pnlEingangFelder.Controls.Add(btnPersonenliste);
      pnlEingangFelder.Controls.Add(lblIntubiert);
      pnlEingangFelder.Controls.Add(chkIntubiert);
      pnlEingangFelder.Controls.Add(lblFachrichtung);
      pnlEingangFelder.Controls.Add(cboFachrichtung);
      pnlEingangFelder.Controls.Add(btnDebug);
      pnlEingangFelder.Controls.Add(chkSofortEintragen);
      pnlEingangFelder.Controls.Add(chkAutonummer);
      pnlEingangFelder.Controls.Add(btnEingangSpeichern);
      pnlEingangFelder.Controls.Add(btnEingangAbbrechen);
      pnlEingangFelder.Controls.Add(lblMerkmale);
      pnlEingangFelder.Controls.Add(txtMerkmale);
      pnlEingangFelder.Controls.Add(lblSichtungskategorie);
      pnlEingangFelder.Controls.Add(selSichtungskategorie);
      pnlEingangFelder.Controls.Add(txtGeschlecht);
      pnlEingangFelder.Controls.Add(txtGeburtsdatum);
      pnlEingangFelder.Controls.Add(label2);
      pnlEingangFelder.Controls.Add(label3);
      pnlEingangFelder.Controls.Add(label7);
      pnlEingangFelder.Controls.Add(label4);
      pnlEingangFelder.Controls.Add(txtPLZ);
      pnlEingangFelder.Controls.Add(lblStrasse);
      pnlEingangFelder.Controls.Add(label12);
      pnlEingangFelder.Controls.Add(label6);
      pnlEingangFelder.Controls.Add(txtStaatBundesland);
      pnlEingangFelder.Controls.Add(txtStrasse);
      pnlEingangFelder.Controls.Add(label11);
      pnlEingangFelder.Controls.Add(txtVorname);
      pnlEingangFelder.Controls.Add(txtName);
      pnlEingangFelder.Controls.Add(label10);
      pnlEingangFelder.Controls.Add(txtNummer);
      pnlEingangFelder.Controls.Add(txtOrt);
      pnlEingangFelder.Controls.Add(label9);
      pnlEingangFelder.Location = new System.Drawing.Point(88, 29);
      pnlEingangFelder.Name = "pnlEingangFelder";
      pnlEingangFelder.Size = new System.Drawing.Size(824, 215);
      pnlEingangFelder.TabIndex = 19;
      // 
      // dtpEingangUhrzeit
      // 
      dtpEingangUhrzeit.CustomFormat = "dd.MM.yyyy HH:mm";
      dtpEingangUhrzeit.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      dtpEingangUhrzeit.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      dtpEingangUhrzeit.Location = new System.Drawing.Point(159, 51);
      dtpEingangUhrzeit.Name = "dtpEingangUhrzeit";
      dtpEingangUhrzeit.ShowUpDown = true;
      dtpEingangUhrzeit.Size = new System.Drawing.Size(180, 29);
      dtpEingangUhrzeit.TabIndex = 1;
      dtpEingangUhrzeit.TabStop = false;
      // 
      // btnPersonenliste
      // 
      btnPersonenliste.Location = new System.Drawing.Point(656, 144);
      btnPersonenliste.Name = "btnPersonenliste";
      btnPersonenliste.Size = new System.Drawing.Size(75, 23);
      btnPersonenliste.TabIndex = 37;
      btnPersonenliste.Text = "Personenliste";
      btnPersonenliste.UseVisualStyleBackColor = true;
      btnPersonenliste.Visible = false;
      btnPersonenliste.Click += btnPersonenliste_Click;
      // 
      // lblIntubiert
      // 
      lblIntubiert.AutoSize = true;
      lblIntubiert.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblIntubiert.Location = new System.Drawing.Point(394, 149);
      lblIntubiert.Name = "lblIntubiert";
      lblIntubiert.Size = new System.Drawing.Size(68, 18);
      lblIntubiert.TabIndex = 36;
      lblIntubiert.Text = "Intubiert";
      lblIntubiert.Visible = false;
      // 
      // chkIntubiert
      // 
      chkIntubiert.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      chkIntubiert.Location = new System.Drawing.Point(419, 179);
      chkIntubiert.Name = "chkIntubiert";
      chkIntubiert.Size = new System.Drawing.Size(18, 14);
      chkIntubiert.TabIndex = 12;
      chkIntubiert.UseVisualStyleBackColor = true;
      chkIntubiert.Visible = false;
      chkIntubiert.KeyDown += Eingang_KeyDown;
      // 
      // lblFachrichtung
      // 
      lblFachrichtung.AutoSize = true;
      lblFachrichtung.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblFachrichtung.Location = new System.Drawing.Point(167, 149);
      lblFachrichtung.Name = "lblFachrichtung";
      lblFachrichtung.Size = new System.Drawing.Size(105, 18);
      lblFachrichtung.TabIndex = 34;
      lblFachrichtung.Text = "Fachrichtung";
      lblFachrichtung.Visible = false;
      // 
      // cboFachrichtung
      // 
      cboFachrichtung.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      cboFachrichtung.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      cboFachrichtung.DropDownWidth = 320;
      cboFachrichtung.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      cboFachrichtung.FormattingEnabled = true;
      cboFachrichtung.Items.AddRange(new object[] { "", "Allgemeinchirurgie", "Augenheilkunde", "Chirurgie", "Dermatologie", "Endokrinologie", "Gastroenterologie", "Geburtshilfe", "Gefäßchirurgie", "Gerontopsychiatrie", "Hämatologie", "Handchirurgie", "Infektionsbett", "Innere Medizin", "Kardiologie", "Kinderchirurgie", "Mund-Kiefer-Gesichtschirurgie", "Nephrologie", "Neurochirurgie", "Neurologie", "Nuklearmedizin", "Onkologie", "Orthopädie", "Pädiatrie", "Perinatalzentrum", "Plastische Chirurgie", "Pneumologie", "Psychiatrie", "PTCA-Labor", "Stroke-Unit", "Thorax- und Kardiovascularchirurgie", "Unfallchirurgie", "Urologie", "Visceralchirurgie" });
      cboFachrichtung.Location = new System.Drawing.Point(170, 170);
      cboFachrichtung.Name = "cboFachrichtung";
      cboFachrichtung.Size = new System.Drawing.Size(214, 32);
      cboFachrichtung.TabIndex = 11;
      cboFachrichtung.Visible = false;
      cboFachrichtung.KeyDown += Eingang_KeyDown;
      // 
      // btnDebug
      // 
      btnDebug.Location = new System.Drawing.Point(737, 144);
      btnDebug.Name = "btnDebug";
      btnDebug.Size = new System.Drawing.Size(75, 23);
      btnDebug.TabIndex = 25;
      btnDebug.Text = "Debug 500";
      btnDebug.UseVisualStyleBackColor = true;
      btnDebug.Visible = false;
      btnDebug.Click += btnDebug_Click;
      // 
      // chkSofortEintragen
      // 
      chkSofortEintragen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      chkSofortEintragen.AutoSize = true;
      chkSofortEintragen.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      chkSofortEintragen.Location = new System.Drawing.Point(10, 178);
      chkSofortEintragen.Name = "chkSofortEintragen";
      chkSofortEintragen.Size = new System.Drawing.Size(244, 22);
      chkSofortEintragen.TabIndex = 15;
      chkSofortEintragen.TabStop = false;
      chkSofortEintragen.Text = "Bei Nummer sofort eintragen";
      chkSofortEintragen.UseVisualStyleBackColor = true;
      chkSofortEintragen.Click += chkSofortEintragen_Click;
      // 
      // chkAutonummer
      // 
      chkAutonummer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      chkAutonummer.AutoSize = true;
      chkAutonummer.BackColor = System.Drawing.Color.Transparent;
      chkAutonummer.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      chkAutonummer.Location = new System.Drawing.Point(10, 152);
      chkAutonummer.Name = "chkAutonummer";
      chkAutonummer.Size = new System.Drawing.Size(261, 22);
      chkAutonummer.TabIndex = 14;
      chkAutonummer.TabStop = false;
      chkAutonummer.Text = "Nummer automatisch vergeben";
      chkAutonummer.UseVisualStyleBackColor = false;
      chkAutonummer.Click += chkAutonummer_Click;
      // 
      // btnEingangSpeichern
      // 
      btnEingangSpeichern.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      btnEingangSpeichern.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      btnEingangSpeichern.Location = new System.Drawing.Point(514, 167);
      btnEingangSpeichern.Name = "btnEingangSpeichern";
      btnEingangSpeichern.Size = new System.Drawing.Size(136, 33);
      btnEingangSpeichern.TabIndex = 14;
      btnEingangSpeichern.Text = "Speichern";
      btnEingangSpeichern.UseVisualStyleBackColor = true;
      btnEingangSpeichern.Click += btnEingangSpeichern_Click;
      // 
      // btnEingangAbbrechen
      // 
      btnEingangAbbrechen.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      btnEingangAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      btnEingangAbbrechen.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      btnEingangAbbrechen.Location = new System.Drawing.Point(676, 167);
      btnEingangAbbrechen.Name = "btnEingangAbbrechen";
      btnEingangAbbrechen.Size = new System.Drawing.Size(136, 33);
      btnEingangAbbrechen.TabIndex = 15;
      btnEingangAbbrechen.Text = "Abbrechen";
      btnEingangAbbrechen.UseVisualStyleBackColor = true;
      btnEingangAbbrechen.Click += btnEingangAbbrechen_Click;
      // 
      // lblMerkmale
      // 
      lblMerkmale.AutoSize = true;
      lblMerkmale.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblMerkmale.Location = new System.Drawing.Point(472, 149);
      lblMerkmale.Name = "lblMerkmale";
      lblMerkmale.Size = new System.Drawing.Size(127, 18);
      lblMerkmale.TabIndex = 27;
      lblMerkmale.Text = "Pers. Merkmale";
      lblMerkmale.Visible = false;
      // 
      // txtMerkmale
      // 
      txtMerkmale.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtMerkmale.Location = new System.Drawing.Point(475, 172);
      txtMerkmale.Name = "txtMerkmale";
      txtMerkmale.Size = new System.Drawing.Size(334, 29);
      txtMerkmale.TabIndex = 13;
      txtMerkmale.Visible = false;
      txtMerkmale.KeyDown += Eingang_KeyDown;
      // 
      // lblSichtungskategorie
      // 
      lblSichtungskategorie.AutoSize = true;
      lblSichtungskategorie.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblSichtungskategorie.Location = new System.Drawing.Point(7, 149);
      lblSichtungskategorie.Name = "lblSichtungskategorie";
      lblSichtungskategorie.Size = new System.Drawing.Size(152, 18);
      lblSichtungskategorie.TabIndex = 24;
      lblSichtungskategorie.Text = "Sichtungskategorie";
      lblSichtungskategorie.Visible = false;
      // 
      // selSichtungskategorie
      // 
      selSichtungskategorie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      selSichtungskategorie.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      selSichtungskategorie.FormattingEnabled = true;
      selSichtungskategorie.Location = new System.Drawing.Point(10, 170);
      selSichtungskategorie.Name = "selSichtungskategorie";
      selSichtungskategorie.Size = new System.Drawing.Size(150, 32);
      selSichtungskategorie.TabIndex = 10;
      selSichtungskategorie.Visible = false;
      selSichtungskategorie.KeyDown += Eingang_KeyDown;
      // 
      // txtGeschlecht
      // 
      txtGeschlecht.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtGeschlecht.Location = new System.Drawing.Point(722, 51);
      txtGeschlecht.Mask = "<L";
      txtGeschlecht.Name = "txtGeschlecht";
      txtGeschlecht.RejectInputOnFirstFailure = true;
      txtGeschlecht.Size = new System.Drawing.Size(90, 29);
      txtGeschlecht.TabIndex = 5;
      txtGeschlecht.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      txtGeschlecht.KeyDown += Eingang_KeyDown;
      txtGeschlecht.KeyUp += txtGeschlecht_KeyUp;
      // 
      // txtGeburtsdatum
      // 
      txtGeburtsdatum.BeepOnError = true;
      txtGeburtsdatum.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtGeburtsdatum.Location = new System.Drawing.Point(605, 51);
      txtGeburtsdatum.Mask = "00/00/0000";
      txtGeburtsdatum.Name = "txtGeburtsdatum";
      txtGeburtsdatum.Size = new System.Drawing.Size(111, 29);
      txtGeburtsdatum.TabIndex = 4;
      txtGeburtsdatum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      txtGeburtsdatum.ValidatingType = typeof(System.DateTime);
      txtGeburtsdatum.KeyDown += Eingang_KeyDown;
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label2.Location = new System.Drawing.Point(7, 30);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(72, 18);
      label2.TabIndex = 2;
      label2.Text = "Nummer";
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label3.Location = new System.Drawing.Point(342, 30);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(52, 18);
      label3.TabIndex = 3;
      label3.Text = "Name";
      // 
      // label7
      // 
      label7.AutoSize = true;
      label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label7.Location = new System.Drawing.Point(719, 30);
      label7.Name = "label7";
      label7.Size = new System.Drawing.Size(93, 18);
      label7.TabIndex = 18;
      label7.Text = "Geschlecht";
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label4.Location = new System.Drawing.Point(472, 30);
      label4.Name = "label4";
      label4.Size = new System.Drawing.Size(75, 18);
      label4.TabIndex = 4;
      label4.Text = "Vorname";
      // 
      // txtPLZ
      // 
      txtPLZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtPLZ.Location = new System.Drawing.Point(345, 110);
      txtPLZ.Name = "txtPLZ";
      txtPLZ.Size = new System.Drawing.Size(61, 29);
      txtPLZ.TabIndex = 7;
      txtPLZ.KeyDown += Eingang_KeyDown;
      // 
      // lblStrasse
      // 
      lblStrasse.AutoSize = true;
      lblStrasse.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStrasse.Location = new System.Drawing.Point(7, 89);
      lblStrasse.Name = "lblStrasse";
      lblStrasse.Size = new System.Drawing.Size(58, 18);
      lblStrasse.TabIndex = 5;
      lblStrasse.Text = "Straße";
      // 
      // label12
      // 
      label12.AutoSize = true;
      label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label12.Location = new System.Drawing.Point(342, 89);
      label12.Name = "label12";
      label12.Size = new System.Drawing.Size(38, 18);
      label12.TabIndex = 16;
      label12.Text = "PLZ";
      // 
      // label6
      // 
      label6.AutoSize = true;
      label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label6.Location = new System.Drawing.Point(409, 89);
      label6.Name = "label6";
      label6.Size = new System.Drawing.Size(32, 18);
      label6.TabIndex = 6;
      label6.Text = "Ort";
      // 
      // txtStaatBundesland
      // 
      txtStaatBundesland.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtStaatBundesland.Location = new System.Drawing.Point(605, 110);
      txtStaatBundesland.Name = "txtStaatBundesland";
      txtStaatBundesland.Size = new System.Drawing.Size(207, 29);
      txtStaatBundesland.TabIndex = 9;
      txtStaatBundesland.KeyDown += Eingang_KeyDown;
      // 
      // txtStrasse
      // 
      txtStrasse.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtStrasse.Location = new System.Drawing.Point(10, 110);
      txtStrasse.Name = "txtStrasse";
      txtStrasse.Size = new System.Drawing.Size(329, 29);
      txtStrasse.TabIndex = 6;
      txtStrasse.KeyDown += Eingang_KeyDown;
      // 
      // label11
      // 
      label11.AutoSize = true;
      label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label11.Location = new System.Drawing.Point(602, 89);
      label11.Name = "label11";
      label11.Size = new System.Drawing.Size(139, 18);
      label11.TabIndex = 14;
      label11.Text = "Staat/Bundesland";
      // 
      // txtVorname
      // 
      txtVorname.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtVorname.Location = new System.Drawing.Point(475, 51);
      txtVorname.Name = "txtVorname";
      txtVorname.Size = new System.Drawing.Size(124, 29);
      txtVorname.TabIndex = 3;
      txtVorname.KeyDown += Eingang_KeyDown;
      // 
      // txtName
      // 
      txtName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtName.Location = new System.Drawing.Point(345, 51);
      txtName.Name = "txtName";
      txtName.Size = new System.Drawing.Size(124, 29);
      txtName.TabIndex = 2;
      txtName.KeyDown += Eingang_KeyDown;
      // 
      // label10
      // 
      label10.AutoSize = true;
      label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label10.Location = new System.Drawing.Point(602, 30);
      label10.Name = "label10";
      label10.Size = new System.Drawing.Size(114, 18);
      label10.TabIndex = 12;
      label10.Text = "Geburtsdatum";
      // 
      // txtNummer
      // 
      txtNummer.BackColor = System.Drawing.Color.Wheat;
      txtNummer.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtNummer.Location = new System.Drawing.Point(10, 51);
      txtNummer.Name = "txtNummer";
      txtNummer.Size = new System.Drawing.Size(143, 29);
      txtNummer.TabIndex = 0;
      txtNummer.KeyDown += txtNummer_KeyDown;
      txtNummer.Leave += txtNummer_Leave;
      // 
      // txtOrt
      // 
      txtOrt.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtOrt.Location = new System.Drawing.Point(412, 110);
      txtOrt.Name = "txtOrt";
      txtOrt.Size = new System.Drawing.Size(187, 29);
      txtOrt.TabIndex = 8;
      txtOrt.KeyDown += Eingang_KeyDown;
      // 
      // label9
      // 
      label9.AutoSize = true;
      label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label9.Location = new System.Drawing.Point(156, 30);
      label9.Name = "label9";
      label9.Size = new System.Drawing.Size(62, 18);
      label9.TabIndex = 8;
      label9.Text = "Uhrzeit";
      // 
      // label1
      // 
      label1.BackColor = System.Drawing.Color.DimGray;
      label1.Dock = System.Windows.Forms.DockStyle.Top;
      label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label1.ForeColor = System.Drawing.Color.White;
      label1.Location = new System.Drawing.Point(0, 0);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(998, 27);
      label1.TabIndex = 1;
      label1.Text = "Neue Person registrieren";
      label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // mnuMain
      // 
      mnuMain.Font = new System.Drawing.Font("Tahoma", 8.25F);
      mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { dateiToolStripMenuItem, tscbMode, extrasToolStripMenuItem, tstbSammelplatz, hilfeToolStripMenuItem, tscbBetriebsmodus });
      mnuMain.Location = new System.Drawing.Point(0, 0);
      mnuMain.Name = "mnuMain";
      mnuMain.Size = new System.Drawing.Size(1000, 31);
      mnuMain.TabIndex = 4;
      mnuMain.Text = "menuStrip1";
      // 
      // dateiToolStripMenuItem
      // 
      dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { importierenToolStripMenuItem, exportierenToolStripMenuItem, toolStripMenuItem4, druckenToolStripMenuItem, toolStripMenuItem1, beendenToolStripMenuItem });
      dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
      dateiToolStripMenuItem.Size = new System.Drawing.Size(44, 27);
      dateiToolStripMenuItem.Text = "Datei";
      // 
      // importierenToolStripMenuItem
      // 
      importierenToolStripMenuItem.Name = "importierenToolStripMenuItem";
      importierenToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control;
      importierenToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
      importierenToolStripMenuItem.Text = "Öffnen...";
      importierenToolStripMenuItem.Click += importierenToolStripMenuItem_Click;
      // 
      // exportierenToolStripMenuItem
      // 
      exportierenToolStripMenuItem.Name = "exportierenToolStripMenuItem";
      exportierenToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
      exportierenToolStripMenuItem.Text = "Speichern unter...";
      exportierenToolStripMenuItem.Click += exportierenToolStripMenuItem_Click;
      // 
      // toolStripMenuItem4
      // 
      toolStripMenuItem4.Name = "toolStripMenuItem4";
      toolStripMenuItem4.Size = new System.Drawing.Size(160, 6);
      // 
      // druckenToolStripMenuItem
      // 
      druckenToolStripMenuItem.Name = "druckenToolStripMenuItem";
      druckenToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Control;
      druckenToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
      druckenToolStripMenuItem.Text = "Drucken";
      druckenToolStripMenuItem.Click += druckenToolStripMenuItem_Click;
      // 
      // toolStripMenuItem1
      // 
      toolStripMenuItem1.Name = "toolStripMenuItem1";
      toolStripMenuItem1.Size = new System.Drawing.Size(160, 6);
      // 
      // beendenToolStripMenuItem
      // 
      beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
      beendenToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
      beendenToolStripMenuItem.Text = "Beenden";
      beendenToolStripMenuItem.Click += beendenToolStripMenuItem_Click;
      // 
      // tscbMode
      // 
      tscbMode.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      tscbMode.BackColor = System.Drawing.Color.Wheat;
      tscbMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      tscbMode.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
      tscbMode.Name = "tscbMode";
      tscbMode.Size = new System.Drawing.Size(150, 27);
      tscbMode.SelectedIndexChanged += tscbMode_SelectedIndexChanged;
      // 
      // extrasToolStripMenuItem
      // 
      extrasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { personSuchenToolStripMenuItem, toolStripMenuItem2, cSVExportToolStripMenuItem, cSVExportAllerSammelplaetzeToolStripMenuItem, cSVExportAllerRegistrierungenToolStripMenuItem, gSLnetExportToolStripMenuItem, toolStripMenuItem5, listeLeerenToolStripMenuItem, optionenToolStripMenuItem });
      extrasToolStripMenuItem.Name = "extrasToolStripMenuItem";
      extrasToolStripMenuItem.Size = new System.Drawing.Size(50, 27);
      extrasToolStripMenuItem.Text = "Extras";
      // 
      // personSuchenToolStripMenuItem
      // 
      personSuchenToolStripMenuItem.Name = "personSuchenToolStripMenuItem";
      personSuchenToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control;
      personSuchenToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
      personSuchenToolStripMenuItem.Text = "Person suchen...";
      personSuchenToolStripMenuItem.Click += personSuchenToolStripMenuItem_Click;
      // 
      // toolStripMenuItem2
      // 
      toolStripMenuItem2.Name = "toolStripMenuItem2";
      toolStripMenuItem2.Size = new System.Drawing.Size(239, 6);
      // 
      // cSVExportToolStripMenuItem
      // 
      cSVExportToolStripMenuItem.Name = "cSVExportToolStripMenuItem";
      cSVExportToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
      cSVExportToolStripMenuItem.Text = "CSV Export...";
      cSVExportToolStripMenuItem.Click += cSVExportToolStripMenuItem_Click;
      // 
      // cSVExportAllerSammelplaetzeToolStripMenuItem
      // 
      cSVExportAllerSammelplaetzeToolStripMenuItem.Name = "cSVExportAllerSammelplaetzeToolStripMenuItem";
      cSVExportAllerSammelplaetzeToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
      cSVExportAllerSammelplaetzeToolStripMenuItem.Text = "CSV Export aller Sammelplätze...";
      cSVExportAllerSammelplaetzeToolStripMenuItem.Click += cSVExportAllerSammelplaetzeToolStripMenuItem_Click;
      // 
      // cSVExportAllerRegistrierungenToolStripMenuItem
      // 
      cSVExportAllerRegistrierungenToolStripMenuItem.Name = "cSVExportAllerRegistrierungenToolStripMenuItem";
      cSVExportAllerRegistrierungenToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
      cSVExportAllerRegistrierungenToolStripMenuItem.Text = "CSV Export aller Registrierungen...";
      cSVExportAllerRegistrierungenToolStripMenuItem.Click += cSVExportAllerRegistrierungenToolStripMenuItem_Click;
      // 
      // gSLnetExportToolStripMenuItem
      // 
      gSLnetExportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { alleEinträgeExportierenToolStripMenuItem, neueEinträgeExportierenToolStripMenuItem });
      gSLnetExportToolStripMenuItem.Name = "gSLnetExportToolStripMenuItem";
      gSLnetExportToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
      gSLnetExportToolStripMenuItem.Text = "GSL.net Export";
      gSLnetExportToolStripMenuItem.Click += gSLnetExportToolStripMenuItem_Click;
      // 
      // alleEinträgeExportierenToolStripMenuItem
      // 
      alleEinträgeExportierenToolStripMenuItem.Name = "alleEinträgeExportierenToolStripMenuItem";
      alleEinträgeExportierenToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
      alleEinträgeExportierenToolStripMenuItem.Text = "Alle Einträge exportieren";
      alleEinträgeExportierenToolStripMenuItem.Visible = false;
      alleEinträgeExportierenToolStripMenuItem.Click += alleEinträgeExportierenToolStripMenuItem_Click;
      // 
      // neueEinträgeExportierenToolStripMenuItem
      // 
      neueEinträgeExportierenToolStripMenuItem.Name = "neueEinträgeExportierenToolStripMenuItem";
      neueEinträgeExportierenToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
      neueEinträgeExportierenToolStripMenuItem.Text = "Neue und geänderte Einträge exportieren";
      neueEinträgeExportierenToolStripMenuItem.Visible = false;
      neueEinträgeExportierenToolStripMenuItem.Click += neueEinträgeExportierenToolStripMenuItem_Click;
      // 
      // toolStripMenuItem5
      // 
      toolStripMenuItem5.Name = "toolStripMenuItem5";
      toolStripMenuItem5.Size = new System.Drawing.Size(239, 6);
      // 
      // listeLeerenToolStripMenuItem
      // 
      listeLeerenToolStripMenuItem.Name = "listeLeerenToolStripMenuItem";
      listeLeerenToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
      listeLeerenToolStripMenuItem.Text = "Liste leeren";
      listeLeerenToolStripMenuItem.Click += listeLeerenToolStripMenuItem_Click;
      // 
      // optionenToolStripMenuItem
      // 
      optionenToolStripMenuItem.Name = "optionenToolStripMenuItem";
      optionenToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
      optionenToolStripMenuItem.Text = "Optionen";
      optionenToolStripMenuItem.Click += optionenToolStripMenuItem_Click;
      // 
      // tstbSammelplatz
      // 
      tstbSammelplatz.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      tstbSammelplatz.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      tstbSammelplatz.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
      tstbSammelplatz.Name = "tstbSammelplatz";
      tstbSammelplatz.Size = new System.Drawing.Size(200, 27);
      tstbSammelplatz.Leave += tstbSammelplatz_Leave;
      // 
      // hilfeToolStripMenuItem
      // 
      hilfeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { hilfeToolStripMenuItem1, updateToolStripMenuItem, toolStripMenuItem3, seriennummerToolStripMenuItem, infoÜberRegistrierungToolStripMenuItem });
      hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
      hilfeToolStripMenuItem.Size = new System.Drawing.Size(40, 27);
      hilfeToolStripMenuItem.Text = "Hilfe";
      // 
      // hilfeToolStripMenuItem1
      // 
      hilfeToolStripMenuItem1.Name = "hilfeToolStripMenuItem1";
      hilfeToolStripMenuItem1.Size = new System.Drawing.Size(153, 22);
      hilfeToolStripMenuItem1.Text = "Hilfe...";
      hilfeToolStripMenuItem1.Visible = false;
      // 
      // updateToolStripMenuItem
      // 
      updateToolStripMenuItem.Name = "updateToolStripMenuItem";
      updateToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
      updateToolStripMenuItem.Text = "Update";
      updateToolStripMenuItem.Click += updateToolStripMenuItem_Click;
      // 
      // toolStripMenuItem3
      // 
      toolStripMenuItem3.Name = "toolStripMenuItem3";
      toolStripMenuItem3.Size = new System.Drawing.Size(150, 6);
      // 
      // seriennummerToolStripMenuItem
      // 
      seriennummerToolStripMenuItem.Name = "seriennummerToolStripMenuItem";
      seriennummerToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
      seriennummerToolStripMenuItem.Text = "Seriennummer";
      seriennummerToolStripMenuItem.Click += seriennummerToolStripMenuItem_Click;
      // 
      // infoÜberRegistrierungToolStripMenuItem
      // 
      infoÜberRegistrierungToolStripMenuItem.Name = "infoÜberRegistrierungToolStripMenuItem";
      infoÜberRegistrierungToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
      infoÜberRegistrierungToolStripMenuItem.Text = "Info über QuavaRo";
      infoÜberRegistrierungToolStripMenuItem.Click += infoÜberRegistrierungToolStripMenuItem_Click;
      // 
      // tscbBetriebsmodus
      // 
      tscbBetriebsmodus.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      tscbBetriebsmodus.BackColor = System.Drawing.SystemColors.Window;
      tscbBetriebsmodus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      tscbBetriebsmodus.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
      tscbBetriebsmodus.Items.AddRange(new object[] { "Behandlungsplatz", "Betreuungsplatz" });
      tscbBetriebsmodus.Name = "tscbBetriebsmodus";
      tscbBetriebsmodus.Size = new System.Drawing.Size(200, 27);
      tscbBetriebsmodus.SelectedIndexChanged += tscbBetriebsmodus_SelectedIndexChanged;
      // 
      // lsvPersonen
      // 
      lsvPersonen.BorderStyle = System.Windows.Forms.BorderStyle.None;
      lsvPersonen.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { clmNummer, clmName, clmVorname, clmEingang, clmAusgang, clmSammelplatz, clmSichtungskategorie, clmFachrichtung, clmTransportmittel, clmZielort });
      lsvPersonen.ContextMenuStrip = cmsPersonenliste;
      lsvPersonen.Dock = System.Windows.Forms.DockStyle.Fill;
      lsvPersonen.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lsvPersonen.FullRowSelect = true;
      lsvPersonen.HideSelection = false;
      lsvPersonen.Location = new System.Drawing.Point(0, 499);
      lsvPersonen.MultiSelect = false;
      lsvPersonen.Name = "lsvPersonen";
      lsvPersonen.Size = new System.Drawing.Size(1000, 17);
      lsvPersonen.TabIndex = 5;
      lsvPersonen.TabStop = false;
      lsvPersonen.UseCompatibleStateImageBehavior = false;
      lsvPersonen.View = System.Windows.Forms.View.Details;
      lsvPersonen.ColumnClick += lsvPersonen_ColumnClick;
      lsvPersonen.DoubleClick += lsvPersonen_DoubleClick;
      // 
      // clmNummer
      // 
      clmNummer.Text = "Nummer";
      clmNummer.Width = 100;
      // 
      // clmName
      // 
      clmName.Text = "Name";
      clmName.Width = 130;
      // 
      // clmVorname
      // 
      clmVorname.Text = "Vorname";
      clmVorname.Width = 130;
      // 
      // clmEingang
      // 
      clmEingang.Text = "Eingang";
      clmEingang.Width = 145;
      // 
      // clmAusgang
      // 
      clmAusgang.Text = "Ausgang";
      clmAusgang.Width = 145;
      // 
      // clmSammelplatz
      // 
      clmSammelplatz.Text = "Sammelstelle";
      clmSammelplatz.Width = 105;
      // 
      // clmSichtungskategorie
      // 
      clmSichtungskategorie.Text = "Sichtungskat.";
      clmSichtungskategorie.Width = 0;
      // 
      // clmFachrichtung
      // 
      clmFachrichtung.Text = "Fachrichtung";
      clmFachrichtung.Width = 0;
      // 
      // clmTransportmittel
      // 
      clmTransportmittel.Text = "Transportmittel";
      clmTransportmittel.Width = 0;
      // 
      // clmZielort
      // 
      clmZielort.Text = "Zielort";
      clmZielort.Width = 0;
      // 
      // cmsPersonenliste
      // 
      cmsPersonenliste.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { ausgangBuchenToolStripMenuItem, toolStripMenuItem6, löschenToolStripMenuItem });
      cmsPersonenliste.Name = "cmsPersonenliste";
      cmsPersonenliste.Size = new System.Drawing.Size(165, 54);
      cmsPersonenliste.Opening += cmsPersonenliste_Opening;
      // 
      // ausgangBuchenToolStripMenuItem
      // 
      ausgangBuchenToolStripMenuItem.Name = "ausgangBuchenToolStripMenuItem";
      ausgangBuchenToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
      ausgangBuchenToolStripMenuItem.Text = "Ausgang buchen";
      ausgangBuchenToolStripMenuItem.Click += ausgangBuchenToolStripMenuItem_Click;
      // 
      // toolStripMenuItem6
      // 
      toolStripMenuItem6.Name = "toolStripMenuItem6";
      toolStripMenuItem6.Size = new System.Drawing.Size(161, 6);
      // 
      // löschenToolStripMenuItem
      // 
      löschenToolStripMenuItem.Name = "löschenToolStripMenuItem";
      löschenToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
      löschenToolStripMenuItem.Text = "Löschen...";
      löschenToolStripMenuItem.Click += löschenToolStripMenuItem_Click;
      // 
      // pnlStatus
      // 
      pnlStatus.Controls.Add(lblStatusTransportiertLeichtVerletzt);
      pnlStatus.Controls.Add(lblStatusTransportiertSchwerVerletzt);
      pnlStatus.Controls.Add(lblStatusAktuellLeichtVerletzt);
      pnlStatus.Controls.Add(lblStatusGesamtLeichtVerletzt);
      pnlStatus.Controls.Add(lblStatusAktuellSchwerVerletzt);
      pnlStatus.Controls.Add(lblStatusGesamtSchwerVerletzt);
      pnlStatus.Controls.Add(lblStatusTransportiertBetreuung);
      pnlStatus.Controls.Add(lblStatusTransportiertTot);
      pnlStatus.Controls.Add(lblStatusTransportiert4);
      pnlStatus.Controls.Add(lblStatusTransportiert3);
      pnlStatus.Controls.Add(lblStatusTransportiert2);
      pnlStatus.Controls.Add(lblStatusTransportiert1);
      pnlStatus.Controls.Add(lblStatusTransportiert);
      pnlStatus.Controls.Add(label22);
      pnlStatus.Controls.Add(panel1);
      pnlStatus.Controls.Add(lblStatusWeiblich);
      pnlStatus.Controls.Add(lblStatusMaennlich);
      pnlStatus.Controls.Add(lblStatusWeiblichTitel);
      pnlStatus.Controls.Add(lblStatusMaennlichTitel);
      pnlStatus.Controls.Add(lblStatusAktuellBetreuung);
      pnlStatus.Controls.Add(lblStatusGesamtBetreuung);
      pnlStatus.Controls.Add(lblStatusAktuellTot);
      pnlStatus.Controls.Add(lblStatusAktuell4);
      pnlStatus.Controls.Add(lblStatusAktuell3);
      pnlStatus.Controls.Add(lblStatusAktuell2);
      pnlStatus.Controls.Add(lblStatusAktuell1);
      pnlStatus.Controls.Add(lblStatusGesamtTot);
      pnlStatus.Controls.Add(lblStatusGesamt4);
      pnlStatus.Controls.Add(lblStatusGesamt3);
      pnlStatus.Controls.Add(lblStatusGesamt2);
      pnlStatus.Controls.Add(lblStatusGesamt1);
      pnlStatus.Controls.Add(lblStatusAktuell);
      pnlStatus.Controls.Add(lblTitelStatusAktuell);
      pnlStatus.Controls.Add(lblStatusGesamt);
      pnlStatus.Controls.Add(label5);
      pnlStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
      pnlStatus.Location = new System.Drawing.Point(0, 516);
      pnlStatus.Name = "pnlStatus";
      pnlStatus.Size = new System.Drawing.Size(1000, 67);
      pnlStatus.TabIndex = 6;
      // 
      // lblStatusTransportiertLeichtVerletzt
      // 
      lblStatusTransportiertLeichtVerletzt.BackColor = System.Drawing.Color.LightGreen;
      lblStatusTransportiertLeichtVerletzt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiertLeichtVerletzt.ForeColor = System.Drawing.Color.Black;
      lblStatusTransportiertLeichtVerletzt.Location = new System.Drawing.Point(617, 25);
      lblStatusTransportiertLeichtVerletzt.Name = "lblStatusTransportiertLeichtVerletzt";
      lblStatusTransportiertLeichtVerletzt.Size = new System.Drawing.Size(50, 18);
      lblStatusTransportiertLeichtVerletzt.TabIndex = 40;
      lblStatusTransportiertLeichtVerletzt.Text = "0";
      lblStatusTransportiertLeichtVerletzt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusTransportiertSchwerVerletzt
      // 
      lblStatusTransportiertSchwerVerletzt.BackColor = System.Drawing.Color.Salmon;
      lblStatusTransportiertSchwerVerletzt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiertSchwerVerletzt.ForeColor = System.Drawing.Color.Black;
      lblStatusTransportiertSchwerVerletzt.Location = new System.Drawing.Point(567, 25);
      lblStatusTransportiertSchwerVerletzt.Name = "lblStatusTransportiertSchwerVerletzt";
      lblStatusTransportiertSchwerVerletzt.Size = new System.Drawing.Size(50, 18);
      lblStatusTransportiertSchwerVerletzt.TabIndex = 39;
      lblStatusTransportiertSchwerVerletzt.Text = "0";
      lblStatusTransportiertSchwerVerletzt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusAktuellLeichtVerletzt
      // 
      lblStatusAktuellLeichtVerletzt.BackColor = System.Drawing.Color.LightGreen;
      lblStatusAktuellLeichtVerletzt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuellLeichtVerletzt.ForeColor = System.Drawing.Color.Black;
      lblStatusAktuellLeichtVerletzt.Location = new System.Drawing.Point(617, 6);
      lblStatusAktuellLeichtVerletzt.Name = "lblStatusAktuellLeichtVerletzt";
      lblStatusAktuellLeichtVerletzt.Size = new System.Drawing.Size(50, 18);
      lblStatusAktuellLeichtVerletzt.TabIndex = 38;
      lblStatusAktuellLeichtVerletzt.Text = "0";
      lblStatusAktuellLeichtVerletzt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusGesamtLeichtVerletzt
      // 
      lblStatusGesamtLeichtVerletzt.BackColor = System.Drawing.Color.LightGreen;
      lblStatusGesamtLeichtVerletzt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamtLeichtVerletzt.ForeColor = System.Drawing.Color.Black;
      lblStatusGesamtLeichtVerletzt.Location = new System.Drawing.Point(617, 44);
      lblStatusGesamtLeichtVerletzt.Name = "lblStatusGesamtLeichtVerletzt";
      lblStatusGesamtLeichtVerletzt.Size = new System.Drawing.Size(50, 18);
      lblStatusGesamtLeichtVerletzt.TabIndex = 37;
      lblStatusGesamtLeichtVerletzt.Text = "0";
      lblStatusGesamtLeichtVerletzt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusAktuellSchwerVerletzt
      // 
      lblStatusAktuellSchwerVerletzt.BackColor = System.Drawing.Color.Salmon;
      lblStatusAktuellSchwerVerletzt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuellSchwerVerletzt.ForeColor = System.Drawing.Color.Black;
      lblStatusAktuellSchwerVerletzt.Location = new System.Drawing.Point(567, 6);
      lblStatusAktuellSchwerVerletzt.Name = "lblStatusAktuellSchwerVerletzt";
      lblStatusAktuellSchwerVerletzt.Size = new System.Drawing.Size(50, 18);
      lblStatusAktuellSchwerVerletzt.TabIndex = 36;
      lblStatusAktuellSchwerVerletzt.Text = "0";
      lblStatusAktuellSchwerVerletzt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusGesamtSchwerVerletzt
      // 
      lblStatusGesamtSchwerVerletzt.BackColor = System.Drawing.Color.Salmon;
      lblStatusGesamtSchwerVerletzt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamtSchwerVerletzt.ForeColor = System.Drawing.Color.Black;
      lblStatusGesamtSchwerVerletzt.Location = new System.Drawing.Point(567, 44);
      lblStatusGesamtSchwerVerletzt.Name = "lblStatusGesamtSchwerVerletzt";
      lblStatusGesamtSchwerVerletzt.Size = new System.Drawing.Size(50, 18);
      lblStatusGesamtSchwerVerletzt.TabIndex = 35;
      lblStatusGesamtSchwerVerletzt.Text = "0";
      lblStatusGesamtSchwerVerletzt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusTransportiertBetreuung
      // 
      lblStatusTransportiertBetreuung.BackColor = System.Drawing.Color.Wheat;
      lblStatusTransportiertBetreuung.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiertBetreuung.ForeColor = System.Drawing.Color.Black;
      lblStatusTransportiertBetreuung.Location = new System.Drawing.Point(507, 25);
      lblStatusTransportiertBetreuung.Name = "lblStatusTransportiertBetreuung";
      lblStatusTransportiertBetreuung.Size = new System.Drawing.Size(50, 18);
      lblStatusTransportiertBetreuung.TabIndex = 34;
      lblStatusTransportiertBetreuung.Text = "0";
      lblStatusTransportiertBetreuung.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusTransportiertTot
      // 
      lblStatusTransportiertTot.BackColor = System.Drawing.Color.Black;
      lblStatusTransportiertTot.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiertTot.ForeColor = System.Drawing.Color.White;
      lblStatusTransportiertTot.Location = new System.Drawing.Point(457, 25);
      lblStatusTransportiertTot.Name = "lblStatusTransportiertTot";
      lblStatusTransportiertTot.Size = new System.Drawing.Size(50, 18);
      lblStatusTransportiertTot.TabIndex = 33;
      lblStatusTransportiertTot.Text = "0";
      lblStatusTransportiertTot.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusTransportiert4
      // 
      lblStatusTransportiert4.BackColor = System.Drawing.Color.Blue;
      lblStatusTransportiert4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiert4.ForeColor = System.Drawing.Color.White;
      lblStatusTransportiert4.Location = new System.Drawing.Point(407, 25);
      lblStatusTransportiert4.Name = "lblStatusTransportiert4";
      lblStatusTransportiert4.Size = new System.Drawing.Size(50, 18);
      lblStatusTransportiert4.TabIndex = 32;
      lblStatusTransportiert4.Text = "0";
      lblStatusTransportiert4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusTransportiert3
      // 
      lblStatusTransportiert3.BackColor = System.Drawing.Color.Lime;
      lblStatusTransportiert3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiert3.ForeColor = System.Drawing.Color.Black;
      lblStatusTransportiert3.Location = new System.Drawing.Point(357, 25);
      lblStatusTransportiert3.Name = "lblStatusTransportiert3";
      lblStatusTransportiert3.Size = new System.Drawing.Size(50, 18);
      lblStatusTransportiert3.TabIndex = 31;
      lblStatusTransportiert3.Text = "0";
      lblStatusTransportiert3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusTransportiert2
      // 
      lblStatusTransportiert2.BackColor = System.Drawing.Color.Yellow;
      lblStatusTransportiert2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiert2.ForeColor = System.Drawing.Color.Black;
      lblStatusTransportiert2.Location = new System.Drawing.Point(306, 25);
      lblStatusTransportiert2.Name = "lblStatusTransportiert2";
      lblStatusTransportiert2.Size = new System.Drawing.Size(50, 18);
      lblStatusTransportiert2.TabIndex = 30;
      lblStatusTransportiert2.Text = "0";
      lblStatusTransportiert2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusTransportiert1
      // 
      lblStatusTransportiert1.BackColor = System.Drawing.Color.Red;
      lblStatusTransportiert1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiert1.ForeColor = System.Drawing.Color.White;
      lblStatusTransportiert1.Location = new System.Drawing.Point(255, 25);
      lblStatusTransportiert1.Name = "lblStatusTransportiert1";
      lblStatusTransportiert1.Size = new System.Drawing.Size(50, 18);
      lblStatusTransportiert1.TabIndex = 29;
      lblStatusTransportiert1.Text = "0";
      lblStatusTransportiert1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusTransportiert
      // 
      lblStatusTransportiert.AutoSize = true;
      lblStatusTransportiert.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusTransportiert.Location = new System.Drawing.Point(210, 25);
      lblStatusTransportiert.Name = "lblStatusTransportiert";
      lblStatusTransportiert.Size = new System.Drawing.Size(17, 18);
      lblStatusTransportiert.TabIndex = 28;
      lblStatusTransportiert.Text = "0";
      // 
      // label22
      // 
      label22.AutoSize = true;
      label22.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label22.Location = new System.Drawing.Point(12, 25);
      label22.Name = "label22";
      label22.Size = new System.Drawing.Size(105, 18);
      label22.TabIndex = 27;
      label22.Text = "Transportiert";
      // 
      // panel1
      // 
      panel1.Controls.Add(lblFehlerOnline);
      panel1.Controls.Add(lblNetzwerk);
      panel1.Controls.Add(lblEntschluesselungsfehler);
      panel1.Dock = System.Windows.Forms.DockStyle.Right;
      panel1.Location = new System.Drawing.Point(767, 0);
      panel1.Name = "panel1";
      panel1.Size = new System.Drawing.Size(233, 67);
      panel1.TabIndex = 26;
      // 
      // lblFehlerOnline
      // 
      lblFehlerOnline.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      lblFehlerOnline.BackColor = System.Drawing.Color.Red;
      lblFehlerOnline.Cursor = System.Windows.Forms.Cursors.Help;
      lblFehlerOnline.ForeColor = System.Drawing.Color.White;
      lblFehlerOnline.Location = new System.Drawing.Point(0, 1);
      lblFehlerOnline.Name = "lblFehlerOnline";
      lblFehlerOnline.Padding = new System.Windows.Forms.Padding(3);
      lblFehlerOnline.Size = new System.Drawing.Size(128, 65);
      lblFehlerOnline.TabIndex = 24;
      lblFehlerOnline.Text = "Fehler bei Kommunikation mit Webportal";
      lblFehlerOnline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      lblFehlerOnline.Visible = false;
      lblFehlerOnline.Click += lblFehlerOnline_Click;
      // 
      // lblNetzwerk
      // 
      lblNetzwerk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      lblNetzwerk.BackColor = System.Drawing.Color.Red;
      lblNetzwerk.ContextMenuStrip = ctxNetzwerk;
      lblNetzwerk.ForeColor = System.Drawing.Color.White;
      lblNetzwerk.Location = new System.Drawing.Point(129, 49);
      lblNetzwerk.Name = "lblNetzwerk";
      lblNetzwerk.Padding = new System.Windows.Forms.Padding(2);
      lblNetzwerk.Size = new System.Drawing.Size(103, 17);
      lblNetzwerk.TabIndex = 22;
      lblNetzwerk.Text = "Netzwerk";
      lblNetzwerk.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ctxNetzwerk
      // 
      ctxNetzwerk.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { multicastNeuVerbindenToolStripMenuItem, multicastNetzwerkWechselnToolStripMenuItem, manuelleNetzwerkverbindungToolStripMenuItem });
      ctxNetzwerk.Name = "ctxNetzwerk";
      ctxNetzwerk.Size = new System.Drawing.Size(237, 70);
      // 
      // multicastNeuVerbindenToolStripMenuItem
      // 
      multicastNeuVerbindenToolStripMenuItem.Name = "multicastNeuVerbindenToolStripMenuItem";
      multicastNeuVerbindenToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
      multicastNeuVerbindenToolStripMenuItem.Text = "Neu verbinden";
      multicastNeuVerbindenToolStripMenuItem.Click += neuVerbindenToolStripMenuItem_Click;
      // 
      // multicastNetzwerkWechselnToolStripMenuItem
      // 
      multicastNetzwerkWechselnToolStripMenuItem.Enabled = false;
      multicastNetzwerkWechselnToolStripMenuItem.Name = "multicastNetzwerkWechselnToolStripMenuItem";
      multicastNetzwerkWechselnToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
      multicastNetzwerkWechselnToolStripMenuItem.Text = "Netzwerk wechseln";
      multicastNetzwerkWechselnToolStripMenuItem.Visible = false;
      multicastNetzwerkWechselnToolStripMenuItem.Click += multicastNetzwerkWechselnToolStripMenuItem_Click;
      // 
      // manuelleNetzwerkverbindungToolStripMenuItem
      // 
      manuelleNetzwerkverbindungToolStripMenuItem.Name = "manuelleNetzwerkverbindungToolStripMenuItem";
      manuelleNetzwerkverbindungToolStripMenuItem.Size = new System.Drawing.Size(236, 22);
      manuelleNetzwerkverbindungToolStripMenuItem.Text = "Manuelle Netzwerkverbindung";
      manuelleNetzwerkverbindungToolStripMenuItem.Click += manuelleNetzwerkverbindungToolStripMenuItem_Click;
      // 
      // lblEntschluesselungsfehler
      // 
      lblEntschluesselungsfehler.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      lblEntschluesselungsfehler.BackColor = System.Drawing.Color.Red;
      lblEntschluesselungsfehler.Cursor = System.Windows.Forms.Cursors.Help;
      lblEntschluesselungsfehler.ForeColor = System.Drawing.Color.White;
      lblEntschluesselungsfehler.Location = new System.Drawing.Point(129, 1);
      lblEntschluesselungsfehler.Name = "lblEntschluesselungsfehler";
      lblEntschluesselungsfehler.Padding = new System.Windows.Forms.Padding(3);
      lblEntschluesselungsfehler.Size = new System.Drawing.Size(103, 47);
      lblEntschluesselungsfehler.TabIndex = 23;
      lblEntschluesselungsfehler.Text = "Daten können nicht entschlüsselt werden.";
      lblEntschluesselungsfehler.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      lblEntschluesselungsfehler.Visible = false;
      lblEntschluesselungsfehler.Click += lblEntschluesselungsfehler_Click;
      // 
      // lblStatusWeiblich
      // 
      lblStatusWeiblich.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusWeiblich.Location = new System.Drawing.Point(689, 35);
      lblStatusWeiblich.Name = "lblStatusWeiblich";
      lblStatusWeiblich.Size = new System.Drawing.Size(72, 18);
      lblStatusWeiblich.TabIndex = 21;
      lblStatusWeiblich.Text = "0";
      lblStatusWeiblich.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      lblStatusWeiblich.Visible = false;
      // 
      // lblStatusMaennlich
      // 
      lblStatusMaennlich.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusMaennlich.Location = new System.Drawing.Point(608, 35);
      lblStatusMaennlich.Name = "lblStatusMaennlich";
      lblStatusMaennlich.Size = new System.Drawing.Size(75, 18);
      lblStatusMaennlich.TabIndex = 20;
      lblStatusMaennlich.Text = "0";
      lblStatusMaennlich.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      lblStatusMaennlich.Visible = false;
      // 
      // lblStatusWeiblichTitel
      // 
      lblStatusWeiblichTitel.AutoSize = true;
      lblStatusWeiblichTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusWeiblichTitel.Location = new System.Drawing.Point(689, 11);
      lblStatusWeiblichTitel.Name = "lblStatusWeiblichTitel";
      lblStatusWeiblichTitel.Size = new System.Drawing.Size(72, 18);
      lblStatusWeiblichTitel.TabIndex = 19;
      lblStatusWeiblichTitel.Text = "Weiblich";
      lblStatusWeiblichTitel.Visible = false;
      // 
      // lblStatusMaennlichTitel
      // 
      lblStatusMaennlichTitel.AutoSize = true;
      lblStatusMaennlichTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusMaennlichTitel.Location = new System.Drawing.Point(608, 11);
      lblStatusMaennlichTitel.Name = "lblStatusMaennlichTitel";
      lblStatusMaennlichTitel.Size = new System.Drawing.Size(75, 18);
      lblStatusMaennlichTitel.TabIndex = 18;
      lblStatusMaennlichTitel.Text = "Männlich";
      lblStatusMaennlichTitel.Visible = false;
      // 
      // lblStatusAktuellBetreuung
      // 
      lblStatusAktuellBetreuung.BackColor = System.Drawing.Color.Wheat;
      lblStatusAktuellBetreuung.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuellBetreuung.ForeColor = System.Drawing.Color.Black;
      lblStatusAktuellBetreuung.Location = new System.Drawing.Point(507, 6);
      lblStatusAktuellBetreuung.Name = "lblStatusAktuellBetreuung";
      lblStatusAktuellBetreuung.Size = new System.Drawing.Size(50, 18);
      lblStatusAktuellBetreuung.TabIndex = 17;
      lblStatusAktuellBetreuung.Text = "0";
      lblStatusAktuellBetreuung.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusGesamtBetreuung
      // 
      lblStatusGesamtBetreuung.BackColor = System.Drawing.Color.Wheat;
      lblStatusGesamtBetreuung.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamtBetreuung.ForeColor = System.Drawing.Color.Black;
      lblStatusGesamtBetreuung.Location = new System.Drawing.Point(507, 44);
      lblStatusGesamtBetreuung.Name = "lblStatusGesamtBetreuung";
      lblStatusGesamtBetreuung.Size = new System.Drawing.Size(50, 18);
      lblStatusGesamtBetreuung.TabIndex = 16;
      lblStatusGesamtBetreuung.Text = "0";
      lblStatusGesamtBetreuung.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusAktuellTot
      // 
      lblStatusAktuellTot.BackColor = System.Drawing.Color.Black;
      lblStatusAktuellTot.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuellTot.ForeColor = System.Drawing.Color.White;
      lblStatusAktuellTot.Location = new System.Drawing.Point(457, 6);
      lblStatusAktuellTot.Name = "lblStatusAktuellTot";
      lblStatusAktuellTot.Size = new System.Drawing.Size(50, 18);
      lblStatusAktuellTot.TabIndex = 15;
      lblStatusAktuellTot.Text = "0";
      lblStatusAktuellTot.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusAktuell4
      // 
      lblStatusAktuell4.BackColor = System.Drawing.Color.Blue;
      lblStatusAktuell4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuell4.ForeColor = System.Drawing.Color.White;
      lblStatusAktuell4.Location = new System.Drawing.Point(407, 6);
      lblStatusAktuell4.Name = "lblStatusAktuell4";
      lblStatusAktuell4.Size = new System.Drawing.Size(50, 18);
      lblStatusAktuell4.TabIndex = 14;
      lblStatusAktuell4.Text = "0";
      lblStatusAktuell4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusAktuell3
      // 
      lblStatusAktuell3.BackColor = System.Drawing.Color.Lime;
      lblStatusAktuell3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuell3.ForeColor = System.Drawing.Color.Black;
      lblStatusAktuell3.Location = new System.Drawing.Point(357, 6);
      lblStatusAktuell3.Name = "lblStatusAktuell3";
      lblStatusAktuell3.Size = new System.Drawing.Size(50, 18);
      lblStatusAktuell3.TabIndex = 13;
      lblStatusAktuell3.Text = "0";
      lblStatusAktuell3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusAktuell2
      // 
      lblStatusAktuell2.BackColor = System.Drawing.Color.Yellow;
      lblStatusAktuell2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuell2.ForeColor = System.Drawing.Color.Black;
      lblStatusAktuell2.Location = new System.Drawing.Point(306, 6);
      lblStatusAktuell2.Name = "lblStatusAktuell2";
      lblStatusAktuell2.Size = new System.Drawing.Size(50, 18);
      lblStatusAktuell2.TabIndex = 12;
      lblStatusAktuell2.Text = "0";
      lblStatusAktuell2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusAktuell1
      // 
      lblStatusAktuell1.BackColor = System.Drawing.Color.Red;
      lblStatusAktuell1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuell1.ForeColor = System.Drawing.Color.White;
      lblStatusAktuell1.Location = new System.Drawing.Point(255, 6);
      lblStatusAktuell1.Name = "lblStatusAktuell1";
      lblStatusAktuell1.Size = new System.Drawing.Size(50, 18);
      lblStatusAktuell1.TabIndex = 11;
      lblStatusAktuell1.Text = "0";
      lblStatusAktuell1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusGesamtTot
      // 
      lblStatusGesamtTot.BackColor = System.Drawing.Color.Black;
      lblStatusGesamtTot.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamtTot.ForeColor = System.Drawing.Color.White;
      lblStatusGesamtTot.Location = new System.Drawing.Point(457, 44);
      lblStatusGesamtTot.Name = "lblStatusGesamtTot";
      lblStatusGesamtTot.Size = new System.Drawing.Size(50, 18);
      lblStatusGesamtTot.TabIndex = 10;
      lblStatusGesamtTot.Text = "0";
      lblStatusGesamtTot.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusGesamt4
      // 
      lblStatusGesamt4.BackColor = System.Drawing.Color.Blue;
      lblStatusGesamt4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamt4.ForeColor = System.Drawing.Color.White;
      lblStatusGesamt4.Location = new System.Drawing.Point(407, 44);
      lblStatusGesamt4.Name = "lblStatusGesamt4";
      lblStatusGesamt4.Size = new System.Drawing.Size(50, 18);
      lblStatusGesamt4.TabIndex = 9;
      lblStatusGesamt4.Text = "0";
      lblStatusGesamt4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusGesamt3
      // 
      lblStatusGesamt3.BackColor = System.Drawing.Color.Lime;
      lblStatusGesamt3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamt3.ForeColor = System.Drawing.Color.Black;
      lblStatusGesamt3.Location = new System.Drawing.Point(357, 44);
      lblStatusGesamt3.Name = "lblStatusGesamt3";
      lblStatusGesamt3.Size = new System.Drawing.Size(50, 18);
      lblStatusGesamt3.TabIndex = 8;
      lblStatusGesamt3.Text = "0";
      lblStatusGesamt3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusGesamt2
      // 
      lblStatusGesamt2.BackColor = System.Drawing.Color.Yellow;
      lblStatusGesamt2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamt2.ForeColor = System.Drawing.Color.Black;
      lblStatusGesamt2.Location = new System.Drawing.Point(306, 44);
      lblStatusGesamt2.Name = "lblStatusGesamt2";
      lblStatusGesamt2.Size = new System.Drawing.Size(50, 18);
      lblStatusGesamt2.TabIndex = 7;
      lblStatusGesamt2.Text = "0";
      lblStatusGesamt2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusGesamt1
      // 
      lblStatusGesamt1.BackColor = System.Drawing.Color.Red;
      lblStatusGesamt1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamt1.ForeColor = System.Drawing.Color.White;
      lblStatusGesamt1.Location = new System.Drawing.Point(255, 44);
      lblStatusGesamt1.Name = "lblStatusGesamt1";
      lblStatusGesamt1.Size = new System.Drawing.Size(50, 18);
      lblStatusGesamt1.TabIndex = 6;
      lblStatusGesamt1.Text = "0";
      lblStatusGesamt1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lblStatusAktuell
      // 
      lblStatusAktuell.AutoSize = true;
      lblStatusAktuell.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusAktuell.Location = new System.Drawing.Point(210, 6);
      lblStatusAktuell.Name = "lblStatusAktuell";
      lblStatusAktuell.Size = new System.Drawing.Size(17, 18);
      lblStatusAktuell.TabIndex = 3;
      lblStatusAktuell.Text = "0";
      // 
      // lblTitelStatusAktuell
      // 
      lblTitelStatusAktuell.AutoSize = true;
      lblTitelStatusAktuell.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblTitelStatusAktuell.Location = new System.Drawing.Point(12, 6);
      lblTitelStatusAktuell.Name = "lblTitelStatusAktuell";
      lblTitelStatusAktuell.Size = new System.Drawing.Size(104, 18);
      lblTitelStatusAktuell.TabIndex = 2;
      lblTitelStatusAktuell.Text = "Einsatzstelle";
      // 
      // lblStatusGesamt
      // 
      lblStatusGesamt.AutoSize = true;
      lblStatusGesamt.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblStatusGesamt.Location = new System.Drawing.Point(210, 44);
      lblStatusGesamt.Name = "lblStatusGesamt";
      lblStatusGesamt.Size = new System.Drawing.Size(17, 18);
      lblStatusGesamt.TabIndex = 1;
      lblStatusGesamt.Text = "0";
      // 
      // label5
      // 
      label5.AutoSize = true;
      label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label5.Location = new System.Drawing.Point(12, 44);
      label5.Name = "label5";
      label5.Size = new System.Drawing.Size(67, 18);
      label5.TabIndex = 0;
      label5.Text = "Gesamt";
      // 
      // pnlAusregistierung
      // 
      pnlAusregistierung.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      pnlAusregistierung.Controls.Add(pnlAusgangFelder);
      pnlAusregistierung.Controls.Add(label13);
      pnlAusregistierung.Dock = System.Windows.Forms.DockStyle.Top;
      pnlAusregistierung.Location = new System.Drawing.Point(0, 280);
      pnlAusregistierung.Name = "pnlAusregistierung";
      pnlAusregistierung.Size = new System.Drawing.Size(1000, 219);
      pnlAusregistierung.TabIndex = 7;
      pnlAusregistierung.Visible = false;
      // 
      // pnlAusgangFelder
      // 
      pnlAusgangFelder.Anchor = System.Windows.Forms.AnchorStyles.Top;
      pnlAusgangFelder.Controls.Add(dtpAusgangUhrzeit);
      pnlAusgangFelder.Controls.Add(lblAusgangUhrzeit);
      pnlAusgangFelder.Controls.Add(btnAusgangAbbrechen);
      pnlAusgangFelder.Controls.Add(lblAusgangFachrichtungTitel);
      pnlAusgangFelder.Controls.Add(lblAusgangIntubiertTitel);
      pnlAusgangFelder.Controls.Add(lblAusgangSichtungskategorieTitel);
      pnlAusgangFelder.Controls.Add(cboZielkrankenhaus);
      pnlAusgangFelder.Controls.Add(lblAusgangSichtung);
      pnlAusgangFelder.Controls.Add(lblAusgangFachrichtung);
      pnlAusgangFelder.Controls.Add(lblAusgangIntubiert);
      pnlAusgangFelder.Controls.Add(cboTransportmittel);
      pnlAusgangFelder.Controls.Add(lblAusgangNummer);
      pnlAusgangFelder.Controls.Add(lblZielkrankenhaus);
      pnlAusgangFelder.Controls.Add(txtAusgangNummer);
      pnlAusgangFelder.Controls.Add(lblTransportmittel);
      pnlAusgangFelder.Controls.Add(btnAustragen);
      pnlAusgangFelder.Location = new System.Drawing.Point(148, 30);
      pnlAusgangFelder.Name = "pnlAusgangFelder";
      pnlAusgangFelder.Size = new System.Drawing.Size(703, 182);
      pnlAusgangFelder.TabIndex = 25;
      // 
      // dtpAusgangUhrzeit
      // 
      dtpAusgangUhrzeit.CustomFormat = "dd.MM.yyyy HH:mm";
      dtpAusgangUhrzeit.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      dtpAusgangUhrzeit.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      dtpAusgangUhrzeit.Location = new System.Drawing.Point(178, 45);
      dtpAusgangUhrzeit.Name = "dtpAusgangUhrzeit";
      dtpAusgangUhrzeit.ShowUpDown = true;
      dtpAusgangUhrzeit.Size = new System.Drawing.Size(180, 29);
      dtpAusgangUhrzeit.TabIndex = 33;
      dtpAusgangUhrzeit.TabStop = false;
      // 
      // lblAusgangUhrzeit
      // 
      lblAusgangUhrzeit.AutoSize = true;
      lblAusgangUhrzeit.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblAusgangUhrzeit.Location = new System.Drawing.Point(175, 24);
      lblAusgangUhrzeit.Name = "lblAusgangUhrzeit";
      lblAusgangUhrzeit.Size = new System.Drawing.Size(62, 18);
      lblAusgangUhrzeit.TabIndex = 34;
      lblAusgangUhrzeit.Text = "Uhrzeit";
      // 
      // btnAusgangAbbrechen
      // 
      btnAusgangAbbrechen.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      btnAusgangAbbrechen.Location = new System.Drawing.Point(362, 146);
      btnAusgangAbbrechen.Name = "btnAusgangAbbrechen";
      btnAusgangAbbrechen.Size = new System.Drawing.Size(136, 33);
      btnAusgangAbbrechen.TabIndex = 32;
      btnAusgangAbbrechen.Text = "Abbrechen";
      btnAusgangAbbrechen.UseVisualStyleBackColor = true;
      btnAusgangAbbrechen.Click += btnAusgangAbbrechen_Click;
      // 
      // lblAusgangFachrichtungTitel
      // 
      lblAusgangFachrichtungTitel.AutoSize = true;
      lblAusgangFachrichtungTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblAusgangFachrichtungTitel.Location = new System.Drawing.Point(9, 80);
      lblAusgangFachrichtungTitel.Name = "lblAusgangFachrichtungTitel";
      lblAusgangFachrichtungTitel.Size = new System.Drawing.Size(110, 18);
      lblAusgangFachrichtungTitel.TabIndex = 31;
      lblAusgangFachrichtungTitel.Text = "Fachrichtung:";
      lblAusgangFachrichtungTitel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblAusgangIntubiertTitel
      // 
      lblAusgangIntubiertTitel.AutoSize = true;
      lblAusgangIntubiertTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblAusgangIntubiertTitel.Location = new System.Drawing.Point(9, 102);
      lblAusgangIntubiertTitel.Name = "lblAusgangIntubiertTitel";
      lblAusgangIntubiertTitel.Size = new System.Drawing.Size(73, 18);
      lblAusgangIntubiertTitel.TabIndex = 30;
      lblAusgangIntubiertTitel.Text = "Intubiert:";
      lblAusgangIntubiertTitel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblAusgangSichtungskategorieTitel
      // 
      lblAusgangSichtungskategorieTitel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblAusgangSichtungskategorieTitel.Location = new System.Drawing.Point(9, 123);
      lblAusgangSichtungskategorieTitel.Name = "lblAusgangSichtungskategorieTitel";
      lblAusgangSichtungskategorieTitel.Size = new System.Drawing.Size(163, 18);
      lblAusgangSichtungskategorieTitel.TabIndex = 29;
      lblAusgangSichtungskategorieTitel.Text = "Sichtungskategorie:";
      lblAusgangSichtungskategorieTitel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cboZielkrankenhaus
      // 
      cboZielkrankenhaus.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      cboZielkrankenhaus.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      cboZielkrankenhaus.DropDownWidth = 600;
      cboZielkrankenhaus.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      cboZielkrankenhaus.FormattingEnabled = true;
      cboZielkrankenhaus.Location = new System.Drawing.Point(530, 43);
      cboZielkrankenhaus.Name = "cboZielkrankenhaus";
      cboZielkrankenhaus.Size = new System.Drawing.Size(160, 32);
      cboZielkrankenhaus.Sorted = true;
      cboZielkrankenhaus.TabIndex = 3;
      cboZielkrankenhaus.TabStop = false;
      cboZielkrankenhaus.KeyDown += Ausgang_KeyDown;
      // 
      // lblAusgangSichtung
      // 
      lblAusgangSichtung.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblAusgangSichtung.Location = new System.Drawing.Point(175, 123);
      lblAusgangSichtung.Name = "lblAusgangSichtung";
      lblAusgangSichtung.Size = new System.Drawing.Size(518, 18);
      lblAusgangSichtung.TabIndex = 28;
      lblAusgangSichtung.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblAusgangFachrichtung
      // 
      lblAusgangFachrichtung.AutoSize = true;
      lblAusgangFachrichtung.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblAusgangFachrichtung.Location = new System.Drawing.Point(175, 80);
      lblAusgangFachrichtung.Name = "lblAusgangFachrichtung";
      lblAusgangFachrichtung.Size = new System.Drawing.Size(0, 18);
      lblAusgangFachrichtung.TabIndex = 27;
      lblAusgangFachrichtung.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblAusgangIntubiert
      // 
      lblAusgangIntubiert.AutoSize = true;
      lblAusgangIntubiert.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblAusgangIntubiert.Location = new System.Drawing.Point(175, 102);
      lblAusgangIntubiert.Name = "lblAusgangIntubiert";
      lblAusgangIntubiert.Size = new System.Drawing.Size(0, 18);
      lblAusgangIntubiert.TabIndex = 26;
      lblAusgangIntubiert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cboTransportmittel
      // 
      cboTransportmittel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      cboTransportmittel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      cboTransportmittel.DropDownWidth = 600;
      cboTransportmittel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      cboTransportmittel.FormattingEnabled = true;
      cboTransportmittel.Location = new System.Drawing.Point(364, 43);
      cboTransportmittel.Name = "cboTransportmittel";
      cboTransportmittel.Size = new System.Drawing.Size(160, 32);
      cboTransportmittel.Sorted = true;
      cboTransportmittel.TabIndex = 2;
      cboTransportmittel.KeyDown += AusgangCboTransportmittel_KeyDown;
      // 
      // lblAusgangNummer
      // 
      lblAusgangNummer.AutoSize = true;
      lblAusgangNummer.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblAusgangNummer.Location = new System.Drawing.Point(9, 24);
      lblAusgangNummer.Name = "lblAusgangNummer";
      lblAusgangNummer.Size = new System.Drawing.Size(72, 18);
      lblAusgangNummer.TabIndex = 4;
      lblAusgangNummer.Text = "Nummer";
      // 
      // lblZielkrankenhaus
      // 
      lblZielkrankenhaus.AutoSize = true;
      lblZielkrankenhaus.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblZielkrankenhaus.Location = new System.Drawing.Point(527, 22);
      lblZielkrankenhaus.Name = "lblZielkrankenhaus";
      lblZielkrankenhaus.Size = new System.Drawing.Size(131, 18);
      lblZielkrankenhaus.TabIndex = 24;
      lblZielkrankenhaus.Text = "Zielkrankenhaus";
      // 
      // txtAusgangNummer
      // 
      txtAusgangNummer.BackColor = System.Drawing.Color.Wheat;
      txtAusgangNummer.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
      txtAusgangNummer.Location = new System.Drawing.Point(12, 45);
      txtAusgangNummer.Name = "txtAusgangNummer";
      txtAusgangNummer.Size = new System.Drawing.Size(160, 29);
      txtAusgangNummer.TabIndex = 1;
      txtAusgangNummer.KeyDown += Ausgangsnummer_KeyDown;
      txtAusgangNummer.Leave += txtAusgangNummer_Leave;
      // 
      // lblTransportmittel
      // 
      lblTransportmittel.AutoSize = true;
      lblTransportmittel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      lblTransportmittel.Location = new System.Drawing.Point(361, 22);
      lblTransportmittel.Name = "lblTransportmittel";
      lblTransportmittel.Size = new System.Drawing.Size(122, 18);
      lblTransportmittel.TabIndex = 23;
      lblTransportmittel.Text = "Transportmittel";
      // 
      // btnAustragen
      // 
      btnAustragen.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      btnAustragen.Location = new System.Drawing.Point(211, 146);
      btnAustragen.Name = "btnAustragen";
      btnAustragen.Size = new System.Drawing.Size(136, 33);
      btnAustragen.TabIndex = 4;
      btnAustragen.Text = "Austragen";
      btnAustragen.UseVisualStyleBackColor = true;
      btnAustragen.Click += btnAustragen_Click;
      // 
      // label13
      // 
      label13.BackColor = System.Drawing.Color.DimGray;
      label13.Dock = System.Windows.Forms.DockStyle.Top;
      label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)0));
      label13.ForeColor = System.Drawing.Color.White;
      label13.Location = new System.Drawing.Point(0, 0);
      label13.Name = "label13";
      label13.Size = new System.Drawing.Size(998, 27);
      label13.TabIndex = 7;
      label13.Text = "Person ausregistrieren";
      label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tmrPing
      // 
      tmrPing.Interval = 1500;
      tmrPing.Tick += tmrPing_Tick;
      // 
      // tmrDatenabgleich
      // 
      tmrDatenabgleich.Interval = 40000;
      tmrDatenabgleich.Tick += tmrDatenabgleich_Tick;
      // 
      // sfdExport
      // 
      sfdExport.DefaultExt = "bpr";
      sfdExport.Filter = "QuavaRo|*.bpr|Alle Dateien|*.*";
      sfdExport.Title = "Personenliste exportieren";
      // 
      // ofdImport
      // 
      ofdImport.DefaultExt = "bpr";
      ofdImport.Filter = "QuavaRo|*.bpr|Alle Dateien|*.*";
      ofdImport.Title = "Personenliste importieren";
      // 
      // sfdCsvExport
      // 
      sfdCsvExport.DefaultExt = "csv";
      sfdCsvExport.Filter = "CSV-Datei|*.csv|Alle Dateien|*.*";
      sfdCsvExport.Title = "CSV Export";
      // 
      // tmrDebug
      // 
      tmrDebug.Tick += tmrDebug_Tick;
      // 
      // ttIpAdressen
      // 
      ttIpAdressen.AutoPopDelay = 15000;
      ttIpAdressen.InitialDelay = 200;
      ttIpAdressen.ReshowDelay = 100;
      ttIpAdressen.ShowAlways = true;
      ttIpAdressen.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
      ttIpAdressen.ToolTipTitle = "IP Adressen";
      // 
      // tmrOnline
      // 
      tmrOnline.Interval = 30000;
      tmrOnline.Tick += tmrOnline_Tick;
      // 
      // tmrHeartbeat
      // 
      tmrHeartbeat.Interval = 60000;
      tmrHeartbeat.Tick += tmrHeartbeat_Tick;
      // 
      // frmMain
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      CancelButton = btnEingangAbbrechen;
      ClientSize = new System.Drawing.Size(1000, 583);
      Controls.Add(lsvPersonen);
      Controls.Add(pnlAusregistierung);
      Controls.Add(pnlStatus);
      Controls.Add(pnlEingangsregistrierung);
      Controls.Add(mnuMain);
      Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      Name = "frmMain";
      StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      Text = "QuavaRo";
      WindowState = System.Windows.Forms.FormWindowState.Maximized;
      FormClosing += frmMain_FormClosing;
      Load += frmMain_Load;
      Shown += frmMain_Shown;
      Resize += frmMain_Resize;
      pnlEingangsregistrierung.ResumeLayout(false);
      pnlEingangFelder.ResumeLayout(false);
      pnlEingangFelder.PerformLayout();
      mnuMain.ResumeLayout(false);
      mnuMain.PerformLayout();
      cmsPersonenliste.ResumeLayout(false);
      pnlStatus.ResumeLayout(false);
      pnlStatus.PerformLayout();
      panel1.ResumeLayout(false);
      ctxNetzwerk.ResumeLayout(false);
      pnlAusregistierung.ResumeLayout(false);
      pnlAusgangFelder.ResumeLayout(false);
      pnlAusgangFelder.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel pnlEingangsregistrierung;
    private System.Windows.Forms.Panel pnlEingangFelder;
    private System.Windows.Forms.DateTimePicker dtpEingangUhrzeit;
    private System.Windows.Forms.Button btnPersonenliste;
    private System.Windows.Forms.Label lblIntubiert;
    private System.Windows.Forms.CheckBox chkIntubiert;
    private System.Windows.Forms.Label lblFachrichtung;
    private System.Windows.Forms.ComboBox cboFachrichtung;
    private System.Windows.Forms.Button btnDebug;
    private System.Windows.Forms.CheckBox chkSofortEintragen;
    private System.Windows.Forms.CheckBox chkAutonummer;
    private System.Windows.Forms.Button btnEingangSpeichern;
    private System.Windows.Forms.Button btnEingangAbbrechen;
    private System.Windows.Forms.Label lblMerkmale;
    private System.Windows.Forms.TextBox txtMerkmale;
    private System.Windows.Forms.Label lblSichtungskategorie;
    private System.Windows.Forms.ComboBox selSichtungskategorie;
    private System.Windows.Forms.MaskedTextBox txtGeschlecht;
    private System.Windows.Forms.MaskedTextBox txtGeburtsdatum;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox txtPLZ;
    private System.Windows.Forms.Label lblStrasse;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox txtStaatBundesland;
    private System.Windows.Forms.TextBox txtStrasse;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox txtVorname;
    private System.Windows.Forms.TextBox txtName;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox txtNummer;
    private System.Windows.Forms.TextBox txtOrt;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.MenuStrip mnuMain;
    private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem importierenToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem exportierenToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem druckenToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
    private System.Windows.Forms.ToolStripComboBox tscbMode;
    private System.Windows.Forms.ToolStripMenuItem extrasToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem personSuchenToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem cSVExportToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem cSVExportAllerSammelplaetzeToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem cSVExportAllerRegistrierungenToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem gSLnetExportToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem alleEinträgeExportierenToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem neueEinträgeExportierenToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
    private System.Windows.Forms.ToolStripMenuItem listeLeerenToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem optionenToolStripMenuItem;
    private System.Windows.Forms.ToolStripTextBox tstbSammelplatz;
    private System.Windows.Forms.ToolStripMenuItem hilfeToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem hilfeToolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    private System.Windows.Forms.ToolStripMenuItem seriennummerToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem infoÜberRegistrierungToolStripMenuItem;
    private System.Windows.Forms.ToolStripComboBox tscbBetriebsmodus;
    private System.Windows.Forms.ListView lsvPersonen;
    private System.Windows.Forms.ColumnHeader clmNummer;
    private System.Windows.Forms.ColumnHeader clmName;
    private System.Windows.Forms.ColumnHeader clmVorname;
    private System.Windows.Forms.ColumnHeader clmEingang;
    private System.Windows.Forms.ColumnHeader clmAusgang;
    private System.Windows.Forms.ColumnHeader clmSammelplatz;
    private System.Windows.Forms.ColumnHeader clmSichtungskategorie;
    private System.Windows.Forms.ColumnHeader clmFachrichtung;
    private System.Windows.Forms.ColumnHeader clmTransportmittel;
    private System.Windows.Forms.ColumnHeader clmZielort;
    private System.Windows.Forms.ContextMenuStrip cmsPersonenliste;
    private System.Windows.Forms.ToolStripMenuItem ausgangBuchenToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
    private System.Windows.Forms.ToolStripMenuItem löschenToolStripMenuItem;
    private System.Windows.Forms.Panel pnlStatus;
    private System.Windows.Forms.Label lblStatusTransportiertLeichtVerletzt;
    private System.Windows.Forms.Label lblStatusTransportiertSchwerVerletzt;
    private System.Windows.Forms.Label lblStatusAktuellLeichtVerletzt;
    private System.Windows.Forms.Label lblStatusGesamtLeichtVerletzt;
    private System.Windows.Forms.Label lblStatusAktuellSchwerVerletzt;
    private System.Windows.Forms.Label lblStatusGesamtSchwerVerletzt;
    private System.Windows.Forms.Label lblStatusTransportiertBetreuung;
    private System.Windows.Forms.Label lblStatusTransportiertTot;
    private System.Windows.Forms.Label lblStatusTransportiert4;
    private System.Windows.Forms.Label lblStatusTransportiert3;
    private System.Windows.Forms.Label lblStatusTransportiert2;
    private System.Windows.Forms.Label lblStatusTransportiert1;
    private System.Windows.Forms.Label lblStatusTransportiert;
    private System.Windows.Forms.Label label22;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label lblFehlerOnline;
    private System.Windows.Forms.Label lblNetzwerk;
    private System.Windows.Forms.ContextMenuStrip ctxNetzwerk;
    private System.Windows.Forms.ToolStripMenuItem multicastNeuVerbindenToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem multicastNetzwerkWechselnToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem manuelleNetzwerkverbindungToolStripMenuItem;
    private System.Windows.Forms.Label lblEntschluesselungsfehler;
    private System.Windows.Forms.Label lblStatusWeiblich;
    private System.Windows.Forms.Label lblStatusMaennlich;
    private System.Windows.Forms.Label lblStatusWeiblichTitel;
    private System.Windows.Forms.Label lblStatusMaennlichTitel;
    private System.Windows.Forms.Label lblStatusAktuellBetreuung;
    private System.Windows.Forms.Label lblStatusGesamtBetreuung;
    private System.Windows.Forms.Label lblStatusAktuellTot;
    private System.Windows.Forms.Label lblStatusAktuell4;
    private System.Windows.Forms.Label lblStatusAktuell3;
    private System.Windows.Forms.Label lblStatusAktuell2;
    private System.Windows.Forms.Label lblStatusAktuell1;
    private System.Windows.Forms.Label lblStatusGesamtTot;
    private System.Windows.Forms.Label lblStatusGesamt4;
    private System.Windows.Forms.Label lblStatusGesamt3;
    private System.Windows.Forms.Label lblStatusGesamt2;
    private System.Windows.Forms.Label lblStatusGesamt1;
    private System.Windows.Forms.Label lblStatusAktuell;
    private System.Windows.Forms.Label lblTitelStatusAktuell;
    private System.Windows.Forms.Label lblStatusGesamt;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Panel pnlAusregistierung;
    private System.Windows.Forms.Panel pnlAusgangFelder;
    private System.Windows.Forms.DateTimePicker dtpAusgangUhrzeit;
    private System.Windows.Forms.Label lblAusgangUhrzeit;
    private System.Windows.Forms.Button btnAusgangAbbrechen;
    private System.Windows.Forms.Label lblAusgangFachrichtungTitel;
    private System.Windows.Forms.Label lblAusgangIntubiertTitel;
    private System.Windows.Forms.Label lblAusgangSichtungskategorieTitel;
    private System.Windows.Forms.ComboBox cboZielkrankenhaus;
    private System.Windows.Forms.Label lblAusgangSichtung;
    private System.Windows.Forms.Label lblAusgangFachrichtung;
    private System.Windows.Forms.Label lblAusgangIntubiert;
    private System.Windows.Forms.ComboBox cboTransportmittel;
    private System.Windows.Forms.Label lblAusgangNummer;
    private System.Windows.Forms.Label lblZielkrankenhaus;
    private System.Windows.Forms.TextBox txtAusgangNummer;
    private System.Windows.Forms.Label lblTransportmittel;
    private System.Windows.Forms.Button btnAustragen;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Timer tmrPing;
    private System.Windows.Forms.Timer tmrDatenabgleich;
    private System.Windows.Forms.SaveFileDialog sfdExport;
    private System.Windows.Forms.OpenFileDialog ofdImport;
    private System.Windows.Forms.SaveFileDialog sfdCsvExport;
    private System.Windows.Forms.Timer tmrDebug;
    private System.Windows.Forms.ToolTip ttIpAdressen;
    private System.Windows.Forms.Timer tmrOnline;
    private System.Windows.Forms.Timer tmrHeartbeat;
  }
}
