/*
 * Builds request frames for a serial device and reads the fixed reply positions back into the
 * caller's arrays, strings or status bytes. Each method fills a fresh SerialComPort.ComDataSet
 * with timeout, retry count, protocol type 3, frame length TxD_len, command byte TxD_STB and
 * payload TxD_NtzD, then passes it to ComProtocol.Data_Transmit and reads RxData only when that
 * returns 1. Most byte-returning methods start from 255 for a failed exchange and return either 1
 * or a status byte from the reply. Shared fields carry state across calls: the block counters used
 * by EgSetHTag, the random source and cached keys for the simulated e-key calls, and
 * _remoteAllocated for AllocateRemote, which chains scan_Locks, get_ListenMode, EgKSetCode and
 * stopListenMode.
 */
using System;
using System.Linq;
using System.Threading;
using ALROLIO.HW.Data;
using ALROLIO.Localization.Resources;
using C = System.Convert;
using static ALROLIO.HW.HardwareEntry;

namespace ALROLIO.HW
{
	partial class HardwareCore
	{
		public byte EgSetAlRdLamp(byte ComPort, ref byte[] Data, ref byte ALA, ref byte ALB, ref byte Lampe)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			var Serial = new byte[4];
			byte Rueckmeldung = 0;

			for (byte I = 0; I < 4; I++)
			{
				// _random.Next(1, 255) has an exclusive upper bound, so each of the four challenge
				// bytes lies in 1..254 and is never 0 or 255.
				Serial[I] = C.ToByte(_random.Next(1, 255));
			}

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 600; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 1; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			xDatenSatz.TxD_len = 12;
			xDatenSatz.TxD_STB = 0xA2;
			xDatenSatz.TxD_NtzD[0] = Serial[0];
			xDatenSatz.TxD_NtzD[1] = Serial[1];
			xDatenSatz.TxD_NtzD[2] = Serial[2];
			xDatenSatz.TxD_NtzD[3] = Serial[3];

			// 255 is the result when Data_Transmit does not report 1; the ref outputs are then
			// left untouched.
			Rueckmeldung = 255;
			if (x_Prot.Data_Transmit(xDatenSatz) == 1)
			{
				// The reply payload starts at RxData[5]: 16 bytes go to Data, which must hold at
				// least 16 elements, followed by three single bytes at offsets 21, 22 and 23.
				for (byte I = 0; I < 16; I++)
				{
					Data[I] = xDatenSatz.RxData[I + 5];
				}
				ALA = xDatenSatz.RxData[21];
				ALB = xDatenSatz.RxData[22];

				Lampe = xDatenSatz.RxData[23];
				Rueckmeldung = 1;
			}
			return Rueckmeldung;
		}


		public byte EgutSetAdmCode(byte ComPort, byte[] SNR, byte[] AdminCode, byte[] IDLA, byte[] IDLB)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			var x_Bibliothek = new Core.Library();
			byte Rueckmeldung = 0;
			var arrTxD = new byte[16];

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 600; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 1; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			// BwAdminCode fills arrTxD from the serial number, admin code and both IDs; only its
			// first 16 bytes are copied into the payload below.
			x_Bibliothek.BwAdminCode(SNR, AdminCode, IDLA, IDLB, ref arrTxD);
			xDatenSatz.TxD_len = 22;
			xDatenSatz.TxD_STB = 0xA8;
			for (int I = 0; I < 16; I++)
			{
				xDatenSatz.TxD_NtzD[I] = arrTxD[I];
			}
			Rueckmeldung = 255;
			if (x_Prot.Data_Transmit(xDatenSatz) == 1)
			{
				// On success the result is the device's status byte RxData[5] rather than a fixed
				// 1.
				Rueckmeldung = xDatenSatz.RxData[5];
			}

			return Rueckmeldung;
		}

		public byte EgSetTDConst(byte ComPort, byte DataSelect, byte Const, byte[] DateTime)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			var x_Bibliothek = new Core.Library();

			int I = 0;
			byte Rueckmeldung = 0;
			var TxDEG = new byte[16];

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 600; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 1; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			var tmpCurrDateTime = System.DateTime.Now;
			// Convert.ToByte throws OverflowException when a field does not fit in 0..255, so Year
			// - 2000 only works for years 2000 through 2255.
			var dayMonthYearArr = new byte[] { C.ToByte(tmpCurrDateTime.Day), C.ToByte(tmpCurrDateTime.Month), C.ToByte(tmpCurrDateTime.Year - 2000) };
			var hourMinSecArr = new byte[] { C.ToByte(tmpCurrDateTime.Hour), C.ToByte(tmpCurrDateTime.Minute), C.ToByte(tmpCurrDateTime.Second) };

			xDatenSatz.TxD_len = 29;
			xDatenSatz.TxD_STB = 0xA5;
			// Payload layout is DataSelect, Const, day, month, two-digit year, hour and minute,
			// then 16 bytes from DateTime at offsets 7..22; DateTime must have at least 16
			// elements.
			xDatenSatz.TxD_NtzD[0] = DataSelect;
			xDatenSatz.TxD_NtzD[1] = Const;
			xDatenSatz.TxD_NtzD[2] = dayMonthYearArr[0];
			xDatenSatz.TxD_NtzD[3] = dayMonthYearArr[1];
			xDatenSatz.TxD_NtzD[4] = dayMonthYearArr[2];
			xDatenSatz.TxD_NtzD[5] = hourMinSecArr[0];
			xDatenSatz.TxD_NtzD[6] = hourMinSecArr[1];
			for (int Loop3 = 0; Loop3 <= 15; Loop3++)
				xDatenSatz.TxD_NtzD[7 + Loop3] = DateTime[Loop3];
			Rueckmeldung = 255;
			if (x_Prot.Data_Transmit(xDatenSatz) == 1)
				Rueckmeldung = xDatenSatz.RxData[5];
			return Rueckmeldung;
		}
		public byte EgSetHTag(byte ComPort, byte[] TxDEG)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			var x_Bibliothek = new Core.Library();

			byte Rueckmeldung = 0;

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 400; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 3; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			xDatenSatz.TxD_STB = 0xA6;

			// Blocknummer, höherwertiges Byte zuerst
			byte[] blockNo = BitConverter.GetBytes(_blockNumber);
			// BitConverter follows machine byte order, so on a big-endian machine the array is
			// reversed to make index 0 the low byte; index 1 is then sent first as the high byte.
			// Example: a block number of 0x0102 is sent as 0x01, 0x02. Only the low 16 bits are
			// transmitted.
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(blockNo);
			xDatenSatz.TxD_NtzD[0] = blockNo[1];
			xDatenSatz.TxD_NtzD[1] = blockNo[0];

			// Every block but the last copies 32 payload bytes. The last copies _lastPacketLength bytes, so
			// TxD_len is 8 + _lastPacketLength. Example: _lastPacketLength = 10 gives a frame length of 18. The counters _blockNumber and
			// _transferOffset persist across calls, so each call sends only the next block, and callers must
			// repeat the call until all blocks are sent.
			if (_blockNumber < _fullPacketCount)
			{
				xDatenSatz.TxD_len = 40;
				// The 32 bytes land after the two block-number bytes, so TxDEG must extend at
				// least 32 bytes past _transferOffset.
				Array.Copy(TxDEG, _transferOffset, xDatenSatz.TxD_NtzD, 2, 32);
				_transferOffset += 32;
			}
			else
			{
				xDatenSatz.TxD_len = C.ToByte(8 + _lastPacketLength);
				Array.Copy(TxDEG, _transferOffset, xDatenSatz.TxD_NtzD, 2, _lastPacketLength);
				_transferOffset += _lastPacketLength;
			}
			// The counter advances before the transmit, so a failed exchange still moves on to the
			// next block on the following call.
			_blockNumber++;

			Rueckmeldung = 255;
			if (x_Prot.Data_Transmit(xDatenSatz) == 1)
				Rueckmeldung = xDatenSatz.RxData[7];
			return Rueckmeldung;
		}
		public byte EgSetBuildIn(byte ComPort)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();

			byte Rueckmeldung = 0;

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			// Allows 8000 ms per attempt with three attempts, far longer than the other commands.
			xDatenSatz.AntwZeit = 8000; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 3; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			xDatenSatz.TxD_len = 6;
			xDatenSatz.TxD_STB = 0xA7;
			xDatenSatz.TxD_NtzD[0] = 0;
			xDatenSatz.TxD_NtzD[1] = 0;
			Rueckmeldung = 255;
			if (x_Prot.Data_Transmit(xDatenSatz) == 1)
				Rueckmeldung = xDatenSatz.RxData[5];
			return Rueckmeldung;
		}
		public byte EgSetOut(byte ComPort, byte[] TxDEG)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			var x_Bibliothek = new Core.Library();
			byte Rueckmeldung = 0;
			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 600; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 1; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			xDatenSatz.TxD_len = 11;
			// The payload consists of the first three bytes of TxDEG, so the array needs at least
			// three elements.
			xDatenSatz.TxD_STB = 4;
			xDatenSatz.TxD_NtzD[0] = TxDEG[0];
			xDatenSatz.TxD_NtzD[1] = TxDEG[1];
			xDatenSatz.TxD_NtzD[2] = TxDEG[2];
			Rueckmeldung = 255;
			if (x_Prot.Data_Transmit(xDatenSatz) == 1)
				Rueckmeldung = xDatenSatz.RxData[5];
			return Rueckmeldung;
		}

		public byte EgSetClear(byte ComPort, byte Data, ref byte[] Buffer, ref string Text)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			byte Rueckmeldung = 0;

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 300; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 3; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			xDatenSatz.TxD_len = 7;
			xDatenSatz.TxD_STB = 0xA9;

			// Any selector other than 0 or 2 is sent as 2.
			if (Data == 0 || Data == 2)
			{
				xDatenSatz.TxD_NtzD[0] = Data;
			}
			else
			{
				xDatenSatz.TxD_NtzD[0] = 2;
			}
			xDatenSatz.TxD_NtzD[1] = 0;

			// Text keeps this value when the reply is missing or its flag byte RxData[26] is 255.
			Text = HardwareErrorMessagesResources.NO_ERROR;

			Rueckmeldung = 255;
			if (x_Prot.Data_Transmit(xDatenSatz) == 1)
			{
				// Copies RxData[5..26] into Buffer, so Buffer needs at least 22 elements; this
				// happens even when no entry is decoded afterwards.
				for (byte I = 0; I < 22; I++)
				{
					Buffer[I] = xDatenSatz.RxData[I + 5];
				}

				if (xDatenSatz.RxData[26] != 255)
				{
					var tmpDay = C.ToUInt16(xDatenSatz.RxData[5]);
					var tmpMonth = C.ToUInt16(xDatenSatz.RxData[6]);
					var tmpYear = C.ToUInt16(xDatenSatz.RxData[7]);
					tmpYear += 2000;
					var tmpHour = C.ToUInt16(xDatenSatz.RxData[8]);
					var tmpMin = C.ToUInt16(xDatenSatz.RxData[9]);
					// The reply holds day, month, two-digit year, hour and minute; the DateTime
					// constructor throws ArgumentOutOfRangeException if these bytes do not form a
					// valid date or time.
					var tmpDate = new System.DateTime(tmpYear, tmpMonth, tmpDay, tmpHour, tmpMin, 0);
					var tmpDateStr = tmpDate.ToShortDateString();
					var tmpTimeStr = tmpDate.ToShortTimeString();
					string tmpKI = "";
					// Bytes RxData[10..24] are read as characters, and zero bytes are skipped
					// rather than ending the text.
					for (int i = 0; i <= 14; i++)
					{
						if (xDatenSatz.RxData[10 + i] != 0)
							tmpKI = tmpKI + C.ToChar(xDatenSatz.RxData[10 + i]);
					}

					byte tmpRCD = xDatenSatz.RxData[26];
					// The low nibble of RxData[26] selects the event label and the high nibble
					// selects the source label. Example: 0x23 gives low nibble 3, the
					// ReleaseOpening string, and high nibble 0x20, "Code-Selecion".
					byte tmpRCD_Geschickt = Convert.ToByte(xDatenSatz.RxData[26] & 0x0F);
					string tmpCB;
					switch (tmpRCD_Geschickt)
					{
						case 1:
							tmpCB = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.CodeEntry; // CODE_EINGABE
							break;
						case 2:
							tmpCB = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.Ekey;
							break;
						case 3:
							tmpCB = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.ReleaseOpening; // FREIGABE
							break;
						case 4:
							tmpCB = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.Blocking; // SPERRUNG
							break;
						case 5:
							tmpCB = "Clear"; // FEHLERPROTOKOLL
							break;
						case 6:
							tmpCB = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.TimeDateOld; // ZEIT/DATUM_ALT
							break;
						case 7:
							tmpCB = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.TimeDateNew; // ZEIT/DATUM_NEU
							break;
						case 8:
							tmpCB = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.CodeChange;
							break;
						case 9:
							tmpCB = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.PermanentOpenEnd; // DAUERAUF_ENDE
							break;
						case 10:
							tmpCB = "Open"; // DAUERAUF_ANFANG
							break;
						case 11:
							tmpCB = "H-Open";
							break;
						default:
							tmpCB = "";
							break;
					}
					tmpRCD = Convert.ToByte(tmpRCD & 0xF0);
					string tmpCB1;
					// A high nibble of 0 adds no source label, and any value from 0x60 to 0xF0
					// falls through to the Service string.
					if (tmpRCD != 0)
					{
						switch (tmpRCD)
						{
							case 0x10:
								tmpCB1 = "Admin Code"; // ADMIN_CODE
								break;
							case 0x20:
								tmpCB1 = "Code-Selecion"; // CODE_SELVER
								break;
							case 0x30:
								tmpCB1 = "NTZ-DataIn"; // NTZ_DATAIN
								break;
							case 0x40:
								tmpCB1 = "Manuell"; // MANUELL
								break;
							case 0x50:
								tmpCB1 = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.TimeProgramm; // ZEITPROGRAM
								break;
							default:
								tmpCB1 = ALROLIO.Localization.LocalizationFiles.HST.HistoryViewStrings.Service; // SERVICE
								break;
						}
					}
					else
					{
						tmpCB1 = "";
					}

					// Rückmeldung
					Text = tmpKI + " " + tmpDateStr + " " + tmpTimeStr + " " + tmpCB + " " + tmpCB1 + t.rf(31699);
				}
				// Success is reported whenever the exchange succeeded, whether or not an entry was
				// decoded into Text.
				Rueckmeldung = 1;
			}
			return Rueckmeldung;
		}


		public byte EgKSetCode(byte ComPort, byte[] Code, ref byte[] XORCode)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			byte Rueckmeldung = 0;

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 600; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 1; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			xDatenSatz.TxD_len = 19;
			xDatenSatz.TxD_STB = 0xB2;
			// The first seven payload bytes are fixed, and the six bytes of Code follow at offsets
			// 7..12, so Code must have at least six elements.
			xDatenSatz.TxD_NtzD[0] = 0x07;
			xDatenSatz.TxD_NtzD[1] = 0x00;
			xDatenSatz.TxD_NtzD[2] = 0x08;
			xDatenSatz.TxD_NtzD[3] = 0x00;
			xDatenSatz.TxD_NtzD[4] = 0x02;
			xDatenSatz.TxD_NtzD[5] = 0x07;
			xDatenSatz.TxD_NtzD[6] = 0x08;
			xDatenSatz.TxD_NtzD[7] = Code[0];
			xDatenSatz.TxD_NtzD[8] = Code[1];
			xDatenSatz.TxD_NtzD[9] = Code[2];
			xDatenSatz.TxD_NtzD[10] = Code[3];
			xDatenSatz.TxD_NtzD[11] = Code[4];
			xDatenSatz.TxD_NtzD[12] = Code[5];
			Rueckmeldung = 255;
			if (x_Prot.Data_Transmit(xDatenSatz) == 1)
			{
				// Four reply bytes starting at RxData[6] are returned in XORCode, which needs at
				// least four elements.
				for (int I = 0; I <= 3; I++)
				{
					XORCode[I] = xDatenSatz.RxData[I + 6];
				}
				Rueckmeldung = 1;
			}
			return Rueckmeldung;
		}

		public bool LearnEKey(Adapter pluggedDongle, bool EkeyChanBlock, out byte[] serialNumber, out byte[] code)
		{
			Thread.Sleep(1000);

			// Beim ersten Aufruf einen Vorrat an simulierten Schlüsseln anlegen
			if (_simulatedEKeys == null)
			{
				// Five key pairs are created, each with a random 4-byte serial number and a
				// 16-byte code, and the same pool is reused on every later call.
				_simulatedEKeys = new Tuple<byte[], byte[]>[5];
				for (int I = 0; I < _simulatedEKeys.Length; I++)
				{
					var tmpSerial = new byte[4];
					_random.NextBytes(tmpSerial);
					var tmpCode = new byte[16];
					_random.NextBytes(tmpCode);
					_simulatedEKeys[I] = Tuple.Create(tmpSerial, tmpCode);
				}
			}

			var tmpKey = _simulatedEKeys[_random.Next(_simulatedEKeys.Length)];
			serialNumber = tmpKey.Item1;
			code = tmpKey.Item2;
			// Next(4) yields 0..3, so learning fails only when it draws 2, about one call in four;
			// the out values are set even then.
			return _random.Next(4) != 2;
		}

		public bool LearnTransponder(Adapter pluggedEnrollunit, out byte[] serialNumber, out byte[] code, out int transponderType)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			var tmpSerial = new byte[10];
			var tmpCode = new byte[16];
			int tmpType = 0;
			bool Rueckmeldung = false;

			// Without an adapter, the out parameters are zero-filled arrays and type 0.
			if (pluggedEnrollunit == null)
			{
				serialNumber = tmpSerial;
				code = tmpCode;
				transponderType = tmpType;
				return false;
			}

			// The port is configured from resource values, and the port name is a resource prefix
			// followed by the adapter's port number.
			RS232.Parity = t.rf(31089);
			RS232.StopBits = t.rf(31100);
			RS232.DataBits = t.rf(31648);
			RS232.PortName = t.rf(31137) + C.ToString(pluggedEnrollunit.ComPortNumber);
			RS232.BaudRate = t.rf(31580);
			RS232.OpenComPort();

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 180; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 1; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;
			xDatenSatz.TxD_len = 6;
			xDatenSatz.TxD_STB = 0xA3;
			// The reply is accepted only when it echoes command 0xA3 at RxData[2] and its length
			// byte RxData[1] exceeds 7.
			if (x_Prot.Data_Transmit(xDatenSatz) == 1 && xDatenSatz.RxData[2] == 0xA3 && xDatenSatz.RxData[1] > 7)
			{
				byte tmpRxType = xDatenSatz.RxData[5];
				if (tmpRxType == 0 || tmpRxType == 1 || tmpRxType == 0x80 || tmpRxType == 0x81)
				{
					// Copies a 10-byte serial number from RxData[6..15] and a 16-byte code from
					// RxData[16..31].
					Array.Copy(xDatenSatz.RxData, 6, tmpSerial, 0, 10);
					Array.Copy(xDatenSatz.RxData, 16, tmpCode, 0, 16);
					tmpType = C.ToInt16(xDatenSatz.RxData[5]);
					// Only types 0x80 and 0x81 reach this branch. Each triggers a follow-up
					// command 0x70 with payload 1, and success then depends on that reply, whose
					// RxData[5] replaces the type.
					if (tmpType >= 128)
					{
						xDatenSatz.TxD_len = 7;
						xDatenSatz.TxD_STB = 0x70;
						xDatenSatz.TxD_NtzD[0] = 1;
						if (x_Prot.Data_Transmit(xDatenSatz) == 1 && xDatenSatz.RxData[2] == 0xA3)
						{
							tmpType = C.ToInt16(xDatenSatz.RxData[5]);
							Rueckmeldung = true;
						}
					}
					else
					{
						Rueckmeldung = true;
					}
				}
			}

			serialNumber = tmpSerial;
			code = tmpCode;
			transponderType = tmpType;
			return Rueckmeldung;
		}

		public bool AllocateRemote(Adapter pluggedDongle, byte[] lockSerialNumber, byte[] lockMacAddress, byte[] ekeySerialNumber, byte[] ekeyCode)
		{
			var xDatenSatz = new SerialComPort.ComDataSet();
			var x_Prot = new SerialComPort.ComProtocol();
			var tmpLock = new byte[6];
			var XORCode = new byte[4];
			Array.Clear(tmpLock, 0, 6);

			xDatenSatz.Antwort = true; //Wird Rückantwort erwartet?
			xDatenSatz.AntwZeit = 600; //Zeit in ms wie lange auf Antwort gewartet wird
			xDatenSatz.AnzWiedhlng = 1; //Anzahl der Wiederholungen
			xDatenSatz.ConectType = 0;
			xDatenSatz.ProtklType = 3;

			// _remoteAllocated is reset first so that a failed attempt never leaves an earlier success in place.
			_remoteAllocated = false;
			byte ComPort = pluggedDongle.ComPortNumber;
			// The code is sent only after both preparatory steps return 1. stopListenMode runs only when that
			// branch was entered.
			if (scan_Locks(ComPort, tmpLock) == 1 && get_ListenMode(ComPort, _strongestLockMac, 0) == 1)
			{
				Thread.Sleep(1000);
				// Allocation counts as successful only when the four bytes returned by EgKSetCode
				// match ekeySerialNumber element for element; SequenceEqual also requires equal
				// lengths, so the serial number must be exactly four bytes. lockMacAddress
				// supplies the six code bytes.
				if (EgKSetCode(ComPort, lockMacAddress, ref XORCode) == 1 && ekeySerialNumber.SequenceEqual(XORCode))
				{
					_remoteAllocated = true;
				}
				stopListenMode(ComPort);
			}
			return _remoteAllocated;
		}

		public bool SynchronizeEKey(Adapter pluggedDongle, byte[] serialNumber)
		{
			Thread.Sleep(1000);
			// As in LearnEKey, this sleeps for one second and then fails only when Next(4) draws
			// 2.
			return _random.Next(4) != 2;
		}

		private void RestoreCommSetting(string portName)
		{
			// The port is reopened only when a non-empty name differs from the current one. It is
			// closed first and then reopened with the same resource settings that LearnTransponder
			// uses.
			if (portName != RS232.PortName && portName != "")
			{
				RS232.CloseComport();
				RS232.Parity = t.rf(31089);
				RS232.StopBits = t.rf(31100);
				RS232.DataBits = t.rf(31648);
				RS232.PortName = portName;
				RS232.BaudRate = t.rf(31580);
				RS232.OpenComPort();
			}
		}
	}
}
