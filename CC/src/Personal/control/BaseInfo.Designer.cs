namespace CC.Personal.control
{
    partial class BaseInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseInfo));
            this.roundPanel1 = new CC.UI.Misc.RoundPanel();
            this.rbSecrecy = new System.Windows.Forms.RadioButton();
            this.rbOpenonlytoFriends = new System.Windows.Forms.RadioButton();
            this.rbFulldisclosure = new System.Windows.Forms.RadioButton();
            this.label14 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbCity = new System.Windows.Forms.ComboBox();
            this.cbBloodtype = new System.Windows.Forms.ComboBox();
            this.cbBirthDay = new System.Windows.Forms.ComboBox();
            this.cbAge = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cbProvince = new System.Windows.Forms.ComboBox();
            this.cbConstellation = new System.Windows.Forms.ComboBox();
            this.cbBirthMon = new System.Windows.Forms.ComboBox();
            this.cbSex = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbCountry = new System.Windows.Forms.ComboBox();
            this.cbZodiac = new System.Windows.Forms.ComboBox();
            this.cbBirYear = new System.Windows.Forms.ComboBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.roundPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // roundPanel1
            // 
            this.roundPanel1.BackColor = System.Drawing.Color.FromArgb(253, 243, 243);
            this.roundPanel1.BorderColor = System.Drawing.Color.FromArgb(225, 152, 151);
            this.roundPanel1.Controls.Add(this.rbSecrecy);
            this.roundPanel1.Controls.Add(this.rbOpenonlytoFriends);
            this.roundPanel1.Controls.Add(this.rbFulldisclosure);
            this.roundPanel1.Controls.Add(this.label14);
            this.roundPanel1.Controls.Add(this.pictureBox1);
            this.roundPanel1.Controls.Add(this.cbCity);
            this.roundPanel1.Controls.Add(this.cbBloodtype);
            this.roundPanel1.Controls.Add(this.cbBirthDay);
            this.roundPanel1.Controls.Add(this.cbAge);
            this.roundPanel1.Controls.Add(this.label13);
            this.roundPanel1.Controls.Add(this.label12);
            this.roundPanel1.Controls.Add(this.label11);
            this.roundPanel1.Controls.Add(this.cbProvince);
            this.roundPanel1.Controls.Add(this.cbConstellation);
            this.roundPanel1.Controls.Add(this.cbBirthMon);
            this.roundPanel1.Controls.Add(this.cbSex);
            this.roundPanel1.Controls.Add(this.label10);
            this.roundPanel1.Controls.Add(this.label9);
            this.roundPanel1.Controls.Add(this.label8);
            this.roundPanel1.Controls.Add(this.cbCountry);
            this.roundPanel1.Controls.Add(this.cbZodiac);
            this.roundPanel1.Controls.Add(this.cbBirYear);
            this.roundPanel1.Controls.Add(this.tbName);
            this.roundPanel1.Controls.Add(this.label7);
            this.roundPanel1.Controls.Add(this.label6);
            this.roundPanel1.Controls.Add(this.label5);
            this.roundPanel1.Controls.Add(this.label4);
            this.roundPanel1.IsNeedBorder = true;
            this.roundPanel1.IsNeedSmooth = false;
            this.roundPanel1.Location = new System.Drawing.Point(0, 0);
            this.roundPanel1.Name = "roundPanel1";
            this.roundPanel1.Size = new System.Drawing.Size(432, 210);
            this.roundPanel1.SmoothRadius = 8;
            this.roundPanel1.TabIndex = 0;
            // 
            // rbSecrecy
            // 
            this.rbSecrecy.AutoSize = true;
            this.rbSecrecy.Location = new System.Drawing.Point(247, 154);
            this.rbSecrecy.Name = "rbSecrecy";
            this.rbSecrecy.Size = new System.Drawing.Size(71, 16);
            this.rbSecrecy.TabIndex = 26;
            this.rbSecrecy.Text = "全部保密";
            this.rbSecrecy.UseVisualStyleBackColor = true;
            this.rbSecrecy.Click += new System.EventHandler(this.rbSecrecy_Click);
            // 
            // rbOpenonlytoFriends
            // 
            this.rbOpenonlytoFriends.AutoSize = true;
            this.rbOpenonlytoFriends.Location = new System.Drawing.Point(149, 154);
            this.rbOpenonlytoFriends.Name = "rbOpenonlytoFriends";
            this.rbOpenonlytoFriends.Size = new System.Drawing.Size(95, 16);
            this.rbOpenonlytoFriends.TabIndex = 25;
            this.rbOpenonlytoFriends.Text = "只对好友公开";
            this.rbOpenonlytoFriends.UseVisualStyleBackColor = true;
            this.rbOpenonlytoFriends.Click += new System.EventHandler(this.rbOpenonlytoFriends_Click);
            // 
            // rbFulldisclosure
            // 
            this.rbFulldisclosure.AutoSize = true;
            this.rbFulldisclosure.Checked = true;
            this.rbFulldisclosure.Location = new System.Drawing.Point(72, 154);
            this.rbFulldisclosure.Name = "rbFulldisclosure";
            this.rbFulldisclosure.Size = new System.Drawing.Size(71, 16);
            this.rbFulldisclosure.TabIndex = 24;
            this.rbFulldisclosure.TabStop = true;
            this.rbFulldisclosure.Text = "完全公开";
            this.rbFulldisclosure.UseVisualStyleBackColor = true;
            this.rbFulldisclosure.Click += new System.EventHandler(this.rbFulldisclosure_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 156);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(59, 12);
            this.label14.TabIndex = 23;
            this.label14.Text = "隐私设置:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Location = new System.Drawing.Point(9, 136);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(401, 1);
            this.pictureBox1.TabIndex = 22;
            this.pictureBox1.TabStop = false;
            // 
            // cbCity
            // 
            this.cbCity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCity.FormattingEnabled = true;
            this.cbCity.Location = new System.Drawing.Point(320, 97);
            this.cbCity.Name = "cbCity";
            this.cbCity.Size = new System.Drawing.Size(90, 20);
            this.cbCity.TabIndex = 21;
            this.cbCity.SelectedIndexChanged += new System.EventHandler(this.cbCity_SelectedIndexChanged);
            // 
            // cbBloodtype
            // 
            this.cbBloodtype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBloodtype.FormattingEnabled = true;
            this.cbBloodtype.Items.AddRange(new object[] {
            "",
            "A型",
            "B型",
            "AB型",
            "O型",
            "其他"});
            this.cbBloodtype.Location = new System.Drawing.Point(320, 66);
            this.cbBloodtype.Name = "cbBloodtype";
            this.cbBloodtype.Size = new System.Drawing.Size(90, 20);
            this.cbBloodtype.TabIndex = 20;
            this.cbBloodtype.SelectedIndexChanged += new System.EventHandler(this.cbBloodtype_SelectedIndexChanged);
            // 
            // cbBirthDay
            // 
            this.cbBirthDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBirthDay.FormattingEnabled = true;
            this.cbBirthDay.Location = new System.Drawing.Point(320, 37);
            this.cbBirthDay.Name = "cbBirthDay";
            this.cbBirthDay.Size = new System.Drawing.Size(90, 20);
            this.cbBirthDay.TabIndex = 19;
            this.cbBirthDay.SelectedIndexChanged += new System.EventHandler(this.cbBirthDay_SelectedIndexChanged);
            // 
            // cbAge
            // 
            this.cbAge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAge.FormattingEnabled = true;
            this.cbAge.Location = new System.Drawing.Point(320, 11);
            this.cbAge.Name = "cbAge";
            this.cbAge.Size = new System.Drawing.Size(90, 20);
            this.cbAge.TabIndex = 18;
            this.cbAge.SelectedIndexChanged += new System.EventHandler(this.cbAge_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(283, 100);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(35, 12);
            this.label13.TabIndex = 17;
            this.label13.Text = "城市:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(283, 69);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(35, 12);
            this.label12.TabIndex = 16;
            this.label12.Text = "血型:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(283, 14);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(35, 12);
            this.label11.TabIndex = 15;
            this.label11.Text = "年龄:";
            // 
            // cbProvince
            // 
            this.cbProvince.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProvince.FormattingEnabled = true;
            this.cbProvince.Location = new System.Drawing.Point(187, 97);
            this.cbProvince.Name = "cbProvince";
            this.cbProvince.Size = new System.Drawing.Size(90, 20);
            this.cbProvince.TabIndex = 14;
            this.cbProvince.SelectedIndexChanged += new System.EventHandler(this.cbProvince_SelectedIndexChanged);
            // 
            // cbConstellation
            // 
            this.cbConstellation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConstellation.FormattingEnabled = true;
            this.cbConstellation.Items.AddRange(new object[] {
            "",
            "摩羯座",
            "水瓶座",
            "双鱼座",
            "白羊座",
            "金牛座",
            "双子座",
            "巨蟹座",
            "狮子座",
            "处女座",
            "天秤座",
            "天蝎座",
            "射手座"});
            this.cbConstellation.Location = new System.Drawing.Point(187, 66);
            this.cbConstellation.Name = "cbConstellation";
            this.cbConstellation.Size = new System.Drawing.Size(90, 20);
            this.cbConstellation.TabIndex = 13;
            this.cbConstellation.SelectedIndexChanged += new System.EventHandler(this.cbConstellation_SelectedIndexChanged);
            // 
            // cbBirthMon
            // 
            this.cbBirthMon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBirthMon.FormattingEnabled = true;
            this.cbBirthMon.Location = new System.Drawing.Point(187, 37);
            this.cbBirthMon.Name = "cbBirthMon";
            this.cbBirthMon.Size = new System.Drawing.Size(90, 20);
            this.cbBirthMon.TabIndex = 12;
            this.cbBirthMon.SelectedIndexChanged += new System.EventHandler(this.cbBirthMon_SelectedIndexChanged);
            // 
            // cbSex
            // 
            this.cbSex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSex.FormattingEnabled = true;
            this.cbSex.Items.AddRange(new object[] {
            "男",
            "女"});
            this.cbSex.Location = new System.Drawing.Point(187, 11);
            this.cbSex.Name = "cbSex";
            this.cbSex.Size = new System.Drawing.Size(90, 20);
            this.cbSex.TabIndex = 11;
            this.cbSex.SelectedIndexChanged += new System.EventHandler(this.cbSex_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(148, 100);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(35, 12);
            this.label10.TabIndex = 10;
            this.label10.Text = "省份:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(148, 69);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 12);
            this.label9.TabIndex = 9;
            this.label9.Text = "星座:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(148, 14);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 12);
            this.label8.TabIndex = 8;
            this.label8.Text = "性别:";
            // 
            // cbCountry
            // 
            this.cbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCountry.FormattingEnabled = true;
            this.cbCountry.Items.AddRange(new object[] {
            "中国"});
            this.cbCountry.Location = new System.Drawing.Point(52, 97);
            this.cbCountry.Name = "cbCountry";
            this.cbCountry.Size = new System.Drawing.Size(90, 20);
            this.cbCountry.TabIndex = 7;
            this.cbCountry.SelectedIndexChanged += new System.EventHandler(this.cbCountry_SelectedIndexChanged);
            // 
            // cbZodiac
            // 
            this.cbZodiac.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbZodiac.FormattingEnabled = true;
            this.cbZodiac.Items.AddRange(new object[] {
            "",
            "鼠",
            "牛",
            "虎",
            "兔",
            "龙",
            "蛇",
            "马",
            "羊",
            "猴",
            "鸡",
            "狗",
            "猪"});
            this.cbZodiac.Location = new System.Drawing.Point(52, 66);
            this.cbZodiac.Name = "cbZodiac";
            this.cbZodiac.Size = new System.Drawing.Size(90, 20);
            this.cbZodiac.TabIndex = 6;
            this.cbZodiac.SelectedIndexChanged += new System.EventHandler(this.cbZodiac_SelectedIndexChanged);
            // 
            // cbBirYear
            // 
            this.cbBirYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBirYear.FormattingEnabled = true;
            this.cbBirYear.Location = new System.Drawing.Point(52, 37);
            this.cbBirYear.Name = "cbBirYear";
            this.cbBirYear.Size = new System.Drawing.Size(90, 20);
            this.cbBirYear.TabIndex = 5;
            this.cbBirYear.SelectedIndexChanged += new System.EventHandler(this.cbBirYear_SelectedIndexChanged);
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(52, 11);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(90, 21);
            this.tbName.TabIndex = 4;
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 100);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 12);
            this.label7.TabIndex = 3;
            this.label7.Text = "国家:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 69);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 12);
            this.label6.TabIndex = 2;
            this.label6.Text = "生肖:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 40);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "生日:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "姓名:";
            // 
            // BaseInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.roundPanel1);
            this.Name = "BaseInfo";
            this.Size = new System.Drawing.Size(432, 210);
            this.roundPanel1.ResumeLayout(false);
            this.roundPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private CC.UI.Misc.RoundPanel roundPanel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.RadioButton rbSecrecy;
        private System.Windows.Forms.RadioButton rbOpenonlytoFriends;
        private System.Windows.Forms.RadioButton rbFulldisclosure;
        public System.Windows.Forms.ComboBox cbCountry;
        public System.Windows.Forms.ComboBox cbZodiac;
        public System.Windows.Forms.ComboBox cbBirYear;
        public System.Windows.Forms.TextBox tbName;
        public System.Windows.Forms.ComboBox cbProvince;
        public System.Windows.Forms.ComboBox cbConstellation;
        public System.Windows.Forms.ComboBox cbBirthMon;
        public System.Windows.Forms.ComboBox cbSex;
        public System.Windows.Forms.ComboBox cbCity;
        public System.Windows.Forms.ComboBox cbBloodtype;
        public System.Windows.Forms.ComboBox cbBirthDay;
        public System.Windows.Forms.ComboBox cbAge;
    }
}
