// Stand-in for Atlassian.Jira (the Jira REST client, not served here). No Jira server is
// reachable from here: the calls that would talk to it throw HttpRequestException, as a client
// does when it cannot connect.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Atlassian.Jira
{
    public class Jira
    {
        internal readonly string Url;

        private Jira(string url) { Url = url; }

        /// <summary>Only keeps the address: nothing is sent until an issue is saved.</summary>
        public static Jira CreateRestClient(string url, string username = null, string password = null)
            => new Jira(url);

        /// <summary>A new issue, held here until SaveChangesAsync.</summary>
        public Issue CreateIssue(string project) => new Issue(this);

        internal HttpRequestException Unreachable()
            => new HttpRequestException("An error occurred while sending the request: no Jira server answers at " + Url + ".");
    }

    public class Issue
    {
        private readonly Jira _jira;
        private readonly Dictionary<string, string> _customFields = new Dictionary<string, string>();

        internal Issue(Jira jira) { _jira = jira; }

        public string Type { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Assignee { get; set; }

        /// <summary>A custom field, by its display name.</summary>
        public string this[string customFieldName]
        {
            get => _customFields.TryGetValue(customFieldName, out string value) ? value : null;
            set => _customFields[customFieldName] = value;
        }

        public Task SaveChangesAsync() => Task.FromException(_jira.Unreachable());

        /// <summary>Uploads the files at these paths to the issue.</summary>
        public void AddAttachment(params string[] filePaths) => throw _jira.Unreachable();
    }
}
