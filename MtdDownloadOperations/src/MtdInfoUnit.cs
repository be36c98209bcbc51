/*
 * Base data contract for files and folders, holding their paths, creation time and size; SaveAll
 * defaults to false.
 */
using System;
using System.Runtime.Serialization;

namespace MtdDownloadOperations
{
    [DataContract]
    public class MtdInfoUnit
    {
        [DataMember]
        public string ServerRoot { get; set; }
            
        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public DateTime CreatedAt { get; set; }
        
        [DataMember]
        public string Description { get; set; }
        
        [DataMember]
        public long TotalBytes { get; set; }

        public virtual bool SaveAll()
        {
            return false;
        }

        [DataMember]
        public string RelativeName {
            get
            {
                if(ServerRoot == "" || FullName == null)
                {
                    return "";
                }
                // Strips every occurrence of ServerRoot: root C:\d and FullName C:\d\a.txt give
                // \a.txt.
                return FullName.Replace(ServerRoot, "");
            }
            // Any value set, including by deserialization, is discarded, so RelativeName is always
            // recomputed from ServerRoot and FullName.
            set { }
        }
        private string origineHost;
        /// <summary>
        /// Creating from connected net dir
        /// </summary>
        [DataMember]
        public string OrigineHostInfo
        {
            get
            {
                if (this.origineHost == null)
                {
                    // Filled on first read as MachineName.UserName; a value set beforehand, such
                    // as a deserialized one, is kept instead.
                    this.origineHost = string.Format("{0}.{1}", Environment.MachineName, Environment.UserName);
                }
                return this.origineHost;
            }
            set { this.origineHost = value; }
        }
    }

   
}
