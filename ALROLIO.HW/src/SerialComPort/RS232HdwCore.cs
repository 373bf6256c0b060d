/*
 * Drives an RS-232 serial port for a byte-stuffed framed protocol. The port settings are held as
 * strings and parsed when OpenComPort opens the port, Transmit_Data stuffs and writes outgoing
 * frames, and the DataReceived handler rebuilds incoming frames with a step machine. Inside a
 * frame after its first two bytes, each 0x02 is followed on the wire by an extra 0x00, so a 0x02
 * followed by anything else marks a new frame start. The receive state lives in static fields
 * shared by all instances and is advanced on the port's event thread, while OpenComPort,
 * ResetComportPara and Transmit_Data zero parts of it. A frame whose CRC byte matches is copied
 * into _SerialData and reported by setting InterfaceSetup._Status to FDONE, and a mismatch sets
 * FERR.
 */
using System;
using System.Linq;
using System.IO.Ports;

namespace ALROLIO.HW.SerialComPort
{
    public class RS232HdwCore
    {

        /// <summary>
        /// Exposed through PresentConnectionType; the receive handler chooses its length rule from
        /// _SerialData.ConectType, not from this value.
        /// </summary>
        private byte _LastConnect;
        private string _baudRate = string.Empty;
        private string _Parity = string.Empty;
        private string _StopBits = string.Empty;
        private string _DataBits = string.Empty;
        private string _PortName = string.Empty;  
        /// <summary>
        /// Receives each CRC-checked frame in RxData and the byte after its length byte in RxD_STB;
        /// its ConectType selects the LLB or the other branch of the handler.
        /// </summary>
        private ComDataSet _SerialData = new ComDataSet();
        private CrC _CRC = new CrC();
        /// <summary>
        /// Receive steps kept in _TxRxTmpLen1: start byte, length byte, the byte after the length,
        /// payload bytes, CRC byte. stp_STX is 0, so every reset that sets _TxRxTmpLen1 to 0
        /// returns to waiting for a start byte.
        /// </summary>
        public enum DnglRxD_Step : int { stp_STX = 0, stp_len, stp_stb, stp_Data, stp_CrC };

        public SerialPort ComPrt = new SerialPort();

        public string  BaudRate
        { get { return _baudRate; } set { _baudRate = value; } }  
        public string  Parity
        { get { return _Parity; } set { _Parity = value; } }
        public string  StopBits
        { get { return _StopBits; } set { _StopBits = value; } }
        public string  DataBits
        { get { return _DataBits; } set { _DataBits = value; } } 
        public string  PortName
        {  get { return _PortName; }  set { _PortName = value; } }
        
        public byte PresentConnectionType
        { get { return _LastConnect; } set { _LastConnect = value; } }

        /// <summary>
        /// Unstuffed bytes of the frame being built, from the 0x02 start byte on; _SerRecMsgLen is
        /// the count stored so far.
        /// </summary>
        private static byte[] RxDataBuf = new byte[100];    
        /// <summary>
        /// Raw bytes read from the port that the step machine has not consumed yet, 100 bytes long;
        /// the handler's empty catch swallows any exception thrown while filling or parsing it.
        /// </summary>
        private static byte[] gucRcvDataBuf = new byte[100];
        private static int _SerRecMsgLen;
        /// <summary>
        /// Write position in gucRcvDataBuf. Parsed bytes are moved out at each DataReceived event,
        /// and a frame end or a framing error resets it to 0.
        /// </summary>
        private static int _SerRecbufp;
        /// <summary>
        /// Count of gucRcvDataBuf bytes consumed in the current pass; the next DataReceived event
        /// shifts them out.
        /// </summary>
        private static int _SerRecThresol;
        /// <summary>
        /// Length byte of the current frame; how it maps to a frame end differs between the LLB and
        /// the other branch.
        /// </summary>
        private static int _SerRecLen;
        /// <summary>
        /// Current DnglRxD_Step of the receive step machine.
        /// </summary>
        private static byte _TxRxTmpLen1;
        /// <summary>
        /// Last byte handled by the step machine. When it is 0x02 the next byte must be the
        /// stuffing 0x00; at stp_len it still holds the 0x02 start byte.
        /// </summary>
        private static byte _TxRxTmpLen2;
        /// <summary>
        /// Byte that follows the length byte; stored to _SerialData.RxD_STB when the frame's CRC
        /// matches.
        /// </summary>
        private static byte _TxRxTmpEnd;
        private static byte _Com_State;

        public static byte Com_State
        {   
            get { return _Com_State; }
            set { _Com_State = value; }
        }

  	    public RS232HdwCore()
 	    {
           // The settings start as the strings returned by t.rf; nothing is parsed until
           // OpenComPort, so a value it cannot read shows up there as a false return.
           _PortName = t.rf(31569);
           _baudRate = t.rf(31580);
           _Parity = t.rf(31653);
           _DataBits = t.rf(31648);
           _StopBits = t.rf(31662);
          _LastConnect = 0;
          _TxRxTmpLen1 = 0;
         _SerRecMsgLen = 0;
        _SerRecbufp = 0; _SerRecThresol = 0;
            // Subscribed once per instance; the port is not opened here, so no data arrives before
            // OpenComPort succeeds.
            ComPrt.DataReceived += new SerialDataReceivedEventHandler(comPrt_DataReceived);
	    }

        #region OpenCom
        /// <summary>
        /// function to open com port
        /// </summary>
        /// <returns></returns>
        public bool OpenComPort()
        {
           
            try
            {
                // Zeroes the parser position and step so bytes left from an earlier session are
                // not joined to the next frame.
                _SerRecMsgLen = 0;
                _TxRxTmpLen1 = 0;
                _SerRecThresol = 0;
                _SerRecbufp = 0;
                // Closing first lets the settings below be changed; if any later step throws, the
                // port stays closed and false is returned.
                if (ComPrt.IsOpen)
                {
                    ComPrt.Close();
                }
                // int.Parse and Enum.Parse throw on text they cannot read; Enum.Parse takes member
                // names such as One or None, or numeric strings. Any such exception lands in the
                // catch.
                ComPrt.BaudRate = int.Parse(this._baudRate);
                ComPrt.DataBits = int.Parse(this._DataBits);
                ComPrt.StopBits = (System.IO.Ports.StopBits)Enum.Parse(typeof(System.IO.Ports.StopBits), this._StopBits);
                ComPrt.Parity = (System.IO.Ports.Parity)Enum.Parse(typeof(System.IO.Ports.Parity), this._Parity);
                ComPrt.PortName = _PortName;
                // A threshold of 1 raises DataReceived once a single byte is waiting; the handler
                // then takes whatever has arrived by the time it reads.
                ComPrt.ReceivedBytesThreshold = 1;
                // Write and Read give up after 500 ms with a TimeoutException; in Transmit_Data
                // that becomes FERR_PORT.
                ComPrt.WriteTimeout = 500;
                ComPrt.ReadTimeout = 500;
                ComPrt.Open();
                return true;
            }
            catch
            {
                return false;
            }

        }
        #endregion

        /// <summary>
        /// Returns the step machine to waiting for a start byte and sets the raw buffer's write and
        /// consumed positions to 0; unlike a frame end it leaves _TxRxTmpLen2 and _SerRecLen as
        /// they were.
        /// </summary>
        public void ResetComportPara()
        {
            _SerRecMsgLen = 0;
            _TxRxTmpLen1 = 0;
            _SerRecThresol = 0;
          _SerRecbufp = 0;
        }

        #region ClosePort               
        /// <summary>
        /// function to close the port
        /// </summary>
        /// <returns></returns>
        public bool CloseComport()
        {
            try
            {
                // A port that is already closed counts as success and returns true.
                if (ComPrt.IsOpen)
                {
                    // Pending input is read and dropped, then both driver buffers are cleared
                    // before closing; an exception at any step returns false.
                    String InDiscard = ComPrt.ReadExisting();
                    ComPrt.DiscardInBuffer();
                    ComPrt.DiscardOutBuffer();
                    ComPrt.Close();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// function to receive the data from port
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comPrt_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Waits 6 ms before BytesToRead is sampled, so bytes arriving in that time are taken
            // in this same pass.
            System.Threading.Thread.Sleep(6);
            try
            {
                int iPortAvlbLen = ComPrt.BytesToRead;
                byte[] ExtraData = new byte[iPortAvlbLen];
                ComPrt.Read(ExtraData, 0, iPortAvlbLen);
                // Bytes already parsed are dropped, so only unparsed bytes stay at the buffer start.
                Array.Copy(gucRcvDataBuf, _SerRecThresol, gucRcvDataBuf, 0, _SerRecbufp - _SerRecThresol);
                // Example: with 10 bytes held and 8 consumed, the 2 unconsumed bytes move to index
                // 0, the write position becomes 2 and new bytes are appended from there.
                _SerRecbufp = _SerRecbufp - _SerRecThresol;
                _SerRecThresol = 0;
                Array.Copy(ExtraData, 0, gucRcvDataBuf, _SerRecbufp, ExtraData.Length);
                _SerRecbufp = _SerRecbufp + ExtraData.Length;
                // Both branches run the same step machine; they differ only in the frame-end rule,
                // in the length given to CrC16 and in how many bytes are copied out.
                if(_SerialData.ConectType == (byte)Enums.Connect_Type.LLB)
                {
                // _SerRecThresol is 0 here, so parsing starts at the buffer front; each consumed
                // byte increments it.
                for (int i = _SerRecThresol; i < _SerRecbufp; i++)
                {
                    // A 0x02 that is the last byte read waits for the next byte before it is parsed.
                    if ((gucRcvDataBuf[i] == 0x02) && (i + 1 >= _SerRecbufp)) break;
                   _SerRecThresol++;
                    // Resync rule: a 0x02 not followed by the stuffing 0x00 starts a new frame
                    // whatever step was active, dropping any partial frame. The break above keeps
                    // i + 1 in range.
                    if ((gucRcvDataBuf[i] == 0x02) && (gucRcvDataBuf[i + 1] != 0x00)) _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_STX;

                    switch (_TxRxTmpLen1)
                    {
                        //#wait for start byte
                        case (byte)DnglRxD_Step.stp_STX:
                            if (gucRcvDataBuf[i] == 0x02)
                            {
                                // The start byte is kept as RxDataBuf[0], so the stored frame and
                                // the bytes passed to CrC16 begin with 0x02.
                                _SerRecMsgLen = 0;
                                RxDataBuf[_SerRecMsgLen++] = gucRcvDataBuf[i];
                                _TxRxTmpLen2 = gucRcvDataBuf[i];
                                _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_len;

                            }
                            break;
                        //#wait for len byte != 0x00
                        case (byte)DnglRxD_Step.stp_len:
                            // A zero length byte is a framing error; _TxRxTmpLen2 still holds the
                            // 0x02 start byte on this path.
                            if ((_TxRxTmpLen2 == 0x02) && (gucRcvDataBuf[i] != 0x00))
                            {
                                RxDataBuf[_SerRecMsgLen++] = gucRcvDataBuf[i];
                                _SerRecLen = gucRcvDataBuf[i];
                                _TxRxTmpLen2 = gucRcvDataBuf[i];
                                _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_stb; 
                            }
                            else
                            {
                                // Framing-error reset: all counters go to 0. Because _SerRecbufp
                                // becomes 0 the for loop's condition fails, so the rest of this
                                // read is dropped.
                                _TxRxTmpLen1 = 0; _SerRecMsgLen = 0; _TxRxTmpLen2 = 0; _SerRecbufp = 0; _SerRecThresol = 0;
                            }
                            break;
                        //#wait for 0x02 0xXX 0x00
                        case (byte)DnglRxD_Step.stp_stb:
                            // After a stored 0x02 this step waits for its stuffing 0x00, which is
                            // consumed without being stored; any other byte is a framing error.
                            if (_TxRxTmpLen2 == 0x02)
                            {
                                if (gucRcvDataBuf[i] == 0x00)
                                {
                                    _TxRxTmpLen2 = gucRcvDataBuf[i];
                                    _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_stb;
                                }
                                else
                                {
                                    _TxRxTmpLen1 = 0; _SerRecMsgLen = 0; _TxRxTmpLen2 = 0; _SerRecbufp = 0; _SerRecThresol = 0;
                                }
                            }
                            else
                            {
                                // The first byte after the length is stored and kept in
                                // _TxRxTmpEnd; no frame-end test is made here, so at least one
                                // payload byte follows it.
                                RxDataBuf[_SerRecMsgLen++] = gucRcvDataBuf[i];
                                _TxRxTmpEnd = gucRcvDataBuf[i];
                                _TxRxTmpLen2 = gucRcvDataBuf[i];
                                _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_Data; 

                            }
                            break;
                        //#Danach bis Frame Ende:
                        //#empfangene Zeichen in die Buffer legen
                        case (byte)DnglRxD_Step.stp_Data:
                            // A 0x00 after a stored 0x02 is stuffing: it is dropped, and only then
                            // is the frame-end count checked.
                            if (_TxRxTmpLen2 == 0x02)
                            {
                                if (gucRcvDataBuf[i] == 0x00)
                                {
                                    _TxRxTmpLen2 = gucRcvDataBuf[i];
                                    // LLB frame end: the length counts the bytes between the
                                    // length byte and the CRC. Example: length 3 gives 0x02, 3,
                                    // the byte after the length and 2 payload bytes, so the CRC
                                    // step follows once 5 bytes are stored.
                                    if (_SerRecMsgLen >= _SerRecLen + 2)
                                    {
                                        _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_CrC;
                                    }
                                    else
                                    {
                                        _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_Data; 
                                    }
                                }
                                else
                                {
                                    _TxRxTmpLen1 = 0; _SerRecMsgLen = 0; _TxRxTmpLen2 = 0; _SerRecbufp = 0; _SerRecThresol = 0;
                                }
                            }
                            else
                            {
                                RxDataBuf[_SerRecMsgLen++] = gucRcvDataBuf[i];
                                _TxRxTmpLen2 = gucRcvDataBuf[i];
                                // A stored 0x02 holds off the frame end until its stuffing 0x00 is
                                // consumed, so that 0x00 is not taken as the CRC.
                                if ((_SerRecMsgLen >= _SerRecLen + 2) && (gucRcvDataBuf[i] != 0x02))
                                {
                                    _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_CrC;
                                }
                                else
                                {
                                    _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_Data; 
                                }
                            }
                            break;
                        //#wait for Received CRC
                        case (byte)DnglRxD_Step.stp_CrC:
                            {
                                // Only one CRC byte is received, and it is compared with the CrC16
                                // result converted to a byte.
                                byte scCrcRx = gucRcvDataBuf[i];
                                //#Calculate CRC16 with reseived Datalen
                                Convert.ToByte((_SerRecLen + 2));
                                int tmp = _SerRecLen;
                                tmp++;
                                // For LLB, CrC16 is given _SerRecLen + 1 and _SerRecLen + 2 bytes
                                // are copied out; with length 3 that is 4 and 5.
                                byte scCrcCalc = Convert.ToByte(_CRC.CrC16(RxDataBuf, tmp));
                                if (scCrcRx == scCrcCalc)	//#CRC erfolgreich
                                {
                                    Array.Copy(RxDataBuf, _SerialData.RxData, (_SerRecLen + 2));
                                    // A matching CRC reports FDONE through InterfaceSetup._Status
                                    // and stores the byte after the length as RxD_STB.
                                    InterfaceSetup._Status = (byte)Status.FDONE;//	#Meldung ber Frame erhalten
                                    _SerialData.RxD_STB = _TxRxTmpEnd;
                                }
                                else
                                {
                                    InterfaceSetup._Status = (byte)Status.FERR;//	#Kommunikation mit Fehlern beendet
                                }
                                //#und zurck in den Anfangszustand
                                _TxRxTmpLen1 = 0; _SerRecMsgLen = 0; _TxRxTmpLen2 = 0; _SerRecbufp = 0; _SerRecThresol = 0;
                                // Bytes still in the driver's input buffer after a finished frame,
                                // good or bad, are dropped, and the reset above ends the for loop,
                                // so nothing after the CRC byte is parsed.
                                ComPrt.DiscardInBuffer();
                            }
                            break;
                        default:
                            break;
                    }
                }
                }
                else
                {
                     // Non-LLB branch: the same steps, stuffing, resync and resets as the LLB
                     // branch above.
                     for (int i = _SerRecThresol; i < _SerRecbufp; i++)
                     {
                    if ((gucRcvDataBuf[i] == 0x02) && (i + 1 >= _SerRecbufp)) break;
                   _SerRecThresol++;
                    if ((gucRcvDataBuf[i] == 0x02) && (gucRcvDataBuf[i + 1] != 0x00)) _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_STX;

                    switch (_TxRxTmpLen1)
                    {
                        //#wait for start byte
                        case (byte)DnglRxD_Step.stp_STX:
                            if (gucRcvDataBuf[i] == 0x02)
                            {
                                _SerRecMsgLen = 0;
                                RxDataBuf[_SerRecMsgLen++] = gucRcvDataBuf[i];
                                _TxRxTmpLen2 = gucRcvDataBuf[i];
                                _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_len;

                            }
                            break;
                        //#wait for len byte != 0x00
                        case (byte)DnglRxD_Step.stp_len:
                            if ((_TxRxTmpLen2 == 0x02) && (gucRcvDataBuf[i] != 0x00))
                            {
                                RxDataBuf[_SerRecMsgLen++] = gucRcvDataBuf[i];
                                _SerRecLen = gucRcvDataBuf[i];
                                _TxRxTmpLen2 = gucRcvDataBuf[i];
                                _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_stb; 
                            }
                            else
                            {
                                _TxRxTmpLen1 = 0; _SerRecMsgLen = 0; _TxRxTmpLen2 = 0; _SerRecbufp = 0; _SerRecThresol = 0;
                            }
                            break;
                        //#wait for 0x02 0xXX 0x00
                        case (byte)DnglRxD_Step.stp_stb:
                            if (_TxRxTmpLen2 == 0x02)
                            {
                                if (gucRcvDataBuf[i] == 0x00)
                                {
                                    _TxRxTmpLen2 = gucRcvDataBuf[i];
                                    _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_stb;
                                }
                                else
                                {
                                    _TxRxTmpLen1 = 0; _SerRecMsgLen = 0; _TxRxTmpLen2 = 0; _SerRecbufp = 0; _SerRecThresol = 0;
                                }
                            }
                            else
                            {
                                RxDataBuf[_SerRecMsgLen++] = gucRcvDataBuf[i];
                                _TxRxTmpEnd = gucRcvDataBuf[i];
                                _TxRxTmpLen2 = gucRcvDataBuf[i];
                                _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_Data; 

                            }
                            break;
                        //#Danach bis Frame Ende:
                        //#empfangene Zeichen in die Buffer legen
                        case (byte)DnglRxD_Step.stp_Data:
                            if (_TxRxTmpLen2 == 0x02)
                            {
                                if (gucRcvDataBuf[i] == 0x00)
                                {
                                    _TxRxTmpLen2 = gucRcvDataBuf[i];
                                    // Non-LLB frame end: the length counts the whole frame
                                    // including the CRC byte. Example: length 6 gives 0x02, 6, the
                                    // byte after the length and 2 payload bytes, 5 stored, then
                                    // the CRC as the sixth byte.
                                    if (_SerRecMsgLen >= _SerRecLen - 1)
                                    {
                                        _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_CrC;
                                    }
                                    else
                                    {
                                        _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_Data; 
                                    }
                                }
                                else
                                {
                                    _TxRxTmpLen1 = 0; _SerRecMsgLen = 0; _TxRxTmpLen2 = 0; _SerRecbufp = 0; _SerRecThresol = 0;
                                }
                            }
                            else
                            {
                                RxDataBuf[_SerRecMsgLen++] = gucRcvDataBuf[i];
                                _TxRxTmpLen2 = gucRcvDataBuf[i];
                                if ((_SerRecMsgLen >= _SerRecLen - 1) && (gucRcvDataBuf[i] != 0x02))
                                {
                                    _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_CrC;
                                }
                                else
                                {
                                    _TxRxTmpLen1 = (byte)DnglRxD_Step.stp_Data; 
                                }
                            }
                            break;
                        //#wait for Received CRC
                        case (byte)DnglRxD_Step.stp_CrC:
                            {
                                byte scCrcRx = gucRcvDataBuf[i];
                                //#Calculate CRC16 with reseived Datalen
                                Convert.ToByte((_SerRecLen));
                                int tmp = _SerRecLen;
                                // Here CrC16 is given _SerRecLen - 1, the count of stored bytes,
                                // and _SerRecLen bytes are copied to _SerialData.RxData; with
                                // length 6 that is 5 and 6.
                                byte scCrcCalc = Convert.ToByte(_CRC.CrC16(RxDataBuf, tmp-1));
                                if (scCrcRx == scCrcCalc)	//#CRC erfolgreich
                                {
                                    Array.Copy(RxDataBuf, _SerialData.RxData, (_SerRecLen));
                                    InterfaceSetup._Status = (byte)Status.FDONE;//	#Meldung ber Frame erhalten
                                    _SerialData.RxD_STB = _TxRxTmpEnd;
                                }
                                else
                                {
                                    InterfaceSetup._Status = (byte)Status.FERR;//	#Kommunikation mit Fehlern beendet
                                }
                                //#und zurck in den Anfangszustand
                                _TxRxTmpLen1 = 0; _SerRecMsgLen = 0; _TxRxTmpLen2 = 0; _SerRecbufp = 0; _SerRecThresol = 0;
                                ComPrt.DiscardInBuffer();
                            }
                            break;
                        default:
                            break;
                    }
                }
                     }
            }
            catch
            {

            }
        }

        /// <summary>
        /// function to Transmit the data on port
        /// </summary>
        /// <param name="TxData"></param>
        /// <param name="Laenge"></param>
        /// <returns></returns>
       public byte Transmit_Data(byte[] TxData, int Laenge)
        {
           // Stuffed copy of the frame, 1400 bytes long; Laenge plus the added 0x00 bytes must
           // fit, or the exception returns FERR_PORT.
           byte[] TxDataCrC = new byte[1400] ;
           // Zeroes the receive count shared with the DataReceived handler, which runs on the
           // port's event thread.
           _SerRecMsgLen = 0;
                    
            try
            {
                if (ComPrt.IsOpen == true)
                {
                    // The first two bytes are copied without stuffing; from index 2 on, each 0x02
                    // gets a 0x00 written after it.
                    TxDataCrC[0] = TxData[0];
                    TxDataCrC[1] = TxData[1];
                    short j = 2;
                    ushort stuffCount = 0;
                    for (int i = 2; i < Laenge; i++)
                    {
                        TxDataCrC[j++] = TxData[i];
                        //#Add an additional 0x00
                        if (TxData[i] == 0x02)
                        {
                            TxDataCrC[j++] = 0x00;
                            stuffCount++;
                        }
                    }
                    // Example: TxData 0x02, 4, 0x10, 0x02, 0x33 with Laenge 5 is written as 0x02,
                    // 4, 0x10, 0x02, 0x00, 0x33, six bytes.
                    ComPrt.Write(TxDataCrC, 0, Laenge + stuffCount); 
                    return (byte)Status.FDONE;
                }
                else
                {

                    // A closed port returns FERR without writing; exceptions from Write, including
                    // the 500 ms timeout, return FERR_PORT.
                    return (byte)Status.FERR;
                    
                }   
            }
            catch
            {
                return (byte)Status.FERR_PORT;
            }
      
        }

    }
}
