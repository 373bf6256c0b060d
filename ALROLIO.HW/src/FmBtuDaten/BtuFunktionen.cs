/*
 * Builds command packets for a lock's units and sends each one through ComProtocol.Data_Transmit:
 * template data, an admin/community code, the current date and time, and user records. Every
 * sending method fills a fresh ComDataSet with the same connection settings, the setting device's
 * four-byte serial number and a payload in which each data block is followed by the low byte of
 * its CrC16. The reply byte RxData[27] goes back through the ref Antwort parameter, or 0xFF when
 * Data_Transmit does not return 1. Multi-packet transfers keep their progress in ref counters
 * (vonWo, GesSendeBenutzer), which the caller passes back unchanged on the next call, in packet
 * order. FillTemplate works on a received buffer instead, running the native EncryptData over its
 * 16-byte blocks in place.
 */
using System;
using System.Collections.Generic;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;
using ALROLIO.HW.LockProgramming;
using ALROLIO.HW.SerialComPort;

namespace FmBtuDaten
{
	/// <summary>
	/// Holds no instance fields. Each sending method creates its own ComDataSet, ComProtocol and
	/// CrC, so the only state carried from one call to the next is what the caller keeps in the ref
	/// parameters.
	/// </summary>
	class BtuFunktionen
	{
		/// <summary>
		/// Upper bound on the payload bytes ProgrammTemplate places in TxD_NtzD per packet,
		/// counting the CRC byte that follows each chunk.
		/// </summary>
		const ushort AES_MAX_BUFFER_LENGTH = 1100;

		#region AES
		/// <summary>
		/// Both entry points take a data array and a key array. FillTemplate reads the result back
		/// out of the data array it passed in and ignores the returned value.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("BW_CRYPT.dll", EntryPoint = "encryptData")]
		public static extern UInt16 EncryptData(Byte[] data, Byte[] key);

		[System.Runtime.InteropServices.DllImport("BW_CRYPT.dll", EntryPoint = "decryptData")]
		public static extern UInt16 DecryptData(Byte[] data, Byte[] key);
		#endregion

		#region Funktionen

		/// <summary>
		/// Seriennummern der Keypad- und Lese-Einheiten in den Datensatz übernehmen
		/// </summary>
		private static void SetUnitSerialNumbers(ILock oLock, ref ComDataSet comData)
		{
			if (oLock.Units.Count > 0)
			{
				byte keypadZaehler = 0;
				byte readZaehler = 0;
				// Only the first two Keypad units and the first two Read units are recorded. Any
				// further units, and units of other types, are skipped. For example, units [Read,
				// Keypad, Read, Read] put the first Read in SNUn02, the Keypad in SNUn00 and the
				// second Read in SNUn03, and drop the third Read.
				for (int i = 0; i < oLock.Units.Count; i++)
				{
					switch (oLock.Units[i].Type)
					{
						case UnitType.Keypad:
							if (keypadZaehler == 0)
							{
								// Exactly four serial-number bytes are copied, so each unit's
								// SerialNumber must hold at least four bytes.
								comData.TxD_SNUn00[0] = oLock.Units[i].SerialNumber[0];
								comData.TxD_SNUn00[1] = oLock.Units[i].SerialNumber[1];
								comData.TxD_SNUn00[2] = oLock.Units[i].SerialNumber[2];
								comData.TxD_SNUn00[3] = oLock.Units[i].SerialNumber[3];
								keypadZaehler++;
							}
							else if (keypadZaehler == 1)
							{
								comData.TxD_SNUn01[0] = oLock.Units[i].SerialNumber[0];
								comData.TxD_SNUn01[1] = oLock.Units[i].SerialNumber[1];
								comData.TxD_SNUn01[2] = oLock.Units[i].SerialNumber[2];
								comData.TxD_SNUn01[3] = oLock.Units[i].SerialNumber[3];
								keypadZaehler++;
							}
							break;

						case UnitType.Read:
							if (readZaehler == 0)
							{
								comData.TxD_SNUn02[0] = oLock.Units[i].SerialNumber[0];
								comData.TxD_SNUn02[1] = oLock.Units[i].SerialNumber[1];
								comData.TxD_SNUn02[2] = oLock.Units[i].SerialNumber[2];
								comData.TxD_SNUn02[3] = oLock.Units[i].SerialNumber[3];
								readZaehler++;
							}
							else if (readZaehler == 1)
							{
								comData.TxD_SNUn03[0] = oLock.Units[i].SerialNumber[0];
								comData.TxD_SNUn03[1] = oLock.Units[i].SerialNumber[1];
								comData.TxD_SNUn03[2] = oLock.Units[i].SerialNumber[2];
								comData.TxD_SNUn03[3] = oLock.Units[i].SerialNumber[3];
								readZaehler++;
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Sends one packet holding the next part of ucTemplates, starting at vonWo, and moves
		/// vonWo past the bytes it consumed. The caller repeats with the next PacketZaehler until
		/// vonWo reaches gesLaenge. Any exception returns false without touching Antwort, although
		/// vonWo may already have advanced by then.
		/// </summary>
		public bool ProgrammTemplate(ILock oLock, NetwDataSet oNetwSet, byte[] key, ushort PacketZaehler, byte[] EinStellSn, byte[] ucTemplates, ushort gesLaenge, ref ushort vonWo, ref byte Antwort)
		{
		    ComDataSet comData = new ComDataSet();
		    ComProtocol protocol = new ComProtocol();
		    CrC crc = new CrC();
			bool returnValue = false;
			// Staging copy of the current chunk, so the CRC is computed over that chunk alone
			// rather than over its position in TxD_NtzD.
			byte[] data = new byte[128];

			try
			{
				// Fixed link settings shared by all sending methods. Only Antwort and AntwZeit
				// differ between them.
				comData.Antwort = true;
				comData.AntwZeit = 4000;
				comData.AnzWiedhlng = 3;
				comData.ConectType = 2;
				comData.ProtklType = 3;
				comData.EmpfType = 0;
				comData.DongleCrypt = 0;

				// Both counters are narrowed to byte, so values above 255 wrap.
				comData.PaketZaehler = (byte)PacketZaehler;
				comData.TxD_STB = 0x90;// Startbyte das den Beginn des Befehls anzeigt;
				comData.GesamtZahlPakete = (byte)(oNetwSet.GesAnzPackBenutzer + oNetwSet.GesAnzPackTemplates);
				comData.TxD_SNE[0] = EinStellSn[0];
				comData.TxD_SNE[1] = EinStellSn[1];
				comData.TxD_SNE[2] = EinStellSn[2];
				comData.TxD_SNE[3] = EinStellSn[3];
				SetUnitSerialNumbers(oLock, ref comData);
				comData.Verschluesselung = 0;
				// Command type 22 marks template data. FillUserData sends 20 and SendeDatumUhrzeit
				// sends 30.
				comData.TypeStatus = 22;
				comData.LaeTemplt = oNetwSet.GesLaengTemplate;

				ushort datenposition = 0;
				// The subtraction is done in int. A vonWo at or beyond gesLaenge skips the loop
				// and sends a packet with no payload and TxD_len 32.
				if (gesLaenge - vonWo > 0)
				{
					do
					{
						// First branch: more than 128 bytes remain and more than 128 bytes of
						// buffer are free, so a full 128-byte chunk plus one CRC byte (129 bytes)
						// is written. At most eight full chunks fit, ending at datenposition 1032.
						if (gesLaenge - vonWo > 128 && AES_MAX_BUFFER_LENGTH - datenposition > 128)
						{
							Array.Copy(ucTemplates, vonWo, comData.TxD_NtzD, datenposition, 128);
							Array.Copy(ucTemplates, vonWo, data, 0, 128);
							vonWo += 128;
							datenposition += 128;
							// Only the low byte of the 16-bit CRC is stored.
							comData.TxD_NtzD[datenposition++] = (byte)crc.CrC16(data, 128);
						}
						else if (gesLaenge - vonWo > AES_MAX_BUFFER_LENGTH - datenposition)
						{
							// The rest of the data does not fit, so the buffer is filled up to
							// index 1099 and its last byte holds the CRC. Example: after eight
							// chunks datenposition is 1032, so rest = 1100 - 1032 - 1 = 67, and
							// this packet consumes 8 × 128 + 67 = 1091 template bytes.
							ushort rest = (ushort)(AES_MAX_BUFFER_LENGTH - datenposition - 1);
							Array.Copy(ucTemplates, vonWo, comData.TxD_NtzD, datenposition, rest);
							// The free space here is at most 128 bytes, so rest never exceeds the
							// 128-byte staging buffer.
							Array.Clear(data, 0, data.Length);
							Array.Copy(ucTemplates, vonWo, data, 0, rest);
							vonWo += rest;
							datenposition += rest;
							comData.TxD_NtzD[datenposition++] = (byte)crc.CrC16(data, rest);
						}
						else
						{
							// Everything left fits in this packet. Example: on a second call with
							// 909 bytes remaining, seven full chunks reach datenposition 903, the
							// last 13 bytes land here, and datenposition ends at 917 with vonWo
							// equal to gesLaenge.
							ushort rest = (ushort)(gesLaenge - vonWo);
							Array.Copy(ucTemplates, vonWo, comData.TxD_NtzD, datenposition, rest);
							Array.Clear(data, 0, data.Length);
							Array.Copy(ucTemplates, vonWo, data, 0, rest);
							vonWo = gesLaenge;
							datenposition += rest;
							comData.TxD_NtzD[datenposition++] = (byte)crc.CrC16(data, rest);
						}
					} while (datenposition < AES_MAX_BUFFER_LENGTH && vonWo < gesLaenge);
				}

				// The packet length is the payload plus 32 header bytes, the same 0x20 header size
				// FillTemplate skips. In the 909-byte example this gives 949.
				comData.TxD_len = (ushort)(datenposition + 32);
				// The whole key is copied. A key longer than AesKey makes Array.Copy throw, which
				// the catch turns into false.
				Array.Copy(key, comData.AesKey, key.Length);
				if (protocol.Data_Transmit(comData) == 1)
				{
					// Byte 27 of the reply is the device's answer code. FillTemplate also inspects
					// this position.
					Antwort = comData.RxData[27];
					returnValue = true;
				}
				else
				{
					Antwort = 0xFF;
					returnValue = false;
				}
			}
			catch
			{
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Sends a single packet (GesamtZahlPakete 1) with a command type chosen by the caller,
		/// optionally carrying a converted admin code. Whether a reply is awaited follows the
		/// loeschen flag, and the reply wait is set to 12000.
		/// </summary>
		public bool ComunityCode(bool loeschen, byte TypeStatus, ushort PacketZaehler, byte[] EinStellSn, byte[] key, string codeadmin, ref byte Antwort)
		{
			ComDataSet comData = new ComDataSet();
			ComProtocol protocol = new ComProtocol();
			CrC crc = new CrC();

			bool bRetrun = false;

			byte[] data = new byte[128];

			try
			{
				comData.Antwort = loeschen;
				comData.AntwZeit = 12000;
				comData.AnzWiedhlng = 3;
				comData.ConectType = 2;
				comData.ProtklType = 3;
				comData.EmpfType = 0;
				comData.DongleCrypt = 0;

				comData.PaketZaehler = (byte)PacketZaehler;
				comData.TxD_STB = 0x90;// Startbyte das den Beginn des Befehls anzeigt;
				comData.GesamtZahlPakete = 1;
				comData.TxD_SNE[0] = EinStellSn[0];
				comData.TxD_SNE[1] = EinStellSn[1];
				comData.TxD_SNE[2] = EinStellSn[2];
				comData.TxD_SNE[3] = EinStellSn[3];
				comData.Verschluesselung = 0;
				comData.TypeStatus = TypeStatus;

				// A null codeadmin passes this test, then ToCharArray throws, and the method
				// returns false. An empty string leaves the payload untouched, but TxD_len is
				// still 37.
				if (codeadmin != "")
				{
					UserDataSet clsBenutzer = new UserDataSet();
					char[] chTemp = new char[6];
					chTemp = codeadmin.ToCharArray();
					// AdminConvert supplies five bytes for positions 0 to 4.
					byte[] bytes = clsBenutzer.AdminConvert(chTemp);
					comData.TxD_NtzD[0] = bytes[0];
					comData.TxD_NtzD[1] = bytes[1];
					comData.TxD_NtzD[2] = bytes[2];
					comData.TxD_NtzD[3] = bytes[3];
					comData.TxD_NtzD[4] = bytes[4];
					// The CRC covers six bytes, including index 5, which still holds its previous
					// value when the CRC is computed. The CRC's low byte then overwrites index 5.
					comData.TxD_NtzD[5] = (byte)(crc.CrC16(comData.TxD_NtzD, 6));
				}

				Array.Copy(key, comData.AesKey, key.Length);
				comData.TxD_len = 37;
				if (protocol.Data_Transmit(comData) == 1)
				{
					Antwort = comData.RxData[27];
					bRetrun = true;
				}
				else
				{
					Antwort = 0xFF;
					bRetrun = false;
				}
			}
			catch
			{
				// Returns directly from the catch, leaving Antwort as the caller passed it.
				return false;
			}

			return bRetrun;
		}

		/// <summary>
		/// Aktuelles Datum und Uhrzeit an das Gerät senden
		/// </summary>
		public bool SendeDatumUhrzeit(ILock oLock, NetwDataSet oNetwSet, ushort PacketZaehler, byte[] EinStellSn, byte[] key, ref byte Antwort)
		{
			ComDataSet comData = new ComDataSet();
			ComProtocol protocol = new ComProtocol();
			CrC crc = new CrC();

			bool returnValue = false;

			byte[] data = new byte[128];

			try
			{
				comData.Antwort = true;
				// A much shorter reply wait than the template and user packets use.
				comData.AntwZeit = 120;
				comData.AnzWiedhlng = 3;
				comData.ConectType = 2;
				comData.ProtklType = 3;
				comData.EmpfType = 0;
				comData.DongleCrypt = 0;

				comData.PaketZaehler = (byte)PacketZaehler;
				comData.TxD_STB = 0x90;// Startbyte das den Beginn des Befehls anzeigt;
				comData.GesamtZahlPakete = (byte)(oNetwSet.GesAnzPackBenutzer + oNetwSet.GesAnzPackTemplates);
				comData.TxD_SNE[0] = EinStellSn[0];
				comData.TxD_SNE[1] = EinStellSn[1];
				comData.TxD_SNE[2] = EinStellSn[2];
				comData.TxD_SNE[3] = EinStellSn[3];
				// Unit serial numbers and template length are filled the same way as in
				// ProgrammTemplate.
				SetUnitSerialNumbers(oLock, ref comData);
				comData.Verschluesselung = 0;
				comData.TypeStatus = 30;
				comData.LaeTemplt = oNetwSet.GesLaengTemplate;

				comData.TxD_NtzD[0] = (byte)DateTime.Now.Day;
				comData.TxD_NtzD[1] = (byte)DateTime.Now.Month;
				// Years after 2000 are sent as an offset, for example 2024 is sent as 24.
				if (DateTime.Now.Year > 2000)
				{
					comData.TxD_NtzD[2] = (byte)(DateTime.Now.Year - 2000);
				}
				else
				{
					comData.TxD_NtzD[2] = (byte)DateTime.Now.Year;
				}
				comData.TxD_NtzD[3] = (byte)DateTime.Now.Hour;
				comData.TxD_NtzD[4] = (byte)DateTime.Now.Minute;
				comData.TxD_NtzD[5] = (byte)DateTime.Now.Second;
				// CRC over the six date/time bytes, with its low byte placed at index 6.
				comData.TxD_NtzD[6] = (byte)crc.CrC16(comData.TxD_NtzD, 6);

				Array.Copy(key, comData.AesKey, key.Length);
				comData.TxD_len = 37;
				if (protocol.Data_Transmit(comData) == 1)
				{
					Antwort = comData.RxData[27];
					returnValue = true;
				}
				else
				{
					Antwort = 0xFF;
					returnValue = false;
				}
			}
			catch
			{
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Anhand der empfangenen Bytes anderungen im Template erkennen und speichern
		/// </summary>
		/// <param name="rxData"></param>
		/// <param name="key"></param>
		/// <returns> bool </returns>
		public bool FillTemplate(ref byte[] rxData, byte[] key)
		{
			bool return_value = false;
			const int headerSize = 0x20;
			const int maxDataSize = 128;
			// Block size of the native cipher call.
			const int maxwertAesArray = 16;

			short offset;
			short readIndex;
			short storeIndex = 0;

			byte[] encryptedData = new byte[rxData.Length];

			byte[] encryptionKey = new byte[16];
			byte[] keyTemp = new byte[16];

			// Only the first 16 key bytes are used. A shorter key makes Array.Copy throw, and this
			// method has no catch.
			Array.Copy(key, keyTemp, 16);

			byte hData0 = rxData[4];
			short lData1 = rxData[5];
			// The total length is read big-endian from bytes 4 and 5. For example, 0x01 and 0x02
			// give 258.
			short length = (short)(hData0 * 256 + lData1);

			if (length > headerSize)
			{
				for (int i = headerSize; i < length; i++)
				{
					// The body is copied out first because the results are written back over
					// rxData. A stated length larger than rxData throws an
					// IndexOutOfRangeException to the caller.
					encryptedData[i - headerSize] = rxData[i];
				}
			}
			else
			{
				return (false);
			}

			if (length - headerSize >= maxwertAesArray)
			{
				// Treats the body as 128-byte chunks, each followed by one CRC byte, as
				// ProgrammTemplate lays them out.
				length -= headerSize;

				short restlength = (short)(length % maxDataSize);
				short restlength1 = (short)(length % (maxDataSize + 1));

				if (restlength > 0)
				{
					// offset counts the full 128-byte chunks, and the subtraction below removes
					// the CRC bytes from the length. Example: a 258-byte body gives restlength 2,
					// offset 2 and restlength1 0 (258 = 2 × 129), so length becomes 256.
					offset = (short)((length - restlength) / maxDataSize);

					if (restlength1 != 0)
					{
						length -= (short)(offset + 1);
					}
					else
					{
						length -= offset;
					}
				}
				else
				{
					offset = (short)(length / maxDataSize);
					length -= offset;
				}

				short restOfBytes = (short)(length % maxwertAesArray);

				// With at least one full 128-byte chunk, eight 16-byte blocks are processed per
				// chunk (8 × 16 = 128) plus the whole 16-byte blocks after the last full chunk;
				// otherwise the count is the whole number of 16-byte blocks, e.g. 50 bytes gives 3 blocks.
				short block = offset > 0 ? (short)(offset * 8 + Math.Max(0, length - offset * maxDataSize) / 16) : (short)((length - restOfBytes) / 16);

				readIndex = 0;
				storeIndex = 0;

				short totalPacketsReceived = 0;
				short totalReceivedBytesReadIndex = 0;

				// readIndex and storeIndex advance together, so each byte is written back exactly
				// where it was read. Bytes the loop never reaches, such as a trailing CRC or a
				// tail shorter than 16 bytes, keep their received values.
				for (short i = 0; i < block; i++)
				{
					// After every 128 processed bytes, the next byte is treated as a chunk CRC and
					// copied through unchanged. In the 258-byte case this happens at readIndex
					// 128, before blocks 9 to 16 cover bytes 129 to 256.
					if (readIndex > 0 &&
						(readIndex - totalPacketsReceived) % maxDataSize == 0 &&
						totalReceivedBytesReadIndex == maxDataSize)
					{
						rxData[headerSize + storeIndex++] = encryptedData[readIndex];
						readIndex++;
						totalPacketsReceived++;
						totalReceivedBytesReadIndex = 0;
					}

					for (int j = 0; j < maxwertAesArray; j++)
					{
						encryptionKey[j] = encryptedData[readIndex];
						readIndex++;
					}

					EncryptData(encryptionKey, keyTemp);

					for (int j = 0; j < maxwertAesArray; j++)
					{
						rxData[headerSize + storeIndex++] = encryptionKey[j];
					}

					totalReceivedBytesReadIndex += maxwertAesArray;
				}

				return_value = true;
				return (return_value);
			}

			// Reached when the body is 1 to 15 bytes long. With reply code 0x0A, the length field
			// is rewritten to 0x0030 (32 header + 16) and one 16-byte block is processed. The
			// bytes past the short body come from the zero-filled encryptedData, and rxData must
			// hold at least 48 bytes.
			if (rxData[27] == 0x0A)
			{
				rxData[4] = 0x00;
				rxData[5] = 0x30;

				readIndex = 0;
				storeIndex = 0;

				for (int i = 0; i < maxwertAesArray; i++)
				{
					encryptionKey[i] = encryptedData[readIndex];
					readIndex++;
				}

				EncryptData(encryptionKey, keyTemp);

				for (int i = 0; i < maxwertAesArray; i++)
				{
					rxData[headerSize + storeIndex++] = encryptionKey[i];
				}
				return_value = true;
			}
			return (return_value);
		}

		/// <summary>
		/// Sends one packet of user records. Packet 1 carries a settings block, four 128-byte
		/// tables and up to 9 users; each later packet carries up to 19 users, starting at list
		/// index GesSendeBenutzer. Two 64-byte user records share a 128-byte block followed by a
		/// CRC byte, and a lone last record is sent as 64 bytes plus its CRC. GesSendeBenutzer is
		/// advanced before transmitting, so it moves even if the send fails.
		/// </summary>
		public bool FillUserData(List<NetwUserData> benutzer, ILock oLock, NetwDataSet oNetwSet, ushort PacketZaehler, byte[] EinStellSn,
								 string codeAdmin, byte NtzTimeZone, byte[] key, ref ushort GesSendeBenutzer, ref byte Antwort)
		{
			ComDataSet comData = new ComDataSet();
			ComProtocol protocol = new ComProtocol();
			CrC crc = new CrC();

			bool returnValue = false;	// set to fail as default

			byte[] bytes = new byte[128];

			try
			{
				byte AnzahlBenutzer;
				byte[] data = new byte[128];
				byte[] Username = new byte[128];
				byte countUsers1Block = 0;
				byte permanentzaehler = 0;
				ushort datenposition = 0x285;

				comData.Antwort = true;
				comData.AntwZeit = 4000;
				comData.AnzWiedhlng = 3;
				comData.ConectType = 2;
				comData.ProtklType = 3;
				comData.EmpfType = 0;
				comData.DongleCrypt = 0;

				if (PacketZaehler == 1)
				{
					comData.PaketZaehler = (byte)PacketZaehler;
					comData.TxD_STB = 0x90;

					// Startbyte das den Beginn des Befehls anzeigt
					comData.GesamtZahlPakete = (byte)(oNetwSet.GesAnzPackBenutzer + oNetwSet.GesAnzPackTemplates);
					comData.TxD_SNE[0] = EinStellSn[0];
					comData.TxD_SNE[1] = EinStellSn[1];
					comData.TxD_SNE[2] = EinStellSn[2];
					comData.TxD_SNE[3] = EinStellSn[3];
					SetUnitSerialNumbers(oLock, ref comData);
					comData.Verschluesselung = 0;
					comData.TypeStatus = (byte)20;

					// When the users span more than one packet, the first packet is sized for 9
					// users: 645 table bytes + 4 × 129 + 65 user bytes + 32 header bytes = 1258.
					if (oNetwSet.GesAnzPackBenutzer > 1)
					{
						comData.TxD_len = 1258; //bis zu 19 Benutzer
					}
					else
					{
						ushort UserwertBytes;

						// UserwertBytes is the number of user CRC bytes, one per pair of users,
						// rounded up. For 5 users: 677 + 5 × 64 + 3 = 1000, where 677 is the 645
						// table bytes plus 32 header bytes.
						if (oNetwSet.GesAnzBenutzer % 2 == 0)
						{
							UserwertBytes = (ushort)(oNetwSet.GesAnzBenutzer / 2);
						}
						else
						{
							UserwertBytes = (ushort)(oNetwSet.GesAnzBenutzer / 2 + 1);
						}

						comData.TxD_len = (ushort)(677 + oNetwSet.GesAnzBenutzer * 64 + UserwertBytes);
					}

					comData.LaeTemplt = (ushort)(oNetwSet.GesLaengTemplate);
					// The total user count is sent big-endian in bytes 0 and 1.
					comData.TxD_NtzD[0] = (byte)((oNetwSet.GesAnzBenutzer >> 8) & 0xFF);
					comData.TxD_NtzD[1] = (byte)((oNetwSet.GesAnzBenutzer >> 0) & 0xFF);
					// The five admin code bytes are written twice, at bytes 2 to 6 and 7 to 11.
					// Without an admin code, these bytes keep their prior contents.
					if (codeAdmin != "")
					{
						UserDataSet clsBenutzer = new UserDataSet();
						char[] ChTemp = new char[6];
						ChTemp = codeAdmin.ToCharArray();
						byte[] adminBytes = clsBenutzer.AdminConvert(ChTemp);
						comData.TxD_NtzD[2] = adminBytes[0];
						comData.TxD_NtzD[3] = adminBytes[1];
						comData.TxD_NtzD[4] = adminBytes[2];
						comData.TxD_NtzD[5] = adminBytes[3];
						comData.TxD_NtzD[6] = adminBytes[4];
						comData.TxD_NtzD[7] = adminBytes[0];
						comData.TxD_NtzD[8] = adminBytes[1];
						comData.TxD_NtzD[9] = adminBytes[2];
						comData.TxD_NtzD[10] = adminBytes[3];
						comData.TxD_NtzD[11] = adminBytes[4];
					}
					// A nonzero time zone is sent one lower, so 3 becomes 2, while 0 stays 0.
					if (NtzTimeZone > 0)
					{
						comData.TxD_NtzD[12] = (byte)(NtzTimeZone - 1);
					}
					else
					{
						comData.TxD_NtzD[12] = (byte)(NtzTimeZone);
					}
					comData.TxD_NtzD[13] = (byte)(0x0A);
					if (oLock.DaylightSavingTimeAdjustment == true)
					{
						comData.TxD_NtzD[14] = (byte)(1);
					}
					else
					{
						comData.TxD_NtzD[14] = (byte)(0);
					}
					if (oLock.BlockCodeChangeEnabled == true)
					{
						comData.TxD_NtzD[15] = (byte)(1);
					}
					else
					{
						comData.TxD_NtzD[15] = (byte)(0);
					}
					comData.TxD_NtzD[16] = (byte)(oLock.Priority);
				    comData.TxD_NtzD[17] = (byte)(0xff);
				    // Energy saving sets bytes 18 and 19 to 2 and 1, and clears both otherwise.
				    if (oLock.EnableEnergySavingMode == true)
					{
						comData.TxD_NtzD[18] = (byte)(2);
						comData.TxD_NtzD[19] = (byte)(1);
					}
					else
					{
						comData.TxD_NtzD[18] = (byte)(0);
						comData.TxD_NtzD[19] = (byte)(0);
					}
					comData.TxD_NtzD[20] = (byte)(0);
					if (oLock.Type == UnitType.Control)
					{
						if (oLock.CycleTime_UseRandomFunction == true)
							comData.TxD_NtzD[21] = (byte)(1);
						else
							comData.TxD_NtzD[21] = (byte)(0);
						ushort HelpInt16;
						// The cycle time is converted to seconds and sent big-endian in bytes 22
						// and 23. For example, 1 h 30 min 15 s gives 5415 = 0x1527, so byte 22 is
						// 0x15 and byte 23 is 0x27. Totals above 65535 seconds wrap in the ushort
						// cast.
						HelpInt16 = (ushort)((oLock.CycleTime_ValueStd * 3600) + (oLock.CycleTime_ValueMin * 60) + (oLock.CycleTime_ValueSec));
						comData.TxD_NtzD[23] = (byte)(HelpInt16);
						HelpInt16 = (ushort)(HelpInt16 >> 8);
						comData.TxD_NtzD[22] = (byte)(HelpInt16);
					}
					else
					{
						comData.TxD_NtzD[21] = (byte)(0);
						comData.TxD_NtzD[22] = (byte)(0);
						comData.TxD_NtzD[23] = (byte)(0);
					}

					// Byte 24 is 0 when there are any fingerprint users and 1 otherwise.
					if (oNetwSet.GesAnzFsBenutzer > 0)
					{
						comData.TxD_NtzD[24] = (byte)(0);
					}
					else
					{
						comData.TxD_NtzD[24] = (byte)(1);
					}
					// The settings block is copied out so the CRC covers exactly its first 128
					// bytes. The four tables follow at 129-byte strides (129, 258, 387, 516), each
					// followed by a CRC byte, ending at 644. This is why the users start at 0x285
					// = 645. Each table needs at least 128 bytes, or Array.Copy throws and the
					// method returns false.
					Array.Copy(comData.TxD_NtzD, 0, bytes, 0, 128);
					comData.TxD_NtzD[128] = (byte)(crc.CrC16(bytes, 128));
					Array.Copy(oNetwSet.PersbezogeTimer, 0, comData.TxD_NtzD, 129, 128);
					comData.TxD_NtzD[257] = (byte)(crc.CrC16(oNetwSet.PersbezogeTimer, 128));
					Array.Copy(oNetwSet.PermanentTimer, 0, comData.TxD_NtzD, 258, 128);
					comData.TxD_NtzD[386] = (byte)(crc.CrC16(oNetwSet.PermanentTimer, 128));
					Array.Copy(oNetwSet.EinzelFeiertage, 0, comData.TxD_NtzD, 387, 128);
					comData.TxD_NtzD[515] = (byte)(crc.CrC16(oNetwSet.EinzelFeiertage, 128));
					Array.Copy(oNetwSet.PermanentFeiertage, 0, comData.TxD_NtzD, 516, 128);
					comData.TxD_NtzD[644] = (byte)(crc.CrC16(oNetwSet.PermanentFeiertage, 128));
					//Daten Benutzer beginnen immer bei position 0x285
					if (oNetwSet.GesAnzBenutzer > 9)
					{
						// wenn AnzahlBenutzer größer als 9, nur die ersten 9 Benutzer senden.
						// Die restliche Benutzer erst auf Abfrage des BTU senden.
						AnzahlBenutzer = 9;
					}
					else
					{
						// AnzahlBenutzer kleiner als 9, alle vorhandenen Benutzer senden
						AnzahlBenutzer = (byte)oNetwSet.GesAnzBenutzer;
					}

					// Anzahl gesendete Benutzer erhoehen 
					GesSendeBenutzer += (ushort)AnzahlBenutzer;
					const int maxBytesPerUser = 64;	// maximum number of bytes per user
					datenposition = 0x285;//645;
					data = new byte[128];
					Username = new byte[128];
					countUsers1Block = 0;
					permanentzaehler = 0;

					// When the list holds fewer entries than AnzahlBenutzer, no user records are
					// written, though GesSendeBenutzer and TxD_len already count them.
					if ((AnzahlBenutzer > 0) && (benutzer.Count >= AnzahlBenutzer))
					{
						byte features;

						for (UInt16 i = 0; i < AnzahlBenutzer; i++)
						{
							features = benutzer[i].BenutzerType;

							// Only type 1, and type 2 with BenFingerS1, write a record and advance
							// the slot. Other entries are passed over without taking space, so the
							// packet holds fewer records than counted.
							switch (features)
							{
								case 1: //Code
									{
										for (byte i1 = 0; i1 < benutzer[i].BenutzerName.Length; i1++)
										{
											// Convert.ToByte throws for characters above 255,
											// which ends the method with false.
											Username[i1] = System.Convert.ToByte(benutzer[i].BenutzerName[i1]);
										}
										Array.Copy(Username, 0, data,
											1 + permanentzaehler, benutzer[i].BenutzerName.Length); // ab Byte 1 Benutzername
										Array.Copy(benutzer[i].BenutzerCode, 0, data,
											17 + permanentzaehler, benutzer[i].BenutzerCode.Length);// ab Byte 17 Code
										data[22 + permanentzaehler] = 0; //Reserve für 7 Stelligen Codes
										Array.Copy(benutzer[i].BenTimerZuweisung, 0, data,
											23 + permanentzaehler, benutzer[i].BenTimerZuweisung.Length); // ab Byte 23 Timerzuweisung
										data[26 + permanentzaehler] = benutzer[i].BenRecht; // Byte 26 Rechte
										// The eKey flag is tested before the RFID flag, so a user
										// with both is sent as an eKey user, kind 2.
										if (benutzer[i].BenEkey == true)
										{
											data[0 + permanentzaehler] = (byte)(2);
											Array.Copy(benutzer[i].BenEkeySn, 0, data,
												27 + permanentzaehler, benutzer[i].BenEkeySn.Length); // ab Byte 27 Sn
											Array.Copy(benutzer[i].BenEkeyCd, 0, data,
												31 + permanentzaehler, benutzer[i].BenEkeyCd.Length); // ab Byte 31 Code
										}
										else if (benutzer[i].BenRfid == true)
										{
											data[0 + permanentzaehler] = (byte)(3);
											data[27 + permanentzaehler] = benutzer[i].BenRfidType;

											Array.Copy(benutzer[i].BenRfidSn, 0, data,
												28 + permanentzaehler, benutzer[i].BenRfidSn.Length); // ab Byte 28 Sn
											Array.Copy(benutzer[i].BenRfidCd, 0, data,
												38 + permanentzaehler, benutzer[i].BenRfidCd.Length); // ab Byte 38 Code
										}
										else
										{
											data[0 + permanentzaehler] = (byte)(1); // normaler Benutzer
										}

										countUsers1Block++;
										permanentzaehler += maxBytesPerUser; //offset benutzerdaten
									}
									break;

								case 2: // Finger BTUv2.0 
									{
										if (benutzer[i].BenFingerS1 == true)
										{
											data[0 + permanentzaehler] = (byte)(4);

											for (byte i1 = 0; i1 < benutzer[i].BenutzerNaemFP.Length; i1++)
											{
												Username[i1] = System.Convert.ToByte(benutzer[i].BenutzerNaemFP[i1]);
											}

											Array.Copy(Username, 0, data,
												1 + permanentzaehler, benutzer[i].BenutzerNaemFP.Length); // ab Byte 1 Benutzername
											// The slot number goes out in reversed byte order:
											// index 1 first, then index 0.
											data[17 + permanentzaehler] = benutzer[i].BenSlotNr1[1];
											data[18 + permanentzaehler] = benutzer[i].BenSlotNr1[0]; //<--- Platztausch 
											data[19 + permanentzaehler] = 0x0; // Span
											Array.Copy(benutzer[i].BenTimerZuweisung, 0, data,
												20 + permanentzaehler, benutzer[i].BenTimerZuweisung.Length); // ab Byte 20 Timerzuweisung
											data[23 + permanentzaehler] = benutzer[i].BenRecht; // Byte 23 Rechte
											if (benutzer[i].BenFsPremium1 == true) //Byte 24 Premium-FS
											{
												data[24 + permanentzaehler] = (byte)(1);
											}
											else
											{
												data[24 + permanentzaehler] = (byte)(0);
											}
											// BenPayload1 must supply at least 28 bytes.
											Array.Copy(benutzer[i].BenPayload1, 0, data, 25 + permanentzaehler, 28); // Bytes 25 - 52 Payload (28 Byte)

											countUsers1Block++;
											permanentzaehler += maxBytesPerUser; //offset benutzerdaten
										}
									}
									break;

							}
							// Two records fill the 128-byte block. It is then appended with its
							// CRC and cleared, so the next pair starts from zeros at slot offset
							// 0.
							if (countUsers1Block >= 2)
							{
								countUsers1Block = 0;
								permanentzaehler = 0;
								Array.Copy(data, 0, comData.TxD_NtzD, datenposition, 128);
								datenposition += 128;
								comData.TxD_NtzD[datenposition] = (byte)(crc.CrC16(data, 128));
								datenposition++;
								Array.Clear(data, 0, data.Length);
							}
							if (i >= 10)
							{  //Damit wird sichergestellt, dass nur 9 Datensätze gesendet werden
								break;
							}
						}
						//Wenn eine ungerade Anzahl Benutzer gesendet wurde, muss der letzte Datensatz hier Zwangsweise abgelegt werden
						if (countUsers1Block != 0)
						{
							// Flushes an unpaired last record as 64 bytes plus a CRC over those 64
							// bytes.
							countUsers1Block = 0;
							permanentzaehler = 0;
							Array.Copy(data, 0, comData.TxD_NtzD, datenposition, 64);
							datenposition += 64;
							comData.TxD_NtzD[datenposition] = (byte)(crc.CrC16(data, 64));
							datenposition++;
							Array.Clear(data, 0, data.Length);
						}

					}

				}
				else
				{
					// Folgepakete
					comData.PaketZaehler = (byte)PacketZaehler; ;
					comData.TxD_STB = 0x90;// Startbyte das den Beginn des Befehls anzeigt;
					comData.GesamtZahlPakete = (byte)(oNetwSet.GesAnzPackBenutzer + oNetwSet.GesAnzPackTemplates);

					comData.TxD_SNE[0] = EinStellSn[0];
					comData.TxD_SNE[1] = EinStellSn[1];
					comData.TxD_SNE[2] = EinStellSn[2];
					comData.TxD_SNE[3] = EinStellSn[3];
					SetUnitSerialNumbers(oLock, ref comData);
					comData.Verschluesselung = 0;
					comData.TypeStatus = (byte)20; // HardwareTyp

					comData.LaeTemplt = (ushort)(oNetwSet.GesLaengTemplate);

					byte getesteterBenutzer = 0;
					// The subtraction is done in int. More than 19 users left means a full 19-user
					// packet of 19 × 64 + 10 + 32 = 1258 bytes.
					if ((oNetwSet.GesAnzBenutzer - GesSendeBenutzer) > 19)
					{
						// noch zu sendende Benutzer groesser als 19, 
						// so viele wie moeglich senden. Die restlichen sende beim 
						// naechsten mal
						getesteterBenutzer = 19;
						comData.TxD_len = 1258; //bis zu 19 Benutzer
					}
					else
					{
						// noch zu sendende Benutzer kleiner als 19, so wird die
						// restlichen Benutzer gesendet
						getesteterBenutzer = (byte)(oNetwSet.GesAnzBenutzer - GesSendeBenutzer);
						if ((byte)(getesteterBenutzer % 2) > 0)
						{	// Wenn die restlichen Benutzer ungerade waeren, wird
							// eine Aufgerundete Anzahl gesendet. 
							UInt16 Zwischenwert = (UInt16)(getesteterBenutzer / 2 + 1);
							UInt16 loubenutze = (UInt16)(getesteterBenutzer * 64 + Zwischenwert + 32);
							comData.TxD_len = loubenutze;
						}
						else
						{
							// Senden die Benutzer mit rund geteiltem Ergebnis
							UInt16 loubenutze = (UInt16)(getesteterBenutzer * 64 + getesteterBenutzer / 2 + 32);
							comData.TxD_len = loubenutze;
						}

					}

					//Aktuelle senden Benutzer Anzahl merken
					ushort TEMPerStelltemGesBenutzer = GesSendeBenutzer;
					// Anzahl gesendete Benutzer erhoehen 
					GesSendeBenutzer += (ushort)getesteterBenutzer;

					const int maxBytesPerUser = 64;	// maximum number of bytes per user

					// Later packets have no settings block or tables, so the user records start at
					// payload position 0.
					datenposition = 0;
					Username = new byte[128];
					data = new byte[128];
					countUsers1Block = 0;
					permanentzaehler = 0;

					if ((getesteterBenutzer > 0) && (benutzer.Count >= getesteterBenutzer))
					{
						byte features;

						for (byte i = 0; i < getesteterBenutzer; i++)
						{
							features = benutzer[TEMPerStelltemGesBenutzer].BenutzerType;
							switch (features)
							{
								case 1: //Code
									{
										for (byte i1 = 0; i1 < benutzer[TEMPerStelltemGesBenutzer].BenutzerName.Length; i1++)
										{
											Username[i1] = System.Convert.ToByte(benutzer[TEMPerStelltemGesBenutzer].BenutzerName[i1]);
										}
										Array.Copy(Username, 0, data,
											1 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenutzerName.Length); // ab Byte 1 Benutzername
										Array.Copy(benutzer[TEMPerStelltemGesBenutzer].BenutzerCode, 0, data,
											17 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenutzerCode.Length);// ab Byte 17 Code
										data[22 + permanentzaehler] = 0; //Reserve für 7 Stelligen Codes
										Array.Copy(benutzer[TEMPerStelltemGesBenutzer].BenTimerZuweisung, 0, data,
											23 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenTimerZuweisung.Length); // ab Byte 23 Timerzuweisung
										data[26 + permanentzaehler] = benutzer[TEMPerStelltemGesBenutzer].BenRecht; // Byte 26 Rechte
										if (benutzer[TEMPerStelltemGesBenutzer].BenEkey == true)
										{
											data[0 + permanentzaehler] = (byte)(2);
											Array.Copy(benutzer[TEMPerStelltemGesBenutzer].BenEkeySn, 0, data,
												27 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenEkeySn.Length); // ab Byte 27 Sn
											Array.Copy(benutzer[TEMPerStelltemGesBenutzer].BenEkeyCd, 0, data,
												31 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenEkeyCd.Length); // ab Byte 31 Code
										}
										else if (benutzer[TEMPerStelltemGesBenutzer].BenRfid == true)
										{
											data[0 + permanentzaehler] = (byte)(3);
											data[27 + permanentzaehler] = benutzer[TEMPerStelltemGesBenutzer].BenRfidType;
											Array.Copy(benutzer[TEMPerStelltemGesBenutzer].BenRfidSn, 0, data,
												28 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenRfidSn.Length); // ab Byte 28 Sn
											Array.Copy(benutzer[TEMPerStelltemGesBenutzer].BenRfidCd, 0, data,
												38 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenRfidCd.Length); // ab Byte 38 Code
										}
										else
										{
											data[0 + permanentzaehler] = (byte)(1); // normaler Benutzer
										}

										countUsers1Block++;
										permanentzaehler += maxBytesPerUser; //offset benutzerdaten
									}
									break;

								case 2: // Finger BTUv2.0
									{
										if (benutzer[TEMPerStelltemGesBenutzer].BenFingerS1 == true)
										{
											data[0 + permanentzaehler] = (byte)(4);

											for (byte i1 = 0; i1 < benutzer[TEMPerStelltemGesBenutzer].BenutzerNaemFP.Length; i1++)
											{
												Username[i1] = System.Convert.ToByte(benutzer[TEMPerStelltemGesBenutzer].BenutzerNaemFP[i1]);
											}

											Array.Copy(Username, 0, data, 1 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenutzerNaemFP.Length); // ab Byte 1 Benutzername
											data[17 + permanentzaehler] = benutzer[TEMPerStelltemGesBenutzer].BenSlotNr1[1];
											data[18 + permanentzaehler] = benutzer[TEMPerStelltemGesBenutzer].BenSlotNr1[0]; //<--- Platztausch 
											data[19 + permanentzaehler] = 0x0;
											Array.Copy(benutzer[TEMPerStelltemGesBenutzer].BenTimerZuweisung, 0, data, 20 + permanentzaehler, benutzer[TEMPerStelltemGesBenutzer].BenTimerZuweisung.Length); // ab Byte 20 Timerzuweisung
											data[23 + permanentzaehler] = benutzer[TEMPerStelltemGesBenutzer].BenRecht; // Byte 23 Rechte
											if (benutzer[TEMPerStelltemGesBenutzer].BenFsPremium1 == true) //Byte 24 Premium-FS
											{
												data[24 + permanentzaehler] = (byte)(1);
											}
											else
											{
												data[24 + permanentzaehler] = (byte)(0);
											}
											Array.Copy(benutzer[TEMPerStelltemGesBenutzer].BenPayload1, 0, data, 25 + permanentzaehler, 28); // Bytes 25 - 52 Payload (28 Byte)

											countUsers1Block++;
											permanentzaehler += maxBytesPerUser; //offset benutzerdaten
										}
									}
									break;

							}
							if (countUsers1Block >= 2)
							{
								countUsers1Block = 0;
								permanentzaehler = 0;
								Array.Copy(data, 0, comData.TxD_NtzD, datenposition, 128);
								datenposition += 128;
								comData.TxD_NtzD[datenposition] = (byte)(crc.CrC16(data, 128));
								datenposition++;
								Array.Clear(data, 0, data.Length);
							}

							TEMPerStelltemGesBenutzer++;

							if (i >= 18)
							{	//Damit wird sichergestellt, dass nur 19 Datensätze gesendet werden
								break;
							}
						}
						//Wenn eine ungerade Anzahl Benutzer gesendet wurde, muss der letzte Datensatz hier Zwangsweise abgelegt werden
						if (countUsers1Block != 0)
						{
							countUsers1Block = 0;
							permanentzaehler = 0;
							Array.Copy(data, 0, comData.TxD_NtzD, datenposition, 64);
							datenposition += 64;
							comData.TxD_NtzD[datenposition] = (byte)(crc.CrC16(data, 64));
							datenposition++;
							Array.Clear(data, 0, data.Length);
						}
					}

				}
				// The key is copied the same way as in the other sending methods.
				Array.Copy(key, comData.AesKey, key.Length);
				if (protocol.Data_Transmit(comData) == 1)
				{	
					Antwort = comData.RxData[27];
					returnValue = true;
				}
				else
				{
					Antwort = 0xFF;
					returnValue = false;
				}
			}
			catch
			{
				// Antwort is left unchanged here, while GesSendeBenutzer keeps any increment
				// already made.
				returnValue = false;
			}
			return (returnValue);
		}
		#endregion

	}
}
