/*
 * Holds the visibility rule of a test on a platform: user types, an optional order, and optional
 * min and max software and API versions.
 */
using System;

namespace DTO.Read
{
    public class TestVisibilty
    {
        public int TestVisibiltyId { get; set; }
        public int TestId { get; set; }
        public int PlatformId { get; set; }
        public String UserTypes { get; set; }
        public int? OrderId { get; set; }
        public int? MinSwversion { get; set; }
        public int? MaxSwversion { get; set; }
        public int? MinApiversion { get; set; }
        public int? MaxApiversion { get; set; }
        public DateTime CreationDate { get; set; }
    }
}
