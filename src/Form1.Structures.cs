/*
 * Declares the data shapes for a list of device commands. CmdList holds one command's settings as
 * binary values (byte arrays, integers and flags), while dataList and clipBoard hold the same
 * settings as strings and booleans. Each struct's Reset restores fixed defaults to only some of
 * its fields, so the other fields keep their earlier values. The file also declares a static flag
 * and a private delegate type.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using FTD2XX_NET;

namespace BmsTester
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Static, so every Form1 instance shares one value; it starts true and nothing here
        /// changes it.
        /// </summary>
        public static bool is400kHz = true;

        #region 構造体
        /// <summary>
        /// Assigning a CmdList copies its fields, but both copies share the same arrays; new
        /// CmdList() leaves the arrays null until Reset runs.
        /// </summary>
        public struct CmdList
        {
            public int waitTime;
            public int readSize;
            public Byte[] writeByte;
            public Byte regAddr;
            public int cmdN;
            public bool write;
            public Byte outCRC;
            public bool cStandby;
            public bool cShutdown;
            public bool cFetoff;
            public Byte[] command;
            public Byte deviceAddr;
            /// <summary>
            /// リセット
            /// </summary>
            public void Reset()
            {
                // cmdN and command are left unchanged, so callers set them separately; call Reset
                // on a variable or array element, because on a copy such as a List indexer result
                // the change is lost.
                waitTime = 1;
                readSize = 1;
                writeByte = new Byte[1];
                regAddr = 0x01;
                write = true;
                outCRC = 0x00;
                cStandby = false;
                cShutdown = false;
                cFetoff = false;
                deviceAddr = 0x01;
            }
        } // CmdList

        //データリスト構造体
        public struct dataList
        {
            public string s_waitTime;
            public string s_readSize;
            public string s_writeByte;
            public string s_regAddr;
            public bool b_write;
            public string s_outCRC;
            public bool b_Standby;
            public bool b_Shutdown;
            public bool b_Fetoff;
            public string s_remark;
            public Byte[] command;
            public string s_deviceAddr;
            public void Reset()
            {
                // s_remark and command are not reset, so they keep their earlier values.
                s_waitTime = "1";
                s_readSize = "1";
                s_writeByte = "0000";
                s_regAddr = "01";
                b_write = true;    //書込み
                s_outCRC = "00";
                b_Standby = false;    //スタンバイ
                b_Shutdown = false;    //シャットダウン
                b_Fetoff = false;    //FET-OFF
                s_deviceAddr = "1";
            }
        }// データリスト構造体

        // クリップボードデータ構造体
        public struct clipBoard
        {
            public string s_waitTime;
            public string s_readSize;
            public string s_writeByte;
            public string s_regAddr;
            public bool b_write;
            public string s_outCRC;
            public bool b_Standby;
            public bool b_Shutdown;
            public bool b_Fetoff;
            public string s_remark;
            public string s_deviceAddr;
            /// <summary>
            /// リセット
            /// </summary>
            public void Reset()
            {
                // Only s_remark is left untouched here, since clipBoard has no command array.
                s_waitTime = "1";
                s_readSize = "1";
                s_writeByte = "0000";
                s_regAddr = "01";
                b_write = true;
                s_outCRC = "00";
                b_Standby = false;
                b_Shutdown = false;
                b_Fetoff = false;
                s_deviceAddr = "1";
            }
        }// クリップボードデータ構造体

        #endregion

        /// <summary>
        /// Delegate type for a method that takes one string and returns nothing; being private,
        /// only Form1 can use it.
        /// </summary>
        private delegate void SetTextCallback(string text);
    }
}
