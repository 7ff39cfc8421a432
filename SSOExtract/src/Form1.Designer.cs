namespace SSO_Extract;

partial class Form1
{
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
        label3 = new Label();
        chooseSourcePath = new Button();
        textBoxSourcePath = new TextBox();
        buttonFoldersNext = new Button();
        StatusText3 = new Label();
        StatusText2 = new Label();
        StatusText1 = new Label();
        step3 = new Label();
        step2 = new Label();
        step1 = new Label();
        buttonResultsExit = new Button();
        buttonRestart = new Button();
        statusStrip1 = new StatusStrip();
        toolStripVersion = new ToolStripStatusLabel();
        flowLayoutPanel1 = new FlowLayoutPanel();
        panelWelcome = new Panel();
        label10 = new Label();
        label8 = new Label();
        buttonWelcomeNext = new Button();
        buttonWelcomeExit = new Button();
        label12 = new Label();
        pictureBox1 = new PictureBox();
        panelGameSelect = new Panel();
        buttonGameSelectBack = new Button();
        label9 = new Label();
        linkGameMissing = new LinkLabel();
        listViewGames = new ListView();
        columnName = new ColumnHeader();
        columnLocation = new ColumnHeader();
        buttonGameSelectExit = new Button();
        buttonGameSelectNext = new Button();
        panelChooseCustomSourceFolder = new Panel();
        label4 = new Label();
        comboSourceType = new ComboBox();
        buttonFoldersBack = new Button();
        buttonFoldersExit = new Button();
        panelIntro = new Panel();
        label2 = new Label();
        buttonBackIntro = new Button();
        label1 = new Label();
        buttonExitIntro = new Button();
        buttonNextIntro = new Button();
        radioExtractAllResources = new RadioButton();
        radioConvertModels = new RadioButton();
        label5 = new Label();
        panelRawOptions = new Panel();
        label15 = new Label();
        label14 = new Label();
        label11 = new Label();
        label7 = new Label();
        label6 = new Label();
        radioFoldersResources = new RadioButton();
        radioFoldersOriginal = new RadioButton();
        radioFoldersArchive = new RadioButton();
        buttonRawOptionsBack = new Button();
        buttonRawOptionsExit = new Button();
        buttonRawOptionsNext = new Button();
        panelChooseDestinationFolder = new Panel();
        buttonDestinationBack = new Button();
        buttonDestinationExit = new Button();
        buttonDestinationNext = new Button();
        label13 = new Label();
        chooseDestinationPath = new Button();
        textBoxDestinationPath = new TextBox();
        panelProgress = new Panel();
        buttonCancel = new Button();
        panelResults = new Panel();
        linkShowLog = new LinkLabel();
        labelResultSummary = new Label();
        labelCompletionStatus = new Label();
        bindingSource1 = new BindingSource(components);
        statusStrip1.SuspendLayout();
        flowLayoutPanel1.SuspendLayout();
        panelWelcome.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
        panelGameSelect.SuspendLayout();
        panelChooseCustomSourceFolder.SuspendLayout();
        panelIntro.SuspendLayout();
        panelRawOptions.SuspendLayout();
        panelChooseDestinationFolder.SuspendLayout();
        panelProgress.SuspendLayout();
        panelResults.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)bindingSource1).BeginInit();
        SuspendLayout();
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
        label3.Location = new Point(53, 50);
        label3.Name = "label3";
        label3.Size = new Size(295, 15);
        label3.TabIndex = 6;
        label3.Text = "Choose the folder where the game files are located:";
        // 
        // chooseSourcePath
        // 
        chooseSourcePath.BackgroundImageLayout = ImageLayout.Center;
        chooseSourcePath.Location = new Point(485, 80);
        chooseSourcePath.Name = "chooseSourcePath";
        chooseSourcePath.Size = new Size(29, 23);
        chooseSourcePath.TabIndex = 2;
        chooseSourcePath.Text = "...";
        chooseSourcePath.UseVisualStyleBackColor = true;
        chooseSourcePath.Click += chooseSourcePath_Click;
        // 
        // textBoxSourcePath
        // 
        textBoxSourcePath.Location = new Point(53, 80);
        textBoxSourcePath.Name = "textBoxSourcePath";
        textBoxSourcePath.Size = new Size(426, 23);
        textBoxSourcePath.TabIndex = 1;
        // 
        // buttonFoldersNext
        // 
        buttonFoldersNext.Location = new Point(475, 324);
        buttonFoldersNext.Name = "buttonFoldersNext";
        buttonFoldersNext.Size = new Size(75, 23);
        buttonFoldersNext.TabIndex = 0;
        buttonFoldersNext.Text = "Next";
        buttonFoldersNext.UseVisualStyleBackColor = true;
        buttonFoldersNext.Click += NextButton_Click;
        // 
        // StatusText3
        // 
        StatusText3.AutoSize = true;
        StatusText3.Location = new Point(216, 150);
        StatusText3.Name = "StatusText3";
        StatusText3.Size = new Size(16, 15);
        StatusText3.TabIndex = 7;
        StatusText3.Text = "...";
        // 
        // StatusText2
        // 
        StatusText2.AutoSize = true;
        StatusText2.Location = new Point(216, 100);
        StatusText2.Name = "StatusText2";
        StatusText2.Size = new Size(16, 15);
        StatusText2.TabIndex = 6;
        StatusText2.Text = "...";
        // 
        // StatusText1
        // 
        StatusText1.AutoSize = true;
        StatusText1.Location = new Point(216, 50);
        StatusText1.Name = "StatusText1";
        StatusText1.Size = new Size(16, 15);
        StatusText1.TabIndex = 5;
        StatusText1.Text = "...";
        // 
        // step3
        // 
        step3.AutoSize = true;
        step3.Location = new Point(53, 150);
        step3.Name = "step3";
        step3.Size = new Size(39, 15);
        step3.TabIndex = 3;
        step3.Text = "Step 3";
        // 
        // step2
        // 
        step2.AutoSize = true;
        step2.Location = new Point(53, 100);
        step2.Name = "step2";
        step2.Size = new Size(39, 15);
        step2.TabIndex = 2;
        step2.Text = "Step 2";
        // 
        // step1
        // 
        step1.AutoSize = true;
        step1.Location = new Point(53, 50);
        step1.Name = "step1";
        step1.Size = new Size(39, 15);
        step1.TabIndex = 1;
        step1.Text = "Step 1";
        // 
        // buttonResultsExit
        // 
        buttonResultsExit.Location = new Point(556, 324);
        buttonResultsExit.Name = "buttonResultsExit";
        buttonResultsExit.Size = new Size(75, 23);
        buttonResultsExit.TabIndex = 2;
        buttonResultsExit.Text = "Exit";
        buttonResultsExit.UseVisualStyleBackColor = true;
        buttonResultsExit.Click += ExitButton_Click;
        // 
        // buttonRestart
        // 
        buttonRestart.Location = new Point(475, 324);
        buttonRestart.Name = "buttonRestart";
        buttonRestart.Size = new Size(75, 23);
        buttonRestart.TabIndex = 1;
        buttonRestart.Text = "Restart";
        buttonRestart.UseVisualStyleBackColor = true;
        buttonRestart.Click += RestartButton_Click;
        // 
        // statusStrip1
        // 
        statusStrip1.ImageScalingSize = new Size(20, 20);
        statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripVersion });
        statusStrip1.Location = new Point(0, 823);
        statusStrip1.Name = "statusStrip1";
        statusStrip1.RightToLeft = RightToLeft.Yes;
        statusStrip1.Size = new Size(2771, 22);
        statusStrip1.SizingGrip = false;
        statusStrip1.TabIndex = 1;
        statusStrip1.Text = "statusStrip1";
        // 
        // toolStripVersion
        // 
        toolStripVersion.Name = "toolStripVersion";
        toolStripVersion.Size = new Size(87, 17);
        toolStripVersion.Text = "v1.5 by jdoe";
        // 
        // flowLayoutPanel1
        // 
        flowLayoutPanel1.Controls.Add(panelWelcome);
        flowLayoutPanel1.Controls.Add(panelGameSelect);
        flowLayoutPanel1.Controls.Add(panelChooseCustomSourceFolder);
        flowLayoutPanel1.Controls.Add(panelIntro);
        flowLayoutPanel1.Controls.Add(panelRawOptions);
        flowLayoutPanel1.Controls.Add(panelChooseDestinationFolder);
        flowLayoutPanel1.Controls.Add(panelProgress);
        flowLayoutPanel1.Controls.Add(panelResults);
        flowLayoutPanel1.Dock = DockStyle.Fill;
        flowLayoutPanel1.Location = new Point(0, 0);
        flowLayoutPanel1.Name = "flowLayoutPanel1";
        flowLayoutPanel1.Size = new Size(2771, 823);
        flowLayoutPanel1.TabIndex = 2;
        // 
        // panelWelcome
        // 
        panelWelcome.Controls.Add(label10);
        panelWelcome.Controls.Add(label8);
        panelWelcome.Controls.Add(buttonWelcomeNext);
        panelWelcome.Controls.Add(buttonWelcomeExit);
        panelWelcome.Controls.Add(label12);
        panelWelcome.Controls.Add(pictureBox1);
        panelWelcome.Location = new Point(3, 3);
        panelWelcome.Name = "panelWelcome";
        panelWelcome.Padding = new Padding(50);
        panelWelcome.Size = new Size(684, 400);
        panelWelcome.TabIndex = 6;
        // 
        // label10
        // 
        label10.BackColor = SystemColors.Control;
        label10.Font = new Font("Segoe UI", 11.25F);
        label10.Location = new Point(394, 184);
        label10.Name = "label10";
        label10.Size = new Size(284, 111);
        label10.TabIndex = 20;
        label10.Text = "- Star Stable Online\r\n- Original Star Stable games (1-4)\r\n- Starshine Legacy (1-4)\r\n- Barbie Horse Adventures - Riding Camp";
        // 
        // label8
        // 
        label8.BackColor = SystemColors.Control;
        label8.Font = new Font("Segoe UI", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        label8.Location = new Point(407, 36);
        label8.Name = "label8";
        label8.Size = new Size(271, 59);
        label8.TabIndex = 19;
        label8.Text = "SSO Extract";
        label8.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // buttonWelcomeNext
        // 
        buttonWelcomeNext.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
        buttonWelcomeNext.Location = new Point(513, 310);
        buttonWelcomeNext.Name = "buttonWelcomeNext";
        buttonWelcomeNext.Size = new Size(110, 37);
        buttonWelcomeNext.TabIndex = 16;
        buttonWelcomeNext.Text = "Start";
        buttonWelcomeNext.UseVisualStyleBackColor = true;
        buttonWelcomeNext.Click += buttonWelcomeNext_Click;
        // 
        // buttonWelcomeExit
        // 
        buttonWelcomeExit.Location = new Point(548, 360);
        buttonWelcomeExit.Name = "buttonWelcomeExit";
        buttonWelcomeExit.Size = new Size(75, 23);
        buttonWelcomeExit.TabIndex = 17;
        buttonWelcomeExit.Text = "Exit";
        buttonWelcomeExit.UseVisualStyleBackColor = true;
        buttonWelcomeExit.Click += buttonWelcomeExit_Click;
        // 
        // label12
        // 
        label12.BackColor = SystemColors.Control;
        label12.Font = new Font("Segoe UI", 11.25F);
        label12.Location = new Point(394, 103);
        label12.Name = "label12";
        label12.Size = new Size(284, 74);
        label12.TabIndex = 17;
        label12.Text = "This tool extracts resources from games created with the PX Studio Engine.";
        // 
        // pictureBox1
        // 
        pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
        pictureBox1.Location = new Point(-28, 0);
        pictureBox1.Name = "pictureBox1";
        pictureBox1.Size = new Size(401, 400);
        pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
        pictureBox1.TabIndex = 18;
        pictureBox1.TabStop = false;
        // 
        // panelGameSelect
        // 
        panelGameSelect.Controls.Add(buttonGameSelectBack);
        panelGameSelect.Controls.Add(label9);
        panelGameSelect.Controls.Add(linkGameMissing);
        panelGameSelect.Controls.Add(listViewGames);
        panelGameSelect.Controls.Add(buttonGameSelectExit);
        panelGameSelect.Controls.Add(buttonGameSelectNext);
        panelGameSelect.Location = new Point(693, 3);
        panelGameSelect.Name = "panelGameSelect";
        panelGameSelect.Size = new Size(684, 400);
        panelGameSelect.TabIndex = 6;
        // 
        // buttonGameSelectBack
        // 
        buttonGameSelectBack.Location = new Point(394, 324);
        buttonGameSelectBack.Name = "buttonGameSelectBack";
        buttonGameSelectBack.Size = new Size(75, 23);
        buttonGameSelectBack.TabIndex = 23;
        buttonGameSelectBack.Text = "Back";
        buttonGameSelectBack.UseVisualStyleBackColor = true;
        buttonGameSelectBack.Click += buttonGameSelectBack_Click;
        // 
        // label9
        // 
        label9.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
        label9.Location = new Point(53, 50);
        label9.Name = "label9";
        label9.Size = new Size(526, 33);
        label9.TabIndex = 22;
        label9.Text = "Select a game folder to extract from.";
        // 
        // linkGameMissing
        // 
        linkGameMissing.AutoSize = true;
        linkGameMissing.Location = new Point(53, 324);
        linkGameMissing.Name = "linkGameMissing";
        linkGameMissing.Size = new Size(181, 15);
        linkGameMissing.TabIndex = 21;
        linkGameMissing.TabStop = true;
        linkGameMissing.Text = "My game is not shown in the list!";
        linkGameMissing.LinkClicked += linkGameMissing_LinkClicked;
        // 
        // listViewGames
        //
        listViewGames.Columns.AddRange(new ColumnHeader[] { columnName, columnLocation });
        listViewGames.FullRowSelect = true;
        listViewGames.Location = new Point(53, 86);
        listViewGames.Name = "listViewGames";
        listViewGames.Size = new Size(578, 232);
        listViewGames.TabIndex = 20;
        listViewGames.UseCompatibleStateImageBehavior = false;
        listViewGames.View = View.Details;
        listViewGames.SelectedIndexChanged += listViewGames_SelectedIndexChanged;
        // 
        // columnName
        // 
        columnName.Text = "Name";
        columnName.Width = 300;
        // 
        // columnLocation
        // 
        columnLocation.Text = "Install Location";
        columnLocation.Width = 250;
        // 
        // buttonGameSelectExit
        // 
        buttonGameSelectExit.Location = new Point(556, 324);
        buttonGameSelectExit.Name = "buttonGameSelectExit";
        buttonGameSelectExit.Size = new Size(75, 23);
        buttonGameSelectExit.TabIndex = 16;
        buttonGameSelectExit.Text = "Exit";
        buttonGameSelectExit.UseVisualStyleBackColor = true;
        buttonGameSelectExit.Click += buttonExitGameSelect_Click;
        // 
        // buttonGameSelectNext
        // 
        buttonGameSelectNext.Enabled = false;
        buttonGameSelectNext.Location = new Point(475, 324);
        buttonGameSelectNext.Name = "buttonGameSelectNext";
        buttonGameSelectNext.Size = new Size(75, 23);
        buttonGameSelectNext.TabIndex = 15;
        buttonGameSelectNext.Text = "Next";
        buttonGameSelectNext.UseVisualStyleBackColor = true;
        buttonGameSelectNext.Click += buttonGameNext_Click;
        // 
        // panelChooseCustomSourceFolder
        // 
        panelChooseCustomSourceFolder.Controls.Add(label4);
        panelChooseCustomSourceFolder.Controls.Add(comboSourceType);
        panelChooseCustomSourceFolder.Controls.Add(buttonFoldersBack);
        panelChooseCustomSourceFolder.Controls.Add(buttonFoldersExit);
        panelChooseCustomSourceFolder.Controls.Add(buttonFoldersNext);
        panelChooseCustomSourceFolder.Controls.Add(label3);
        panelChooseCustomSourceFolder.Controls.Add(textBoxSourcePath);
        panelChooseCustomSourceFolder.Controls.Add(chooseSourcePath);
        panelChooseCustomSourceFolder.Location = new Point(1383, 3);
        panelChooseCustomSourceFolder.Name = "panelChooseCustomSourceFolder";
        panelChooseCustomSourceFolder.Padding = new Padding(50);
        panelChooseCustomSourceFolder.Size = new Size(684, 400);
        panelChooseCustomSourceFolder.TabIndex = 1;
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Location = new Point(53, 125);
        label4.Name = "label4";
        label4.Size = new Size(86, 15);
        label4.TabIndex = 11;
        label4.Text = "Game file type:";
        // 
        // comboSourceType
        // 
        comboSourceType.DropDownStyle = ComboBoxStyle.DropDownList;
        comboSourceType.FormattingEnabled = true;
        comboSourceType.Location = new Point(154, 122);
        comboSourceType.Name = "comboSourceType";
        comboSourceType.Size = new Size(325, 23);
        comboSourceType.TabIndex = 10;
        // 
        // buttonFoldersBack
        // 
        buttonFoldersBack.Location = new Point(394, 324);
        buttonFoldersBack.Name = "buttonFoldersBack";
        buttonFoldersBack.Size = new Size(75, 23);
        buttonFoldersBack.TabIndex = 9;
        buttonFoldersBack.Text = "Back";
        buttonFoldersBack.UseVisualStyleBackColor = true;
        buttonFoldersBack.Click += buttonBack_Click;
        // 
        // buttonFoldersExit
        // 
        buttonFoldersExit.Location = new Point(556, 324);
        buttonFoldersExit.Name = "buttonFoldersExit";
        buttonFoldersExit.Size = new Size(75, 23);
        buttonFoldersExit.TabIndex = 8;
        buttonFoldersExit.Text = "Exit";
        buttonFoldersExit.UseVisualStyleBackColor = true;
        buttonFoldersExit.Click += buttonFoldersExit_Click;
        // 
        // panelIntro
        // 
        panelIntro.Controls.Add(label2);
        panelIntro.Controls.Add(buttonBackIntro);
        panelIntro.Controls.Add(label1);
        panelIntro.Controls.Add(buttonExitIntro);
        panelIntro.Controls.Add(buttonNextIntro);
        panelIntro.Controls.Add(radioExtractAllResources);
        panelIntro.Controls.Add(radioConvertModels);
        panelIntro.Controls.Add(label5);
        panelIntro.Location = new Point(2073, 3);
        panelIntro.Name = "panelIntro";
        panelIntro.Padding = new Padding(50);
        panelIntro.Size = new Size(684, 400);
        panelIntro.TabIndex = 9;
        // 
        // label2
        // 
        label2.Location = new Point(106, 196);
        label2.Name = "label2";
        label2.Size = new Size(494, 47);
        label2.TabIndex = 15;
        label2.Text = @"This will extract all resources stored in the games files without converting them. This is useful if you want to explore the content ";
        // 
        // buttonBackIntro
        // 
        buttonBackIntro.Location = new Point(394, 324);
        buttonBackIntro.Name = "buttonBackIntro";
        buttonBackIntro.Size = new Size(75, 23);
        buttonBackIntro.TabIndex = 14;
        buttonBackIntro.Text = "Back";
        buttonBackIntro.UseVisualStyleBackColor = true;
        buttonBackIntro.Click += buttonBackIntro_Click;
        // 
        // label1
        // 
        label1.Location = new Point(106, 115);
        label1.Name = "label1";
        label1.Size = new Size(494, 43);
        label1.TabIndex = 13;
        label1.Text = "This will convert models and textures into standard formats for easier exploration in Blender and other editing and modelling tools.\r\n";
        // 
        // buttonExitIntro
        // 
        buttonExitIntro.Location = new Point(556, 324);
        buttonExitIntro.Name = "buttonExitIntro";
        buttonExitIntro.Size = new Size(75, 23);
        buttonExitIntro.TabIndex = 12;
        buttonExitIntro.Text = "Exit";
        buttonExitIntro.UseVisualStyleBackColor = true;
        buttonExitIntro.Click += buttonExitIntro_Click;
        // 
        // buttonNextIntro
        // 
        buttonNextIntro.Location = new Point(475, 324);
        buttonNextIntro.Name = "buttonNextIntro";
        buttonNextIntro.Size = new Size(75, 23);
        buttonNextIntro.TabIndex = 11;
        buttonNextIntro.Text = "Next";
        buttonNextIntro.UseVisualStyleBackColor = true;
        buttonNextIntro.Click += nextIntro_Click;
        // 
        // radioExtractAllResources
        // 
        radioExtractAllResources.AutoSize = true;
        radioExtractAllResources.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
        radioExtractAllResources.Location = new Point(81, 166);
        radioExtractAllResources.Name = "radioExtractAllResources";
        radioExtractAllResources.Size = new Size(234, 19);
        radioExtractAllResources.TabIndex = 10;
        radioExtractAllResources.Text = "Extract all resources without conversion";
        radioExtractAllResources.UseVisualStyleBackColor = true;
        // 
        // radioConvertModels
        // 
        radioConvertModels.AutoSize = true;
        radioConvertModels.Checked = true;
        radioConvertModels.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
        radioConvertModels.Location = new Point(81, 85);
        radioConvertModels.Name = "radioConvertModels";
        radioConvertModels.Size = new Size(127, 19);
        radioConvertModels.TabIndex = 9;
        radioConvertModels.TabStop = true;
        radioConvertModels.Text = "Extract and convert";
        radioConvertModels.UseVisualStyleBackColor = true;
        // 
        // label5
        // 
        label5.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        label5.Location = new Point(53, 50);
        label5.Name = "label5";
        label5.Size = new Size(494, 30);
        label5.TabIndex = 6;
        label5.Text = "What do you want to do?";
        // 
        // panelRawOptions
        // 
        panelRawOptions.Controls.Add(label15);
        panelRawOptions.Controls.Add(label14);
        panelRawOptions.Controls.Add(label11);
        panelRawOptions.Controls.Add(label7);
        panelRawOptions.Controls.Add(label6);
        panelRawOptions.Controls.Add(radioFoldersResources);
        panelRawOptions.Controls.Add(radioFoldersOriginal);
        panelRawOptions.Controls.Add(radioFoldersArchive);
        panelRawOptions.Controls.Add(buttonRawOptionsBack);
        panelRawOptions.Controls.Add(buttonRawOptionsExit);
        panelRawOptions.Controls.Add(buttonRawOptionsNext);
        panelRawOptions.Location = new Point(3, 409);
        panelRawOptions.Name = "panelRawOptions";
        panelRawOptions.Padding = new Padding(50);
        panelRawOptions.Size = new Size(684, 400);
        panelRawOptions.TabIndex = 10;
        // 
        // label15
        // 
        label15.Location = new Point(106, 280);
        label15.Name = "label15";
        label15.Size = new Size(494, 33);
        label15.TabIndex = 20;
        label15.Text = "This makes it easier to explore different file formats.";
        // 
        // label14
        // 
        label14.Location = new Point(106, 215);
        label14.Name = "label14";
        label14.Size = new Size(494, 33);
        label14.TabIndex = 19;
        label14.Text = "This can make it easier to find specific characters or buildings.";
        // 
        // label11
        // 
        label11.Location = new Point(106, 157);
        label11.Name = "label11";
        label11.Size = new Size(494, 25);
        label11.TabIndex = 18;
        label11.Text = "This is the default and means that most resources will be saved in a single big folder.";
        // 
        // label7
        // 
        label7.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        label7.Location = new Point(53, 50);
        label7.Name = "label7";
        label7.Size = new Size(494, 27);
        label7.TabIndex = 17;
        label7.Text = "Which destination folder layout do you prefer?";
        // 
        // label6
        // 
        label6.Location = new Point(53, 76);
        label6.Name = "label6";
        label6.Size = new Size(558, 39);
        label6.TabIndex = 16;
        label6.Text = "The resources will be save in different subfolders. You can choose between different layouts depending on what you want to with them next.";
        // 
        // radioFoldersResources
        // 
        radioFoldersResources.AutoSize = true;
        radioFoldersResources.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        radioFoldersResources.Location = new Point(81, 250);
        radioFoldersResources.Name = "radioFoldersResources";
        radioFoldersResources.Size = new Size(175, 19);
        radioFoldersResources.TabIndex = 15;
        radioFoldersResources.Text = "One folder per resource type";
        radioFoldersResources.UseVisualStyleBackColor = true;
        // 
        // radioFoldersOriginal
        // 
        radioFoldersOriginal.AutoSize = true;
        radioFoldersOriginal.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        radioFoldersOriginal.Location = new Point(81, 185);
        radioFoldersOriginal.Name = "radioFoldersOriginal";
        radioFoldersOriginal.Size = new Size(146, 19);
        radioFoldersOriginal.TabIndex = 14;
        radioFoldersOriginal.Text = "Source folder structure";
        radioFoldersOriginal.UseVisualStyleBackColor = true;
        // 
        // radioFoldersArchive
        // 
        radioFoldersArchive.AutoSize = true;
        radioFoldersArchive.Checked = true;
        radioFoldersArchive.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
        radioFoldersArchive.Location = new Point(81, 127);
        radioFoldersArchive.Name = "radioFoldersArchive";
        radioFoldersArchive.Size = new Size(149, 19);
        radioFoldersArchive.TabIndex = 13;
        radioFoldersArchive.TabStop = true;
        radioFoldersArchive.Text = "Archive folder structure";
        radioFoldersArchive.UseVisualStyleBackColor = true;
        // 
        // buttonRawOptionsBack
        // 
        buttonRawOptionsBack.Location = new Point(394, 324);
        buttonRawOptionsBack.Name = "buttonRawOptionsBack";
        buttonRawOptionsBack.Size = new Size(75, 23);
        buttonRawOptionsBack.TabIndex = 12;
        buttonRawOptionsBack.Text = "Back";
        buttonRawOptionsBack.UseVisualStyleBackColor = true;
        buttonRawOptionsBack.Click += buttonRawOptionsBack_Click;
        // 
        // buttonRawOptionsExit
        // 
        buttonRawOptionsExit.Location = new Point(556, 324);
        buttonRawOptionsExit.Name = "buttonRawOptionsExit";
        buttonRawOptionsExit.Size = new Size(75, 23);
        buttonRawOptionsExit.TabIndex = 11;
        buttonRawOptionsExit.Text = "Exit";
        buttonRawOptionsExit.UseVisualStyleBackColor = true;
        buttonRawOptionsExit.Click += buttonRawOptionsExit_Click;
        // 
        // buttonRawOptionsNext
        // 
        buttonRawOptionsNext.Location = new Point(475, 324);
        buttonRawOptionsNext.Name = "buttonRawOptionsNext";
        buttonRawOptionsNext.Size = new Size(75, 23);
        buttonRawOptionsNext.TabIndex = 10;
        buttonRawOptionsNext.Text = "Next";
        buttonRawOptionsNext.UseVisualStyleBackColor = true;
        buttonRawOptionsNext.Click += buttonRawOptionsNext_Click;
        // 
        // panelChooseDestinationFolder
        // 
        panelChooseDestinationFolder.Controls.Add(buttonDestinationBack);
        panelChooseDestinationFolder.Controls.Add(buttonDestinationExit);
        panelChooseDestinationFolder.Controls.Add(buttonDestinationNext);
        panelChooseDestinationFolder.Controls.Add(label13);
        panelChooseDestinationFolder.Controls.Add(chooseDestinationPath);
        panelChooseDestinationFolder.Controls.Add(textBoxDestinationPath);
        panelChooseDestinationFolder.Location = new Point(693, 409);
        panelChooseDestinationFolder.Name = "panelChooseDestinationFolder";
        panelChooseDestinationFolder.Padding = new Padding(50);
        panelChooseDestinationFolder.Size = new Size(684, 400);
        panelChooseDestinationFolder.TabIndex = 11;
        // 
        // buttonDestinationBack
        // 
        buttonDestinationBack.Location = new Point(394, 324);
        buttonDestinationBack.Name = "buttonDestinationBack";
        buttonDestinationBack.Size = new Size(75, 23);
        buttonDestinationBack.TabIndex = 9;
        buttonDestinationBack.Text = "Back";
        buttonDestinationBack.UseVisualStyleBackColor = true;
        buttonDestinationBack.Click += buttonDestinationBack_Click;
        // 
        // buttonDestinationExit
        // 
        buttonDestinationExit.Location = new Point(556, 324);
        buttonDestinationExit.Name = "buttonDestinationExit";
        buttonDestinationExit.Size = new Size(75, 23);
        buttonDestinationExit.TabIndex = 8;
        buttonDestinationExit.Text = "Exit";
        buttonDestinationExit.UseVisualStyleBackColor = true;
        buttonDestinationExit.Click += buttonDestinationExit_Click;
        // 
        // buttonDestinationNext
        // 
        buttonDestinationNext.Location = new Point(475, 324);
        buttonDestinationNext.Name = "buttonDestinationNext";
        buttonDestinationNext.Size = new Size(75, 23);
        buttonDestinationNext.TabIndex = 0;
        buttonDestinationNext.Text = "Next";
        buttonDestinationNext.UseVisualStyleBackColor = true;
        buttonDestinationNext.Click += buttonDestinationNext_Click;
        // 
        // label13
        // 
        label13.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
        label13.Location = new Point(53, 50);
        label13.Name = "label13";
        label13.Size = new Size(494, 27);
        label13.TabIndex = 5;
        label13.Text = "Select the destination folder:";
        // 
        // chooseDestinationPath
        // 
        chooseDestinationPath.Location = new Point(485, 80);
        chooseDestinationPath.Name = "chooseDestinationPath";
        chooseDestinationPath.Size = new Size(29, 23);
        chooseDestinationPath.TabIndex = 4;
        chooseDestinationPath.Text = "...";
        chooseDestinationPath.UseVisualStyleBackColor = true;
        chooseDestinationPath.Click += chooseDestinationPath_Click;
        // 
        // textBoxDestinationPath
        // 
        textBoxDestinationPath.Location = new Point(53, 80);
        textBoxDestinationPath.Name = "textBoxDestinationPath";
        textBoxDestinationPath.Size = new Size(426, 23);
        textBoxDestinationPath.TabIndex = 3;
        // 
        // panelProgress
        // 
        panelProgress.Controls.Add(buttonCancel);
        panelProgress.Controls.Add(StatusText3);
        panelProgress.Controls.Add(step3);
        panelProgress.Controls.Add(StatusText2);
        panelProgress.Controls.Add(step1);
        panelProgress.Controls.Add(StatusText1);
        panelProgress.Controls.Add(step2);
        panelProgress.Location = new Point(1383, 409);
        panelProgress.Name = "panelProgress";
        panelProgress.Padding = new Padding(50);
        panelProgress.Size = new Size(684, 400);
        panelProgress.TabIndex = 2;
        // 
        // buttonCancel
        // 
        buttonCancel.Location = new Point(556, 324);
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Size = new Size(75, 23);
        buttonCancel.TabIndex = 8;
        buttonCancel.Text = "Cancel";
        buttonCancel.UseVisualStyleBackColor = true;
        buttonCancel.Click += buttonCancel_Click;
        // 
        // panelResults
        // 
        panelResults.Controls.Add(linkShowLog);
        panelResults.Controls.Add(labelResultSummary);
        panelResults.Controls.Add(buttonResultsExit);
        panelResults.Controls.Add(buttonRestart);
        panelResults.Controls.Add(labelCompletionStatus);
        panelResults.Location = new Point(2073, 409);
        panelResults.Name = "panelResults";
        panelResults.Padding = new Padding(50);
        panelResults.Size = new Size(684, 400);
        panelResults.TabIndex = 3;
        // 
        // linkShowLog
        // 
        linkShowLog.AutoSize = true;
        linkShowLog.Location = new Point(288, 278);
        linkShowLog.Name = "linkShowLog";
        linkShowLog.Size = new Size(111, 15);
        linkShowLog.TabIndex = 5;
        linkShowLog.TabStop = true;
        linkShowLog.Text = "Open extraction log";
        linkShowLog.LinkClicked += linkShowLog_LinkClicked;
        // 
        // labelResultSummary
        // 
        labelResultSummary.Location = new Point(53, 122);
        labelResultSummary.Name = "labelResultSummary";
        labelResultSummary.Size = new Size(578, 144);
        labelResultSummary.TabIndex = 3;
        labelResultSummary.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // labelCompletionStatus
        // 
        labelCompletionStatus.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
        labelCompletionStatus.Location = new Point(53, 50);
        labelCompletionStatus.Name = "labelCompletionStatus";
        labelCompletionStatus.Size = new Size(578, 86);
        labelCompletionStatus.TabIndex = 1;
        labelCompletionStatus.Text = "Extraction completed!";
        labelCompletionStatus.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // Form1
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        AutoSize = true;
        ClientSize = new Size(2771, 845);
        Controls.Add(flowLayoutPanel1);
        Controls.Add(statusStrip1);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        Name = "Form1";
        Text = "SSO Extract";
        statusStrip1.ResumeLayout(false);
        statusStrip1.PerformLayout();
        flowLayoutPanel1.ResumeLayout(false);
        panelWelcome.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
        panelGameSelect.ResumeLayout(false);
        panelGameSelect.PerformLayout();
        panelChooseCustomSourceFolder.ResumeLayout(false);
        panelChooseCustomSourceFolder.PerformLayout();
        panelIntro.ResumeLayout(false);
        panelIntro.PerformLayout();
        panelRawOptions.ResumeLayout(false);
        panelRawOptions.PerformLayout();
        panelChooseDestinationFolder.ResumeLayout(false);
        panelChooseDestinationFolder.PerformLayout();
        panelProgress.ResumeLayout(false);
        panelProgress.PerformLayout();
        panelResults.ResumeLayout(false);
        panelResults.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)bindingSource1).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private Button buttonFoldersNext;
    private Button chooseSourcePath;
    private TextBox textBoxSourcePath;
    private Label step1;
    private Label step3;
    private Label step2;
    private Label StatusText1;
    private Label StatusText3;
    private Label StatusText2;
    private Label label3;
    private Button buttonResultsExit;
    private Button buttonRestart;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel toolStripVersion;
    private FlowLayoutPanel flowLayoutPanel1;
    private Panel panelChooseCustomSourceFolder;
    private Panel panelProgress;
    private Panel panelResults;
    private Label labelCompletionStatus;
    private Button buttonFoldersExit;
    private Label labelResultSummary;
    private Panel panelIntro;
    private Label label5;
    private RadioButton radioExtractAllResources;
    private RadioButton radioConvertModels;
    private Button buttonExitIntro;
    private Button buttonNextIntro;
    private Button buttonFoldersBack;
    private Button buttonCancel;
    private Label label1;
    private Panel panelRawOptions;
    private Label label6;
    private RadioButton radioFoldersResources;
    private RadioButton radioFoldersOriginal;
    private RadioButton radioFoldersArchive;
    private Button buttonRawOptionsBack;
    private Button buttonRawOptionsExit;
    private Button buttonRawOptionsNext;
    private LinkLabel linkShowLog;
    private Label label7;
    private Button buttonBackIntro;
    private BindingSource bindingSource1;
    private Panel panelGameSelect;
    private Label label9;
    private LinkLabel linkGameMissing;
    private ListView listViewGames;
    private Button buttonGameSelectNext;
    private Button buttonGameSelectExit;
    private ColumnHeader columnName;
    private ColumnHeader columnLocation;
    private Panel panelChooseDestinationFolder;
    private Button buttonDestinationBack;
    private Button buttonDestinationExit;
    private Button buttonDestinationNext;
    private Label label13;
    private ComboBox comboSourceType;
    private Panel panelWelcome;
    private Button buttonWelcomeNext;
    private Button buttonWelcomeExit;
    private Label label12;
    private Button buttonGameSelectBack;
    private Button chooseDestinationPath;
    private TextBox textBoxDestinationPath;
    private Label label4;
    private PictureBox pictureBox1;
    private Label label8;
    private Label label10;
    private Label label2;
    private Label label15;
    private Label label14;
    private Label label11;
}
