/*
 * Polls up to 13 alarm channels and e-mails up to four recipients when a channel's state changes.
 * file_load reads smtpconf.ini from the executable's folder into the fields: the recipients, the
 * server settings, a subject and two bodies per channel, the encoding and the per-channel mute
 * flags. Every timer tick first tries to open exitcom.bin and closes the form if that succeeds.
 * Otherwise it copies uiAlarmNow into uiAlarmOld, refreshes uiAlarmNow through dwYcrShareRDF, and
 * calls smtp_helper once per usable recipient for each channel whose state changed. The Setting
 * button stops the timer while Form2 is open, then reloads the file.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.Mail;

namespace ObveNex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// n is the channel loop counter shared by the constructor and timer1_Tick, i is the
        /// counter for the mute flags in file_load, and encodeType is the number read after the
        /// "0123" line, where 0 selects ISO-2022-JP and any other value Shift_JIS.
        /// </summary>
        int n, encodeType, i;
        /// <summary>
        /// Per-channel mute flags, of which file_load fills only entries 0 to 12; a nonzero entry
        /// makes smtp_helper return before building any mail for that channel.
        /// </summary>
        int[] mailOff = new int[32];
        /// <summary>
        /// States from the previous tick, copied from uiAlarmNow just before each read, so that
        /// comparing the two arrays gives each channel's transition.
        /// </summary>
        uint[] uiAlarmOld = new uint[32];
        /// <summary>
        /// Latest states: the first element is passed by reference to dwYcrShareRDF and entries 0
        /// to 12 are read afterwards. They are zeroed on a nonzero return, so a channel still at 2
        /// after an error gives 0 then 2 and is mailed again.
        /// </summary>
        uint[] uiAlarmNow = new uint[32];
        /// <summary>
        /// Recipients stay non-null ("" here and ?? "" when read) because every caller tests Length
        /// first; a value of three characters or fewer turns that recipient off.
        /// </summary>
        string recipient1 = "";
        string recipient2 = "";
        string recipient3 = "";
        string recipient4 = "";
        /// <summary>
        /// Sender, host, user, password and port are read in this order after the recipients;
        /// portnum stays text and is parsed at each send, so a bad value shows up as a send error.
        /// </summary>
        string myaddr;
        string smtp;
        string user;
        string password;
        string portnum;
        /// <summary>
        /// Subjects indexed by channel; smtp_helper maps any channel above 11 to stSubject12.
        /// </summary>
        string stSubject0, stSubject1, stSubject2, stSubject3, stSubject4, stSubject5, stSubject6, stSubject7, stSubject8, stSubject9, stSubject10, stSubject11, stSubject12;
        /// <summary>
        /// Bodies sent for alarm level 1, indexed the same way as the subjects.
        /// </summary>
        string stBody0, stBody1, stBody2, stBody3, stBody4, stBody5, stBody6, stBody7, stBody8, stBody9, stBody10, stBody11, stBody12;
        /// <summary>
        /// Bodies sent for alarm level 2; the test button uses channel 0 at level 2, so it sends
        /// stBody0e.
        /// </summary>
        string stBody0e, stBody1e, stBody2e, stBody3e, stBody4e, stBody5e, stBody6e, stBody7e, stBody8e, stBody9e, stBody10e, stBody11e, stBody12e;

        /// <summary>
        /// Marshaled in sequence with ANSI characters; the path is copied into a fixed inline
        /// buffer of 256 characters, so it must fit within that size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
        public struct ADXFCSCP
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string lpcFileName;
        };

        /// <summary>
        /// The code treats a return of 0 as success and any other value as an error code, which the
        /// tick shows in parentheses in the status box.
        /// </summary>
        [DllImport("IxlaRaPn")]
        public static extern UInt32 dwYcrShareRDF(ref ADXFCSCP lpsADXFCSCP, ref UInt32 lpdwGetData);
        /// <summary>
        /// Its lpcFileName is set by file_load to SmtpPn.bin in the executable's folder, and the
        /// same struct is passed by reference on every tick.
        /// </summary>
        ADXFCSCP lpsADXFCSCP = new ADXFCSCP();

        /// <summary>
        /// Result of the last file_load; while false, smtp_helper sends nothing, but ticks still
        /// read the states and update the status box.
        /// </summary>
        private bool bEnable;
        /// <summary>
        /// Assigned only at the end of a successful file_load and used for the subject, the body
        /// and the display names.
        /// </summary>
        private System.Text.Encoding enc;

        /// <summary>
        /// The entry assembly's folder, which is the base for smtpconf.ini, SmtpPn.bin and
        /// exitcom.bin.
        /// </summary>
        private string dirPath;

        public Form1()
        {
            InitializeComponent();
            // Settings load before the timer starts so the first tick finds them; the timer is
            // started even if loading fails.
            bEnable = file_load();

            this.FormBorderStyle = FormBorderStyle.FixedSingle;

            for (n = 0; n < 24; n++)
            {
                uiAlarmOld[n] = 0;
                uiAlarmNow[n] = 0;
            }
            // Both state arrays start at zero, so a channel already at 1 when the program starts
            // reads as 0 then 1 and is mailed on the first tick.
            timer1.Start();

            this.WindowState = FormWindowState.Minimized;

        }
        /// <summary>
        /// Reads 65 lines in a fixed order: "4567", 4 recipients, 5 server values, 13 subjects, 13
        /// level-1 bodies, 13 level-2 bodies, "0123", the encoding number, 13 mute flags and
        /// "89AB". On any failure it warns and returns false; fields read before the failing line
        /// keep their new values and enc keeps its old one.
        /// </summary>
        private bool file_load()
        {
            System.IO.StreamReader sr = null;
            try
            {
                dirPath = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                string file1 = dirPath + "\\smtpconf.ini";

                lpsADXFCSCP.lpcFileName = dirPath + "\\SmtpPn.bin";

                sr = new
                System.IO.StreamReader(file1);
                // An empty file makes ReadLine return null, which does not compare equal to
                // "4567", so it ends in error (1) rather than an exception.
                if (String.Compare(sr.ReadLine(), "4567") != 0)
                {
                    sr.Close();
                    MessageBox.Show("File read error.(1)",
                                        "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return (false);
                }
                // ?? "" stops a short file from leaving null recipients, whose Length checks in
                // the callers would throw.
                recipient1 = sr.ReadLine() ?? "";
                recipient2 = sr.ReadLine() ?? "";
                recipient3 = sr.ReadLine() ?? "";
                recipient4 = sr.ReadLine() ?? "";
                myaddr = sr.ReadLine();
                smtp = sr.ReadLine();
                user = sr.ReadLine();
                password = sr.ReadLine();
                portnum = sr.ReadLine();

                stSubject0 = sr.ReadLine();
                stSubject1 = sr.ReadLine();
                stSubject2 = sr.ReadLine();
                stSubject3 = sr.ReadLine();
                stSubject4 = sr.ReadLine();
                stSubject5 = sr.ReadLine();
                stSubject6 = sr.ReadLine();
                stSubject7 = sr.ReadLine();
                stSubject8 = sr.ReadLine();
                stSubject9 = sr.ReadLine();
                stSubject10 = sr.ReadLine();
                stSubject11 = sr.ReadLine();
                stSubject12 = sr.ReadLine();

                stBody0 = sr.ReadLine();
                stBody1 = sr.ReadLine();
                stBody2 = sr.ReadLine();
                stBody3 = sr.ReadLine();
                stBody4 = sr.ReadLine();
                stBody5 = sr.ReadLine();
                stBody6 = sr.ReadLine();
                stBody7 = sr.ReadLine();
                stBody8 = sr.ReadLine();
                stBody9 = sr.ReadLine();
                stBody10 = sr.ReadLine();
                stBody11 = sr.ReadLine();
                stBody12 = sr.ReadLine();

                stBody0e = sr.ReadLine();
                stBody1e = sr.ReadLine();
                stBody2e = sr.ReadLine();
                stBody3e = sr.ReadLine();
                stBody4e = sr.ReadLine();
                stBody5e = sr.ReadLine();
                stBody6e = sr.ReadLine();
                stBody7e = sr.ReadLine();
                stBody8e = sr.ReadLine();
                stBody9e = sr.ReadLine();
                stBody10e = sr.ReadLine();
                stBody11e = sr.ReadLine();
                stBody12e = sr.ReadLine();

                if (String.Compare(sr.ReadLine(), "0123") != 0)
                {
                    sr.Close();
                    MessageBox.Show("File read error.(2)",
                                        "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return (false);
                }
                // int.Parse throws on a missing line or on text that is not a number, and the
                // catch below turns that into error (4).
                encodeType = int.Parse(sr.ReadLine());

                // Only the first 13 of the 32 mute slots are read, one per channel that the ticks
                // check.
                for (i = 0; i < 13; i++) mailOff[i] = int.Parse(sr.ReadLine());

                if (String.Compare(sr.ReadLine(), "89AB") != 0)
                {
                    sr.Close();
                    MessageBox.Show("File read error.(3)",
                                        "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return (false);
                }
                sr.Close();

				// Any encodeType other than 0 selects Shift_JIS.
				if (encodeType == 0){
					enc = System.Text.Encoding.GetEncoding("ISO-2022-JP");
				}else{
					enc = System.Text.Encoding.GetEncoding("shift_jis");
				}

            }
            catch
            {
                // Also reached when smtpconf.ini does not exist, in which case sr is still null.
                if (sr != null) sr.Close();
                MessageBox.Show("File access error.(4)",
                                "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return (false);

            }
			return (true);
        }

        /// <summary>
        /// sendnum picks the recipient (values above 2 fall to recipient4); ch picks the subject
        /// and the body (values above 11 fall to slot 12). alarm_level 1 or 2 picks the body set,
        /// and no body is assigned for any other level. Send runs synchronously on the UI thread,
        /// so the form does not respond until it returns or the 100000 ms timeout elapses.
        /// </summary>
        private void smtp_helper(int sendnum, int ch, int alarm_level)
        {
            if (bEnable == false) return;
            // ch comes from the tick loop (0 to 12) or is 0 from the test button, so it stays
            // inside mailOff's 32 slots.
            if (mailOff[ch] != 0) return;
            try
            {
                System.Net.Mail.MailMessage msg = new System.Net.Mail.MailMessage();
                msg.SubjectEncoding = enc;
                msg.BodyEncoding = enc;

                msg.From = new MailAddress(myaddr, "MultiLogger", enc);
                switch (sendnum)
                {
                    case 0:
                        {
                            msg.To.Add(new MailAddress(recipient1, "User", enc));
                            break;
                        }
                    case 1:
                        {
                            msg.To.Add(new MailAddress(recipient2, "User", enc));
                            break;
                        }
                    case 2:
                        {
                            msg.To.Add(new MailAddress(recipient3, "User", enc));
                            break;
                        }
                    default:
                        {
                            msg.To.Add(new MailAddress(recipient4, "User", enc));
                            break;
                        }
                }

                switch (ch)
                {
                    case 0:
                        {
                            msg.Subject = stSubject0;
                            break;
                        }
                    case 1:
                        {
                            msg.Subject = stSubject1;
                            break;
                        }
                    case 2:
                        {
                            msg.Subject = stSubject2;
                            break;
                        }
                    case 3:
                        {
                            msg.Subject = stSubject3;
                            break;
                        }
                    case 4:
                        {
                            msg.Subject = stSubject4;
                            break;
                        }
                    case 5:
                        {
                            msg.Subject = stSubject5;
                            break;
                        }
                    case 6:
                        {
                            msg.Subject = stSubject6;
                            break;
                        }
                    case 7:
                        {
                            msg.Subject = stSubject7;
                            break;
                        }
                    case 8:
                        {
                            msg.Subject = stSubject8;
                            break;
                        }
                    case 9:
                        {
                            msg.Subject = stSubject9;
                            break;
                        }
                    case 10:
                        {
                            msg.Subject = stSubject10;
                            break;
                        }
                    case 11:
                        {
                            msg.Subject = stSubject11;
                            break;
                        }
                    default:
                        {
                            msg.Subject = stSubject12;
                            break;
                        }
                }

                if (alarm_level == 1)
                {
                    switch (ch)
                    {
                        case 0:
                            {
                                msg.Body = stBody0;
                                break;
                            }
                        case 1:
                            {
                                msg.Body = stBody1;
                                break;
                            }
                        case 2:
                            {
                                msg.Body = stBody2;
                                break;
                            }
                        case 3:
                            {
                                msg.Body = stBody3;
                                break;
                            }
                        case 4:
                            {
                                msg.Body = stBody4;
                                break;
                            }
                        case 5:
                            {
                                msg.Body = stBody5;
                                break;
                            }
                        case 6:
                            {
                                msg.Body = stBody6;
                                break;
                            }
                        case 7:
                            {
                                msg.Body = stBody7;
                                break;
                            }
                        case 8:
                            {
                                msg.Body = stBody8;
                                break;
                            }
                        case 9:
                            {
                                msg.Body = stBody9;
                                break;
                            }
                        case 10:
                            {
                                msg.Body = stBody10;
                                break;
                            }
                        case 11:
                            {
                                msg.Body = stBody11;
                                break;
                            }
                        default:
                            {
                                msg.Body = stBody12;
                                break;
                            }
                    }
                }
                if (alarm_level == 2)
                {
                    switch (ch)
                    {
                        case 0:
                            {
                                msg.Body = stBody0e;
                                break;
                            }
                        case 1:
                            {
                                msg.Body = stBody1e;
                                break;
                            }
                        case 2:
                            {
                                msg.Body = stBody2e;
                                break;
                            }
                        case 3:
                            {
                                msg.Body = stBody3e;
                                break;
                            }
                        case 4:
                            {
                                msg.Body = stBody4e;
                                break;
                            }
                        case 5:
                            {
                                msg.Body = stBody5e;
                                break;
                            }
                        case 6:
                            {
                                msg.Body = stBody6e;
                                break;
                            }
                        case 7:
                            {
                                msg.Body = stBody7e;
                                break;
                            }
                        case 8:
                            {
                                msg.Body = stBody8e;
                                break;
                            }
                        case 9:
                            {
                                msg.Body = stBody9e;
                                break;
                            }
                        case 10:
                            {
                                msg.Body = stBody10e;
                                break;
                            }
                        case 11:
                            {
                                msg.Body = stBody11e;
                                break;
                            }
                        default:
                            {
                                msg.Body = stBody12e;
                                break;
                            }
                    }
                }

                SmtpClient client = new SmtpClient();
                client.Host = smtp;
                // A port that does not parse throws here, before any connection is tried, and ends
                // in the send-error message.
                client.Port = int.Parse(portnum);
                client.Credentials = new NetworkCredential(user, password);
                client.Timeout = 100000;
				client.EnableSsl = false;
				client.Send(msg);
               	msg.Dispose();
                client.Dispose();
            }
            catch
            {
                // Shown after the tick ends: the timer goes on ticking under a message box, and a
                // tick run inside this one would move its channel counter n.
                BeginInvoke((MethodInvoker)delegate
                {
                    MessageBox.Show("Mail send error.(8)",
                                    "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                });
            }
        }

        /// <summary>
        /// Sends channel 0 at level 2 to each usable recipient; because smtp_helper checks bEnable
        /// and mailOff[0], the test sends nothing while channel 0 is muted or the settings failed
        /// to load.
        /// </summary>
        private void button1_MouseClick(object sender, MouseEventArgs e)
        {
			if(MessageBox.Show("Do you want to test e-mail transmission.", 
								"Message",
								MessageBoxButtons.OKCancel,
								MessageBoxIcon.Warning) == DialogResult.OK) {
				if (recipient1.Length > 3) smtp_helper(0, 0, 2);
				if (recipient2.Length > 3) smtp_helper(1, 0, 2);
				if (recipient3.Length > 3) smtp_helper(2, 0, 2);
				if (recipient4.Length > 3) smtp_helper(3, 0, 2);
			}
        }

        private void button2_MouseClick(object sender, MouseEventArgs e)
        {
            // The timer stays stopped while Form2 is open, so no tick reads the fields while they
            // are being edited or reloaded.
            timer1.Stop();
            Form2 Form2 = new Form2();
            Form2.ShowDialog(this);
            Form2.Dispose();
            // Reloads so the edited settings take effect, and updates bEnable to match the new
            // result.
            bEnable = file_load();
            timer1.Start();
        }

        private void finish_Click(object sender, EventArgs e)
        {
			if(MessageBox.Show("Do you want to exit.", 
								"Message",
								MessageBoxButtons.OKCancel,
								MessageBoxIcon.Warning) == DialogResult.OK) {
				// Stopped before Close so that no tick runs while the form is closing.
				timer1.Stop();
           		this.Close();
			}
        }

        /// <summary>
        /// Alarm polling runs only inside the catch: while exitcom.bin can be opened, the tick
        /// deletes it and closes the form instead.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            UInt32 ret;

            string busy = null;

            try
            {
                System.IO.StreamReader sreader;
                sreader = new System.IO.StreamReader(dirPath + "\\exitcom.bin");
                sreader.Close();
                File.Delete(dirPath + "\\exitcom.bin");
                this.Close();
            }
            catch
            {
                // Saves the previous states before the read overwrites uiAlarmNow.
                for (n = 0; n < 13; n++) uiAlarmOld[n] = uiAlarmNow[n];

                // On a nonzero return only the code is shown and no mail is sent this tick.
                if ((ret = dwYcrShareRDF(ref lpsADXFCSCP, ref uiAlarmNow[0])) != 0)
                {
                    status.Text = "(" + ret.ToString() + ")";
                    for (n = 0; n < 13; n++) uiAlarmNow[n] = 0;
                }
                else
                {
                    for (n = 0; n < 13; n++)
                    {
                        // Transitions 0 to 1 and 2 to 1 send the level-1 body, and 0 to 2 sends
                        // the level-2 body. Every other pair, such as 1 to 2, 1 to 0 or an
                        // unchanged state, sends nothing; for example, channel 4 going 0, 2, 2, 1
                        // gives a level-2 mail, then none, then a level-1 mail.
                        if (uiAlarmOld[n] == 0 && uiAlarmNow[n] == 1)
                        {
                            if (recipient1.Length > 3) smtp_helper(0, n, 1);
                            if (recipient2.Length > 3) smtp_helper(1, n, 1);
                            if (recipient3.Length > 3) smtp_helper(2, n, 1);
                            if (recipient4.Length > 3) smtp_helper(3, n, 1);
                        }
                        else if (uiAlarmOld[n] == 2 && uiAlarmNow[n] == 1)
                        {
                            if (recipient1.Length > 3) smtp_helper(0, n, 1);
                            if (recipient2.Length > 3) smtp_helper(1, n, 1);
                            if (recipient3.Length > 3) smtp_helper(2, n, 1);
                            if (recipient4.Length > 3) smtp_helper(3, n, 1);
                        }
                        else if (uiAlarmOld[n] == 0 && uiAlarmNow[n] == 2)
                        {
                            if (recipient1.Length > 3) smtp_helper(0, n, 2);
                            if (recipient2.Length > 3) smtp_helper(1, n, 2);
                            if (recipient3.Length > 3) smtp_helper(2, n, 2);
                            if (recipient4.Length > 3) smtp_helper(3, n, 2);
                        }
                    }
                    // busy becomes non-null if any of the 13 channels is nonzero; ret is always 0
                    // in this branch.
                    for (n = 0; n < 13; n++)
                    {
                        if (uiAlarmNow[n] != 0) busy = "ok";
                    }
                    if (busy != null)
                        status.Text = "Alarm occurrence (" + ret.ToString() + ")";
                    else
                        status.Text = "Normal           (" + ret.ToString() + ")";
                }
            }
        }
    }
}
