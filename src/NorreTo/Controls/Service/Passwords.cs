/*
 * Service panel control that sends a new password and access level to the device over Modbus. Both
 * text boxes feed tbPass_TextChanged, which rates strength and flags a mismatched confirmation
 * while typing. The button runs SetPass through Modbus.RunProcess. SetPass validates the input,
 * builds a request whose body gets a CRC and AES encryption keyed from the configured password,
 * sends it, and judges the reply by its length.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;

namespace NorreTo.Controls.Service
{
	public partial class Passwords : UserControl
	{
		/// <summary>
		/// Each failed check throws IOException with localized text; success returns a localized
		/// message.
		/// </summary>
		string SetPass()
		{
			string password = tbPass.Text;
			string errStr = "";

			if (password != tbPassConfirm.Text) {
				throw new IOException(Locale.Service.PassConfirmMismatch);
			}
			if (password == "") {
				throw new IOException(Locale.Service.PassEmpty);
			}
			// The password field of the request holds 32 bytes.
			if (Encoding.Default.GetByteCount(password) > 32) {
				throw new IOException(Locale.Service.PassTooLong);
			}

			// Levels run 1 to 3; a level above the configured one is refused, e.g. index 2 (level
			// 3) with accessLevel 2.
			if ((cbAccessLevel.SelectedIndex + 1) > Config.cfg.accessLevel) {
				throw new IOException(Locale.Service.PassAccessLevel + "\r\n" + Locale.Service.PassAccessLevelUp);
			}

			int data_offset = 0;
			byte[] req_data = new byte[256];
			byte[] req_hdr = new byte[] { 0x01, 0x65, 0x00, 0x0A, 0x00, 0x18, 0x30 };
			req_hdr.CopyTo(req_data, 0);
			data_offset = req_hdr.Length;

			// Layout: 7-byte header, 8 random bytes at 7, the zero-padded password at 15, its
			// length at 47, level at 51, a zero at 52, leaving data_offset at 53.
			RandomNumberGenerator rnd = RandomNumberGenerator.Create();
			byte[] iv = new byte[8];
			rnd.GetBytes(iv);
			iv.CopyTo(req_data, data_offset);
			data_offset += iv.Length;

			Encoding.Default.GetBytes(password.PadRight(32, '\0')).CopyTo(req_data, data_offset);
			data_offset += 32;

			BitConverter.GetBytes(password.Length).CopyTo(req_data, data_offset);
			data_offset += 4;
			req_data[data_offset++] = (byte)(cbAccessLevel.SelectedIndex + 1);
			req_data[data_offset++] = 0x00;

			// The CRC covers the 46 body bytes from index 7 and is stored low byte first at 53 and
			// 54, leaving data_offset at 55.
			ushort checkSum = Modbus.CRC(req_data.Skip(7).ToArray(), data_offset - 7);
			req_data[data_offset++] = (byte)checkSum;
			req_data[data_offset++] = (byte)(checkSum >> 8);

			byte[] state_password = MD5.Create().ComputeHash(Encoding.Default.GetBytes(Config.cfg.pass));
			byte[] initial = Enumerable.Repeat((byte)90, 16).ToArray();
			Aes aes = Aes.Create();
			aes.KeySize = 128;
			aes.BlockSize = 128;
			aes.Padding = PaddingMode.None;
			aes.Mode = CipherMode.CBC;
			ICryptoTransform encryptor = aes.CreateEncryptor(state_password, initial);

			byte[] slaveEncrypt = new byte[48];
			// The 48 bytes from index 7, random bytes through CRC, fill exactly three AES blocks,
			// so no padding is needed; the header stays plain.
			encryptor.TransformBlock(req_data, 7, 48, slaveEncrypt, 0);
			slaveEncrypt.CopyTo(req_data, 7);

			Modbus.transport.SetReadTimeout(3000);
			// After the call, data_offset is read as the reply length and req_data as the reply.
			Modbus.Transaction(req_data, ref data_offset);
			Modbus.transport.ResetReadTimeout();

			// Only an 8-byte reply counts as success; a 5-byte reply with the top bit of its
			// second byte set also names the access level.
			if (data_offset != 8) {
				errStr = Locale.Service.PassSetError;
				if (data_offset == 5) {
					if ((req_data[1] & 0x80) != 0) {
						errStr += "\r\n" + Locale.Service.PassAccessLevel;
					}
				}
				throw new IOException(errStr);
			}

			return Locale.Service.PassSetOK;
		}

		public Passwords()
		{
			InitializeComponent();

			btPassSet.Text = Locale.Service.PassSetButton;
			lbPass.Text = Locale.Service.PassLabel;
			lbPassConfirm.Text = Locale.Service.PassConfirmLabel;
			lbAccessLevel.Text = Locale.Service.PassAccessLevelLabel;
			cbAccessLevel.Items.Clear();
			cbAccessLevel.Items.Add("1 - " + Locale.Settings.User);
			cbAccessLevel.Items.Add("2 - " + Locale.Settings.Admin);
			cbAccessLevel.Items.Add("3 - " + Locale.Settings.Manufacturer);
			// Preselecting index 0 keeps the level sent at 1 or more.
			cbAccessLevel.SelectedIndex = 0;
		}

		/// <summary>
		/// Wired to both boxes, so the confirmation label refreshes whichever one changes.
		/// </summary>
		private void tbPass_TextChanged(object sender, EventArgs e)
		{
			string passClean = tbPass.Text;
			string passConfirm = tbPassConfirm.Text;

			if (passClean.Length > 0) {
				int numPresent = 0, lowPresent = 0, upPresent = 0;
				int symbPresent = 0;
				bool foundOther = false;
				string allSymbols = "][?/<~#`!@$%^&*()+=}|:\";',>{ ";

				for (int i = 0; i < passClean.Length; i++) {
					char c = passClean[i];

					if (c >= '0' && c <= '9') {
						numPresent = 10;
					} else if (c >= 'a' && c <= 'z') {
						lowPresent = 26;
					} else if (c >= 'A' && c <= 'Z') {
						upPresent = 26;
					} else if (allSymbols.IndexOf(c) >= 0) {
						symbPresent = allSymbols.Length;
					} else {
						foundOther = true;
					}
				}

				// Rank sums the alphabet sizes of the classes present; any other character sets it
				// to 256.
				int rank = numPresent + lowPresent + upPresent + symbPresent;
				if (foundOther) {
					rank = 256;
				}

				// Bits = length × log2(rank): "abc123" gives 6 × log2(36) ≈ 31, which is rated
				// low.
				double strength = passClean.Length * Math.Log(rank) / Math.Log(2);
				if (strength < 40.0) {
					lbPassError.Text = Locale.Service.PassStrength + ": " + Locale.Service.PassStrengthLow;
					lbPassError.ForeColor = System.Drawing.Color.Red;
				} else if (strength < 50.0) {
					lbPassError.Text = Locale.Service.PassStrength + ": " + Locale.Service.PassStrengthMid;
					lbPassError.ForeColor = System.Drawing.Color.Orange;
				} else {
					lbPassError.Text = Locale.Service.PassStrength + ": " + Locale.Service.PassStrengthHi;
					lbPassError.ForeColor = System.Drawing.Color.Green;
				}
				lbPassError.Visible = true;
			} else {
				lbPassError.Visible = false;
			}

			lbPassConfirmError.Text = Locale.Service.PassConfirmMismatch;
			lbPassConfirmError.Visible = passClean != passConfirm;
		}

		private void tbPass_Enter(object sender, EventArgs e)
		{
			tbPass.SelectAll();
		}

		private void tbPassConfirm_Enter(object sender, EventArgs e)
		{
			tbPassConfirm.SelectAll();
		}

		private void btPassSet_Click(object sender, EventArgs e)
		{
			Modbus.RunProcess(SetPass);
		}
	}
}
