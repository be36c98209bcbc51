/*
 * Turns a robot's text or SD-card debug log into a DebugFileAnalizeEvent and publishes it.
 * Load_debug_file reads the file and collects the lines that lack a " T*" time marker. It hands
 * them to Fix_sd_card_debug, which repairs or drops them in the shared line list and returns the
 * log's date. The repaired lines are then split two ways: "100 " rows become time series grouped
 * by debug type and parameter, and other rows not matching a known header for the robot type are
 * dated, optionally windowed around a time, and have auto stop codes replaced by message text.
 * Install_by_notification runs a version check and stops the version timer when it reports true.
 */
using Infra;
using Server.Events;
using Infra.RobotObjects;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using static Server.GlobalVariables;

namespace Server
{
    public static partial class Manager
    {
        /// <summary>
        /// Log lines are read as text ending in " T*" plus a time of day in HH:mm:ss:ff, and a full
        /// date comes only from a "Date" line. time_span and time_range (in minutes) narrow the
        /// undefined rows to a window around a time, and only once such a date was found.
        /// </summary>
        public static void Load_debug_file(RobotType robot_type, String file_path = null, TimeSpan? time_span = null, int time_range = 5)
        {
            if (file_path == null)
            {
                OpenFileDialog open_file_directory = new OpenFileDialog();
                String desktop_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
                DirectoryInfo currDir = new DirectoryInfo(desktop_path);

                // The dialog opens on the desktop only if that folder exists; otherwise it keeps
                // its default start folder.
                if (currDir.Exists)
                {
                    open_file_directory.InitialDirectory = desktop_path;
                }

                open_file_directory.Filter = "Log files (*.txt)|*.txt|SD files (*.sd)|*.sd|All files (*.*)|*.*";
                open_file_directory.ShowDialog();

                // An empty FileName means the dialog was closed without a choice, so file_path
                // stays null and the method ends without publishing anything.
                if (open_file_directory.FileName != null && open_file_directory.FileName != String.Empty)
                    file_path = open_file_directory.FileName;
            }

            if (file_path != null)
            {
                DebugFileAnalizeEvent analize_event = new DebugFileAnalizeEvent();
                List<DebugFileDataType> debug_data = new List<DebugFileDataType>();
                List<DebugFileParamType> debug_files;
                DateTime date_time = new DateTime();
                // Known header texts for this robot type; a non-"100 " line whose text before "
                // T*" equals one of them is not treated as undefined.
                List<string> all_debud_headers = (from robot in DataStore.RobotDebugParamList
                                                  where robot.RobotType == robot_type
                                                  select robot.DebugString).Distinct().ToList();
                DebugFileDataType debug_data_type;
                DebugFileParamType param_type;
                DebugFileParamvaluesType param_values;

                // Whitespace-only lines are dropped and "\r\r\n" is folded to one break before
                // splitting on Environment.NewLine, so a file written with doubled carriage
                // returns still splits into single lines.
                List<String> file_text = Regex.Replace(File.ReadAllText(file_path), @"^\s+$[\r\n]*", string.Empty, RegexOptions.Multiline).Replace("\r\r\n", "\r\n").Split(new[] { Environment.NewLine }, StringSplitOptions.None).ToList();

                // Lines with no " T*" marker are the ones Fix_sd_card_debug must repair; the
                // "Fixed Rows" and "Unfixed Rows" captions sit at index 0 of their lists, which is
                // why the repair loop starts at 1.
                List<String> headers_without_t = file_text.FindAll(f => f.Split(new[] { " T*" }, StringSplitOptions.None).Count() < 2);
                List<String> undefined_debug_data_without_t = new List<String>();

                headers_without_t.Insert(0, "Fixed Rows");
                undefined_debug_data_without_t.Add("Unfixed Rows");

                // Must run before any grouping below: it rewrites file_text in place and is the
                // only source of date_time.
                Fix_sd_card_debug(ref headers_without_t, ref file_text, ref date_time, ref undefined_debug_data_without_t);

                List<String> debugs_start_with_100 = (from debug in file_text where debug.StartsWith("100 ") select debug).ToList();
                List<String> debugs_start_with_200 = (from debug in file_text where debug.StartsWith("200 ") select debug).ToList();
                // Undefined rows are non-empty, do not start with "100 ", and do not equal a known
                // header once the " T*" suffix is stripped; rows starting with "200 " can land
                // here too.
                List<String> debugs_start_with_undefined = (from debug in file_text.Except(debugs_start_with_100).ToList() where debug != String.Empty && all_debud_headers.Any(header => (debug != String.Empty && header == (debug.Contains(" T*") ? debug.Remove(debug.IndexOf(" T*")) : debug))) == false select debug).ToList();
                // Only each row's time of day is used later; ParseExact reads the text after the
                // first " T*" and throws for a row without the marker or with another format.
                List<DateTime> undefined_debug_file_dates = (from freestyle in debugs_start_with_undefined select DateTime.ParseExact(freestyle.Split(new[] { " T*" }, StringSplitOptions.None)[1], "HH:mm:ss:ff", null)).ToList();

                DateTime date_time_temp = date_time;
                // A default date_time means no "Date" line was found; the rows then keep the
                // current date that ParseExact gave them, and no window is applied.
                if (date_time_temp != new DateTime())
                {
                    if (time_span != null && time_span != new TimeSpan())
                    {
                        for (int i = 0; i < undefined_debug_file_dates.Count; i++)
                        {
                            // The window is open at both ends: with time_span 10:00 (600 minutes)
                            // and time_range 5, a row at 10:03 (603) is inside and gets the log's
                            // date, while one at 10:05 (605) or 11:00 goes on the default date, so
                            // the date test below drops it.
                            if (undefined_debug_file_dates[i].TimeOfDay.TotalMinutes < time_span.Value.TotalMinutes + time_range && undefined_debug_file_dates[i].TimeOfDay.TotalMinutes > time_span.Value.TotalMinutes - time_range)
                            {
                                undefined_debug_file_dates[i] = date_time.Add(undefined_debug_file_dates[i].TimeOfDay);
                            }
                            else
                            {
                                undefined_debug_file_dates[i] = new DateTime().Add(undefined_debug_file_dates[i].TimeOfDay);
                            }
                        }
                    }

                    else
                    {
                        for (int i = 0; i < undefined_debug_file_dates.Count; i++)
                        {
                            undefined_debug_file_dates[i] = date_time.Add(undefined_debug_file_dates[i].TimeOfDay);
                        }
                    }

                    if (time_span != null && time_span != new TimeSpan())
                    {
                        // Strings are filtered by index against the date list before RemoveAll
                        // shrinks it; swapping these two lines would misalign the indices.
                        debugs_start_with_undefined = debugs_start_with_undefined.Where((d, k) => undefined_debug_file_dates[k].Date == date_time.Date).ToList();
                        undefined_debug_file_dates.RemoveAll(x => x.Date != date_time.Date);
                    }
                }

                // Stays empty when DataStore.RobotMessages is null.
                List<string> auto_stops = new List<string>();

                if (DataStore.RobotMessages != null)
                {
                    // The text after the 15 characters of "auto oper stop:" is read as a message
                    // ID with spaces removed, so "auto oper stop: 12" gives 12. A matching
                    // AUTO_STOP message for this robot type replaces the code with its text. Other
                    // rows, and codes with no message, pass through as they are. Int32.Parse
                    // throws if that rest is not a number.
                    auto_stops = (from freestyle in debugs_start_with_undefined select freestyle.Split(new[] { " T*" }, StringSplitOptions.None)[0]).Select(p => (p.Contains("auto oper stop:") && DataStore.RobotMessages.Find(stop => stop.RobotType == robot_type && stop.RobotMessageTypeID == RobotMessageType.AUTO_STOP && stop.MessageID == Int32.Parse(p.Substring(15).Replace(" ", "").ToString())) != null) ? "auto oper stop: " + DataStore.RobotMessages.Find(stop => stop.RobotType == robot_type && stop.RobotMessageTypeID == RobotMessageType.AUTO_STOP && stop.MessageID == Int32.Parse(p.Substring(15).Replace(" ", "").ToString())).Message : p).ToList();
                }

                // Pairs each row's date with its text by position.
                List<DateTimeStringPair> undefined_debug_file_data_all = (from a in undefined_debug_file_dates select a).ZipAll(auto_stops, (a, b) => new DateTimeStringPair(a, b)).ToList();

                // With a non-null time_span and a found date, pairs off the log's date are
                // removed; a zero time_span put every row on that date above, so nothing is
                // dropped then.
                if (time_span != null && date_time_temp != new DateTime())
                    undefined_debug_file_data_all.RemoveAll(x => x.DateTime.Date != date_time.Date);

                if (debugs_start_with_100.Count > 0)
                {
                    // A "100 " row reads as "100", a type, a row id, then values, then " T*" and a
                    // time. Rows are grouped by the type token, and a type that is not an integer
                    // is skipped.
                    List<string> types_100 = (from types in debugs_start_with_100 select types.Split(' ')[1]).Distinct().ToList();

                    foreach (string debug_type_id in types_100)
                    {
                        int debug_id;
                        if (Int32.TryParse(debug_type_id, out debug_id) == false)
                            continue;

                        debug_files = new List<DebugFileParamType>();
                        debug_data_type = new DebugFileDataType();
                        List<RobotDebugParam> robot_debug = DataStore.RobotDebugParamList.FindAll(debug => debug.RobotType == robot_type && debug.DebugType == debug_id);
                        // A type with no RobotDebugParam for this robot is named "New debug".
                        debug_data_type.Debug_name = robot_debug.Count > 0 ? robot_debug[0].DebugName : "New debug";

                        DateTime last_date_time = new DateTime();
                        // add counts how often the time of day stepped backwards, taken as passing
                        // midnight: after 23:59:59:90, a row at 00:00:01:10 raises add to 1, and
                        // its values are stamped one day later.
                        int add = 0;
                        foreach (String data_type in debugs_start_with_100.FindAll(type => type.Split(' ')[1] == debug_type_id))
                        {
                            try
                            {
                                List<string> data = (from b in data_type.Split(new String[] { " T*" }, StringSplitOptions.None) select b).ToList();
                                if (data.Count < 2)
                                {
                                    continue;
                                }

                                // Removes one trailing space left before " T*", so a row with two
                                // spaces before the marker does not give Split(' ') an empty last
                                // value.
                                if (data[0].EndsWith(" "))
                                    data[0] = data[0].Remove(data[0].Length - 1);

                                List<string> parameters = (from a in data[0].Split(' ') select a).ToList();
                                // A failed parse leaves midnight, which also counts as a step back
                                // after any later time.
                                DateTime.TryParseExact(data[1], "HH:mm:ss:ff", null, DateTimeStyles.None, out DateTime date_time_temp_2);

                                if (date_time_temp_2.TimeOfDay < last_date_time.TimeOfDay)
                                {
                                    add++;
                                }

                                // Rows get the log's date only when one was found; otherwise they
                                // keep the date the parse gave them.
                                if (date_time_temp != new DateTime())
                                    date_time_temp_2 = date_time.Add(date_time_temp_2.TimeOfDay);

                                last_date_time = date_time_temp_2;

                                param_type = new DebugFileParamType();


                                // Tokens 0 to 2 are "100", the type and the row id. Each value
                                // from index 3 on becomes one series keyed by row id and position,
                                // so Param_id starts at 3.
                                for (int i = 3; i < parameters.Count; i++)
                                {
                                    param_values = new DebugFileParamvaluesType();
                                    param_values.Timestamp = date_time_temp_2.AddDays(add);
                                    param_values.Value_string = parameters[i];
                                    // If the text is not a number, Value stays 0 while
                                    // Value_string keeps the raw text.
                                    Double.TryParse(parameters[i], out param_values.Value);
                                    param_type = debug_files.Find(parameter => parameter.Row_id == parameters[2] && parameter.Param_id == i);

                                    if (param_type == null)
                                    {
                                        param_type = new DebugFileParamType();
                                        RobotDebugParam find_name = robot_debug.Find(name => name.DebugRowNumber.ToString() == parameters[2]);

                                        // Names come from the matching row's DebugData in value
                                        // order; a missing one falls back to "Param n" counted
                                        // from 1, so index 3 becomes "Param 1".
                                        if (find_name != null && find_name.DebugData.Count() > i - 3)
                                            param_type.Name = find_name.DebugData[i - 3].Name;
                                        else
                                            param_type.Name = "Param " + (i - 2).ToString();


                                        param_type.Row_id = parameters[2];
                                        param_type.Param_id = i;
                                        param_type.Values.Add(param_values);
                                        debug_files.Add(param_type);
                                    }
                                    else
                                    {
                                        param_type.Values.Add(param_values);
                                    }
                                }

                                // Reassigned on every row that gets this far, always with the same
                                // list; a type whose rows are all skipped or fail is still added
                                // below without this assignment.
                                debug_data_type.Debug_parameters = debug_files;
                            }
                            catch (Exception e)
                            {
                                // A bad row is logged and skipped, and the other rows of its type
                                // are still read.
                                DebugExceptionCategory.Bug(Logger.Log, "Param problem", e);
                            }
                        }

                        debug_data.Add(debug_data_type);
                    }
                }

                analize_event.Undefined_debug_file_data = undefined_debug_file_data_all;
                analize_event.Standard_debug_file_data = debug_data;
                analize_event.Fixed_debugs = headers_without_t;
                analize_event.Unfixed_debugs = undefined_debug_data_without_t;

                // auto_stop_time_span is set only for a non-zero window.
                if (time_span != null && time_span != new TimeSpan())
                    analize_event.auto_stop_time_span = time_span.Value;

                Manager.Publish(analize_event, false);
            }
        }

        public static void Install_by_notification(bool started, bool forseInstall)
        {
            var sd = new Server.Other_API.VersionAPI(Infra.GlobalVariables.ClientData.Client, DatabaseAccessors.CommonDataBaseAPI, Infra.GlobalVariables.ClientData.Project, EventAggregator);

            // A true result from Check_for_new_version stops CheckNewVersionTimer; on false the
            // timer is left running.
            if (sd.Check_for_new_version(started, forseInstall))
            {
                CheckNewVersionTimer.Stop();
            }
        }

        /// <summary>
        /// Repairs, in place, log lines that lack " T*" so that a kept line ends in a " T*" time.
        /// Lines are handled in file order, so a line's predecessor is already repaired when this
        /// line's time is estimated from it. Each fixed_debugs entry from index 1 gets " =&gt; "
        /// plus the repaired line, or " =&gt; Removed."; lines that can't be dated move to
        /// unfixed_debugs. date_time changes only when a "Date" line sits at index 1.
        /// </summary>
        public static void Fix_sd_card_debug(ref List<string> fixed_debugs, ref List<string> log_data, ref DateTime date_time, ref List<string> unfixed_debugs)
        {
            for (int i = 1; i < fixed_debugs.Count; i++)
            {
                bool removed = false;
                String item1 = fixed_debugs[i];
                // IndexOf finds the first equal line, so duplicate lines resolve to the earliest
                // one; the branches below test and edit that position.
                int index = log_data.IndexOf(item1);

                // A "Robot S/N " first line takes its time from the next line, the "Date d/M/yyyy
                // HH:mm:ss" line, plus ":00" hundredths.
                if (((log_data.IndexOf(item1) == 0) && (item1.StartsWith("Robot S/N "))))
                {
                    try
                    {
                        // The Robot S/N line at index 0 is handled before the Date line, so
                        // log_data[1] still ends in its bare HH:mm:ss, which is token 2.
                        String[] opt1 = log_data[1].Split(' ');
                        String[] opt2 = opt1[1].Split('/');
                        log_data[0] = log_data[0] + "  T*" + opt1[2] + ":00";
                    }
                    catch (Exception e)
                    {
                        Logger.Log.Debug("Starnge problem with arrays - " + e.Message);
                    }
                }

                else if (((log_data.IndexOf(item1) == 1) && (item1.StartsWith("Date "))))
                {

                    try
                    {
                        String[] opt1 = log_data[1].Split(' ');
                        String[] opt2 = opt1[1].Split('/');
                        // Header lines get :01, :02 and :03 after the date line's second, so they
                        // sort after it. The i++ skips their fixed_debugs entries, which no longer
                        // need repair.
                        log_data[1] = log_data[1] + " T*" + opt1[2] + ":01";
                        if (log_data[2].Contains("Robot Info") && log_data[2].Contains(" T*") == false)
                        {
                            log_data[2] = log_data[2] + " T*" + opt1[2] + ":02";
                            i++;
                        }

                        if (log_data[3].Contains("File Info") && log_data[3].Contains(" T*") == false)
                        {
                            log_data[3] = log_data[3] + " T*" + opt1[2] + ":03";
                            i++;
                        }

                        if (log_data[4].Contains("Reset Info") && log_data[4].Contains(" T*") == false)
                        {
                            log_data[4] = log_data[4] + " T*" + opt1[2] + ":03";
                            i++;
                        }
                        // opt2 holds day, month and year from d/M/yyyy, so the date is built as
                        // year, month, day at midnight; the caller adds each row's time of day to
                        // it.
                        date_time = new DateTime(Convert.ToInt16(opt2[2]), Convert.ToInt16(opt2[1]), Convert.ToInt16(opt2[0]));
                    }
                    catch (Exception e)
                    {
                        Logger.Log.Debug("Again problem with arrays - " + e.Message);
                    }

                }

                else if (item1.StartsWith(" T*") || (item1.StartsWith(" T*".Replace(" ", "")) && item1.Length < 14) || item1 == String.Empty || item1 == " ")
                {
                    // delete lines like " T*" , "T*" , " ", " T*11:43:00"
                    log_data.Remove(item1);
                    // A bare "T*HH:mm:ss:ff" is 13 characters, so the under-14 length test catches
                    // a time marker with no text before it.
                    removed = true;
                }

                else if (item1.Split(new[] { " T*".Replace(" ", "") }, StringSplitOptions.None).Count() == 2)
                {
                    // Here "T*" appears once without its leading space, as in "100 5 2
                    // 8T*10:00:00:00"; the space is put back so the row splits on " T*" like the
                    // others.
                    log_data[index] = item1.Replace((" T*".Replace(" ", "")), " T*");
                }

                else if (item1.Contains(" T*") == false)
                {
                    try
                    {
                        if ((log_data[index]).Contains("bumper"))
                        {
                        }

                        // The last line has no successor, so its time is set halfway between the
                        // two lines before it: 10:00:00:00 and 10:00:02:00 give 10:00:01:00.
                        if (index + 1 == log_data.Count)
                        {
                            DateTime prev_2 = DateTime.ParseExact(log_data[index - 2].Split(new[] { " T*" }, StringSplitOptions.None)[1], "HH:mm:ss:ff", null); // last line 2 lines back - for 1 line lost
                            DateTime prev_1 = DateTime.ParseExact(log_data[index - 1].Split(new[] { " T*" }, StringSplitOptions.None)[1], "HH:mm:ss:ff", null); // last line 1 line back - for 1 line lost
                            log_data[index] = log_data[index] + " T*" + (prev_2 + new TimeSpan((prev_1 - prev_2).Ticks / 2)).ToString("HH:mm:ss:ff");

                        }

                        else if ((log_data[index + 1]).Contains("T") == false)
                        {
                            // The next line has no "T" anywhere, so no time can be read from it,
                            // and this line reuses the previous line's text after '*', which is
                            // its time.
                            String[] array1 = log_data[index - 1].Split('*');
                            log_data[index] = log_data[index] + " T*" + array1[1];
                        }

                        else if (log_data[index + 1].StartsWith("T"))
                        {
                            // A next line starting with "T" is read as a bare "T*time"; Remove(0,
                            // 2) drops the marker, and the midpoint with the previous line's time
                            // is used.
                            DateTime first = DateTime.ParseExact(log_data[index - 1].Split(new[] { " T*" }, StringSplitOptions.None)[1], "HH:mm:ss:ff", null);
                            DateTime second = DateTime.ParseExact(log_data[index + 1].Remove(0, 2), "HH:mm:ss:ff", null);
                            log_data[index] = log_data[index] + " T*" + (first + new TimeSpan((second - first).Ticks / 2)).ToString("HH:mm:ss:ff");
                        }

                        else
                        {
                            // Both neighbours carry " T*" times, and the midpoint is used:
                            // 10:00:00:00 and 10:00:00:50 give 10:00:00:25.
                            DateTime first = DateTime.ParseExact(log_data[index - 1].Split(new[] { " T*" }, StringSplitOptions.None)[1], "HH:mm:ss:ff", null);
                            DateTime second = DateTime.ParseExact(log_data[index + 1].Split(new[] { " T*" }, StringSplitOptions.None)[1], "HH:mm:ss:ff", null);
                            log_data[index] = log_data[index] + " T*" + (first + new TimeSpan((second - first).Ticks / 2)).ToString("HH:mm:ss:ff");
                        }
                    }
                    catch
                    {
                        // Any failure, such as a neighbour without a parsable time or a line at
                        // the start of the list with no predecessor, moves the line to
                        // unfixed_debugs and out of the log.
                        removed = true;
                        unfixed_debugs.Add(item1);
                        log_data.Remove(item1);
                    }
                }

                else
                {
                    // A line that does hold " T*" here is moved to unfixed_debugs and out of the
                    // log.
                    unfixed_debugs.Add(item1);
                    log_data.Remove(item1);
                }

                // Builds the "original => result" report that the caller publishes as
                // Fixed_debugs.
                if (removed)
                    fixed_debugs[i] += " => Removed.";
                else
                    fixed_debugs[i] += " => " + log_data[index];
            }

            return;

        }
    }
}
