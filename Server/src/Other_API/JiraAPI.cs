/*
 * Creates issues in a Jira instance through the Atlassian.Jira REST client, and pulls option lists
 * for issue fields out of cached text by plain string search rather than JSON parsing. The list
 * getters share static fields. Each one calls Get_jira_json_string, cuts one field's section out
 * of jira_json_string between two field labels, then calls Get_Between_strings on that section
 * over and over. Each of those calls returns one value and trims the section past it, until
 * nothing more is found. Get_detect_list relies on the helper itself appending to detect_list, so
 * that field must be assigned before the helper runs with version set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Atlassian.Jira;
using System.Windows.Forms;


namespace Server.Other_API
{
    public static class JiraAPI
    {
        private static string jira_json_string;
        private static List<string> detect_list;
        private static List<string> department_list;
        private static List<string> Project_type_list;
        private static List<string> Users_list;
        private static string jira_users_string;



        /// <summary>
        /// Sets the standard fields and three custom fields addressed by display name, then saves.
        /// Any exception is turned into its message as the return value, otherwise a fixed success
        /// string comes back, so callers must inspect the text rather than catch exceptions.
        /// </summary>
        public static async Task<string> Create_jira_issue(string project_key, string issue_type, string Summary, string project_type, string department, string assignee, string detected_in_version,string description,List<string> add_attachment=null)
        {
            try
            {
                var jiraInstance = Jira.CreateRestClient("https://issue-tracker.example", "JIRA_USER_PLACEHOLDER", "JIRA_API_TOKEN_PLACEHOLDER");
                var issue = jiraInstance.CreateIssue(project_key);
                issue.Type = issue_type;
                issue.Summary = Summary;
                issue.Description = description;
                issue["Project (R&D)"] = project_type;
                issue["Department (R&D)"] = department;
                issue["Detected in Version (R&D)"] = detected_in_version;
                issue.Assignee = assignee;

                await issue.SaveChangesAsync();
                if (add_attachment != null)
                {
                    await issue.SaveChangesAsync();
                    issue.AddAttachment(add_attachment.ToArray());
                }
            }

            catch (Exception e)
            {
                return (e.Message);
            }

            return "sucssed";
        }



        private static void Get_jira_json_string()
        {
        }

        public static List<string> Get_project_type_list()
        {

            Project_type_list = new List<string>();
            Get_jira_json_string();
            // Passing delete with the shared jira_json_string trims that field up to this
            // section's end, so lookups made afterwards search only the remaining text.
            string temp = Get_Between_strings(ref jira_json_string, "Project (R&D)", "Severity (R&D)",true);
            // The loop ends when the helper returns an empty string, either because a marker is no
            // longer present or because an exception was swallowed.
            while (temp!=string.Empty)
            {
              string res=  Get_Between_strings(ref temp, "value", "id",true);
                if (res == "") break;
                Project_type_list.Add(res);
                
            }

            return Project_type_list;
        }

     
        public static List<string> Get_detect_list()
        {

            detect_list = new List<string>();
            Get_jira_json_string();
           
            string temp = Get_Between_strings(ref jira_json_string, "Detected in Version (R&D)", "Priority (R&D)",true,true);
            while (temp != string.Empty)
            {
                // The result is not added here: with version set, the helper appends it to
                // detect_list itself, and only when the check text after it contains "false".
                string res = Get_Between_strings(ref temp, "name", "archived", true,true);
                if (res == "") break;
            }

            return detect_list;
        }

        public static List<string> Get_department_list()
        {

            department_list = new List<string>();
            Get_jira_json_string();
            string temp = Get_Between_strings(ref jira_json_string, "Department (R&D)", "Review Status (R&D)",true);
            while (temp != string.Empty)
            {
                string res = Get_Between_strings(ref temp, "value", "id",true);
                if (res == "") break;
                department_list.Add(res);

            }

            return department_list;
        }

        public static List<string> Get_users_list()
        {

            Users_list = new List<string>();
            Get_jira_json_string();

            // Works on jira_users_string by reference, so the names read here are consumed from
            // the shared field and a later call starts where this one stopped.
            while(jira_users_string != string.Empty)
            {
                string res = Get_Between_strings(ref jira_users_string, "displayName", "active",true);
                if (res == "") break;
                Users_list.Add(res);


            }

            return Users_list;
        }

        /// <summary>
        /// Returns the text between the first str_start and the next str_end after it, or "" when
        /// either marker is missing, the source is null or any step throws. With delete it also
        /// cuts the source, so repeated calls walk through successive matches.
        /// </summary>
        private static string Get_Between_strings(ref string str_source, string str_start, string str_end,bool delete=false,bool version=false)
        {
            try
            {
                if (str_source != null && str_source.Contains(str_start) && str_source.Contains(str_end))
                {
                    // The end marker is searched only after the start marker, so an earlier
                    // occurrence of str_end is ignored.
                    int startPos = str_source.IndexOf(str_start, 0) + str_start.Length;
                    int endPos = str_source.IndexOf(str_end, startPos);

                    if (delete)
                    {
                        // Skips three characters on each side of the value. For source
                        // "value":"A","id":"1" with markers value and id, startPos goes from 6 to
                        // 9 and endPos from 13 to 10, giving "A".
                        startPos = startPos + 3;
                        endPos = endPos - 3;
                        string result = str_source.Substring(startPos, endPos - startPos);
                        // This five-character read, 13 past endPos, runs even without version, so
                        // a match too close to the end of the source throws, ends up in the catch
                        // and yields "".
                        string isver = str_source.Substring(endPos + 13, 5);
                        // Drops everything before endPos, including this start marker, so the next
                        // call finds the following match.
                        str_source = str_source.Remove(0, endPos);
                        if (version)
                        {
                            if (isver.Contains("false"))   detect_list.Add(result);
                        }
                        
                        return result;
                    }
                    else
                    {
                        return str_source.Substring(startPos, endPos - startPos);
                    }
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
    }
}
