/*
 * Carries a client version update: the client type, four version numbers, release date, user,
 * download link, mandatory flag and comments.
 */
using System;

namespace DTO.Update
{
    public class UpdateClientVersion
    {
        /// <summary>
        /// Unlike Read.Client, the client here is named by a ClientType value, not a string.
        /// </summary>
        public ClientType Client { get; set; }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public int BuildVersion { get; set; }

        public int RevisionVersion { get; set; }

        public DateTime ReleaseDate { get; set; }

        public int UserId { get; set; }

        public string DownloadLink { get; set; }

        public bool IsMandatory { get; set; }

        public string Comments { get; set; }
    }
}
