/*
 * Describes a byte range of a file, with its Start offset, its requested Lenght and the bytes
 * read; LastOne is not a data member and is not serialized.
 */
using System.Runtime.Serialization;

namespace MtdDownloadOperations
{
    [DataContract]
    public class MtdFileSegment
    {
        [DataMember]
        public long Start {get;set;}
        [DataMember]
        public long Lenght { get; set; }

        [DataMember]
        public byte[] Content { get; set; }

        public bool LastOne { get; set; }

        public override string ToString()
        {
            return $"{this.Start} -> {this.Lenght}";
        }
    }
}
