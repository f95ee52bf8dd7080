/*
 * Appends timestamped entries to a UTF-8 text log and rotates it. Log_To_File_Async moves the log
 * to the path from Get_Log_File_Path(true) once it reaches half of MAX_LOG_FILE_SIZE, which keeps
 * the two files together near that limit. Log_To_File_Async_Old writes through a BinaryWriter and
 * resizes by stream length instead. Failures in either end in a toast and a false return rather
 * than an exception.
 */
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;
using AIORecorder.Interfaces;

namespace AIORecorder.Helpers
{
    class clsLog
    {
        public enum enLogHeader
        {
            enLogNoHeader = 0,
            enLogInfo = 1,
            enLogWarning,
            enLogError
        }

        /// <summary>
        /// Runs synchronously, so callers such as Toast_Message put it on a worker task. Rotation
        /// is checked before the append, so after a move the new entry starts a fresh file.
        /// </summary>
        public bool Log_To_File_Async(string strLogFilePath, string strData, enLogHeader enHeader, bool blnLogTime)
        {
            bool blnSuccess = false;

            try
            {
                if (File.Exists(strLogFilePath))
                {
                    // For example, with MAX_LOG_FILE_SIZE at 1,000,000, a log of 500,000 bytes or
                    // more is rotated. The old file is deleted first because File.Move throws when
                    // the destination already exists.
                    if (new FileInfo(strLogFilePath).Length >= clsSettings.MAX_LOG_FILE_SIZE / 2)
                    {
                        string strOldLogFile = clsFrequent.Get_Log_File_Path(true);
                        if (File.Exists(strOldLogFile))
                        {
                            File.Delete(strOldLogFile);
                        }
                        File.Move(strLogFilePath, strOldLogFile);
                    }
                }

                string strHeader = string.Empty;
                switch (enHeader)
                {
                    case enLogHeader.enLogInfo:
                        strHeader = "I";
                        break;
                    case enLogHeader.enLogWarning:
                        strHeader = "W";
                        break;
                    case enLogHeader.enLogError:
                        strHeader = "E";
                        break;
                    default:
                        break;
                }

                string strTime = blnLogTime ? DateTime.Now.ToString("dd-MMM-yy HH:mm:ss") : string.Empty;
                // Each entry is a "[E: dd-MMM-yy HH:mm:ss]" line, the data, then a blank line.
                // With blnLogTime false the header reads "[E: ]", and enLogNoHeader leaves the
                // letter empty.
                strData = $"[{strHeader}: {strTime}]\r\n{strData}\r\n\r\n";

                File.AppendAllText(strLogFilePath, strData, System.Text.Encoding.UTF8);
                blnSuccess = true;
            }
            catch (Exception ex)
            {
                // Shows a toast with logging turned off, so a failing write cannot start another
                // write to the same log.
                clsFrequent.Toast_Message(ex.Message, true, false, false, null);
            }

            return blnSuccess;
        }

        public bool Log_To_File_Async_Old(string strLogFilePath, string strData, enLogHeader enHeader, bool blnLogTime)
        {
            bool blnSuccess = false;
            FileStream fileStream = null;
            BinaryWriter binaryWriter = null;

            try
            {
                // Opens or creates the file for reading and writing while letting other readers
                // in, and the Seek makes the write append.
                fileStream = System.IO.File.Open(strLogFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                fileStream.Seek(0, SeekOrigin.End);
                binaryWriter = new BinaryWriter(fileStream);

                string strHeader = string.Empty;
                switch (enHeader)
                {
                    case enLogHeader.enLogError:
                        strHeader = "E";
                        break;
                    case enLogHeader.enLogInfo:
                        strHeader = "I";
                        break;
                    case enLogHeader.enLogWarning:
                        strHeader = "W";
                        break;
                }

                string strTime = blnLogTime ? DateTime.Now.ToString("dd-MMM-yy HH:mm:ss") : string.Empty;

                strData = "[" + strHeader + ": " + strTime + "]" + "\r\n" + strData + "\r\n";
                // BinaryWriter's default UTF-8 encoding turns the chars into bytes, so the entry's
                // byte length can exceed its char count.
                binaryWriter.Write(strData.ToCharArray(), 0, strData.Length);

                if (binaryWriter.BaseStream.Length > clsSettings.MAX_LOG_FILE_SIZE)
                {
                    fileStream.SetLength(binaryWriter.BaseStream.Length - clsSettings.MAX_LOG_FILE_SIZE);
                }

                fileStream.Flush();
                binaryWriter.Close();
                fileStream.Close();
                blnSuccess = true;
            }
            catch (Exception ex)
            {
                clsFrequent.Toast_Message(ex.Message, true, false, true);
            }
            finally
            {
                // The finally block releases both objects on the exception path too; on success
                // they were already closed, and disposing them again does nothing.
                if (binaryWriter != null)
                {
                    binaryWriter.Dispose();
                    binaryWriter = null;
                }
                if (fileStream != null)
                {
                    fileStream.Dispose();
                    fileStream = null;
                }
            }

            return blnSuccess;
        }
    }
}
