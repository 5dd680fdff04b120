/*
 * Edits the mail-alarm settings kept in smtpconf.ini beside the running program: four destination
 * addresses, sender, SMTP server, login, password, port, an encoding choice, and, for each of 13
 * alarm channels, a subject, a warning text, a caution text and an on/off flag. The constructor
 * reads the file through file_load and falls back to the ReInit defaults, then fills the screen.
 * The shared index ch picks which channel's three texts are shown. The up and down handlers change
 * ch, refresh the labels with show_labels and move text between the boxes and the fields with
 * swap_texts. save_Click stores the visible channel, removes line breaks and rewrites the whole
 * file in the same line order file_load expects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace ObveNex
{
  public class Form2 : Form
  {
      /// <summary>
      /// Designer container; Dispose releases it only when it is not null.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Button up;
      private System.Windows.Forms.Button down;
      private System.Windows.Forms.TextBox alarm;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.TextBox subject;
      private System.Windows.Forms.TextBox body;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.TextBox recipient1;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.Label label5;
      private System.Windows.Forms.TextBox recipient2;
      private System.Windows.Forms.Label label6;
      private System.Windows.Forms.TextBox recipient4;
      private System.Windows.Forms.Label label7;
      private System.Windows.Forms.TextBox recipient3;
      private System.Windows.Forms.Label label8;
      private System.Windows.Forms.TextBox smtp;
      private System.Windows.Forms.Label label9;
      private System.Windows.Forms.TextBox myaddr;
      private System.Windows.Forms.Label label10;
      private System.Windows.Forms.TextBox password;
      private System.Windows.Forms.Label label11;
      private System.Windows.Forms.TextBox user;
      private System.Windows.Forms.Label label12;
      private System.Windows.Forms.TextBox portnum;
      private System.Windows.Forms.Button encode_sw;
      private System.Windows.Forms.TextBox encode;
      private System.Windows.Forms.Label label13;
      private System.Windows.Forms.Button action_sw;
      private System.Windows.Forms.TextBox action;
      private System.Windows.Forms.Button save;
      private System.Windows.Forms.Button cancel;
      private System.Windows.Forms.Label label14;
      private System.Windows.Forms.Label label17;
      private System.Windows.Forms.Label label16;
      private System.Windows.Forms.Label label15;
      private System.Windows.Forms.TextBox bodye;

      /// <summary>
      /// Index of the channel shown on screen, kept in 0 to 12 by the up and down handlers; it
      /// selects the subject, body, caution text and mailOff slot.
      /// </summary>
      private int ch = 0;
      /// <summary>
      /// Encoding choice, toggled between 0 and 1 by encode_sw_Click and stored in the file after
      /// the second marker.
      /// </summary>
      private int encodeType = 0;
      /// <summary>
      /// Per-channel mail flags, 0 for ON and 1 for OFF as toggled by action_sw_Click.
      /// </summary>
      private int[] mailOff = new int[32];

      /// <summary>
      /// Stored subject for each channel number; the visible subject box mirrors only the one for
      /// ch, and swap_texts copies text between the box and these fields.
      /// </summary>
      private string stSubject0;
      private string stSubject1;
      private string stSubject2;
      private string stSubject3;
      private string stSubject4;
      private string stSubject5;
      private string stSubject6;
      private string stSubject7;
      private string stSubject8;
      private string stSubject9;
      private string stSubject10;
      private string stSubject11;
      private string stSubject12;

      /// <summary>
      /// Stored warning texts, one per channel, shown in the body box for the current ch.
      /// </summary>
      private string stBody0;
      private string stBody1;
      private string stBody2;
      private string stBody3;
      private string stBody4;
      private string stBody5;
      private string stBody6;
      private string stBody7;
      private string stBody8;
      private string stBody9;
      private string stBody10;
      private string stBody11;
      private string stBody12;

      /// <summary>
      /// Stored caution texts, one per channel, shown in the bodye box for the current ch.
      /// </summary>
      private string stBody0e;
      private string stBody1e;
      private string stBody2e;
      private string stBody3e;
      private string stBody4e;
      private string stBody5e;
      private string stBody6e;
      private string stBody7e;
      private string stBody8e;
      private string stBody9e;
      private string stBody10e;
      private string stBody11e;
      private string stBody12e;

      //Clean up any resources being used. 
      protected override void Dispose( bool disposing )
      {
          // Only a disposing call releases the designer container; the base class then releases
          // the form's own controls.
          if( disposing && (components != null) )
          {
              components.Dispose();
          }
          base.Dispose( disposing );
      }

      //Required method for Designer support.
      private void InitializeComponent()
      {
          this.up = new System.Windows.Forms.Button();
          this.down = new System.Windows.Forms.Button();
          this.alarm = new System.Windows.Forms.TextBox();
          this.label1 = new System.Windows.Forms.Label();
          this.label2 = new System.Windows.Forms.Label();
          this.subject = new System.Windows.Forms.TextBox();
          this.body = new System.Windows.Forms.TextBox();
          this.label3 = new System.Windows.Forms.Label();
          this.groupBox1 = new System.Windows.Forms.GroupBox();
          this.label17 = new System.Windows.Forms.Label();
          this.label16 = new System.Windows.Forms.Label();
          this.label15 = new System.Windows.Forms.Label();
          this.bodye = new System.Windows.Forms.TextBox();
          this.label14 = new System.Windows.Forms.Label();
          this.label13 = new System.Windows.Forms.Label();
          this.action_sw = new System.Windows.Forms.Button();
          this.action = new System.Windows.Forms.TextBox();
          this.recipient1 = new System.Windows.Forms.TextBox();
          this.label4 = new System.Windows.Forms.Label();
          this.label5 = new System.Windows.Forms.Label();
          this.recipient2 = new System.Windows.Forms.TextBox();
          this.label6 = new System.Windows.Forms.Label();
          this.recipient4 = new System.Windows.Forms.TextBox();
          this.label7 = new System.Windows.Forms.Label();
          this.recipient3 = new System.Windows.Forms.TextBox();
          this.label8 = new System.Windows.Forms.Label();
          this.smtp = new System.Windows.Forms.TextBox();
          this.label9 = new System.Windows.Forms.Label();
          this.myaddr = new System.Windows.Forms.TextBox();
          this.label10 = new System.Windows.Forms.Label();
          this.password = new System.Windows.Forms.TextBox();
          this.label11 = new System.Windows.Forms.Label();
          this.user = new System.Windows.Forms.TextBox();
          this.label12 = new System.Windows.Forms.Label();
          this.portnum = new System.Windows.Forms.TextBox();
          this.encode_sw = new System.Windows.Forms.Button();
          this.encode = new System.Windows.Forms.TextBox();
          this.save = new System.Windows.Forms.Button();
          this.cancel = new System.Windows.Forms.Button();
          this.groupBox1.SuspendLayout();
          this.SuspendLayout();
          // 
          // up
          // 
          this.up.Location = new System.Drawing.Point(230, 11);
          this.up.Name = "up";
          this.up.Size = new System.Drawing.Size(91, 25);
          this.up.TabIndex = 0;
          this.up.Text = "＞＞";
          this.up.UseVisualStyleBackColor = true;
          this.up.MouseClick += new System.Windows.Forms.MouseEventHandler(this.up_MouseClick);
          // 
          // down
          // 
          this.down.Location = new System.Drawing.Point(131, 11);
          this.down.Name = "down";
          this.down.Size = new System.Drawing.Size(94, 25);
          this.down.TabIndex = 1;
          this.down.Text = "＜＜";
          this.down.UseVisualStyleBackColor = true;
          this.down.MouseClick += new System.Windows.Forms.MouseEventHandler(this.down_MouseClick);
          // 
          // alarm
          // 
          this.alarm.Location = new System.Drawing.Point(131, 38);
          this.alarm.Name = "alarm";
          this.alarm.ReadOnly = true;
          this.alarm.Size = new System.Drawing.Size(191, 19);
          this.alarm.TabIndex = 2;
          // 
          // label1
          // 
          this.label1.AutoSize = true;
          this.label1.Location = new System.Drawing.Point(55, 40);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(69, 12);
          this.label1.TabIndex = 3;
          this.label1.Text = "Alarm factor";
          // 
          // label2
          // 
          this.label2.AutoSize = true;
          this.label2.Location = new System.Drawing.Point(81, 89);
          this.label2.Name = "label2";
          this.label2.Size = new System.Drawing.Size(43, 12);
          this.label2.TabIndex = 4;
          this.label2.Text = "Subject";
          // 
          // subject
          // 
          this.subject.ImeMode = System.Windows.Forms.ImeMode.On;
          this.subject.Location = new System.Drawing.Point(131, 82);
          this.subject.Name = "subject";
          this.subject.Size = new System.Drawing.Size(191, 19);
          this.subject.TabIndex = 5;
          // 
          // body
          // 
          this.body.ImeMode = System.Windows.Forms.ImeMode.On;
          this.body.Location = new System.Drawing.Point(131, 104);
          this.body.MaxLength = 100;
          this.body.Multiline = true;
          this.body.Name = "body";
          this.body.Size = new System.Drawing.Size(191, 82);
          this.body.TabIndex = 6;
          // 
          // label3
          // 
          this.label3.AutoSize = true;
          this.label3.Location = new System.Drawing.Point(53, 107);
          this.label3.Name = "label3";
          this.label3.Size = new System.Drawing.Size(72, 12);
          this.label3.TabIndex = 7;
          this.label3.Text = "Text(warinig)";
          // 
          // groupBox1
          // 
          this.groupBox1.Controls.Add(this.label17);
          this.groupBox1.Controls.Add(this.label15);
          this.groupBox1.Controls.Add(this.bodye);
          this.groupBox1.Controls.Add(this.label16);
          this.groupBox1.Controls.Add(this.action_sw);
          this.groupBox1.Controls.Add(this.action);
          this.groupBox1.Controls.Add(this.label14);
          this.groupBox1.Controls.Add(this.label13);
          this.groupBox1.Controls.Add(this.label3);
          this.groupBox1.Controls.Add(this.body);
          this.groupBox1.Controls.Add(this.subject);
          this.groupBox1.Controls.Add(this.label2);
          this.groupBox1.Controls.Add(this.label1);
          this.groupBox1.Controls.Add(this.alarm);
          this.groupBox1.Controls.Add(this.down);
          this.groupBox1.Controls.Add(this.up);
          this.groupBox1.Location = new System.Drawing.Point(512, 1);
          this.groupBox1.Name = "groupBox1";
          this.groupBox1.Size = new System.Drawing.Size(338, 280);
          this.groupBox1.TabIndex = 12;
          this.groupBox1.TabStop = false;
          this.groupBox1.Text = "Alarm configration";
          // 
          // label17
          // 
          this.label17.AutoSize = true;
          this.label17.Location = new System.Drawing.Point(51, 216);
          this.label17.Name = "label17";
          this.label17.Size = new System.Drawing.Size(75, 12);
          this.label17.TabIndex = 37;
          this.label17.Text = "(No line feed)";
          // 
          // label16
          // 
          this.label16.AutoSize = true;
          this.label16.Location = new System.Drawing.Point(3, 204);
          this.label16.Name = "label16";
          this.label16.Size = new System.Drawing.Size(121, 12);
          this.label16.TabIndex = 36;
          this.label16.Text = "(Up to 100 characters)";
          // 
          // label15
          // 
          this.label15.AutoSize = true;
          this.label15.Location = new System.Drawing.Point(51, 192);
          this.label15.Name = "label15";
          this.label15.Size = new System.Drawing.Size(73, 12);
          this.label15.TabIndex = 35;
          this.label15.Text = "Text(caution)";
          // 
          // bodye
          // 
          this.bodye.ImeMode = System.Windows.Forms.ImeMode.On;
          this.bodye.Location = new System.Drawing.Point(131, 189);
          this.bodye.MaxLength = 100;
          this.bodye.Multiline = true;
          this.bodye.Name = "bodye";
          this.bodye.Size = new System.Drawing.Size(192, 82);
          this.bodye.TabIndex = 35;
          // 
          // label14
          // 
          this.label14.AutoSize = true;
          this.label14.Location = new System.Drawing.Point(50, 133);
          this.label14.Name = "label14";
          this.label14.Size = new System.Drawing.Size(75, 12);
          this.label14.TabIndex = 36;
          this.label14.Text = "(No line feed)";
          // 
          // label13
          // 
          this.label13.AutoSize = true;
          this.label13.Location = new System.Drawing.Point(6, 121);
          this.label13.Name = "label13";
          this.label13.Size = new System.Drawing.Size(121, 12);
          this.label13.TabIndex = 35;
          this.label13.Text = "(Up to 100 characters)";
          // 
          // action_sw
          // 
          this.action_sw.Location = new System.Drawing.Point(53, 62);
          this.action_sw.Name = "action_sw";
          this.action_sw.Size = new System.Drawing.Size(71, 21);
          this.action_sw.TabIndex = 33;
          this.action_sw.Text = "Action";
          this.action_sw.UseVisualStyleBackColor = true;
          this.action_sw.Click += new System.EventHandler(this.action_sw_Click);
          // 
          // action
          // 
          this.action.Location = new System.Drawing.Point(131, 60);
          this.action.Name = "action";
          this.action.ReadOnly = true;
          this.action.Size = new System.Drawing.Size(191, 19);
          this.action.TabIndex = 34;
          // 
          // recipient1
          // 
          this.recipient1.Location = new System.Drawing.Point(177, 11);
          this.recipient1.Name = "recipient1";
          this.recipient1.Size = new System.Drawing.Size(329, 19);
          this.recipient1.TabIndex = 13;
          // 
          // label4
          // 
          this.label4.AutoSize = true;
          this.label4.Location = new System.Drawing.Point(17, 14);
          this.label4.Name = "label4";
          this.label4.Size = new System.Drawing.Size(154, 12);
          this.label4.TabIndex = 14;
          this.label4.Text = "Destination email address.(1)";
          // 
          // label5
          // 
          this.label5.AutoSize = true;
          this.label5.Location = new System.Drawing.Point(17, 41);
          this.label5.Name = "label5";
          this.label5.Size = new System.Drawing.Size(154, 12);
          this.label5.TabIndex = 16;
          this.label5.Text = "Destination email address.(2)";
          // 
          // recipient2
          // 
          this.recipient2.Location = new System.Drawing.Point(177, 38);
          this.recipient2.Name = "recipient2";
          this.recipient2.Size = new System.Drawing.Size(329, 19);
          this.recipient2.TabIndex = 15;
          // 
          // label6
          // 
          this.label6.AutoSize = true;
          this.label6.Location = new System.Drawing.Point(17, 95);
          this.label6.Name = "label6";
          this.label6.Size = new System.Drawing.Size(154, 12);
          this.label6.TabIndex = 20;
          this.label6.Text = "Destination email address.(4)";
          // 
          // recipient4
          // 
          this.recipient4.Location = new System.Drawing.Point(177, 92);
          this.recipient4.Name = "recipient4";
          this.recipient4.Size = new System.Drawing.Size(329, 19);
          this.recipient4.TabIndex = 19;
          // 
          // label7
          // 
          this.label7.AutoSize = true;
          this.label7.Location = new System.Drawing.Point(17, 68);
          this.label7.Name = "label7";
          this.label7.Size = new System.Drawing.Size(154, 12);
          this.label7.TabIndex = 18;
          this.label7.Text = "Destination email address.(3)";
          // 
          // recipient3
          // 
          this.recipient3.Location = new System.Drawing.Point(177, 65);
          this.recipient3.Name = "recipient3";
          this.recipient3.Size = new System.Drawing.Size(329, 19);
          this.recipient3.TabIndex = 17;
          // 
          // label8
          // 
          this.label8.AutoSize = true;
          this.label8.Location = new System.Drawing.Point(69, 149);
          this.label8.Name = "label8";
          this.label8.Size = new System.Drawing.Size(102, 12);
          this.label8.TabIndex = 24;
          this.label8.Text = "SMTP server name";
          // 
          // smtp
          // 
          this.smtp.Location = new System.Drawing.Point(177, 146);
          this.smtp.Name = "smtp";
          this.smtp.Size = new System.Drawing.Size(329, 19);
          this.smtp.TabIndex = 23;
          // 
          // label9
          // 
          this.label9.AutoSize = true;
          this.label9.Location = new System.Drawing.Point(56, 122);
          this.label9.Name = "label9";
          this.label9.Size = new System.Drawing.Size(115, 12);
          this.label9.TabIndex = 22;
          this.label9.Text = "Source email address";
          // 
          // myaddr
          // 
          this.myaddr.Location = new System.Drawing.Point(177, 119);
          this.myaddr.Name = "myaddr";
          this.myaddr.Size = new System.Drawing.Size(329, 19);
          this.myaddr.TabIndex = 21;
          // 
          // label10
          // 
          this.label10.AutoSize = true;
          this.label10.Location = new System.Drawing.Point(117, 204);
          this.label10.Name = "label10";
          this.label10.Size = new System.Drawing.Size(54, 12);
          this.label10.TabIndex = 28;
          this.label10.Text = "Password";
          // 
          // password
          // 
          this.password.Location = new System.Drawing.Point(177, 200);
          this.password.Name = "password";
          this.password.Size = new System.Drawing.Size(329, 19);
          this.password.TabIndex = 27;
          this.password.UseSystemPasswordChar = true;
          // 
          // label11
          // 
          this.label11.AutoSize = true;
          this.label11.Location = new System.Drawing.Point(108, 176);
          this.label11.Name = "label11";
          this.label11.Size = new System.Drawing.Size(63, 12);
          this.label11.TabIndex = 26;
          this.label11.Text = "Login name";
          // 
          // user
          // 
          this.user.Location = new System.Drawing.Point(177, 173);
          this.user.Name = "user";
          this.user.Size = new System.Drawing.Size(329, 19);
          this.user.TabIndex = 25;
          // 
          // label12
          // 
          this.label12.AutoSize = true;
          this.label12.Location = new System.Drawing.Point(104, 230);
          this.label12.Name = "label12";
          this.label12.Size = new System.Drawing.Size(67, 12);
          this.label12.TabIndex = 30;
          this.label12.Text = "Port number";
          // 
          // portnum
          // 
          this.portnum.Location = new System.Drawing.Point(177, 227);
          this.portnum.Name = "portnum";
          this.portnum.Size = new System.Drawing.Size(329, 19);
          this.portnum.TabIndex = 29;
          // 
          // encode_sw
          // 
          this.encode_sw.Location = new System.Drawing.Point(93, 253);
          this.encode_sw.Name = "encode_sw";
          this.encode_sw.Size = new System.Drawing.Size(78, 19);
          this.encode_sw.TabIndex = 31;
          this.encode_sw.Text = "Encode";
          this.encode_sw.UseVisualStyleBackColor = true;
          this.encode_sw.Click += new System.EventHandler(this.encode_sw_Click);
          // 
          // encode
          // 
          this.encode.Location = new System.Drawing.Point(177, 253);
          this.encode.Name = "encode";
          this.encode.ReadOnly = true;
          this.encode.Size = new System.Drawing.Size(329, 19);
          this.encode.TabIndex = 32;
          // 
          // save
          // 
          this.save.Location = new System.Drawing.Point(856, 12);
          this.save.Name = "save";
          this.save.Size = new System.Drawing.Size(94, 31);
          this.save.TabIndex = 33;
          this.save.Text = "Save and exit";
          this.save.UseVisualStyleBackColor = true;
          this.save.Click += new System.EventHandler(this.save_Click);
          // 
          // cancel
          // 
          this.cancel.Location = new System.Drawing.Point(856, 48);
          this.cancel.Name = "cancel";
          this.cancel.Size = new System.Drawing.Size(94, 32);
          this.cancel.TabIndex = 34;
          this.cancel.Text = "Cancel";
          this.cancel.UseVisualStyleBackColor = true;
          this.cancel.Click += new System.EventHandler(this.cancel_Click);
          // 
          // Form2
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(952, 283);
          this.ControlBox = false;
          this.Controls.Add(this.cancel);
          this.Controls.Add(this.save);
          this.Controls.Add(this.encode);
          this.Controls.Add(this.encode_sw);
          this.Controls.Add(this.label12);
          this.Controls.Add(this.portnum);
          this.Controls.Add(this.label10);
          this.Controls.Add(this.password);
          this.Controls.Add(this.label11);
          this.Controls.Add(this.user);
          this.Controls.Add(this.label8);
          this.Controls.Add(this.smtp);
          this.Controls.Add(this.label9);
          this.Controls.Add(this.myaddr);
          this.Controls.Add(this.label6);
          this.Controls.Add(this.recipient4);
          this.Controls.Add(this.label7);
          this.Controls.Add(this.recipient3);
          this.Controls.Add(this.label5);
          this.Controls.Add(this.recipient2);
          this.Controls.Add(this.label4);
          this.Controls.Add(this.recipient1);
          this.Controls.Add(this.groupBox1);
          this.MaximizeBox = false;
          this.Name = "Form2";
          this.Text = "Setting";
          this.Load += new System.EventHandler(this.Form2_Load);
          this.groupBox1.ResumeLayout(false);
          this.groupBox1.PerformLayout();
          this.ResumeLayout(false);
          this.PerformLayout();

      }

      /// <summary>
      /// Reads smtpconf.ini line by line in a fixed order and returns true only when all three
      /// marker lines match and every number parses. Each failure shows a warning and returns
      /// false, and fields already read keep their new values; the constructor then calls ReInit,
      /// which overwrites all of them except encodeType.
      /// </summary>
      private bool file_load()
      {
          // Declared outside the try so the catch block can close a reader that opened before an
          // error.
          System.IO.StreamReader f = null;
          try
          {
              // The file sits in the folder of the entry program, the same path save_Click writes
              // to.
              String myfile = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\smtpconf.ini";

              f = new System.IO.StreamReader(myfile);

              // The first line must equal the text save_Click writes first; an empty file gives
              // null here, which also fails the comparison.
              if (string.Compare(f.ReadLine(), "4567") != 0)
              {
                  f.Close();
                  MessageBox.Show("File read error.(5)", "Message",
                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  return false;
              }

              // From here the order must match the WriteLine order in save_Click exactly, since
              // lines carry no names; one extra or missing line shifts every later value.
              recipient1.Text = f.ReadLine();
              recipient2.Text = f.ReadLine();
              recipient3.Text = f.ReadLine();
              recipient4.Text = f.ReadLine();
              myaddr.Text = f.ReadLine();
              smtp.Text = f.ReadLine();
              user.Text = f.ReadLine();
              password.Text = f.ReadLine();
              portnum.Text = f.ReadLine();

              // Thirteen subjects, indexed like ch: 0 to 7 for AI0 to AI7, 8 to 11 for CTC0 to
              // CTC3, and 12 for DI.
              stSubject0 = f.ReadLine();
              stSubject1 = f.ReadLine();
              stSubject2 = f.ReadLine();
              stSubject3 = f.ReadLine();
              stSubject4 = f.ReadLine();
              stSubject5 = f.ReadLine();
              stSubject6 = f.ReadLine();
              stSubject7 = f.ReadLine();
              stSubject8 = f.ReadLine();
              stSubject9 = f.ReadLine();
              stSubject10 = f.ReadLine();
              stSubject11 = f.ReadLine();
              stSubject12 = f.ReadLine();

              // Warning texts for the same 13 channels; each fits on one line because save_Click
              // removes line breaks before writing.
              stBody0 = f.ReadLine();
              stBody1 = f.ReadLine();
              stBody2 = f.ReadLine();
              stBody3 = f.ReadLine();
              stBody4 = f.ReadLine();
              stBody5 = f.ReadLine();
              stBody6 = f.ReadLine();
              stBody7 = f.ReadLine();
              stBody8 = f.ReadLine();
              stBody9 = f.ReadLine();
              stBody10 = f.ReadLine();
              stBody11 = f.ReadLine();
              stBody12 = f.ReadLine();

              // Caution texts for the same 13 channels, in the same order.
              stBody0e = f.ReadLine();
              stBody1e = f.ReadLine();
              stBody2e = f.ReadLine();
              stBody3e = f.ReadLine();
              stBody4e = f.ReadLine();
              stBody5e = f.ReadLine();
              stBody6e = f.ReadLine();
              stBody7e = f.ReadLine();
              stBody8e = f.ReadLine();
              stBody9e = f.ReadLine();
              stBody10e = f.ReadLine();
              stBody11e = f.ReadLine();
              stBody12e = f.ReadLine();

              // Second marker between the texts and the numeric part; if the file ended early,
              // ReadLine returns null, the comparison fails and this branch reports the error
              // instead of a parse exception.
              if (string.Compare(f.ReadLine(), "0123") != 0)
              {
                  f.Close();
                  MessageBox.Show("File read error.(6)", "Message",
                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  return false;
              }
              // A non-numeric line makes int.Parse throw, which lands in the catch block below.
              // Any nonzero value later reads as Shift-JIS in show_labels.
              encodeType = int.Parse(f.ReadLine());
              // Reads exactly 13 flags into slots 0 to 12; the rest of the 32-slot array stays 0.
              for (int i = 0; i < 13; i++)
              {
                  mailOff[i] = int.Parse(f.ReadLine());
              }

              // Closing marker; an extra flag line or any other trailing mismatch fails here.
              if (string.Compare(f.ReadLine(), "89AB") != 0)
              {
                  f.Close();
                  MessageBox.Show("File read error.(6)", "Message",
                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  return false;
              }
              f.Close();
          }
          catch
          {
              // f is still null if the StreamReader constructor threw, such as when the file does
              // not exist, so the reader is closed only when it was opened.
              if (f != null) f.Close();
              MessageBox.Show("File access error.(6)", "Message",
               MessageBoxButtons.OK, MessageBoxIcon.Warning);
              return false;
          }
          // Reached only when every section and marker matched.
          return true;
      }


      /// <summary>
      /// Sets the built-in defaults for every field. It resets the channel index and all 13 on/off
      /// flags to 0, which means mail ON. The encoding flag encodeType is not set here.
      /// </summary>
      public void ReInit()
      {
          ch = 0;
          for (int i = 0; i < 13; ++i)
          {
              mailOff[i] = 0;
          }

          // These defaults appear on screen and are written to the file only if the user saves.
          recipient1.Text = "aaa@bbb.com";
          recipient2.Text = "";
          recipient3.Text = "";
          recipient4.Text = "";
          myaddr.Text = "ccc@ddd.com";
          smtp.Text = "eee.com";
          user.Text = "users";
          password.Text = "pass";
          portnum.Text = "587";

          // Default subjects follow the channel order used by show_labels, so index 8 is CTC0 and
          // index 12 is DI.
          stSubject0 = "Alarm : AI0";
          stSubject1 = "Alarm : AI1";
          stSubject2 = "Alarm : AI2";
          stSubject3 = "Alarm : AI3";
          stSubject4 = "Alarm : AI4";
          stSubject5 = "Alarm : AI5";
          stSubject6 = "Alarm : AI6";
          stSubject7 = "Alarm : AI7";
          stSubject8 = "Alarm : CTC0";
          stSubject9 = "Alarm : CTC1";
          stSubject10 = "Alarm : CTC2";
          stSubject11 = "Alarm : CTC3";
          stSubject12 = "Alarm : DI";

          stBody0 = "Warning : AI0";
          stBody1 = "Warning : AI1";
          stBody2 = "Warning : AI2";
          stBody3 = "Warning : AI3";
          stBody4 = "Warning : AI4";
          stBody5 = "Warning : AI5";
          stBody6 = "Warning : AI6";
          stBody7 = "Warning : AI7";
          stBody8 = "Warning : CTC0";
          stBody9 = "Warning : CTC1";
          stBody10 = "Warning : CTC2";
          stBody11 = "Warning : CTC3";
          stBody12 = "Warning : DI";

          stBody0e = "caution : AI0";
          stBody1e = "caution : AI1";
          stBody2e = "caution : AI2";
          stBody3e = "caution : AI3";
          stBody4e = "caution : AI4";
          stBody5e = "caution : AI5";
          stBody6e = "caution : AI6";
          stBody7e = "caution : AI7";
          stBody8e = "caution : CTC0";
          stBody9e = "caution : CTC1";
          stBody10e = "caution : CTC2";
          stBody11e = "caution : CTC3";
          stBody12e = "caution : DI";
      }

      public Form2()
      {
          InitializeComponent();
          ch = 0;

          // A missing or malformed file leaves defaults in place of everything except encodeType,
          // which keeps any value file_load parsed before failing, or else 0.
          if (!file_load())
          {
              ReInit();
          }
          // show_labels sets the labels for channel ch, and swap_texts(100) fills the boxes without
          // storing anything.
          show_labels();
          swap_texts(100);

          // A fixed border stops the user from resizing the window, whose layout uses absolute
          // positions.
          FormBorderStyle = FormBorderStyle.FixedSingle;
      }

      /// <summary>
      /// Refreshes the three read-only boxes from ch, mailOff and encodeType without touching any
      /// stored text, so the handlers can call it before swap_texts.
      /// </summary>
      private void show_labels()
      {
          // A value of 0 in mailOff means alarm mail is ON for that channel, and any other value
          // means OFF. mailOff has 32 slots, but only indexes 0 to 12 are used.
          action.Text = (mailOff[ch] == 0)? "Alarm e-mail : ON" : "Alarm e-mail : OFF";

          // A value of 0 in encodeType selects JIS, and any other value selects Shift-JIS.
          encode.Text = (encodeType == 0)? "JIS" : "Shift-JIS";

          // Any ch outside 0 to 11, including 12, shows DI, matching the default branch used for
          // channel 12 in swap_texts.
          switch (ch)
          {
              case 0: alarm.Text = "AI0"; break;
              case 1: alarm.Text = "AI1"; break;
              case 2: alarm.Text = "AI2"; break;
              case 3: alarm.Text = "AI3"; break;
              case 4: alarm.Text = "AI4"; break;
              case 5: alarm.Text = "AI5"; break;
              case 6: alarm.Text = "AI6"; break;
              case 7: alarm.Text = "AI7"; break;
              case 8: alarm.Text = "CTC0"; break;
              case 9: alarm.Text = "CTC1"; break;
              case 10: alarm.Text = "CTC2"; break;
              case 11: alarm.Text = "CTC3"; break;
              default: alarm.Text = "DI"; break;
          }

      }
      /// <summary>
      /// Moves the three text boxes between the per-channel fields. The old channel's text is
      /// stored first, and then channel ch is loaded, so callers must update ch before this call. If
      /// the two steps were swapped, the old channel would get the new channel's text. Passing 100
      /// skips the store step, for the first fill when the boxes hold nothing to keep.
      /// </summary>
      private void swap_texts(int old)
      {
          // old is 0 to 12 on normal calls, so the value 100 can never be mistaken for a channel.
          if (old != 100)
          {
              // Each of the three storing switches sends 12 and any other unlisted value to the
              // channel 12 field.
              switch (old)
              {
                  case 0: stSubject0 = subject.Text; break;
                  case 1: stSubject1 = subject.Text; break;
                  case 2: stSubject2 = subject.Text; break;
                  case 3: stSubject3 = subject.Text; break;
                  case 4: stSubject4 = subject.Text; break;
                  case 5: stSubject5 = subject.Text; break;
                  case 6: stSubject6 = subject.Text; break;
                  case 7: stSubject7 = subject.Text; break;
                  case 8: stSubject8 = subject.Text; break;
                  case 9: stSubject9 = subject.Text; break;
                  case 10: stSubject10 = subject.Text; break;
                  case 11: stSubject11 = subject.Text; break;
                  default: stSubject12 = subject.Text; break;
              }

              switch (old)
              {
                  case 0: stBody0 = body.Text; break;
                  case 1: stBody1 = body.Text; break;
                  case 2: stBody2 = body.Text; break;
                  case 3: stBody3 = body.Text; break;
                  case 4: stBody4 = body.Text; break;
                  case 5: stBody5 = body.Text; break;
                  case 6: stBody6 = body.Text; break;
                  case 7: stBody7 = body.Text; break;
                  case 8: stBody8 = body.Text; break;
                  case 9: stBody9 = body.Text; break;
                  case 10: stBody10 = body.Text; break;
                  case 11: stBody11 = body.Text; break;
                  default: stBody12 = body.Text; break;
              }

              switch (old)
              {
                  case 0: stBody0e = bodye.Text; break;
                  case 1: stBody1e = bodye.Text; break;
                  case 2: stBody2e = bodye.Text; break;
                  case 3: stBody3e = bodye.Text; break;
                  case 4: stBody4e = bodye.Text; break;
                  case 5: stBody5e = bodye.Text; break;
                  case 6: stBody6e = bodye.Text; break;
                  case 7: stBody7e = bodye.Text; break;
                  case 8: stBody8e = bodye.Text; break;
                  case 9: stBody9e = bodye.Text; break;
                  case 10: stBody10e = bodye.Text; break;
                  case 11: stBody11e = bodye.Text; break;
                  default: stBody12e = bodye.Text; break;
              }
          }

          // Loading reads ch, not old, so when save_Click passes ch as old, the same text is
          // written back unchanged.
          switch (ch)
          {
              case 0: subject.Text = stSubject0; break;
              case 1: subject.Text = stSubject1; break;
              case 2: subject.Text = stSubject2; break;
              case 3: subject.Text = stSubject3; break;
              case 4: subject.Text = stSubject4; break;
              case 5: subject.Text = stSubject5; break;
              case 6: subject.Text = stSubject6; break;
              case 7: subject.Text = stSubject7; break;
              case 8: subject.Text = stSubject8; break;
              case 9: subject.Text = stSubject9; break;
              case 10: subject.Text = stSubject10; break;
              case 11: subject.Text = stSubject11; break;
              default: subject.Text = stSubject12; break;
          }

          switch (ch)
          {
              case 0: body.Text = stBody0; break;
              case 1: body.Text = stBody1; break;
              case 2: body.Text = stBody2; break;
              case 3: body.Text = stBody3; break;
              case 4: body.Text = stBody4; break;
              case 5: body.Text = stBody5; break;
              case 6: body.Text = stBody6; break;
              case 7: body.Text = stBody7; break;
              case 8: body.Text = stBody8; break;
              case 9: body.Text = stBody9; break;
              case 10: body.Text = stBody10; break;
              case 11: body.Text = stBody11; break;
              default: body.Text = stBody12; break;
          }

          switch (ch)
          {
              case 0: bodye.Text = stBody0e; break;
              case 1: bodye.Text = stBody1e; break;
              case 2: bodye.Text = stBody2e; break;
              case 3: bodye.Text = stBody3e; break;
              case 4: bodye.Text = stBody4e; break;
              case 5: bodye.Text = stBody5e; break;
              case 6: bodye.Text = stBody6e; break;
              case 7: bodye.Text = stBody7e; break;
              case 8: bodye.Text = stBody8e; break;
              case 9: bodye.Text = stBody9e; break;
              case 10: bodye.Text = stBody10e; break;
              case 11: bodye.Text = stBody11e; break;
              default: bodye.Text = stBody12e; break;

          }
      }

    /// <summary>
    /// Goes to the next channel and wraps from 12 back to 0. The old index is kept so that swap_texts
    /// can store the boxes into the channel being left.
    /// </summary>
    private void up_MouseClick(object sender, MouseEventArgs e)
    {
        int old = ch;
        // For example, ch 5 becomes 6, and ch 12 becomes 0.
        ch = (ch >= 12) ? 0 : ch + 1;
        show_labels();
        swap_texts(old);
    }

    /// <summary>
    /// Goes to the previous channel and wraps from 0 back to 12, storing the left channel's text
    /// through old just as up_MouseClick does.
    /// </summary>
    private void down_MouseClick(object sender, MouseEventArgs e)
    {
        int old = ch;
        // For example, ch 5 becomes 4, and ch 0 becomes 12.
        ch = (ch == 0) ? 12 : ch - 1;
        show_labels();
        swap_texts(old);
    }

    private void action_sw_Click(object sender, EventArgs e)
    {
        // Flips only the flag of the channel on screen: 0 becomes 1, and any nonzero value, such
        // as a 2 read from the file, becomes 0.
        mailOff[ch] = (mailOff[ch] == 0) ? 1 : 0;
        // Only the labels are redrawn; the text boxes are unchanged, so no swap_texts call is
        // needed.
        show_labels();
    }

    private void encode_sw_Click(object sender, EventArgs e)
    {
        // A single toggle for all channels: 0 becomes 1, and any nonzero value from the file
        // becomes 0.
        encodeType = (encodeType == 0) ? 1 : 0;
        show_labels();
    }

    /// <summary>
    /// Runs swap_texts with the current channel as both the old and the new slot, so text typed on the
    /// visible channel is kept before saving. Without it, edits to the channel on screen since the
    /// last up or down click would not be written.
    /// </summary>
    private void save_Click(object sender, EventArgs e)
    {
        swap_texts(ch);

        try
        {
            // The body boxes are multiline, but the file stores one value per line; a kept line
            // break would push every later line down and break the marker checks in file_load.
            stBody0 = stBody0.Replace(Environment.NewLine, "");
            stBody1 = stBody1.Replace(Environment.NewLine, "");
            stBody2 = stBody2.Replace(Environment.NewLine, "");
            stBody3 = stBody3.Replace(Environment.NewLine, "");
            stBody4 = stBody4.Replace(Environment.NewLine, "");
            stBody5 = stBody5.Replace(Environment.NewLine, "");
            stBody6 = stBody6.Replace(Environment.NewLine, "");
            stBody7 = stBody7.Replace(Environment.NewLine, "");
            stBody8 = stBody8.Replace(Environment.NewLine, "");
            stBody9 = stBody9.Replace(Environment.NewLine, "");
            stBody10 = stBody10.Replace(Environment.NewLine, "");
            stBody11 = stBody11.Replace(Environment.NewLine, "");
            stBody12 = stBody12.Replace(Environment.NewLine, "");

            stBody0e = stBody0e.Replace(Environment.NewLine, "");
            stBody1e = stBody1e.Replace(Environment.NewLine, "");
            stBody2e = stBody2e.Replace(Environment.NewLine, "");
            stBody3e = stBody3e.Replace(Environment.NewLine, "");
            stBody4e = stBody4e.Replace(Environment.NewLine, "");
            stBody5e = stBody5e.Replace(Environment.NewLine, "");
            stBody6e = stBody6e.Replace(Environment.NewLine, "");
            stBody7e = stBody7e.Replace(Environment.NewLine, "");
            stBody8e = stBody8e.Replace(Environment.NewLine, "");
            stBody9e = stBody9e.Replace(Environment.NewLine, "");
            stBody10e = stBody10e.Replace(Environment.NewLine, "");
            stBody11e = stBody11e.Replace(Environment.NewLine, "");
            stBody12e = stBody12e.Replace(Environment.NewLine, "");

            // Same path file_load reads, beside the entry program.
            String myfile = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\smtpconf.ini";

            File.Delete(myfile);

            System.IO.StreamWriter f = new System.IO.StreamWriter(myfile);


            // Header marker first; file_load rejects the file unless this is the first line.
            f.WriteLine("4567");

            // The order below must stay in step with the ReadLine order in file_load; adding a
            // field means changing both methods at the same place.
            f.WriteLine(recipient1.Text);
            f.WriteLine(recipient2.Text);
            f.WriteLine(recipient3.Text);
            f.WriteLine(recipient4.Text);

            f.WriteLine(myaddr.Text);
            f.WriteLine(smtp.Text);
            f.WriteLine(user.Text);
            f.WriteLine(password.Text);
            f.WriteLine(portnum.Text);

            f.WriteLine(stSubject0);
            f.WriteLine(stSubject1);
            f.WriteLine(stSubject2);
            f.WriteLine(stSubject3);
            f.WriteLine(stSubject4);
            f.WriteLine(stSubject5);
            f.WriteLine(stSubject6);
            f.WriteLine(stSubject7);
            f.WriteLine(stSubject8);
            f.WriteLine(stSubject9);
            f.WriteLine(stSubject10);
            f.WriteLine(stSubject11);
            f.WriteLine(stSubject12);

            f.WriteLine(stBody0);
            f.WriteLine(stBody1);
            f.WriteLine(stBody2);
            f.WriteLine(stBody3);
            f.WriteLine(stBody4);
            f.WriteLine(stBody5);
            f.WriteLine(stBody6);
            f.WriteLine(stBody7);
            f.WriteLine(stBody8);
            f.WriteLine(stBody9);
            f.WriteLine(stBody10);
            f.WriteLine(stBody11);
            f.WriteLine(stBody12);

            f.WriteLine(stBody0e);
            f.WriteLine(stBody1e);
            f.WriteLine(stBody2e);
            f.WriteLine(stBody3e);
            f.WriteLine(stBody4e);
            f.WriteLine(stBody5e);
            f.WriteLine(stBody6e);
            f.WriteLine(stBody7e);
            f.WriteLine(stBody8e);
            f.WriteLine(stBody9e);
            f.WriteLine(stBody10e);
            f.WriteLine(stBody11e);
            f.WriteLine(stBody12e);

            // Marker between the texts and the numbers, checked by file_load before it parses
            // encodeType.
            f.WriteLine("0123");
            // Written as a plain integer so int.Parse in file_load reads it back.
            f.WriteLine(encodeType.ToString());
            // Writes only slots 0 to 12 of mailOff, the same 13 that file_load reads back.
            for (int i = 0; i < 13; ++i)
            {
                f.WriteLine(mailOff[i].ToString());
            }

            // Closing marker; file_load checks it right after the 13 flags.
            f.WriteLine("89AB");
            f.Close();

            // The form closes only after the writer is closed, so the file is complete before the
            // form goes away.
            Close();
        }
        catch
        {
            // On any error the warning is shown and the form still closes, so the edits are not
            // saved.
            MessageBox.Show("File access error.(7)(WriteFile)", "Message",
            MessageBoxButtons.OK, MessageBoxIcon.Warning); Close();
        }
    }

    private void cancel_Click(object sender, EventArgs e)
    {
        // Closes without writing the file, so edits and toggles made in this form are not saved.
        Close();
    }

    private void Form2_Load(object sender, EventArgs e)
    {

    }

   }


   
}
