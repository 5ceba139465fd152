/*
 * Exports rows of the SystemLog table from a read-only SQLite database to a text or XML file.
 * writeLog splits its JSON arguments into a file name, a database name and a clause appended after
 * the table name, and picks the format by the file's ".xml" ending. Each export runs on a pool
 * thread. The caller is answered at once with NO_RESULT and a kept callback, and the worker later
 * sends OK or ERROR, which closes the callback, then logs how long the export took. The text
 * export writes in chunks through write, whose return values add up to the byte offset of the next
 * chunk.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using Obmevan.CordovaLib.Commands;
using Obmevan.CordovaLib.Plugin.FileInfrastructure;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Plugin
{
    internal class FileFromDatabasePlugin: File
    {
        /// <summary>
        /// The flush threshold counts characters in the StringBuilder (102400), while write offsets
        /// count UTF-8 bytes.
        /// </summary>
        const int FileBufferSize = 100 * 1024;
        public FileFromDatabasePlugin(ILoggerFactory loggerFactory): base(loggerFactory)
        {
        }

        /// <summary>
        /// OpenWrite does not truncate, so position 0 empties the file first. Later calls seek to
        /// the larger of the file length and position, which is the file's end when position is the
        /// sum of earlier returns. Returns the bytes written, e.g. 6 for "ééé".
        /// </summary>
        int write(string fileName, string data, int position)
        {
            using (var fileStream = System.IO.File.OpenWrite(fileName))
            {
                var newData = Encoding.UTF8.GetBytes(data);

                if (position == 0)
                {
                    fileStream.SetLength(0);
                }

                fileStream.Seek(fileStream.Length > position ? fileStream.Length : position, SeekOrigin.Begin);
                fileStream.Write(newData, 0, newData.Length);
                return newData.Length;
            }
        }

        /// <summary>
        /// Joins with colons and ends with the platform newline, so the elements "a" and "1"
        /// (quotes included) give "a":"1" plus a line break.
        /// </summary>
        string getFileRow(IEnumerable<string> elements)
        {
            StringBuilder sb = new StringBuilder();
            
            sb.AppendLine(string.Join(":", elements));

            return sb.ToString();
        }
        public void writeLog(string json)
        {
            // Needs at least three entries: the output file, the database name without ".db", and
            // SQL text placed after "from SystemLog", such as a where or order by clause.
            var args = JsonToArray(json);
            string fileName = args[0];
            string dbName = args[1];
            string sqlConditions = args[2];
            // The check is case-sensitive, so a name ending in ".XML" goes to the text export.
            bool isXML = fileName.EndsWith(".xml");

            if (isXML)
            {
                writeLogXML(fileName, dbName, sqlConditions);
            }
            else
            {
                writeLogTXT(fileName, dbName, sqlConditions);
            }
        }
        public void writeLogTXT(string fileName, string dbName, string sqlConditions)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                var t1 = DateTime.Now;
                try
                {
                    // The database is looked up in ObmevanDataPath with ".db" appended and opened
                    // read-only.
                    string dbConnection = String.Format("Data Source={0};Version=3;Read Only=True;", Path.Combine(PathHelper.ObmevanDataPath, dbName + ".db"));

                    using (var con = new SQLiteConnection(dbConnection))
                    {
                        con.Open();

                        using (var cmd = con.CreateCommand())
                        {
                            cmd.CommandText =
                                "select source, level, user, datetime, message, instrumentSN from SystemLog " +
                                sqlConditions;

                            using (var reader = cmd.ExecuteReader())
                            {
                                // Byte offset for the next chunk. The first chunk goes at 0 and so
                                // truncates any earlier file.
                                int position = 0;

                                StringBuilder sb = new StringBuilder();

                                while (reader.Read())
                                {
                                    List<string> list = new List<string>();

                                    for (int i = 0; i < reader.FieldCount; ++i)
                                    {
                                        string headerName = reader.GetName(i);
                                        object value = reader.GetValue(i);
                                        value = value == null ? string.Empty : value.ToString();
                                        // Each field adds its quoted column name and then its
                                        // quoted value, so one row becomes a single line such as
                                        // "source":"x":"level":"y" and so on for all six columns.
                                        headerName = "\"" + headerName + "\"";
                                        value = "\"" + value + "\"";
                                        list.Add(headerName);
                                        list.Add(value.ToString());
                                    }

                                    sb.Append(getFileRow(list));

                                    // Flushing here keeps the builder near the threshold instead
                                    // of holding the whole log in memory.
                                    if (sb.Length >= FileBufferSize)
                                    {
                                        position += write(fileName, sb.ToString(), position);
                                        sb.Clear();
                                    }
                                }
                                
                                // When the query returns no rows nothing is written, so an
                                // existing file keeps its old content and a missing one is not
                                // created.
                                if (sb.Length > 0)
                                {
                                    position += write(fileName, sb.ToString(), position);
                                }
                            }
                        }
                    }
                    // KeepCallback false ends the callback that the immediate NO_RESULT reply left
                    // open.
                    var result = new PluginResult(PluginResult.Status.OK) {KeepCallback = false};
                    DispatchCommandResult(result, CurrentCommandCallbackId);
                }
                catch (Exception e)
                {
                    // Any failure, whether opening the database, running the query or writing the
                    // file, reaches the page only as a bare ERROR status.
                    DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR) {KeepCallback = false},
                        CurrentCommandCallbackId);
                }
                // Timing is logged after both outcomes and covers the whole worker run.
                var t2 = DateTime.Now;
                var timeSpan = t2.Subtract(t1);
                FileLogger.Log("TXT log export lasted: " + timeSpan.ToString("g"),FileLogger.LogSection.Misc);
            });

            // This reply usually goes out before the worker finishes. Keeping the callback lets
            // the later OK or ERROR reach the same page callback.
            var pluginResult = new PluginResult(PluginResult.Status.NO_RESULT) {KeepCallback = true};
            DispatchCommandResult(pluginResult, CurrentCommandCallbackId);
        }
        public void writeLogXML(string fileName, string dbName, string sqlConditions)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                var t1 = DateTime.Now;
                try
                {
                    string dbConnection = String.Format("Data Source={0};Version=3;Read Only=True;", Path.Combine(PathHelper.ObmevanDataPath, dbName + ".db"));

                    using (var con = new SQLiteConnection(dbConnection))
                    {
                        con.Open();

                        using (var cmd = con.CreateCommand())
                        {
                            cmd.CommandText = "SELECT source, level, user, datetime, message, instrumentSN FROM SystemLog " +
                                              sqlConditions;

                            var xmlWriterSettings = new XmlWriterSettings();
                            xmlWriterSettings.Indent = true;
                            using (var reader = cmd.ExecuteReader())
                            {
                                // XmlWriter.Create replaces any existing file, so even an empty
                                // result leaves a document with an empty items root.
                                using (var writer = XmlWriter.Create(fileName, xmlWriterSettings))
                                {
                                    writer.WriteStartDocument();
                                    writer.WriteStartElement("items");
                                    while (reader.Read())
                                    {
                                        writer.WriteStartElement("item");
                                        for (int i = 0; i < reader.FieldCount; ++i)
                                        {
                                            string headerName = reader.GetName(i);
                                            string value = reader.GetValue(i).ToString();

                                            // Each column name becomes a child element of the
                                            // item, holding the value's text.
                                            writer.WriteElementString(headerName, value);
                                        }
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                    writer.WriteEndDocument();
                                }
                            }
                        }
                    }

                    var result = new PluginResult(PluginResult.Status.OK) {KeepCallback = false};
                    DispatchCommandResult(result, CurrentCommandCallbackId);
                }
                catch (Exception e)
                {
                    DispatchCommandResult(new PluginResult(PluginResult.Status.ERROR) {KeepCallback = false},
                        CurrentCommandCallbackId);
                }
                var t2 = DateTime.Now;
                var timeSpan = t2.Subtract(t1);
                FileLogger.Log("XML log export lasted: " + timeSpan.ToString("g"), FileLogger.LogSection.Misc);
            });

            var pluginResult = new PluginResult(PluginResult.Status.NO_RESULT) {KeepCallback = true};
            DispatchCommandResult(pluginResult, CurrentCommandCallbackId);
        }
    }
}
